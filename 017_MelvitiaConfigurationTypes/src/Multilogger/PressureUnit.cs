using System;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Pressure unit choice. The keys 0 to 7 are the stored byte values, so their order must stay
    /// fixed.
    /// </summary>
    [Serializable]
    public class PressureUnit : ConfigEnumerator
    {
        public PressureUnit(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
        }
        public PressureUnit(byte aValue, Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.dataValue = aValue;
        }

        /// <summary>
        /// Labels are fixed unit symbols and are not localized, unlike the time zone texts.
        /// </summary>
        protected override void Initialize()
        {
            internalTable.Add(0, "hPa");
            internalTable.Add(1, "kPa");
            internalTable.Add(2, "mbar");
            internalTable.Add(3, "mmHg");
            internalTable.Add(4, "inHg");
            internalTable.Add(5, "inH2O");
            internalTable.Add(6, "PSI");
            internalTable.Add(7, "oz/in2");
        }
    }
}
