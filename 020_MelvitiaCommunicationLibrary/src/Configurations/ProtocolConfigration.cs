/*
 * Plain settings objects for the communication protocols and the physical layer: a shared base
 * holds attempt counts and retry waits, and each protocol subclass adds its own timeout
 * properties. The classes carry no logic beyond one constructor default.
 */
using Melvitia.CommunicationLibrary.Protocols;

namespace Melvitia.CommunicationLibrary.Configurations
{
    public class ProtocolConfigration
    {
        public ProtocolConfigration()
        {
            // This is the only non-zero default; every other property, here and in the subclasses,
            // starts at 0 until it is set.
            ResetCommFromAttempt = 2;
        }

        public int NumOfAttempts { get; set; }
        public int WaitBeforeNextAttempt { get; set; }
        public int WaitBeforeNextAttemptIfDeviceRespondedError { get; set; }
        public int ResetCommFromAttempt { get; set; }
    }

    public class BeltevoProtocolWithPNConfiguration : ProtocolConfigration
    {
        public int TimeoutFrameDetect { get; set; }
        public int FrameDetectMaxIllegalChars { get; set; }
        public int TimeoutCharToChar { get; set; }
        public int NumOfIgnoredUnexpectedResponses { get; set; }
    }

    public class RSLoggerProtocolConfiguration : ProtocolConfigration
    {
        public int FirstCharToCharTimeout { get; set; }
        public int ChartToCharTimeout { get; set; }
        public int EraseDataMem2ndResponseFirstCharToCharTimeout { get; set; }
        public int EraseDataMem2ndResponseChartToCharTimeout { get; set; }

    }

    public class CommeterProtocolConfiguration : ProtocolConfigration
    {
        public int FirstCharToCharTimeout { get; set; }
        public int ChartToCharTimeout { get; set; }
        public int EraseDataMem2ndResponseFirstCharToCharTimeout { get; set; }
        public int EraseDataMem2ndResponseChartToCharTimeout { get; set; }

    }

    /// <summary>
    /// Abstract, so only its empty subclasses are created; they inherit these two timeouts plus the
    /// base retry settings unchanged.
    /// </summary>
    public abstract class FirstCharAndNextBaseProtocolConfiguration : ProtocolConfigration
    {
        public int FirstCharToCharTimeout { get; set; }
        public int ChartToCharTimeout { get; set; }
    }

    public class XPortFlashProtocolConfiguration : FirstCharAndNextBaseProtocolConfiguration
    {
    }

    public class MspBootloaderProtocolConfiguration : FirstCharAndNextBaseProtocolConfiguration
    {
    }

    public class FlashMonitorProtocolConfiguration : FirstCharAndNextBaseProtocolConfiguration
    {
    }


    /// <summary>
    /// Not derived from the protocol base, so it has no attempt settings and no
    /// ResetCommFromAttempt default; all four values start at 0.
    /// </summary>
    public class PhysicalLayerTimeouts
    {
        public int OpenCommMaxAttempts { get; set; }
        public int OpenCommWaitBeforeNextAttempt { get; set; }
        public int WaitBeforeClose { get; set; }
        public int ConnectTimeout { get; set; }
    }
}
