using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Exceptions;
using System;
using System.Collections;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    // Állapoty slova
    public partial class AStateHelper
    {
        #region Own const declarations
        /// <summary>
        /// Byte length of one status word. The alarm-flag outputs below are sized from it, so no
        /// more than 16 flags fit.
        /// </summary>
        private const int ASTATE_SIZE = 2;
        #endregion

        #region Public methods
        /// <summary>
        /// Konverzia UINT16 slova zo 2 bajtov.
        /// </summary>
        /// <param name="aStateBytes">Pole bajtov</param>
        /// <param name="offset">Pozicia prveho bajtu bajtoveho pola</param>
        /// <returns>Vysledny UINT16</returns>
        public static ushort ByteArrayToAState(byte[] aStateBytes, int offset)
        {
            if (aStateBytes == null)
            {
                throw new ArgumentNullException("aStateBytes");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Also covers offset past the end, since the remaining length is then negative.
            // Exactly two bytes after offset is enough.
            if (aStateBytes.Length - offset < ASTATE_SIZE)
            {
                throw new ArgumentException("There is not enough bytes after offset in aStateBytes.");
            }

            // Little-endian: the byte at offset is the low byte. Example: bytes 0x34, 0x12 give
            // 0x1234.
            return (ushort)(aStateBytes[offset] + 256 * aStateBytes[offset + 1]);
        }

        /// <summary>
        /// Konverzia UINT16 na 2 bajty.
        /// </summary>
        /// <param name="aStateWord">UINT16 slovo</param>
        /// <returns>Vysledne 2 bajty</returns>
        public static byte[] AStateToByteArray(ushort aStateWord)
        {
            // Inverse of ByteArrayToAState: low byte first. Example: 0x1234 gives { 0x34, 0x12 }.
            return new byte[] { (byte)(aStateWord & 255), (byte)((aStateWord >> 8) & 255) };
        }
        #endregion
        #region Class Multilogger
        public static class Multilogger
        {
            /// <summary>
            /// Bits 5 and 8 through 15 are set. Only these bits take part in the alarm comparison,
            /// and the lower bits are ignored.
            /// </summary>
            private const ushort BITMASK_ALARMS = 65312;// =1111111100100000binary

            #region Private methods
            private static BitArray GetCdbMulAlarmFlagsFromAlarmSample(IAlarmSampleMultilogger sample)
            {
                // The order of this array sets the bit positions in the output: index 0 is bit 0
                // of the first byte. Reordering it changes the wire layout. It has nine flags, so
                // bit 0 of the second byte holds RtcError.
                return new BitArray(new bool[] { sample.AudioAlarmActive, sample.AlarmOutputActive,
                                                 sample.ExternalPowerLost, sample.MeasurementError,
                                                 sample.ConfigurationError, sample.SelfTestError,
                                                 sample.MemoryLimitReached, sample.EnableSignalActive,
                                                 sample.RtcError
                                               }
                                    );
            }
            #endregion
            #region Public methods
            /// <summary>
            /// Vrati hodnotu daneho bitu v Astave.
            /// </summary>
            /// <param name="aStateWord">Astav (2B).</param>
            /// <param name="aStateBit">Bit (flag).</param>
            /// <returns>Hodnota bitu (flagu).</returns>
            public static bool GetAStateBit(ushort aStateWord, AStateBitsMultiloggerEnum aStateBit)
            {
                // Shifts right by the enum value, so each enum member must equal its bit position
                // (0 to 15).
                return (((aStateWord >> (int)aStateBit) & 1) == 1);
            }

            /// <summary>
            /// Porovna hodnoty alarmovych priznakov v Astave.
            /// </summary>
            /// <param name="aStateWord1">Astav 1 (2B).</param>
            /// <param name="aStateWord2">Astav 2 (2B).</param>
            /// <returns>Vrati true, ak su v oboch Astavoch rovnake hodnoty alarmovych priznakov; inak false.</returns>
            public static bool CompareAStateAlarmFlags(ushort aStateWord1, ushort aStateWord2)
            {
                // Two words with different non-alarm bits compare as equal.
                return ((aStateWord1 & BITMASK_ALARMS) == (aStateWord2 & BITMASK_ALARMS));
            }

            /// <summary>
            /// Naplni zaznam alarmov pre multilogger.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre multilogger.</param>
            public static void FillAlarmSampleFromAState(ushort aStateWord, IAlarmSampleMultilogger sample)
            {
                if (sample == null)
                {
                    throw new ArgumentNullException("sample");
                }
                // Each flag is read from the bit position given by its enum. This is independent
                // of the packing order used by GetCdbMulAlarmFlagsFromAlarmSample.
                sample.ExternalPowerLost = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.ExternalPowerSupplyAbsent);
                sample.MeasurementError = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.MeasErrorOnAnyChannel);
                sample.ConfigurationError = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.ConfError);
                sample.SelfTestError = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.SelfTestError);
                sample.MemoryLimitReached = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.MemoryLimitExceeded);
                sample.AlarmOutputActive = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.AlarmOutActive);
                sample.AudioAlarmActive = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.InternalAccousticActive);
                sample.EnableSignalActive = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.EnableSignalActive);
                sample.RtcError = GetAStateBit(aStateWord, AStateBitsMultiloggerEnum.RtcError);
            }

            /// <summary>
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre multilogger.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static byte[] GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(IAlarmSampleMultilogger sample)
            {
                BitArray bits = GetCdbMulAlarmFlagsFromAlarmSample(sample);
                // Nizsi bajt
                byte[] statusBytes = new byte[ASTATE_SIZE];
                // BitArray.CopyTo packs bit i into byte i/8, bit i%8. Array elements that no flag
                // covers remain zero.
                bits.CopyTo(statusBytes, 0);
                return statusBytes;
            }

            /// <summary>
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre multilogger.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static ushort GetCdbMulAlarmFlagsFromAlarmSampleAsInt(IAlarmSampleMultilogger sample)
            {
                BitArray bits = GetCdbMulAlarmFlagsFromAlarmSample(sample);
                // Nizsi bajt
                byte[] statusBytes = new byte[ASTATE_SIZE];
                bits.CopyTo(statusBytes, 0);
                // The bytes are reversed before BitConverter on a little-endian platform, so the
                // first packed byte becomes the high byte. Example: only AudioAlarmActive set
                // gives { 0x01, 0x00 }, reversed to 0x0100. This differs from ByteArrayToAState on
                // the same bytes.
                Array.Reverse(statusBytes);
                return BitConverter.ToUInt16(statusBytes, 0);
            }

            /// <summary>
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="aStateWord">Astav.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static byte[] GetCdbMulAlarmFlagsFromAstateIntAsBytes(ushort aStateWord)
            {
                // This re-maps the flags from the device word's bit positions into the packing
                // order of the alarm-flag array. The two layouts are not assumed to match.
                TmpAlrmSampleForFlagsOnly tmp = new TmpAlrmSampleForFlagsOnly();
                FillAlarmSampleFromAState(aStateWord, tmp);
                return GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(tmp);
            }
            #endregion
            #region Helper classes
            //fun star: You cannot create an actual instance of an interface, but you can create an instance of a class that implements the interface.
            private class TmpAlrmSampleForFlagsOnly : IAlarmSampleMultilogger
            {
                #region Public properties
                public bool ExternalPowerLost { get; set; }
                public bool MeasurementError { get; set; }
                public bool ConfigurationError { get; set; }
                public bool SelfTestError { get; set; }
                public bool MemoryLimitReached { get; set; }
                public bool AlarmOutputActive { get; set; }
                public bool AudioAlarmActive { get; set; }
                public bool EnableSignalActive { get; set; }
                public bool RtcError { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        #region Class ULogger
        public static class ULogger
        {
            /// <summary>
            /// Bits 4 through 15 are set, and the low four bits are left out of the comparison.
            /// </summary>
            private const ushort BITMASK_ALARMS = 65520;// = 1111111111110000binary

            #region Private methods
            private static BitArray GetCdbAlarmFlagsFromAlarmSample(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                // The position in this array is the bit index in the packed output, so the twelve
                // flags fill bit 0 of byte 0 through bit 3 of byte 1. Reordering changes the
                // encoded layout.
                return new BitArray(new bool[] { sample.OpticalAlarmActive, sample.MemoryFull,
                                                 sample.MemoryLimitExceeded, sample.ConfigurationError,
                                                 sample.MeasurementError, sample.ExternalPowerError,
                                                 sample.ExternalPowerPresent, sample.LowBattery,
                                                 sample.EmptyBattery, sample.RecordingActive,
                                                 sample.OutRS232SignalActive, sample.AcousticAlarmActive
                                               }
                                    );
            }
            #endregion

            #region Public methods
            /// <summary>
            /// Vrati hodnotu daneho bitu v Astave.
            /// </summary>
            /// <param name="aStateWord">Astav (2B).</param>
            /// <param name="aStateBit">Bit (flag).</param>
            /// <returns>Hodnota bitu (flagu).</returns>
            public static bool GetAStateBit(ushort aStateWord, ULoggerProtocol.AStateBitsULoggerEnum aStateBit)
            {
                return (((aStateWord >> (int)aStateBit) & 1) == 1);
            }

            /// <summary>
            /// Porovna hodnoty alarmovych priznakov v Astave.
            /// </summary>
            /// <param name="aStateWord1">Astav 1 (2B).</param>
            /// <param name="aStateWord2">Astav 2 (2B).</param>
            /// <returns>Vrati true, ak su v oboch Astavoch rovnake hodnoty alarmovych priznakov; inak false.</returns>
            public static bool CompareAStateAlarmFlags(ushort aStateWord1, ushort aStateWord2)
            {
                return ((aStateWord1 & BITMASK_ALARMS) == (aStateWord2 & BITMASK_ALARMS));
            }

            /// <summary>
            /// Naplni zaznam alarmov pre logger.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre logger.</param>
            public static void FillAlarmSampleFromAState(ushort aStateWord, ULoggerProtocol.IAlarmSampleULogger sample)
            {
                if (sample == null)
                {
                    throw new ArgumentNullException("sample");
                }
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
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre logger.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static byte[] GetCdbAlarmFlagsFromAlarmSampleAsBytes(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                BitArray bits = GetCdbAlarmFlagsFromAlarmSample(sample);
                // Nizsi bajt
                byte[] statusBytes = new byte[ASTATE_SIZE];
                bits.CopyTo(statusBytes, 0);
                return statusBytes;
            }

            /// <summary>
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="sample">Naplnany zaznam alarmov pre logger.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static ushort GetCdbAlarmFlagsFromAlarmSampleAsInt(ULoggerProtocol.IAlarmSampleULogger sample)
            {
                BitArray bits = GetCdbAlarmFlagsFromAlarmSample(sample);
                // Nizsi bajt
                byte[] statusBytes = new byte[ASTATE_SIZE];
                bits.CopyTo(statusBytes, 0);
                // The first packed byte becomes the high byte of the result. Example: only
                // OpticalAlarmActive set gives 0x0100.
                Array.Reverse(statusBytes);
                return BitConverter.ToUInt16(statusBytes, 0);
            }

            /// <summary>
            /// Vrati flagy jednotliivych alarmov v Astave specifikovanom v parametri.
            /// </summary>
            /// <param name="aStateWord">Astav.</param>
            /// <returns>2 bajty, ktore obsahuju flagy jednotliivych alarmov v Astave specifikovanom v parametri.</returns>
            public static byte[] GetCdbMulAlarmFlagsFromAstateIntAsBytes(ushort aStateWord)
            {
                // The name carries "Mul", but the method packs ULogger flags through
                // GetCdbAlarmFlagsFromAlarmSampleAsBytes.
                TmpAlrmSampleForFlagsOnly tmp = new TmpAlrmSampleForFlagsOnly();
                FillAlarmSampleFromAState(aStateWord, tmp);
                return GetCdbAlarmFlagsFromAlarmSampleAsBytes(tmp);
            }
            #endregion
            #region Helper classes
            //fun star: You cannot create an actual instance of an interface, but you can create an instance of a class that implements the interface.
            private class TmpAlrmSampleForFlagsOnly : ULoggerProtocol.IAlarmSampleULogger
            {
                #region Public properties
                public bool ExternalPowerError { get; set; }
                public bool MeasurementError { get; set; }
                public bool ConfigurationError { get; set; }
                public bool MemoryLimitExceeded { get; set; }
                public bool MemoryFull { get; set; }
                public bool LowBattery { get; set; }
                public bool EmptyBattery { get; set; }
                public bool ExternalPowerPresent { get; set; }
                public bool OutRS232SignalActive { get; set; }
                public bool RecordingActive { get; set; }
                public bool OpticalAlarmActive { get; set; }
                public bool AcousticAlarmActive { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
