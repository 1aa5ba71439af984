using Melvitia.Exceptions;
using System;
using System.Collections;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    public static class SetupActHelper
    {
        /// <summary>
        /// Vrati co vyznamnu ma byte podltebny pomenenu hodnotu SetupAct. Ak to
        /// neviem urcit, vratim SetupActEnum.NoneInProgress.
        /// </summary>
        public static SetupActEnum WhatSetupActSays(byte setupActByte)
        {
            // Bit i of the BitArray is bit i of the byte, least significant first.
            BitArray bits = new BitArray(new byte[] { setupActByte });
            // The lowest set bit wins when several are set. Example: 0x06 gives PCSetupActive.
            // Bits 4 through 7 alone give NoneInProgress.
            if (bits[0])
            {
                return SetupActEnum.KeyboardSetupActive;
            }
            if (bits[1])
            {
                return SetupActEnum.PCSetupActive;
            }
            if (bits[2])
            {
                return SetupActEnum.WebSetupActive;
            }
            if (bits[3])
            {
                return SetupActEnum.RecordReadActive;
            }
            return SetupActEnum.NoneInProgress;
        }

        public static DevCommErrorEnum SetupActEnumToOperationErrorEnum(SetupActEnum value)
        {
            switch (value)
            {
                case SetupActEnum.KeyboardSetupActive:
                    return DevCommErrorEnum.KeyboardSetupActiveDetected;
                case SetupActEnum.PCSetupActive:
                    return DevCommErrorEnum.PCSetupActiveDetected;
                case SetupActEnum.WebSetupActive:
                    return DevCommErrorEnum.WebSetupActiveDetected;
                case SetupActEnum.RecordReadActive:
                    return DevCommErrorEnum.RecordReadActiveDetected;
                // NoneInProgress and any unknown value throw here, so callers must map only an
                // active setup state.
                default:
                    throw new ArgumentException("SetupActEnumToOperationErrorEnum call with illegal argument.");
            }
        }
    }
}
