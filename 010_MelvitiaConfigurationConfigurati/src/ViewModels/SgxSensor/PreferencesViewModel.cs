/*
 * Decides which pressure sections of the preferences page are visible from the channel types
 * present in the configuration, and shows the measurement interval as text. Each property scans
 * the channel list again on every read. The class raises no change notifications of its own.
 */
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using System;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    public class PreferencesViewModel : SgxSensorConfCommonVM
    {

        #region Public, Helper members

        ///<summary>
        /// Viditelnost sekce s tlakovými parametry.
        ///</summary>

        public Visibility PressSectionVisibility
        {
            get
            {
                // Visible when at least one channel is either a sea-level pressure channel or a
                // pressure channel.
                if (DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.SeaLevelPressure)) ||
                     DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.pressure)))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility PressDefaultVisibility
        {
            get
            {
                // Visible only for sea-level pressure without a pressure channel; for example, a
                // SeaLevelPressure channel alone gives Visible, while both types together give
                // Collapsed.
                if (DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.SeaLevelPressure)))
                {
                    if (!DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.pressure)))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility PressCorrectionVisibility
        {
            get
            {
                // The correction section depends only on a pressure channel being present.
                if (!DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.pressure)))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        ///<summary>
        /// Aktualni casovy interval mereni v datovem modelu zarizeni jako text
        ///</summary>

        public System.String MeasIntervalInfo
        {
            get
            {
                // An interval code that has no entry in the ranges table shows the localized
                // invalid-interval text.
                SgxSensorRangesModel rng = RootMainViewModel.Ranges as SgxSensorRangesModel;
                string intervalDesc = "";
                if (!rng.MeasurementIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationSgxSensor).MeasInterval, out intervalDesc))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return intervalDesc;
            }
        }

        #endregion

        /// <summary>
        /// Hlavní výchozí metoda definující chování pro třídu. Nastavuje výchozí hodnoty atributum a sleduje změny událostí.
        /// </summary>
        public PreferencesViewModel(SgxSensorMenuMainVM aRootVM) : base(aRootVM)
        {
        }
    }
}
