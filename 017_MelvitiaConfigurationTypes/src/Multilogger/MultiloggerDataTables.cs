using Melvitia.Configuration.Types.Resources;
using System.Collections.Generic;

namespace Melvitia.Configuration.Types.Multilogger
{
    public static class MultiloggerDataTables
    {
        /// <summary>
        /// One probe type can appear several times with different channel types. For example, probe
        /// 0x12 maps to temperature with channel 0x00 and to humidity-derived quantities with
        /// channels 0x01 and 0x10–0x14, so lookups must use both bytes.
        /// </summary>
        public static List<BindProbeTypeWithChannelType> GetBindingInputsWithChannesl()
        {
            // A new list is built on every call, so callers may change it freely, and the
            // localized strings are read at the time of the call.
            return new List<BindProbeTypeWithChannelType>
                                                {
                                                    new BindProbeTypeWithChannelType(0x00 , 0x00, StrLocal.DisabledStr),
                                                    // teplota
                                                    new BindProbeTypeWithChannelType(0x10, 0x00, StrLocal.TemperatureStr), //Sonda NiCr - Ni CuNi
                                                    new BindProbeTypeWithChannelType(0x11, 0x00, StrLocal.TemperatureStr), //Sonda Pt100/Pt1000
                                                    new BindProbeTypeWithChannelType(0x12, 0x00, StrLocal.TemperatureStr), //Sonda humidity
                                                    // rel. vlhkost
                                                    new BindProbeTypeWithChannelType(0x12, 0x01, StrLocal.RelativeHumidityStr), // Zaváže se s teplotou ze sondy humidity
                                                    // bod mrazu
                                                    new BindProbeTypeWithChannelType(0x12, 0x10, StrLocal.DewPointStr), // Zaváže se s teplotou ze sondy humidity
                                                    // absolutní vlhkost
                                                    new BindProbeTypeWithChannelType(0x12, 0x11, StrLocal.AbsoluteHumidityStr), // Zaváže se s teplotou ze sondy humidity
                                                    // specifické vlhkost
                                                    new BindProbeTypeWithChannelType(0x12, 0x12, StrLocal.SpecificHumidityStr), // Zaváže se s teplotou ze sondy humidity
                                                    // směšovací poměr
                                                    new BindProbeTypeWithChannelType(0x12, 0x13, StrLocal.MixRatioStr), // Zaváže se s teplotou ze sondy humidity
                                                    // merna entalpie
                                                    new BindProbeTypeWithChannelType(0x12, 0x14, StrLocal.SpecificEnthalpyStr), // Zaváže se s teplotou ze sondy humidity
                                                    // thermocouple
                                                    new BindProbeTypeWithChannelType(0x20, 0x00, StrLocal.ThermocoupleStr + " K"), // Termoclánek K
                                                    new BindProbeTypeWithChannelType(0x21, 0x00, StrLocal.ThermocoupleStr + " J"), // Termoclánek J
                                                    new BindProbeTypeWithChannelType(0x22, 0x00, StrLocal.ThermocoupleStr + " S"), // Termoclánek S
                                                    new BindProbeTypeWithChannelType(0x23, 0x00, StrLocal.ThermocoupleStr + " B"), // Termoclánek B
                                                    new BindProbeTypeWithChannelType(0x24, 0x00, StrLocal.ThermocoupleStr + " T"), // Termoclánek T
                                                    new BindProbeTypeWithChannelType(0x25, 0x00, StrLocal.ThermocoupleStr + " N"),  // Termoclánek N
                                                    // voltage
                                                    new BindProbeTypeWithChannelType(0x26, 0x00, StrLocal.VoltageStr + " (-60..+140)mV"),  // Sonda s rozsahem (-60..+140)mV
                                                    new BindProbeTypeWithChannelType(0x27, 0x00, StrLocal.VoltageStr + " +/-18mV"),  // Sonda s rozsahem +/-18mV
                                                    new BindProbeTypeWithChannelType(0x30, 0x00, StrLocal.VoltageStr + " (0..10)V"),  // Sonda s rozsahem (0..10)V
                                                    new BindProbeTypeWithChannelType(0x31, 0x00, StrLocal.CurrentStr + " (4..20)mA"),  // Sonda s rozsahem (4..20)mA
                                                    // binar input
                                                    new BindProbeTypeWithChannelType(0x32, 0x00, StrLocal.BinaryInputStr),  // Binary input
                                                    // counter
                                                    new BindProbeTypeWithChannelType(0x33, 0x00, StrLocal.CounterStr),  // Counter
                                                    new BindProbeTypeWithChannelType(0x33, 0x01, StrLocal.RelativeCounterStr),  // Counter
                                                    // pressure
                                                    new BindProbeTypeWithChannelType(0x40, 0x00, StrLocal.AbsolutePressureStr),  // Pressure sensor
                                                    new BindProbeTypeWithChannelType(0x40, 0x01, StrLocal.SeaAtmosphericPressureStr),  // Pressure sensor
                                                    // CO2 
                                                    new BindProbeTypeWithChannelType(0x50, 0x00, StrLocal.CO2ConcentrationStr)  // CO2 koncentrace
                                                };
        }

        /// <summary>
        /// Tabulka s vazbami pro vypocitane kanaly.
        /// </summary>
        public static Dictionary<byte, string> GetCalculatedChannelType()
        {
            // These codes are a different set from the channel types in the binding table,
            // although some values, such as 0x20 and 0x21, appear in both tables.
            return new Dictionary<byte, string>
                                                {
                                                    { 0x20, StrLocal.CalculatedType1 }, // Rosny bod
                                                    { 0x21, StrLocal.CalculatedType2 }, // Abs vlhkost
                                                    { 0x30, StrLocal.CalculatedType3 }, // Spec vlhkost
                                                    { 0x31, StrLocal.CalculatedType4 }, // Smes. pomer
                                                    { 0x32, StrLocal.CalculatedType5 }  // Merna entalpie
                                                };
        }

        /// <summary>
        /// This static table is filled once when the class is first used, so its localized texts
        /// stay in the culture that was active at that moment. Keys 0x15 and 0x22 share the same
        /// text.
        /// </summary>
        public static Dictionary<byte, string> ChannelType = new Dictionary<byte, string>
                                                                {
                                                                    { 0x00, "variabilni_popis_0" },
                                                                    { 0x01, "variabilni_popis_1" },

                                                                    { 0x10, StrLocal.ChannelType1 },
                                                                    { 0x11, StrLocal.ChannelType2 },
                                                                    { 0x12, StrLocal.ChannelType3 },
                                                                    { 0x13, StrLocal.ChannelType4 },
                                                                    { 0x14, StrLocal.ChannelType5 },
                                                                    { 0x15, StrLocal.ChannelType6 },
                                                                    { 0x20, StrLocal.ChannelType7 },
                                                                    { 0x21, StrLocal.ChannelType8 },
                                                                    { 0x22, StrLocal.ChannelType6 },
                                                                    { 0x30, StrLocal.ChannelType9 },
                                                                    { 0x31, StrLocal.ChannelType10 },
                                                                    { 0x32, StrLocal.ChannelType11 }
                                                                };
    }
}
