/*
 * Detects which logger protocol answers on the connection of the thread's DeviceIdent by trying
 * two pings in turn. A Multilogger node ping goes first, and on success the result is a
 * Multilogger ident with the serial number parsed from the reply. Otherwise an RS logger request
 * for the BCD device number is sent on the same connection, and its decoded serial goes into an RS
 * logger ident. A termination seen between steps ends Body with no result set.
 */
using EvdaVan.ConvertUtils;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol;
using Melvitia.CommService.Common.OperationThreads.DummySearchDevice;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Multilogger;
using Consts = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol.Consts;


namespace Melvitia.CommService.Logic.OperationThreads.DummySearchDevice
{
  public class AutodetectPing : OpThreadBase
  {
    public AutodetectPing(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device)
    {}


    protected override bool IsAutoStartCommNeeded()
    {return false;}


    /// <summary>
    /// Returning true lets the operation run without request data, since Body needs only the
    /// connection taken from DeviceIdent.
    /// </summary>
    protected override bool CanOpRequestDataBeNull()
    {return true;}


    protected override void Body()
    {
      DeviceIdent devIdent = new MultiLoggerIdent {ConnIdent = this.DeviceIdent.ConnIdent, ProtocolType = ProtocolTypesEnum.Multilogger};
      Command multiPingCmd = new Command(OperationId, devIdent, new MultiloggerProtocolRequest(0x00, 1, Consts.ADDRESS_ZERO, Consts.DATA_EMPTY, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup), new MultiloggerProtocolResponse());
      // Registers the expected response parameters on the ping before waiting; 1 and ADDRESS_ZERO
      // match the values passed to the request above.
      MultiloggerOpThread.EnterExpectedResponseParsToCmd(multiPingCmd, 1, Consts.ADDRESS_ZERO, 56);

      // Termination is checked before and after each blocking wait, so a stopped thread calls
      // neither SetOpSuccDone nor SetOpFailed.
      if (Terminated)
        return;

      WaitUntilCmdDone(multiPingCmd);

      if (Terminated)
        return;

      if (multiPingCmd.SuccDone)
      {// Response for multilogger ping request successfully obtained.
        // The ident built above becomes the result, so it already carries the connection and
        // protocol type; only the serial is added.
        devIdent.SerialNumber = new MultiloggerPingResponseData(((MultiloggerProtocolResponse)multiPingCmd.Response).Packet.Data).SerialNumber;
        SetOpSuccDone(new AutodetectPingResponseData {DevIdent = devIdent});
      }//if (multiPingCmd.SuccDone)
      else
      {// Multilogger ping fails, try whether RS logger number BCD request will success.
        devIdent = new RSLoggerIdent {ConnIdent = this.DeviceIdent.ConnIdent, ProtocolType = ProtocolTypesEnum.RSLogger};
        Command rsPingCmd = new Command(OperationId, devIdent, new RSLoggerProtocolRequest(RSLoggerQueryCodeEnum.RequestDataSimple, RSLoggerDataCodeEnum.DeviceBcdNumber, 0x00, 0xff), new RSLoggerProtocolResponse());

       if (Terminated)
          return;

        WaitUntilCmdDone(rsPingCmd);
        
        if (Terminated)
          return;

        // The operation fails, with DevNotRespondTimeouted, only when both the Multilogger ping
        // and this request fail.
        if (rsPingCmd.SuccDone)
        {// BCD device number obtained so it is supposed, that connected device is RS logger.
          // Decodes the BCD serial starting at offset 0 of the RS logger reply data.
          devIdent.SerialNumber = EvdaVan.ConvertUtils.Numerics.BcdSnToInt(((RSLoggerProtocolResponse) rsPingCmd.Response).Packet.Data, 0);
          SetOpSuccDone(new AutodetectPingResponseData { DevIdent = devIdent });
        }//if (rsPingCmd.SuccDone)

        else
          SetOpFailed(DevCommException.Create(DevCommErrorEnum.DevNotRespondTimeouted));
      }//else -> if (multiPingCmd.SuccDone)
    }//Body()


    protected override string GetThreadName()
    {return "AutodetectPing";}
  }//class AutodetectPing : OpThreadBase
}//namespace Logic.OperationThreads.DummySearchDevice
