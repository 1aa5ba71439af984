/*
 * Describes a Multilogger request. The sender, command code, sub-address and data go to the
 * BeltevoProtocolWithPNRequest base. A command group is kept alongside them, read through CmdGroup
 * and shown in the debug output.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;
using System.Text;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public class MultiloggerProtocolRequest : BeltevoProtocolWithPNRequest
    {
        /// <summary>
        /// Set only by the constructor; CmdGroup exposes it read-only.
        /// </summary>
        MultiloggerProtocolCmdGroupEnum cmdGroup;
        public MultiloggerProtocolCmdGroupEnum CmdGroup { get => cmdGroup; }

        public MultiloggerProtocolRequest(byte sender, byte commandCode, byte[] subAddress, byte[] data, MultiloggerProtocolCmdGroupEnum cmdGroup) : base(sender, commandCode, subAddress, data)
        {
            this.cmdGroup = cmdGroup;
        }

        public override string ToDebugString()
        {
            StringBuilder sb = new StringBuilder(base.ToDebugString());
            // Added after the base debug text, so the group is always the last line.
            sb.AppendLine(String.Format("cmdGroup: {0}", cmdGroup));
            return sb.ToString();
        }
    }
}
