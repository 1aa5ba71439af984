using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    /// <summary>
    /// A Multilogger AState word as a reply carries it (low byte first), and the Multilogger helpers
    /// that the record codecs and the database storers call without naming the device family.
    /// </summary>
    public partial class AStateHelper
    {
        private readonly ushort aStateWord;

        public AStateHelper(byte[] aStateBytes)
        {
            aStateWord = ByteArrayToAState(aStateBytes, 0);
        }

        public bool this[AStateBitsMultiloggerEnum aStateBit]
        {
            get { return Multilogger.GetAStateBit(aStateWord, aStateBit); }
        }

        /// <summary>
        /// True when the two words hold the same alarm states, so that a record needs no new sample.
        /// </summary>
        public static bool CompareTwoAStatesForRecord(ushort aStateWord1, ushort aStateWord2)
        {
            return Multilogger.CompareAStateAlarmFlags(aStateWord1, aStateWord2);
        }

        public static void FillAlarmSampleMultiloggerFromAState(ushort aStateWord, IAlarmSampleMultilogger sample)
        {
            Multilogger.FillAlarmSampleFromAState(aStateWord, sample);
        }

        public static byte[] GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(IAlarmSampleMultilogger sample)
        {
            return Multilogger.GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(sample);
        }

        public static ushort GetCdbMulAlarmFlagsFromAlarmSampleAsInt(IAlarmSampleMultilogger sample)
        {
            return Multilogger.GetCdbMulAlarmFlagsFromAlarmSampleAsInt(sample);
        }
    }
}
