/*
 * Exposes the logger's energy settings for binding: the measurement refresh interval, whether a
 * CO2 or NH3 channel is present, and whether the battery is rechargeable. A new interval is
 * written into DataUL at once. DataUL.FuncIsEditMode is then given a keep action and a rollback
 * action. Keeping the value notifies the view, stamps the change time and raises the record
 * interval to a floor set by the chosen refresh rate.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types.ULogger;
using System;
using System.Linq;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    public class GeneralAdvancedEnergyViewModel: ULoggerConfCommonVM
    {

        #region BindingProperties

        /* Create new public value for MeasurementRefreshInterval */
        public MeasurementRefreshIntervalEnum MeasInterval
        {
            get { return DataUL.MeasurementRefreshInterval; }
            set
            {
                if (value != DataUL.MeasurementRefreshInterval)
                {
                    MeasurementRefreshIntervalEnum oldValue = DataUL.MeasurementRefreshInterval;
                    var del = DataUL.FuncIsEditMode;
                    // While the new value is written, FuncIsEditMode is swapped for a delegate
                    // that just runs its first action, so any edit-mode call reached during the
                    // assignment goes straight through. The saved delegate is restored right
                    // after, before the real check runs.
                    DataUL.FuncIsEditMode = (a, b) => a();
                    DataUL.MeasurementRefreshInterval = value;
                    DataUL.FuncIsEditMode = del;
                    DataUL.FuncIsEditMode(() =>
                    {
                        OnPropertyChanged(nameof(MeasInterval));
                        DataUL.TimeOfLastPropertyChanged = DateTime.Now;
                        // Faster refresh rates force a minimum record interval. With sec1 a
                        // RecordInterval of 2 becomes 3, and with E15s it becomes at least 6.
                        // Other intervals leave RecordInterval unchanged, and a value already
                        // above the floor is kept.
                        switch (DataUL.MeasurementRefreshInterval)
                        {
                            case MeasurementRefreshIntervalEnum.sec1:
                                if (DataUL.RecordInterval < 3)
                                    DataUL.RecordInterval = 3;
                                break;
                            case MeasurementRefreshIntervalEnum.E15s:
                                if (DataUL.RecordInterval < 6)
                                    DataUL.RecordInterval = 6;
                                break;
                            default:
                                break;
                        }
                    }, () =>
                    {
                        // Rollback path: restores the old interval under the same bypass, then
                        // notifies so the bound control shows the old value again.
                        DataUL.FuncIsEditMode = (a, b) => a();
                        DataUL.MeasurementRefreshInterval = oldValue;
                        DataUL.FuncIsEditMode = del;
                        OnPropertyChanged(nameof(MeasInterval));
                    });
                    
                }
            }
        }
        /* Create new public value for CO2MeasIntervalAvailable */
        public bool CO2MeasIntervalAvailable
        {
            get
            {
                // True when at least one channel has type co2 or CH_NH3.
                return DataUL.Channels.FirstOrDefault(o => o.Type.Equals(ChannelTypeEnum.co2) ||
                    o.Type.Equals(ChannelTypeEnum.CH_NH3)) != null;
            }
        }
        /* Create new public value for IsBattRechargeable */
        public bool IsBattRechargeable { get { return DataUL.BatteryType.Equals(Types.BatteryTypeEnum.liIon); } }

        #endregion

        public GeneralAdvancedEnergyViewModel(ULoggerMenuMainVM rootMainVM)
            : base(rootMainVM) {}

    }
}
