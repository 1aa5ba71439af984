/*
 * Base of the Multilogger operation threads that hold the device in a setup activity while they
 * work: the configuration edited from the PC (PCSetupActive) or the data memory read or erased
 * (RecordReadActive). The activity is started by command 0x1C, started again each
 * SETUP_ACT_REFRESH_PERIOD while the operation refreshes it (the device drops an activity nobody
 * keeps) and canceled at the end. A chained successor keeps the activity its ancestor left the
 * device in.
 */
using System;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public abstract class MultiloggerSetupActKeeperOpThread : MultiloggerOpThread
    {
        private static readonly TimeSpan SETUP_ACT_REFRESH_PERIOD = TimeSpan.FromSeconds(2);

        // data of command 0x1C
        private const int SETUP_ACT_PC_START = 0;
        private const int SETUP_ACT_PC_CANCEL = 1;
        private const int SETUP_ACT_RECORD_READ_START = 9;
        private const int SETUP_ACT_RECORD_READ_CANCEL = 10;

        private SetupActEnum keptSetupAct = SetupActEnum.NoneInProgress;
        private DateTime lastRefresh;

        protected MultiloggerSetupActKeeperOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) : base(operationId, cmdsTable, device) { }

        /// <summary>
        /// Starts the setup activity; true when the operation is to stop.
        /// </summary>
        protected bool StartSetupActKeeping(SetupActEnum setupAct)
        {
            if (SetSetupAct(GetSetupActCode(setupAct, true), true))
                return true;
            keptSetupAct = setupAct;
            lastRefresh = DateTime.Now;
            return false;
        }

        /// <summary>
        /// Starts the kept activity again when its period ran out; true when the operation is to stop.
        /// </summary>
        protected bool RefreshSetupActKeeping()
        {
            if (Terminated)
                return true;
            if (keptSetupAct == SetupActEnum.NoneInProgress)
            {
                // taken over from the chain ancestor: the activity the device says it is in
                if (LastStartCommResponseData == null || LastStartCommResponseData.WhatSetupActSays == SetupActEnum.NoneInProgress)
                    return false;
                keptSetupAct = LastStartCommResponseData.WhatSetupActSays;
                lastRefresh = DateTime.Now;
            }
            if (DateTime.Now - lastRefresh < SETUP_ACT_REFRESH_PERIOD)
                return false;
            lastRefresh = DateTime.Now;
            return SetSetupAct(GetSetupActCode(keptSetupAct, true), false);
        }

        /// <summary>
        /// Cancels the kept activity on the device; a failed command throws its error.
        /// </summary>
        protected void CancelSetupActKeeping()
        {
            if (keptSetupAct == SetupActEnum.NoneInProgress)
                return;
            SetupActEnum setupAct = keptSetupAct;
            keptSetupAct = SetupActEnum.NoneInProgress;
            Command cmd = CreateCmdForOkResponse(CMD_SET_SETUP_ACT, Consts.ADDRESS_ZERO, new byte[] { (byte)GetSetupActCode(setupAct, false) });
            cmd.SendAfterOpEnded = true;
            cmdsTable.Add(cmd);
            cmd.DoneWaitHandle.WaitOne();
            if (!cmd.SuccDone)
                throw cmd.Exception;
        }

        private static int GetSetupActCode(SetupActEnum setupAct, bool start)
        {
            switch (setupAct)
            {
                case SetupActEnum.PCSetupActive:
                    return start ? SETUP_ACT_PC_START : SETUP_ACT_PC_CANCEL;
                case SetupActEnum.RecordReadActive:
                    return start ? SETUP_ACT_RECORD_READ_START : SETUP_ACT_RECORD_READ_CANCEL;
                default:
                    throw new ArgumentException(string.Format("Setup activity {0} is not started from the PC.", setupAct), "setupAct");
            }
        }
    }
}
