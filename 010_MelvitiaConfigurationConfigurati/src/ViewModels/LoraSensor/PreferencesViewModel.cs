/*
 * Works out the visibility of the pressure sections of the preferences page from the channel types
 * in the LoRa configuration. It also gives the measurement interval text. Each getter scans the
 * channels again whenever it is read, and this class raises no change notifications of its own.
 */
using System;
using System.Windows;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class PreferencesViewModel : LoraSensorConfCommonVM
    {
        public Visibility PressSectionVisibility
        {
            get
            {
                // The section is visible if any channel measures ambient or absolute pressure.
                if (DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AmbientPress)) ||
                    DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AbsolPress)))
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
                // The default block shows only for ambient pressure without absolute pressure. For
                // example, channels with both types leave it collapsed, and the correction block
                // shows instead.
                if (DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AmbientPress)))
                {
                    if (!DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AbsolPress)))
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
                // The correction block depends only on an absolute-pressure channel being present,
                // independent of ambient channels.
                if (DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AbsolPress)))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public string MeasIntervalInfo
        {
            get
            {
                LoraSensorRangesModel rangeModel = RootMainViewModel.Ranges as LoraSensorRangesModel;

                string measIntervalInfo = "";

                // An interval missing from the ranges list gives the localized invalid-interval
                // text.
                if (!rangeModel.MeasurementIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationLoraSensor).MeasInterval, out measIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return measIntervalInfo;
            }
        }

        public PreferencesViewModel(LoraSensorMenuMainVM aRootVM) : base(aRootVM)
        {
        }
    }
}
