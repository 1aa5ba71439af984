using System;

using Melvitia.Configuration.Types.Resources;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Trida reprezentujici interval ukladani zaznamu vyccetne realizace prevodu na sekundy.
    /// </summary>
    [Serializable]
    public class RecordInterval : ConfigEnumerator
    {
        /// <summary>
        /// default konstruktor
        /// </summary>
        /// <param name="parentConfiguration">konfigurace</param>
        public RecordInterval(Configuration parentConfiguration)
            : base(parentConfiguration) { }

        /// <summary>
        /// konstruktor vytvoří objekt Nastavení intervalu ukládání
        /// </summary>
        /// <param name="aValue">přímá hodnota nastavení intervalu</param>
        public RecordInterval(byte aValue, Configuration parentConfiguration): base(parentConfiguration)
        {
            // dataValue is expected to be a key from internalTable (0x00–0x13); ToSeconds throws
            // for any other value.
            this.dataValue = aValue;
        }

        /// <summary>
        /// The texts shown must stay in the same order as the seconds in ToSeconds, key by key.
        /// </summary>
        protected override void Initialize()
        {
            internalTable.Add(0x00, String.Format("1 {0}", StrLocal.SecStr));
            internalTable.Add(0x01, String.Format("2 {0}", StrLocal.SecStr));
            internalTable.Add(0x02, String.Format("5 {0}", StrLocal.SecStr));
            internalTable.Add(0x03, String.Format("10 {0}", StrLocal.SecStr));
            internalTable.Add(0x04, String.Format("15 {0}", StrLocal.SecStr));
            internalTable.Add(0x05, String.Format("30 {0}", StrLocal.SecStr));
            internalTable.Add(0x06, String.Format("1 {0}", StrLocal.MinStr));
            internalTable.Add(0x07, String.Format("2 {0}", StrLocal.MinStr));
            internalTable.Add(0x08, String.Format("5 {0}", StrLocal.MinStr));
            internalTable.Add(0x09, String.Format("10 {0}", StrLocal.MinStr));
            internalTable.Add(0x0A, String.Format("15 {0}", StrLocal.MinStr));
            internalTable.Add(0x0B, String.Format("30 {0}", StrLocal.MinStr));
            internalTable.Add(0x0C, String.Format("1 {0}", StrLocal.HouStr));
            internalTable.Add(0x0D, String.Format("2 {0}", StrLocal.HouStr));
            internalTable.Add(0x0E, String.Format("3 {0}", StrLocal.HouStr));
            internalTable.Add(0x0F, String.Format("4 {0}", StrLocal.HouStr));
            internalTable.Add(0x10, String.Format("6 {0}", StrLocal.HouStr));
            internalTable.Add(0x11, String.Format("8 {0}", StrLocal.HouStr));
            internalTable.Add(0x12, String.Format("12 {0}", StrLocal.HouStr));
            internalTable.Add(0x13, String.Format("24 {0}", StrLocal.HouStr));
        }
        #region persistent
        /// <summary>
        /// Převod aktuálního nastavení intervalu na sekundy. 
        /// </summary>
        /// <returns>Vrací hodnotu intervalu ve vteřinách.</returns>
        public int ToSeconds()
        {
            // Each code maps to the interval shown in Initialize; for example 0x0B is 30 min =
            // 1800 s, and 0x13 is 24 h = 86400 s.
            switch (this.DataValue)
            {
                case 0x00: return 1;
                case 0x01: return 2;
                case 0x02: return 5;
                case 0x03: return 10;
                case 0x04: return 15;
                case 0x05: return 30;
                case 0x06: return 60;
                case 0x07: return 120;
                case 0x08: return 300;
                case 0x09: return 600;
                case 0x0A: return 900;
                case 0x0B: return 1800;
                case 0x0C: return 3600;
                case 0x0D: return 7200;
                case 0x0E: return 10800;
                case 0x0F: return 14400;
                case 0x10: return 21600;
                case 0x11: return 28800;
                case 0x12: return 43200;
                case 0x13: return 86400;
                // Any code outside 0x00–0x13 throws InvalidCastException instead of returning a
                // default interval.
                default: throw new InvalidCastException(StrLocal.ExcMessage12);
            }
        }
        #endregion
    }
}
