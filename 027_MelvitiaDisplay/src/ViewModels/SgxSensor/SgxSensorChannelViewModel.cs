/*
 * Per-channel view model for the sensor. It finds the channel's configuration in the device's
 * current configuration and falls back to the one passed at construction. From that configuration
 * it decides whether the channel is binary or analog and sets the labels for its two states. On
 * each reading, ComputeChannelValue decodes the raw device response and picks this channel's entry
 * by number. It copies that entry's value and two alarm flags into the channel's
 * current-measured-data object, and SetIsAlarm folds the two flags into one.
 */
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.Types;
using ConvertUtils = EvdaVan.ConvertUtils;
using Melvitia.VisionDataModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels.SgxSensor
{
    public class SgxSensorChannelViewModel : ChannelViewModel
    {
        internal ChannelCurrentMeasuredDataDecoded NeededDataFromChannelByNumber { get; set; } = null;

        public override CommonData VisionDeviceData { get => DisplayModel.VisionData.SgxSensorData; }

        public override Configuration.Types.IChannel ChannelConfiguration
        {
            get
            {
                if (SgxSensorConfiguration != null)
                {
                    // The match is by channel number, so a new configuration object assigned on
                    // the device is seen here without rebuilding the channel.
                    var configWithMinMax = SgxSensorConfiguration.Channels.FirstOrDefault(ch => ch.Number == firstChannelConf.Number);
                    if (configWithMinMax != null)
                    {
                        return configWithMinMax;
                    }
                }

                // Used when there is no sensor configuration or no channel with the same number in
                // it.
                return base.ChannelConfiguration;
            }
        }

        /// <summary>
        /// Null when the resolved configuration is not a ChannelSgxSensor; the members below
        /// dereference it without a check.
        /// </summary>
        internal ChannelSgxSensor SgxSensorChannelConfiguration => ChannelConfiguration as ChannelSgxSensor;

        internal ConfigurationSgxSensor SgxSensorConfiguration => DeviceSettings.Configuration as ConfigurationSgxSensor;

        internal SgxSensorChannelCurrentMeassuredDataDecoded SgxSensorChannelCurrentMeassuredData => ChannelCurrentMeasuredData as SgxSensorChannelCurrentMeassuredDataDecoded;

        public override bool HasMinMaxValues => false;

        public override string GrafLineDescription
        {
            get
            {
                String lineDesc = "";
                // On a custom display the device description and a space come first, so device "A"
                // and channel "CO" give "A CO"; otherwise the result is just "CO".
                if (DisplayModel.IsCustomDisplay)
                {
                    lineDesc += SgxSensorConfiguration.DeviceDescription + " ";

                }
                lineDesc += SgxSensorChannelConfiguration.Description;
                return lineDesc;
            }
        }

        public SgxSensorChannelViewModel(Dispatcher aMainDispatcher,
            DisplayModel aDisplayModel,
            GraphViewModel aGraphViewModel,
            DeviceDisplaySettingsModel aDeviceSettings,
            IChannel channelData,
            ChannelCurrentMeasuredDataDecoded aChannelCurrentMeasuredData,
            MinMaxTimeMarksChannelModel aMinMaxTimeMarks) : base(aMainDispatcher, aDisplayModel, aGraphViewModel, aDeviceSettings, channelData, aChannelCurrentMeasuredData, aMinMaxTimeMarks)
        {

        }

        internal override void SetChannelType()
        {
            // IsAnalog is always the opposite of IsBinar.
            IsBinar = SgxSensorChannelConfiguration.IsBinar;
            IsAnalog = !IsBinar;
        }

        internal override void SetBinaryStatesDesc()
        {
            // The defaults "1" and "0" stay when the configured state code is not a key in the
            // helper's lookup.
            BinaryStateTrueDesc = "1";
            BinaryStateFalseDesc = "0";

            String ts;
            if (SgxSensorChannelHelper.GetBinarStatesRange().TryGetValue(SgxSensorChannelConfiguration.BinarStateHi, out ts))
            {
                BinaryStateTrueDesc = ts;
            }

            String fs;
            if (SgxSensorChannelHelper.GetBinarStatesRange().TryGetValue(SgxSensorChannelConfiguration.BinarStateLo, out fs))
            {
                BinaryStateFalseDesc = fs;
            }
        }

        /// <summary>
        /// Relies on the data object given at construction being a
        /// SgxSensorChannelCurrentMeassuredDataDecoded, since the cast result is dereferenced at
        /// once.
        /// </summary>
        internal void ComputeChannelValue(SgxSensorReadCurrentMeasuredDataResponseData sgxSensorCurrentMeasuredData, DateTime valuePCTime)
        {
            SgxSensorChannelCurrentMeassuredData.ValuePCTime = valuePCTime;
            // Every call decodes the whole device response again, and only the entry with this
            // channel's number is kept.
            var tmpMGenSgxSensorDev = new SgxSensorCurrentMeassuredDataDecoded(sgxSensorCurrentMeasuredData.Data, valuePCTime);
            SgxSensorChannelCurrentMeassuredDataDecoded tmpMGenSgxSensorDevCh = tmpMGenSgxSensorDev.Channels.FirstOrDefault(ch => ch.Number == ChannelConfiguration.Number) as SgxSensorChannelCurrentMeassuredDataDecoded;
            if (tmpMGenSgxSensorDevCh == null)
            {
                // When no entry has this channel's number, the value is put in the error state and
                // both alarm flags keep their previous values.
                ChannelCurrentMeasuredData.Actual = new FloatAndStateCommon(2f, ConvertUtils.FloatStateEnum.DataError);
            }
            else
            {
                ChannelCurrentMeasuredData.Actual = tmpMGenSgxSensorDevCh.Actual;
                IsAlarm1 = tmpMGenSgxSensorDevCh.Alarm1;
                IsAlarm2 = tmpMGenSgxSensorDevCh.Alarm2;
                // The alarm flags are written into the data object as well, so code reading that
                // object sees the same alarms as the view model properties.
                SgxSensorChannelCurrentMeassuredData.Alarm1 = IsAlarm1;
                SgxSensorChannelCurrentMeassuredData.Alarm2 = IsAlarm2;
            }
            // ValueTime is the local clock at processing time, kept apart from the valuePCTime
            // passed in.
            ChannelCurrentMeasuredData.ValueTime = DateTime.Now;
        }

        protected override void DependentShowValues()
        {
            base.DependentShowValues();
        }

        protected override void SetIsAlarm()
        {
            // Either alarm level alone sets the combined alarm.
            IsAlarm = IsAlarm1 || IsAlarm2;
        }
    }
}
