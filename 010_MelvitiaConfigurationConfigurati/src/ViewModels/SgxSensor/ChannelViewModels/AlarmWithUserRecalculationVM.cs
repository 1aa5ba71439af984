/*
 * Extends the alarm view model so the alarm limit and hysteresis choices can be shown and edited
 * in the units of a user recalculation attached to the channel. The recalculation is looked up by
 * channel number in the device configuration at construction, and again whenever the configuration
 * reports a change of DeviceUserRecalculationVM. Each assignment re-announces every property that
 * depends on it. The limit is converted on read and converted back on write, so the alarm model
 * keeps the raw value. Hysteresis labels are rebuilt on each read.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types.Cloud.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    /// <summary>
    /// View model pro alarm, který může být přepočítáván uživatelem
    /// </summary>
    public class AlarmWithUserRecalculationVM : AlarmViewModel
    {
        /// <summary>
        /// Datový model uživatelského přepočtu pro prislušný kanál (může být null).
        /// </summary>
        private UserRecalculationVM userRecalculation;

        /// <summary>
        /// Null when the channel has no entry in the device recalculation table.
        /// </summary>
        public UserRecalculationVM UserRecalculation
        {
            get => userRecalculation;
            set
            {
                // The field is stored before the notifications so that bindings re-reading the
                // dependent properties already see the new recalculation.
                userRecalculation = value;
                OnPropertyChanged(nameof(UserRecalcEnabled));
                OnPropertyChanged(nameof(UserRecalUnit));
                OnPropertyChanged(nameof(UserRecalLimit));
                OnPropertyChanged(nameof(UserRecalHysteresisRanges));
                // Raised on the alarm model so that anything bound to Alarm.Hysteresis re-reads
                // with the new labels; once the constructor has subscribed, Alarm_PropertyChanged
                // also refreshes SumAlarmHysteresisInfoUC.
                Alarm.OnPropertyChanged(nameof(Alarm.Hysteresis));
            }
        }
        /// <summary>
        /// Jestli je uživatelký přepočet použit
        /// </summary>
        public override bool UserRecalcEnabled => userRecalculation != null && userRecalculation.IsUsed;

        /// <summary>
        /// Jednotka aktivního přepočtu alrmu.
        /// </summary>
        public string UserRecalUnit => userRecalculation?.Unit;

        /// <summary>
        /// Mezní hodnota alarmu v uživatelském přepočtu.
        /// </summary>
        public float UserRecalLimit
        {
            // Conversion applies whenever a recalculation exists, regardless of IsUsed; with none,
            // the raw stored limit is shown.
            get
            {
                if (userRecalculation != null)
                    return (float)userRecalculation.RecalculationY(Alarm.Limit);
                return Alarm.Limit;
            }
            // Maps the displayed value back with RecalculationX and narrows the double result to
            // float before storing it in the alarm.
            set
            {
                if (userRecalculation != null)
                    Alarm.Limit = (float)userRecalculation.RecalculationX(value);
                else
                    Alarm.Limit = value;
                OnPropertyChanged(nameof(UserRecalLimit));
            }
        }

        /// <summary>
        /// Popisek sumarizace nastavení hysterezí alarm.
        /// </summary>
        public string SumAlarmHysteresisInfoUC => UserRecalHysteresisRanges[Alarm.Hysteresis] + " " + UserRecalculation?.Unit;

        /// <summary>
        /// Všeobecný kontruktor pro AlarmWithUserRecalculationVM
        /// </summary>
        public AlarmWithUserRecalculationVM(ConfigurationSgxSensor aConf, ChannelSgxSensor aChanConf, int aAlarmIndex, ConfMenuMainVM aRootMainViewModel) : base(aConf, aChanConf, aAlarmIndex, aRootMainViewModel)
        {
            // The initial assignment runs before the Alarm subscription, so it does not pass
            // through Alarm_PropertyChanged; the subscription to aConf lets the configuration
            // object keep this view model referenced.
            UserRecalculation = GetUserRecalculation();
            aConf.PropertyChanged += AConf_PropertyChanged;
            Alarm.PropertyChanged += Alarm_PropertyChanged;
        }

        private void Alarm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a hysteresis change affects the summary label.
            if (e.PropertyName == nameof(Alarm.Hysteresis))
                OnPropertyChanged(nameof(SumAlarmHysteresisInfoUC));
        }

        private void AConf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Triggered when the device-wide recalculation object is replaced; the channel entry
            // is resolved again from it.
            if (e.PropertyName == nameof(Conf.DeviceUserRecalculationVM))
                UserRecalculation = GetUserRecalculation();
        }

        /// <summary>
        /// Seznam hysterezí alarmu v uživatelském přepočtu.
        /// </summary>        
        public Dictionary<byte, string> UserRecalHysteresisRanges
        {
            // Builds a new label table on each read, keeping the keys of HysteresisRangesCommon.
            // The number of decimals follows DataFormat: 10 gives 1, 100 gives 2, 1000 gives 3,
            // and any other value gives 0. For example, with DataFormat 100, value 0.5 and no
            // active recalculation the label is "0.50"; with a recalculation that has Decimal 1
            // and K 2 it is "1.0".
            get
            {
                var ranges = new Dictionary<byte, string>();
                foreach (var item in Alarm.HysteresisRangesCommon)
                {
                    var v = item.Value;
                    var d = 0;
                    switch (Alarm.DataFormat)
                    {
                        case 10:
                            d = 1;
                            break;
                        case 100:
                            d = 2;
                            break;
                        case 1000:
                            d = 3;
                            break;
                        default:
                            d = 0;
                            break;
                    }
                    // This check comes before the recalculation check, so this channel type keeps
                    // 3 decimals and the ×10 value even when a recalculation is active; K is still
                    // applied afterwards.
                    if (ChanConf.Type == SgxSensorChannelTypeEnum.temperatureTInt)
                    {
                        v *= 10;
                        d = 3;
                    }
                    else if (userRecalculation != null && userRecalculation.IsUsed)
                    {
                        d = userRecalculation.Decimal;
                    }
                    string res;
                    if (userRecalculation != null && userRecalculation.IsUsed)
                    {
                        res = (v * userRecalculation.GetK()).ToString(String.Format("f{0}", d));
                    }
                    else
                    {
                        res = v.ToString(String.Format("f{0}", d));
                    }
                    ranges.Add(item.Key, res);
                }
                return ranges;
            }
        }

        /// <summary>
        /// Returns null when the device has no recalculation configuration or when the channel
        /// number is not a key in its table.
        /// </summary>
        private UserRecalculationVM GetUserRecalculation()
        {
            var userRecalculationConfig = Conf.DeviceUserRecalculationVM;
            UserRecalculationVM userRecalc;
            if (userRecalculationConfig != null && userRecalculationConfig.UserRecalculationChannels.TryGetValue(ChanConf.Number, out userRecalc))
                return userRecalc;
            return null;
        }
    }
}
