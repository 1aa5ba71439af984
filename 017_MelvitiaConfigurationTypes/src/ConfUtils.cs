using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.Types.Multilogger;
namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Static helpers shared by the ULogger, RSLogger and Multilogger configuration models:
    /// pressure units, altitude correction, and checks on channels and alarm controls.
    /// </summary>
    public static class ConfUtils
    {
        /// <summary>
        /// Each value is how many of that unit equal one hPa, so hPa and mbar are both 1.
        /// Conversion divides one factor by another, so the table needs an entry for every unit
        /// that ConvertPressure can receive.
        /// </summary>
        public static System.Collections.Generic.Dictionary<PressureUnitEnum, double> rConstantPressure = new System.Collections.Generic.Dictionary<PressureUnitEnum, double>()
        {
            { PressureUnitEnum.hPa,
                1 },
            { PressureUnitEnum.kPa,
                0.1 },
            { PressureUnitEnum.mbar,
                1 },
            { PressureUnitEnum.mmHg,
                0.75006158 },
            { PressureUnitEnum.inHg,
                0.02953007 },
            { PressureUnitEnum.inH2O,
                0.4014629 },
            { PressureUnitEnum.PSI,
                0.01450377 },
            { PressureUnitEnum.ozIn2,
                0.2320603 },
        };

        /// <summary>
        /// The device stores the pressure unit as a small integer index from 0 to 7. This mapping
        /// must keep the same order as the rows of rConstantPressure; any other value throws.
        /// </summary>
        public static PressureUnitEnum GetPressUnitEnumFromConfPressType(PressureUnit pressUnit)
        {
            switch (pressUnit.DataValue)
            {
                case 0:
                    return PressureUnitEnum.hPa;
                case 1:
                    return PressureUnitEnum.kPa;
                case 2:
                    return PressureUnitEnum.mbar;
                case 3:
                    return PressureUnitEnum.mmHg;
                case 4:
                    return PressureUnitEnum.inHg;
                case 5:
                    return PressureUnitEnum.inH2O;
                case 6:
                    return PressureUnitEnum.PSI;
                case 7:
                    return PressureUnitEnum.ozIn2;
                default:
                    throw new System.ArgumentOutOfRangeException(
                        $"Unknown PressUnit Data value ({pressUnit.DataValue}).");
            }
        }

        /// <summary>
        /// The value is scaled by newC / oldC. For example, 1013.25 hPa to kPa is 1013.25 * (0.1 /
        /// 1) = 101.325. A unit missing from the table throws KeyNotFoundException.
        /// </summary>
        public static double ConvertPressure(PressureUnitEnum oldU, PressureUnitEnum newU, double oldV)
        {
            double oldC = rConstantPressure[oldU];
            double newC = rConstantPressure[newU];
            return oldV * (newC / oldC);
        }

        /// <summary>
        /// The overloads below accept the stored unit index and reject unknown indexes through
        /// GetPressUnitEnumFromConfPressType.
        /// </summary>
        public static double ConvertPressure(PressureUnit oldU, PressureUnit newU, double oldV)
        {
            PressureUnitEnum oldUC = GetPressUnitEnumFromConfPressType(oldU);
            PressureUnitEnum newUC = GetPressUnitEnumFromConfPressType(newU);
            return ConvertPressure(oldUC, newUC, oldV);
        }

        public static double ConvertPressure(PressureUnitEnum oldU, PressureUnit newU, double oldV)
        {
            PressureUnitEnum newUC = GetPressUnitEnumFromConfPressType(newU);
            return ConvertPressure(oldU, newUC, oldV);
        }

        public static double ConvertPressure(PressureUnit oldU, PressureUnitEnum newU, double oldV)
        {
            return ConvertPressure(GetPressUnitEnumFromConfPressType(oldU), newU, oldV);
        }

        /// <summary>
        /// This inverts RecalculatePressureCorrectionFromSeaLevel: the correction in hPa becomes an
        /// altitude rounded to a whole number. A correction of 0 gives 0. A correction of 1013.25
        /// or more makes the log argument zero or negative, so the result is not finite.
        /// </summary>
        public static int RecalculateSeaLevelFromPressureCorrection(double pressureCorrection)
        {
            // exp(log(x) / 5.255) is the 1/5.255 power of the pressure ratio.
            double sXpow = System.Math.Exp(System.Math.Log((1013.25 - pressureCorrection) / 1013.25) / 5.255);
            // The value is divided by 6.5 and multiplied by 1000, which undoes the "/ 1000" in the
            // forward formula.
            int tmpHeight = (int)System.Math.Round(((288 - 288 * sXpow) / 6.5) * 1000);
            return tmpHeight;
        }

        /// <summary>
        /// The forward formula is 1013.25 * (1 - ((288 - h*6.5) / 288)^5.255), with h = altitude /
        /// 1000. For altitude 1000 this gives about 113.9. The result is rounded to 0.1, so a round
        /// trip through the inverse may not return the exact altitude.
        /// </summary>
        public static double RecalculatePressureCorrectionFromSeaLevel(int altitude)
        {
            double meterAltitude = (double)altitude / 1000;
            double retVal = 1013.25 - 1013.25 * System.Math.Pow(((288 - meterAltitude * 6.5) / 288), 5.255);
            return System.Math.Round(retVal, 1);
        }

        public static bool RSLoggerHasCounter(ConfigurationRSLogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            // A null configuration returns false above, but a null Channels list is not checked
            // and would throw here.
            return configurationData.Channels.Exists(ch => ch.IsCounter);
        }

        public static bool UloggerHasCounter(ConfigurationULogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            var result = System.Linq.Enumerable.FirstOrDefault(configurationData.Channels, ch => ch.IsCounter);
            return result != null;
        }

        /// <summary>
        /// The deactivate control is shown only when remote deactivation is allowed and alarms are
        /// latched.
        /// </summary>
        public static bool IsUloggerVisbleDeactivate(ConfigurationULogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            return
                configurationData.Alarms.GeneralAlarmDeactivationFromRemote &&
                configurationData.Alarms.LatchedAlarms;
        }

        /// <summary>
        /// The mute control is shown only when remote deactivation is allowed and at least one
        /// alarm output (signal out, acoustic or LED) is on.
        /// </summary>
        public static bool IsUloggerVisbleMute(ConfigurationULogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            return
                configurationData.Alarms.GeneralAlarmDeactivationFromRemote &&
                (configurationData.Alarms.GeneralAlarmSignalOUT ||
                 configurationData.Alarms.GeneralAlarmAcoustic ||
                 configurationData.Alarms.GeneralAlarmLED);
        }

        /// <summary>
        /// Computed values need both a measuring RH channel and a measuring temperature channel.
        /// Unlike the methods above, a null configuration is not checked and would throw.
        /// </summary>
        public static bool HasUloggerComputedValues(ConfigurationULogger configurationData)
        {
            if (System.Linq.Enumerable.FirstOrDefault(configurationData.Channels,
                    ch => ch.Measuring &&
                          (ch.Type == ChannelTypeEnum.trhDigiRHExternal ||
                           ch.Type == ChannelTypeEnum.trhDigiRHInternal)) == null)
            {
                return false;
            }

            if (FirstOrDefaultULoggerTemperatureChannel(configurationData) == null)
            {
                return false;
            }

            return true;
        }

        private static readonly System.Collections.Generic.HashSet<ChannelTypeEnum> ULoggerTemperatureChannels =
            new System.Collections.Generic.HashSet<ChannelTypeEnum>()
            {
                ChannelTypeEnum.trhDigiTExternal,
                ChannelTypeEnum.trhDigiTInternal,
                ChannelTypeEnum.digiInternalADT7320,
                ChannelTypeEnum.digiInternalADT7310,
                ChannelTypeEnum.resistADC1KH,
                ChannelTypeEnum.resistADC1KL,
                ChannelTypeEnum.resistADC2KInput1,
                ChannelTypeEnum.resistADC2KInput2,
                ChannelTypeEnum.resistADC4KInput1,
                ChannelTypeEnum.resistADC4KInput2,
                ChannelTypeEnum.resistADC4KInput3,
                ChannelTypeEnum.resistADC4KInput4,
            };

        public static bool IsULoggerTemperatureChannel(ChannelTypeEnum channelType)
        {
            return ULoggerTemperatureChannels.Contains(channelType);
        }

        private static readonly System.Collections.Generic.HashSet<ChannelTypeEnum> ULoggerRHChannels =
            new System.Collections.Generic.HashSet<ChannelTypeEnum>()
            {
                ChannelTypeEnum.trhDigiRHExternal,
                ChannelTypeEnum.trhDigiRHInternal,
            };

        public static bool IsULoggerRHChannel(ChannelTypeEnum channelType)
        {
            return ULoggerRHChannels.Contains(channelType);
        }

        private static readonly System.Collections.Generic.HashSet<ChannelTypeEnum> ULoggerPressureChannels =
            new System.Collections.Generic.HashSet<ChannelTypeEnum>()
            {
                ChannelTypeEnum.atmosphericPressure,
            };
        public static bool IsULoggerPressureChannel(ChannelTypeEnum channelType)
        {
            return ULoggerPressureChannels.Contains(channelType);
        }

        /// <summary>
        /// Only these two kind codes are treated as having a pressure channel. Any other kind
        /// returns false.
        /// </summary>
        public static bool HasULoggerPressureChannel(int kind)
        {
            if (kind == 2318 || kind == 2319)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first measuring channel whose type is in ULoggerTemperatureChannels, or
        /// null. Channels that are not measuring are never returned.
        /// </summary>
        public static ChannelULogger FirstOrDefaultULoggerTemperatureChannel(ConfigurationULogger configurationData)
        {
            return System.Linq.Enumerable.FirstOrDefault(configurationData.Channels, ch => ch.Measuring && ConfUtils.IsULoggerTemperatureChannel(ch.Type));
        }

        public static ChannelULogger FirstOrDefaultULoggerRHChannel(ConfigurationULogger configurationData)
        {
            return System.Linq.Enumerable.FirstOrDefault(configurationData.Channels, ch => ch.Measuring && ConfUtils.IsULoggerRHChannel(ch.Type));
        }

        // Multilogger

        public static bool MultiloggerHasCounter(ConfigurationMultiLogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            // A Multilogger input counts as a counter when its probe code is 51.
            return configurationData.Inputs.Exists(input => input.Probe.DataValue == 51);
        }

        public static bool IsMultiloggerVisbleDeactivate(ConfigurationMultiLogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            // Both flags must be set. For the Multilogger this comes from the forced-confirmation
            // setting, not from remote deactivation.
            return
                configurationData.GeneralAlarmForcedConfirmation &&
                configurationData.ConfSavedInRecord;
        }

        public static bool IsMultiloggerVisbleMute(ConfigurationMultiLogger configurationData)
        {
            if (configurationData == null)
            {
                return false;
            }

            return
                (configurationData.GeneralAlarmAlarmOut ||
                 configurationData.GeneralAlarmAcoustic) &&
                configurationData.ConfSavedInRecord;
        }

        /// <summary>
        /// These six raw channel codes mark a calculated channel. Every other byte value returns
        /// false.
        /// </summary>
        public static bool IsMultiloggerChannelCalculated(byte aValue)
        {
            return
                aValue == 32 ||
                aValue == 33 ||
                aValue == 34 ||
                aValue == 48 ||
                aValue == 49 ||
                aValue == 50;
        }
    }
}
