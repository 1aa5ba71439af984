/*
 * Holds four integer settings for the multilogger protocol on top of the base protocol
 * configuration, with no defaults or range checks.
 */
using System;

namespace Melvitia.CommunicationLibrary.Configurations
{
    public class MultiloggerProtocolConfiguration : ProtocolConfigration
    {
        public Int32 TimeoutFrameDetect { get; set; }
        public Int32 FrameDetectMaxIllegalChars { get; set; }
        public Int32 TimeoutCharToChar { get; set; }
        public Int32 NumOfIgnoredUnexpectedResponses { get; set; }
    }
}
