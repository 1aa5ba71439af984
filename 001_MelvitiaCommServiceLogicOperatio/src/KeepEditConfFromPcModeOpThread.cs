/*
 * Holds the device in PC setup activity while a client edits its configuration. It starts the
 * setup-activity keeper, opens communication, reads the configuration only when needed, and
 * reports the result as soon as it has it. It then keeps the operation alive, refreshing the
 * keeper every 20 ms, until the thread is terminated or a successor operation takes over. On exit
 * it either cancels all clients and leaves the keeper running, or stops the keeper and finishes a
 * failed operation.
 */
using System;
using System.Threading;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class KeepEditConfFromPcModeOpThread : MultiloggerSetupActKeeperOpThread
    {
        public KeepEditConfFromPcModeOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        // properties
        private MultiloggerKeepEditConfFromPcModeRequestData RequestData { get { return (MultiloggerKeepEditConfFromPcModeRequestData)requestData; } }

        // methods
        protected override Type GetOpRequestDataType() { return typeof(MultiloggerKeepEditConfFromPcModeRequestData); }
        protected override void Body()
        {
            if (StartSetupActKeeping(CommunicationLibraryCommon.Protocols.BeltevoProtocols.SetupActEnum.PCSetupActive)) return;

            bool success = false;
            bool opInUndertakeBySuccessorOp = false;
            try
            {
                if (StartComm(false)) return;

                // read conf 
                MultiloggerReadConfResponseData readConfRespData = null;
                // The configuration is read when the request forces it or when the NConf reported
                // by StartComm differs from the client's. For example, request NConf 7 against
                // device NConf 7 without the force flag skips the read, and readConfResponseData
                // in the reply stays null.
                if (RequestData.ReadConfNoMatterNConfEquals || LastStartCommResponseData.NConf != RequestData.NConf)
                {
                    if (MultiloggerReadConfigurationOpThread.ReadConfigration(RequestData.readConfRequestData, GetTerminated,
                                WaitUntilCmdDoneWithSetErrorToOperation, CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                                CreateCmdExpectedSameCmdCodeAndSubAddressInResponse, RefreshSetupActKeeping,
                                SetOpProgressRatio, new ProgressBounds(), false, out readConfRespData)
                        ) return;
                }

                // set op as done
                var responseData = new MultiloggerKeepEditConfFromPcModeResponseData();
                responseData.NConf = LastStartCommResponseData.NConf;
                responseData.readConfResponseData = readConfRespData;
                // The result goes out before the wait loop, so the client has its data while the
                // setup activity is still held.
                SetOpSuccDone(responseData);
                success = true;

                // loop to signal to client that data are obtained
                while (!Terminated && !opInUndertakeBySuccessorOp)
                {
                    Thread.Sleep(20);
                    // A true result from the refresh ends the wait; the finally block then stops
                    // the keeper, and since success is already set the operation is not marked
                    // failed.
                    if (RefreshSetupActKeeping()) return;
                    if(IsOpUndertakenBySuccessorOp(out opInUndertakeBySuccessorOp)) opInUndertakeBySuccessorOp = false;
                }
            }
            catch (Exception exc) { SetOpFailed(exc); }
            finally
            {
                // cancel all op clients
                if (opInUndertakeBySuccessorOp)
                {
                    // A successor operation now owns the setup activity, so the keeper is not
                    // cancelled on this path.
                    CancelAllOpClients();
                }
                else
                {
                    try
                    {
                        // turn off setup activity keeper
                        if(!opInUndertakeBySuccessorOp) CancelSetupActKeeping();
                    }
                    catch (Exception exc) { SetOpFailed(exc); }
                    finally
                    {
                        // Reached only when no result was reported, for example after StartComm or
                        // the configuration read returned early or something threw.
                        if (!success) SetFailedOpToDone();
                    }
                }
            }
        }
        protected override string GetThreadName() { return "KeepEditConfFromPcMode"; }
    }
}
