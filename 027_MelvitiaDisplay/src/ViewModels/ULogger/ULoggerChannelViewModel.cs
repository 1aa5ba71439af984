/*
 * Per-channel view model of the ULogger display. Its current data is the device's decoded-data
 * entry with the channel's number, which ULoggerCurrentMeasuredDataDecoded.ComputeValues fills for
 * the measured channels; the alarm flags come from that entry. A computed channel (absolute and
 * specific humidity, mix ratio, enthalpy, humidex, added by ULoggerViewModel) gets its value in
 * ComputeComputedValues from the configuration's temperature and RH channels, whose data it asks
 * its device for by number (NeedDataFromChannelByNumberEvent).
 */
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.Display.ViewModels.RSLogger;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Quantities;
using Melvitia.Types;
using Melvitia.VisionDataModel;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels.ULogger
{
    public class ULoggerChannelViewModel : ChannelViewModel
    {
        public event EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesEvent;
        public event EventHandler<NeedDataFromChannelByNumberEventArg> NeedDataFromChannelByNumberEvent;

        /// <summary>Set by the device in answer to NeedDataFromChannelByNumberEvent.</summary>
        internal ChannelCurrentMeasuredDataDecoded NeededDataFromChannelByNumber { get; set; } = null;

        public RelayCommand EraseChannelMinMaxValuesCommand { get; private set; }

        public override CommonData VisionDeviceData { get => DisplayModel.VisionData.ULoggerData; }

        public override IChannel ChannelConfiguration
        {
            get
            {
                // By number, so a new configuration assigned on the device is seen here.
                var channel = ULoggerConfiguration?.Channels.FirstOrDefault(ch => ch.Number == firstChannelConf.Number);
                return channel ?? base.ChannelConfiguration;
            }
        }

        internal ChannelULogger ULoggerChannelConfiguration => ChannelConfiguration as ChannelULogger;

        internal ConfigurationULogger ULoggerConfiguration => DeviceSettings.Configuration as ConfigurationULogger;

        internal ULoggerChannelCurrentMeasuredDataDecoded ULoggerChannelCurrentMeasuredData => ChannelCurrentMeasuredData as ULoggerChannelCurrentMeasuredDataDecoded;

        public bool IsComputed
        {
            get
            {
                switch (ULoggerChannelConfiguration.Type)
                {
                    case ChannelTypeEnum.AbsoluteHumidity:
                    case ChannelTypeEnum.SpecificHumidity:
                    case ChannelTypeEnum.MixRatio:
                    case ChannelTypeEnum.SpecificEnthalpy:
                    case ChannelTypeEnum.Humidex:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>The device keeps min/max values of its measured channels only.</summary>
        public override bool HasMinMaxValues => !IsComputed;

        public override string GrafLineDescription
        {
            get
            {
                String lineDesc = "";
                if (DisplayModel.IsCustomDisplay)
                {
                    lineDesc += ULoggerConfiguration.DeviceDescription + " ";
                }
                lineDesc += ULoggerChannelConfiguration.Description;
                return lineDesc;
            }
        }

        public ULoggerChannelViewModel(Dispatcher aMainDispatcher,
            DisplayModel aDisplayModel,
            GraphViewModel aGraphViewModel,
            DeviceDisplaySettingsModel aDeviceSettings,
            IChannel channelData,
            ChannelCurrentMeasuredDataDecoded aChannelCurrentMeasuredData,
            MinMaxTimeMarksChannelModel aMinMaxTimeMarks) : base(aMainDispatcher, aDisplayModel, aGraphViewModel, aDeviceSettings, channelData, aChannelCurrentMeasuredData, aMinMaxTimeMarks)
        {
            EraseChannelMinMaxValuesCommand = new RelayCommand(o =>
            {
                // Only this channel's min/max values.
                BitArray aChannelsList = new BitArray(ULoggerCurrentMeasuredDataDecoded.CHANNELS_COUNT);
                aChannelsList[ChannelConfiguration.Number - 1] = true;
                if (EraseMinMaxValuesEvent != null)
                    EraseMinMaxValuesEvent(this, new EraseMinMaxValuesEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt(), aChannelsList));
            }, o => HasMinMaxValues);
        }

        internal override void SetChannelType()
        {
            IsBinar = ULoggerChannelConfiguration.IsBinar;
            IsAnalog = !IsBinar;
        }

        internal override void SetBinaryStatesDesc()
        {
            BinaryStateTrueDesc = ULoggerChannelConfiguration.BinarDescriptionOn;
            BinaryStateFalseDesc = ULoggerChannelConfiguration.BinarDescriptionOff;
        }

        /// <summary>
        /// A computed channel's value from the current temperature and RH values; a missing or
        /// not normal source gives the calculation's Undef state. Measured channels keep theirs.
        /// </summary>
        internal void ComputeComputedValues(DateTime valuePCTime)
        {
            if (!IsComputed)
                return;

            FloatAndState temp = GetActualOfChannel(ConfUtils.FirstOrDefaultULoggerTemperatureChannel(ULoggerConfiguration));
            FloatAndState relHum = GetActualOfChannel(ConfUtils.FirstOrDefaultULoggerRHChannel(ULoggerConfiguration));
            switch (ULoggerChannelConfiguration.Type)
            {
                case ChannelTypeEnum.AbsoluteHumidity:
                    ChannelCurrentMeasuredData.Actual = Calculations.CalcAbsHum(temp, relHum);
                    break;
                case ChannelTypeEnum.SpecificHumidity:
                    ChannelCurrentMeasuredData.Actual = Calculations.CalcSpecHum(temp, relHum);
                    break;
                case ChannelTypeEnum.MixRatio:
                    ChannelCurrentMeasuredData.Actual = Calculations.CalcMixRatio(temp, relHum);
                    break;
                case ChannelTypeEnum.SpecificEnthalpy:
                    ChannelCurrentMeasuredData.Actual = Calculations.CalcSpecEnth(temp, relHum);
                    break;
                case ChannelTypeEnum.Humidex:
                    ChannelCurrentMeasuredData.Actual = Calculations.CalcHumIndex(temp, relHum);
                    break;
            }
            ChannelCurrentMeasuredData.ValueTime = valuePCTime;
            ChannelCurrentMeasuredData.ValuePCTime = valuePCTime;
        }

        private FloatAndState GetActualOfChannel(ChannelULogger source)
        {
            NeededDataFromChannelByNumber = null;
            if (source != null && NeedDataFromChannelByNumberEvent != null)
            {
                NeedDataFromChannelByNumberEvent(this, new NeedDataFromChannelByNumberEventArg(source.Number));
            }
            return NeededDataFromChannelByNumber?.Actual;
        }

        protected override void SetIsAlarm()
        {
            // The device's alarm flags of this channel; a computed channel has none.
            IsAlarm1 = ULoggerChannelCurrentMeasuredData.Alarm1;
            IsAlarm2 = ULoggerChannelCurrentMeasuredData.Alarm2;
            IsAlarm = IsAlarm1 || IsAlarm2;
        }
    }
}
