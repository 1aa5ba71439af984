using System.Collections.Generic;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.ConfigurationGUI.Models.SgxSensor
{
    /// <summary>
    /// Holds the choice lists for the SgxSensor editor, each mapping a stored value to the label
    /// shown for it. All lists are built once in the constructor, so their labels and contents stay
    /// fixed for this instance.
    /// </summary>
    public class SgxSensorRangesModel: RangesModel
    {
        private Dictionary<byte, string> alarmDelayList;
        private Dictionary<byte, string> alarmCO2DelayList;
        private Dictionary<byte, string> msgSendingIntervalList;
        private Dictionary<byte, string> binarStatesList;
        private Dictionary<byte, string> performanceList;
        private Dictionary<SgxSensorMeasurementIntervalEnum, string> measurementIntervalList;
        private Dictionary<RecordModeEnum, string> measurementModeList;

        public Dictionary<byte, string> AlarmDelayList
        {
            get { return alarmDelayList; }
        }

        public Dictionary<byte, string> AlarmCO2DelayList
        {
            get { return alarmCO2DelayList; }
        }

        public Dictionary<byte, string> MsgSendingIntervalList
        {
            get { return msgSendingIntervalList; }
        }

        public Dictionary<byte, string> BinarStatesList
        {
            get { return binarStatesList; }
        }

        public Dictionary<byte, string> PerformanceList
        {
            get { return performanceList; }
        }

        public Dictionary<SgxSensorMeasurementIntervalEnum, string> MeasurementIntervalList
        {
            get { return measurementIntervalList; }
        }

        public Dictionary<RecordModeEnum, string> MeasurementModeList
        {
            get { return measurementModeList; }
        }

        private void InitializeAlarmDelayList()
        {
            // Keys 0 to 3 are stored codes, not minutes. For example, 3 means 30 minutes.
            alarmDelayList = new Dictionary<byte, string>();
            alarmDelayList.Add(0, ConfigurationGUI.Resources.StrLocal.Immediately);
            alarmDelayList.Add(1, ConfigurationGUI.Resources.StrLocal.Minute1Str);
            alarmDelayList.Add(2, ConfigurationGUI.Resources.StrLocal.Minutes5Str);
            alarmDelayList.Add(3, ConfigurationGUI.Resources.StrLocal.Minutes30Str);
        }

        private void InitializeAlarmCO2DelayList()
        {
            alarmCO2DelayList = new Dictionary<byte, string>();
            alarmCO2DelayList.Add(0, ConfigurationGUI.Resources.StrLocal.Immediately);
            // Reuses code 3 from the general alarm delay list, so the 30-minute entry keeps the
            // same stored value. Codes 1 and 2 are simply not offered for CO2.
            alarmCO2DelayList.Add(3, ConfigurationGUI.Resources.StrLocal.Minutes30Str);
        }

        private void InitializeMsgSendingIntervalList()
        {
            // Keys 0 to 7 are stored codes, not durations. For example, 4 means 3 hours.
            msgSendingIntervalList = new Dictionary<byte, string>();
            msgSendingIntervalList.Add(0, ConfigurationGUI.Resources.StrLocal.Minutes10Str);
            // The label for code 1 depends on the device: 15 minutes when IsFWLess52 is set, 20
            // minutes otherwise. The code sent stays 1 either way, so only the label changes. This
            // cast assumes Data is a ConfigurationSgxSensor; any other type gives null and throws
            // here.
            if ((Data as ConfigurationSgxSensor).IsFWLess52)
            {
                msgSendingIntervalList.Add(1, ConfigurationGUI.Resources.StrLocal.Minutes15Str);
            }
            else
            {
                msgSendingIntervalList.Add(1, ConfigurationGUI.Resources.StrLocal.Minutes20Str);
            }
            msgSendingIntervalList.Add(2, ConfigurationGUI.Resources.StrLocal.Minutes30Str);
            msgSendingIntervalList.Add(3, ConfigurationGUI.Resources.StrLocal.Hour1Str);
            msgSendingIntervalList.Add(4, ConfigurationGUI.Resources.StrLocal.Hours3Str);
            msgSendingIntervalList.Add(5, ConfigurationGUI.Resources.StrLocal.Hours6Str);
            msgSendingIntervalList.Add(6, ConfigurationGUI.Resources.StrLocal.Hours12Str);
            msgSendingIntervalList.Add(7, ConfigurationGUI.Resources.StrLocal.Hours24Str);
        }

        private void InitializeBinarStatesList()
        {
            // The binary-state choices come from the shared channel helper, so they match its
            // range.
            binarStatesList = SgxSensorChannelHelper.GetBinarStatesRange();
        }

        private void InitializePerformanceList()
        {
            // Each key equals the power in dBm, so 0 to 14 maps one to one onto the label text.
            performanceList = new Dictionary<byte, string>();
            performanceList.Add(0, "0 dBm");
            performanceList.Add(1, "1 dBm");
            performanceList.Add(2, "2 dBm");
            performanceList.Add(3, "3 dBm");
            performanceList.Add(4, "4 dBm");
            performanceList.Add(5, "5 dBm");
            performanceList.Add(6, "6 dBm");
            performanceList.Add(7, "7 dBm");
            performanceList.Add(8, "8 dBm");
            performanceList.Add(9, "9 dBm");
            performanceList.Add(10, "10 dBm");
            performanceList.Add(11, "11 dBm");
            performanceList.Add(12, "12 dBm");
            performanceList.Add(13, "13 dBm");
            performanceList.Add(14, "14 dBm");
        }

        private void InitializeMeasIntervalList()
        {
            measurementIntervalList = new Dictionary<SgxSensorMeasurementIntervalEnum, string>();
            measurementIntervalList.Add(SgxSensorMeasurementIntervalEnum.Seconds_10, ConfigurationGUI.Resources.StrLocal.Seconds10Str);
            measurementIntervalList.Add(SgxSensorMeasurementIntervalEnum.Minutes_1, ConfigurationGUI.Resources.StrLocal.Minute1Str);
        }

        private void InitializeMeasModeList()
        {
            measurementModeList = new Dictionary<RecordModeEnum, string>();
            measurementModeList.Add(RecordModeEnum.RecordModeMeasStorage1, ConfigurationGUI.Resources.StrLocal.RecordMode1);
            measurementModeList.Add(RecordModeEnum.RecordModeMeasStorage3, ConfigurationGUI.Resources.StrLocal.RecordMode3);
        }

        public SgxSensorRangesModel(Types.Configuration aData) : base(aData)
        {
            this.InitializeAlarmDelayList();
            this.InitializeAlarmCO2DelayList();
            // Must run after the base constructor has set Data, because the sending-interval list
            // reads it.
            this.InitializeMsgSendingIntervalList();
            this.InitializeBinarStatesList();
            this.InitializePerformanceList();
            this.InitializeMeasIntervalList();
            this.InitializeMeasModeList();
        }
    }
}
