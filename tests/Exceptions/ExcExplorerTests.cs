/*
 * Checks how ExcExplorer turns device and operation exceptions into user and debug messages. It
 * also checks that the same messages come out after ExcHelper converts an exception to a WCF fault
 * and the fault's detail crosses a DataContractSerializer round trip. Thrown gives an exception a
 * real stack trace; AtClient reproduces what a client receives.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Melvitia.Exceptions;
using Xunit;

namespace Melvitia.Tests.Exceptions
{
    public class ExcExplorerTests
    {
        private static Exception Thrown(Exception e)
        {
            // Throwing and catching fills in the stack trace, which FullDebug needs to show this
            // method's name.
            try { throw e; } catch (Exception caught) { return caught; }
        }

        // what the client gets: the fault's detail after the trip through the DataContractSerializer
        private static FaultException<CommServiceFaultDetail> AtClient(FaultException fault)
        {
            var serializer = new DataContractSerializer(typeof(CommServiceFaultDetail));
            using (var mem = new MemoryStream())
            {
                // The cast throws InvalidCastException unless the fault is the generic
                // FaultException of CommServiceFaultDetail. The serializer is built for the base
                // detail type, so the IsType checks confirm that the derived detail type survives
                // the trip.
                serializer.WriteObject(mem, ((FaultException<CommServiceFaultDetail>)fault).Detail);
                mem.Position = 0;
                return new FaultException<CommServiceFaultDetail>((CommServiceFaultDetail)serializer.ReadObject(mem));
            }
        }

        [Fact]
        public void DeviceErrorTravelsAsFaultAndGivesTheSameUserMessage()
        {
            var exc = (DevCommException)Thrown(DevCommException.CreateErrorResponse(129, Melvitia.Types.DevType.Multilogger));
            var explorer = new ExcExplorer(exc);
            Assert.Equal("CSDevExc DeviceRespondedError MsgCode129", explorer.UserMessage);

            FaultException<CommServiceFaultDetail> atClient = AtClient(ExcHelper.ExceptionToFault(exc));
            var detail = Assert.IsType<DevCommExcDetail>(atClient.Detail);
            Assert.Equal(129, detail.DeviceErrorResponseCode);
            // The fault yields the same UserMessage as the original exception, so local and remote
            // errors show identical text.
            Assert.Equal(explorer.UserMessage, new ExcExplorer(atClient).UserMessage);
            Assert.Contains("DeviceErrorResponseCode: 129 (Multilogger)", new ExcExplorer(atClient).FullDebug);
        }

        [Fact]
        public void MessagesOfOperationAndCommunicationErrors()
        {
            var inner = DevCommException.Create("crc 0x1234", DevCommErrorEnum.BadResponseCRC);
            inner.AddRelatedException(DevCommException.Create(DevCommErrorEnum.DevNotRespondInFrameTimeouted));
            var outer = Thrown(new OperationException("ticket 7", inner, OperationErrorEnum.OpIsChainSuccessorButAncestorOpFailed));
            var explorer = new ExcExplorer(outer);

            Assert.Equal("CSOpExc JoinChainOpFailed (OpIsChainSuccessorButAncestorOpFailed): ticket 7", explorer.UserMessage);
            // UserMessageWithAllMessages adds one line for the inner exception; the related
            // exception attached to it shows up only in FullDebug.
            Assert.Equal(explorer.UserMessage + Environment.NewLine + "CSDevExc DevCommFailed (BadResponseCRC): crc 0x1234",
                explorer.UserMessageWithAllMessages);
            string debug = explorer.FullDebug;
            Assert.Contains("Error: OpIsChainSuccessorButAncestorOpFailed", debug);
            Assert.Contains("Related exception 0:", debug);
            Assert.Contains("Error: DevNotRespondInFrameTimeouted", debug);
            Assert.Contains(nameof(Thrown), debug);

            var opDetail = Assert.IsType<OperationExcDetail>(AtClient(ExcHelper.ExceptionToFault(outer)).Detail);
            Assert.IsType<DevCommExcDetail>(opDetail.InnerException);

            Assert.Equal("CSOpExc OpNotFndByTicket", new ExcExplorer(new OperationException(OperationErrorEnum.OpNotFndByTicket)).UserMessage);
            Assert.Equal("SMCommExc: no endpoint", new ExcExplorer(new CommunicationException("no endpoint")).UserMessage);
            // A null exception gives the literal text Null instead of throwing.
            Assert.Equal("Null", new ExcExplorer(null).FullDebug);
        }
    }
}
