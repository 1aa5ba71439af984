/*
 * Sends one device command (code 0x1A, command group 3, four zero data bytes and an empty second
 * block) while the record-read setup activity is held. It then reports success unless the thread
 * was terminated or a successor operation took over. The keeper is cancelled only when the command
 * fails.
 */
using System;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Logic.OperationThreads.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class QuickFlashErase : MultiloggerSetupActKeeperOpThread
    {
        public QuickFlashErase(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        protected override string GetThreadName() { return "QuickFlashErase"; }
        protected override bool CanOpRequestDataBeNull() { return true; }
        protected override void Body()
        {
            if (StartSetupActKeeping(SetupActEnum.RecordReadActive)) return;

            bool success = false;
            bool opInUndertakeBySuccessorOp = false;
            try
            {
                // prepare cmd
                Command cmd = CreateCmdForOkResponse(0x1A, new byte[4], new byte[0], MultiloggerProtocolCmdGroupEnum.CmdGroup3);
                // wait until cmd done
                if (WaitUntilCmdDoneWithSetErrorToOperation(cmd)) return;

                // The keeper is deliberately left running once the command has completed; only a
                // failure cancels it below.
                success = true;
            }
            catch (Exception exc) { SetOpFailed(exc); }
            finally
            {
                try
                {
                    if (!success) CancelSetupActKeeping();
                }
                catch (Exception exc) { SetOpFailed(exc); }
                finally
                {
                    // Runs on every path, including the early return after a failed command, and
                    // reports whether a successor operation took over.
                    SetOpToDoneIfOpInFailedState(out opInUndertakeBySuccessorOp);
                }
            }

            // After the early return inside try this line is never reached, so success is reported
            // only after a completed command.
            if (opInUndertakeBySuccessorOp || Terminated) return;


            SetOpSuccDone();
        }
    }
}
