/*
 * Record that pairs a logger input with a channel type and a text description; outside code can
 * only read the values, which are set only by the constructor.
 */
using System;

namespace Melvitia.Configuration.Types.Multilogger
{
    public class BindInputWithChannelType
    {
        public byte Input { get; private set; }
        public byte ChannelType { get; private set; }
        public String Description { get; private set; }
        /// <summary>
        /// Stores the arguments as given, with no range or null checks.
        /// </summary>
        public BindInputWithChannelType(byte input, byte channelType, string description)
        {
            Input = input;
            ChannelType = channelType;
            Description = description;
        }
    }
}
