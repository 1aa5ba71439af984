/*
 * A configuration-transfer request holding its transfer type, the protocol payload and a Version
 * defaulting to 1.
 */
using System;
using TransferJSONProtocolLibrary;
using CalleLia.Enums;

namespace CalleLia.VM
{
    public class ConfigurationTransferVM
    {
        public int Version { get; set; } = 1;

        public ConfigurationTransferEnum TransferType { get; set; }

        public TransferJSONProtocol ConfData { get; set; }
    }
}
