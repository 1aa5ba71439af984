using System;
using System.Collections;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    /// <summary>
    /// Contains methods for working with AState and astate_... values.
    /// </summary>
    public static class BeltevoProtoAStateHelper
    {
        private const int ASTATE_SIZE = 2;

        /// <summary>
        /// Converts byte array in format lo, hi (to be taken from <paramref name="aStateBytes"/> at <paramref name="offset"/>) as part of the packet to AState number.
        /// </summary>
        /// <param name="aStateBytes">Byte[] from the packet.</param>
        /// <param name="offset">Index of first byte (lo) in the <paramref name="aStateBytes"/> array of the astate as part of packet.</param>
        public static UInt16 ByteArrayToAState(byte[] aStateBytes, int offset)
        {
            if (aStateBytes == null)
                throw new ArgumentNullException(nameof(aStateBytes));

            if (offset < 0)
                throw new ArgumentOutOfRangeException(nameof(offset));

            if (aStateBytes.Length - offset < ASTATE_SIZE)
                throw new ArgumentException("There is not enough bytes after offset in aStateBytes.");

            // Convert 2-bytes number as Little-endian into UInt16
            return (UInt16) ((UInt16) aStateBytes[offset] + 256 * (UInt16) aStateBytes[offset + 1]);
        }

        /// <summary>
        /// Converts AState number to byte array (lo, hi).
        /// </summary>
        /// <param name="aStateWord">Current AState word.</param>
        public static byte[] AStateToByteArray(UInt16 aStateWord)
        {
            // convert AState word to lo, hi as in packet response

            return new []
            {
                (byte) (aStateWord & 0xFF),
                (byte) ((aStateWord >> 8) & 0xFF) // hi
            };
        }

        #region Multilogger helper methods

        public static class Multilogger
        {
            private const UInt16 BITMASK_ALARMS = 0xFF20;

            private static BitArray GetCdbMulAlarmFlagsFromAlarmSample(MultiloggerProtocol.IAlarmSampleMultilogger sample)
            {
                return new BitArray(new[]
                {
                    sample.AudioAlarmActive,
                    sample.AlarmOutputActive,
                    sample.ExternalPowerLost,
                    sample.MeasurementError,
                    sample.ConfigurationError,
                    sample.SelfTestError,
                    sample.MemoryLimitReached,
                    sample.EnableSignalActive,
                    sample.RtcError
                });
            }

            /// <summary>
            /// Gets value of specified flag from astate word for Multilogger.
            /// </summary>
            public static bool GetAStateBit(UInt16 aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum aStateBit)
            {
                return ((aStateWord >> (int) aStateBit) & 1) == 1;
            }

            /// <summary>
            /// Comparing of two AState words for Multilogger - only the bits that can cause fire event are compared,
            /// i. e. bits for the alarm states.
            /// </summary>
            public static bool CompareAStateAlarmFlags(UInt16 aStateWord1, UInt16 aStateWord2)
            {
                return (aStateWord1 & BITMASK_ALARMS) == (aStateWord2 & BITMASK_ALARMS);
            }

            /// <summary>
            /// Fills all alarm flags in given alarm sample from the astate word from Multilogger response.
            /// </summary>
            public static void FillAlarmSampleFromAState(UInt16 aStateWord, MultiloggerProtocol.IAlarmSampleMultilogger sample)
            {
                if (sample == null)
                    throw new ArgumentNullException(nameof(sample));

                sample.ExternalPowerLost = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.ExternalPowerSupplyAbsent);
                sample.MeasurementError = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.MeasErrorOnAnyChannel);
                sample.ConfigurationError = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.ConfError);
                sample.SelfTestError = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.SelfTestError);
                sample.MemoryLimitReached = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.MemoryLimitExceeded);
                sample.AlarmOutputActive = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.AlarmOutActive);
                sample.AudioAlarmActive = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.InternalAccousticActive);
                sample.EnableSignalActive = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.EnableSignalActive);
                sample.RtcError = GetAStateBit(aStateWord, MultiloggerProtocol.AStateBitsMultiloggerEnum.RtcError);
            }

            /// <summary>
            /// Reads alarm flags values from given alarms sample and creates cdb_mul_alarm_flags value in bytes array (lo, hi) for Multilogger.
            /// </summary>
            public static byte[] GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(MultiloggerProtocol.IAlarmSampleMultilogger sample)
            {
                var bitArray = GetCdbMulAlarmFlagsFromAlarmSample(sample);

                byte[] cdbMulAlarmFlags = new byte[2];
                bitArray.CopyTo(cdbMulAlarmFlags, 0);

                return cdbMulAlarmFlags;
            }

            /// <summary>
            /// Reads alarm flags values from given alarms sample and creates cdb_mul_alarm_flags value as UInt16 for further processing and conversion byte[] for Multilogger.
            /// </summary>
            public static UInt16 GetCdbMulAlarmFlagsFromAlarmSampleAsInt(MultiloggerProtocol.IAlarmSampleMultilogger sample)
            {
                var bitArray = GetCdbMulAlarmFlagsFromAlarmSample(sample);

                byte[] cdbMulAlarmFlags = new byte[2];
                bitArray.CopyTo(cdbMulAlarmFlags, 0);

                // as we are converting the value as two bytes in little-endian we need to swap it.
                Array.Reverse(cdbMulAlarmFlags);

                return BitConverter.ToUInt16(cdbMulAlarmFlags, 0);
            }

            /// <summary>
            /// Creates cdb_mul_alarm_flags value as bytes array (lo, hi) for further processing and conversion byte[] for Multilogger,
            /// using methods for creating Getting cdb_mul_alarm_flags from alarm sample.
            /// Astate value is useful when processing events for Multilogger and it is difficult to fill the sample data from events.
            /// </summary>
            public static byte[] GetCdbMulAlarmFlagsFromAstateIntAsBytes(UInt16 aStateWord)
            {
                var sample = new TmpAlrmSampleForFlagsOnly();
                FillAlarmSampleFromAState(aStateWord, sample);

                return GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(sample);
            }

            private class TmpAlrmSampleForFlagsOnly : MultiloggerProtocol.IAlarmSampleMultilogger
            {
                public bool ExternalPowerLost
                {
                    get;
                    set;
                }

                public bool MeasurementError
                {
                    get;
                    set;
                }

                public bool ConfigurationError
                {
                    get;
                    set;
                }

                public bool SelfTestError
                {
                    get;
                    set;
                }

                public bool MemoryLimitReached
                {
                    get;
                    set;
                }

                public bool AlarmOutputActive
                {
                    get;
                    set;
                }

                public bool AudioAlarmActive
                {
                    get;
                    set;
                }

                public bool EnableSignalActive
                {
                    get;
                    set;
                }

                public bool RtcError
                {
                    get;
                    set;
                }
            }
        }

        #endregion

        #region ULogger helper methods

        public static class ULogger
        {
            private const UInt16 BITMASK_ALARMS = 0xFFF0;

            private static BitArray GetCdbAlarmFlagsFromAlarmSample(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                return new BitArray(new[]
                {
                    sample.OpticalAlarmActive,
                    sample.MemoryFull,
                    sample.MemoryLimitExceeded,
                    sample.ConfigurationError,
                    sample.MeasurementError,
                    sample.ExternalPowerError,
                    sample.ExternalPowerPresent,
                    sample.LowBattery,
                    sample.EmptyBattery,
                    sample.RecordingActive,
                    sample.OutRS232SignalActive,
                    sample.AcousticAlarmActive
                });
            }

            /// <summary>
            /// Gets single flag from AState word for ULogger.
            /// </summary>
            public static bool GetAStateBit(UInt16 aStateWord, ULoggerProtocol.AStateBitsULoggerEnum aStateBit)
            {
                return ((aStateWord >> (int) aStateBit) & 1) == 1;
            }

            /// <summary>
            /// Comparing of two AState words for ULogger - only the bits that can cause fire event are compared,
            /// i. e. bits for the alarm states.
            /// </summary>
            public static bool CompareAStateAlarmFlags(UInt16 aStateWord1, UInt16 aStateWord2)
            {
                return (aStateWord1 & BITMASK_ALARMS) == (aStateWord2 & BITMASK_ALARMS);
            }

            /// <summary>
            /// Fills all alarm flags in given alarm sample from the astate word from ULogger response.
            /// </summary>
            public static void FillAlarmSampleFromAState(UInt16 aStateWord, ULoggerProtocol.IAlarmSampleULogger sample)
            {
                if (sample == null)
                    throw new ArgumentNullException(nameof(sample));

                sample.ExternalPowerError = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.ExternalPowerError);
                sample.MeasurementError = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.MeasurementError);
                sample.ConfigurationError = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.ConfigurationError);
                sample.MemoryLimitExceeded = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.MemoryLimitExceeded);
                sample.MemoryFull = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.MemoryFull);
                sample.LowBattery = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.LowBattery);
                sample.EmptyBattery = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.EmptyBattery);
                sample.ExternalPowerPresent = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.ExternalPowerPresent);
                sample.OutRS232SignalActive = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.OutRS232SignalActive);
                sample.RecordingActive = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.RecordingActive);
                sample.OpticalAlarmActive = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.OpticalAlarmActive);
                sample.AcousticAlarmActive = GetAStateBit(aStateWord, ULoggerProtocol.AStateBitsULoggerEnum.AcousticAlarmActive);
            }

            /// <summary>
            /// Reads alarm flags values from given alarms sample and creates cdb_alarm_flags value in bytes array (lo, hi) for ULogger.
            /// </summary>
            public static byte[] GetCdbAlarmFlagsFromAlarmSampleAsBytes(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                var bitArray = GetCdbAlarmFlagsFromAlarmSample(sample);

                byte[] cdbMulAlarmFlags = new byte[2];
                bitArray.CopyTo(cdbMulAlarmFlags, 0);

                return cdbMulAlarmFlags;
            }

            /// <summary>
            /// Reads alarm flags values from given alarms sample and creates cdb_alarm_flags value as UInt16 for further processing and conversion byte[] for ULogger.
            /// </summary>
            public static UInt16 GetCdbAlarmFlagsFromAlarmSampleAsInt(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                var bitArray = GetCdbAlarmFlagsFromAlarmSample(sample);

                byte[] cdbMulAlarmFlags = new byte[2];
                bitArray.CopyTo(cdbMulAlarmFlags, 0);

                // as we are converting the value as two bytes in little-endian we need to swap it.
                Array.Reverse(cdbMulAlarmFlags);

                return BitConverter.ToUInt16(cdbMulAlarmFlags, 0);
            }

            /// <summary>
            /// Creates cdb_alarm_flags value as bytes array (lo, hi) for further processing and conversion byte[] for ULogger
            /// using methods for creating Getting cdb_alarm_flags from alarm sample.
            /// Astate value is useful when processing events for ULogger and it is difficult to fill the sample data from events.
            /// </summary>
            public static byte[] GetCdbMulAlarmFlagsFromAstateIntAsBytes(UInt16 aStateWord)
            {
                var sample = new TmpAlrmSampleForFlagsOnly();
                FillAlarmSampleFromAState(aStateWord, sample);

                return GetCdbAlarmFlagsFromAlarmSampleAsBytes(sample);
            }

            private class TmpAlrmSampleForFlagsOnly : ULoggerProtocol.IAlarmSampleULogger
            {
                public bool ExternalPowerError
                {
                    get;
                    set;
                }

                public bool MeasurementError
                {
                    get;
                    set;
                }

                public bool ConfigurationError
                {
                    get;
                    set;
                }

                public bool MemoryLimitExceeded
                {
                    get;
                    set;
                }

                public bool MemoryFull
                {
                    get;
                    set;
                }

                public bool LowBattery
                {
                    get;
                    set;
                }

                public bool EmptyBattery
                {
                    get;
                    set;
                }

                public bool ExternalPowerPresent
                {
                    get;
                    set;
                }

                public bool OutRS232SignalActive
                {
                    get;
                    set;
                }

                public bool RecordingActive
                {
                    get;
                    set;
                }

                public bool OpticalAlarmActive
                {
                    get;
                    set;
                }

                public bool AcousticAlarmActive
                {
                    get;
                    set;
                }
            }
        }

        #endregion
    }
}
