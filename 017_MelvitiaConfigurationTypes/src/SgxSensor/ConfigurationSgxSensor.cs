using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;
using Melvitia.Types.Cloud.Configuration;
using System.Runtime.CompilerServices;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// Configuration of one SGX sensor device: firmware checks, radio sending options, thermocouple
    /// type and the list of channel configurations.
    /// </summary>
    public class ConfigurationSgxSensor : Configuration
    {
        /// <summary>
        /// Pociatcok verzie, ked bola zavdena konfiguracia od zapisu pri sendTest
        /// </summary>
        public const byte FIRMWARE_VER_SGX_0_52 = 52; 
        public const byte FIRMWARE_VER_SGX_1_00 = 1;

        /// <summary>
        /// Ak je firmware starsi ako 0.52, potom je true
        /// </summary>
        public bool IsFWLess52
        {
            get
            {
                // Data[0] is read as the major version and Data[1] as the minor one, so this is
                // true only for 0.x firmware below 0.52; Firmware must be a FourBytesType or the
                // cast throws.
                return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_SGX_0_52;
            }
        }

        public bool IsFwLess100
        {
            get
            {
                // True for any firmware whose major byte is 0, whatever the minor byte.
                return Firmware.Data[0] < FIRMWARE_VER_SGX_1_00;
            }
        }

        /// <summary>
        /// Customer ID – For SIGFOX version – read only Customer SGX ID number. 53 In non-SIGFOX version – setting ID number is possible by customer.
        /// </summary>
        public byte CustomerID { get; set; }

        /// <summary>
        /// Device ZONE, if SIGFOX ( Zone 1: EU, Zone 2: US, Zone 3: Japan).
        /// </summary>
        public SgxSensorZoneEnum Zone { get; set; }

        #region Probe RH.1 Version

        /// <summary>
        /// Plug-In Board version identification.
        /// bit 0 : 0 – J1 TEMP sonda neprítomná, 1- J1 TEMP sonda pripojená
        /// bit 1 : 0 – J2 RH  sonda neprítomná, 1- J2 RH sonda pripojená
        /// bit 2 : 0 – J3 CO2 sonda neprítomná, 1-  J3 CO2 sonda pripojená
        /// bit 3 : 0 – J1 TP30C sonda neprítomná, 1- J1 TP30C sonda pripojená
        /// bit 4 : 0 – J3 TP3KA51 sonda neprítomná, 1-  J3 TP3KA51 sonda pripojená.
        /// </summary>
        public byte ProbePressureVersion { get; set; }

        #endregion RH.1 Version 

        #region CO2 Version

        /// <summary>
        /// 0 : NA, 1 : NA, 2 : 50000ppm EE CO2 Sensor, 3 : 10%, 4 : 20%, 5 : 2000ppm (ST2000-B)
        /// </summary>
        public SgxSensorCO2SensorTypeEnum ProbeCO2Version { get; set; }

        #endregion CO2 Version

        /// <summary>
        /// Board SN
        /// </summary>
        public SerialNumberType BoardSN { get; set; }
       
        private int pressCorr;
        /// <summary>
        /// Korekcia baro snimaca presedla PrKorekce. (Kc -Koncentracne - korekcia z hora). 
        /// Rozsah -50…+50 hPa
        /// </summary>
        public int PressureCorrection
        {
            get { return pressCorr; }
            set
            {
                if (pressCorr == value) return;
                pressCorr = value;
                OnPropertyChanged("PressureCorrection");
            }    
        }

        /// <summary>
        /// Recording mode - Sample, Sampling + Avg, Sampling + Min, Sampling + Max
        /// </summary>
        public RecordModeEnum RecordMode { get; set; }

        /// <summary>
        /// Measurement interval 10s, 1, 2, 5, 10
        /// </summary>
        public SgxSensorMeasurementIntervalEnum MeasInterval { get; set; }

        bool sendingEnabled;
        /// <summary>
        /// Sigfox Message sending On/Off
        /// On – Message sending On, Off – Message sending Off (No message will be sended by device) .
        /// The key word "DLMSGOFF" can be reset to On during Sigfox message response..
        /// </summary>
        public bool MsgSendingEnabled
        {
            get { return sendingEnabled; }
            set
            {
                if (sendingEnabled == value) return;
                sendingEnabled = value;
                OnPropertyChanged("MsgSendingEnabled");
            }
        }

        private bool remoteSettingsEnabled;
        /// <summary>
        /// Povolenie siahat do nastaveni zariadenia pomocou SIGFOX research uctu. 
        /// </summary>
        public bool RemoteSettingsEnabled
        {
            get { return remoteSettingsEnabled; }
            set
            {
                if (remoteSettingsEnabled == value) return;
                remoteSettingsEnabled = value;
                OnPropertyChanged("RemoteSettingsEnabled");
            }
        }

        /// <summary>
        /// vypnutie kompenzacie pre stud. spoj
        /// </summary>
        private bool tcCompOFF;
        public bool TCCompOFF
        {
            get { return tcCompOFF; }
            set
            {
                if (tcCompOFF == value) return;
                tcCompOFF = value;
                OnPropertyChanged("TCCompOFF");
            }
        }

        /// <summary>
        /// Transmitter performance
        /// </summary>
        public byte TransmitterPerformance { get; set; }

        /// <summary>
        /// Po koľkých namraných správach sa odošle správa
        /// 0 = každá, 1 = každá druhá, 2 = každá tretia, 3 =každá štvrtá, ...
        /// </summary>
        private byte sendingInterval;
        public byte MsgSendingInterval
        {
            get { return sendingInterval; }
            set
            {
                if (sendingInterval == value) return;
                sendingInterval = value;
                OnPropertyChanged("MsgSendingInterval");
            }
        }


        /// <summary>
        /// Typ termočlánku (pre kanál T.s)
        ///       K  J   S   B   T   N
        /// 0x01  0  10  20  30  40  50
        /// </summary>
        private byte tcType;
        public byte TCType
        {
            get { return tcType; }
            set
            {
                if (tcType == value) return;
                tcType = value;
                OnPropertyChanged("TCType");
                OnPropertyChanged("TCTypeStr");
            }
        }
        /// <summary>
        /// Codes 1..6 map to K, J, S, B, T, N; 0 or any other value also shows as K.
        /// </summary>
        public string TCTypeStr
        {
            get
            {
                if (TCType == 1) return "K";
                else if (TCType == 2) return "J";
                else if (TCType == 3) return "S";
                else if (TCType == 4) return "B";
                else if (TCType == 5) return "T";
                else if (TCType == 6) return "N";
                else return "K";
            }
        }

        private uint sigfoxModulID;
        /// <summary>
        /// ID číslo zariadenia SIGFOX – SIGFOX Mobile or Research ID number - decimal value.
        /// </summary>
        public uint SigfoxModulID
        {
            get
            {
                return sigfoxModulID;
            }
            // Unlike the other setters there is no equality check, so PropertyChanged is raised on
            // every assignment. SigfoxModulIDHEX raises no change of its own.
            set
            {
                sigfoxModulID = value;

                OnPropertyChanged("SigfoxModulID");
            }
        }

        /// <summary>
        /// Vráti HEX z delcimálnej ciselnej hodnoty SigfoxModulID
        /// </summary>
        public string SigfoxModulIDHEX
        {
            get
            {
                // 0 shows as empty instead of "0"; other values are uppercase hex with no leading
                // zeros, e.g. 1234 gives "4D2".
                return SigfoxModulID == 0 ? string.Empty : SigfoxModulID.ToString("X");
            }
        }

        Melvitia.Types.Cloud.Configuration.DeviceUserRecalculationVM deviceUserRecalculationVM;
        /// <summary>
        /// Configurácia užívateľských kalkulačných kanálov
        /// </summary>
        public Melvitia.Types.Cloud.Configuration.DeviceUserRecalculationVM DeviceUserRecalculationVM
        {
            get { return deviceUserRecalculationVM; }
            set
            {
                deviceUserRecalculationVM = value;
                OnPropertyChanged("DeviceUserRecalculationVM");
            }
        }

        List<ChannelSgxSensor> channels;
        /// <summary>
        /// Channel configurations
        /// </summary>
        public List<ChannelSgxSensor> Channels
        {
            get { return channels; }
            set { channels = value;  }
        }

        public bool HasUserCalcChannels
        {
            get
            {
                // Only voltage channels count as user calculation channels; Channels must not be
                // null.
                return Channels.Exists(ch => ch.Type == SgxSensorChannelTypeEnum.voltage);
            }
        }

        private void InitializeMembers()
        {
            this.DeviceDescription = "";
            this.TimeClock = DateTime.Now;
            this.RelatedSystemTimeClock = DateTime.Now;
            this.BoardSN = new SerialNumberType();
            this.CustomerID = 0;
            this.Zone = SgxSensorZoneEnum.zoneEU;
            this.ProbePressureVersion = 0;
            this.ProbeCO2Version = SgxSensorCO2SensorTypeEnum.st2000ppm;
            this.pressCorr = 0;
            this.RecordMode = RecordModeEnum.sample;
            this.MeasInterval = SgxSensorMeasurementIntervalEnum.min1;
            this.sendingEnabled = true;
            this.sendingInterval = 0;
            // Field defaults; the channel list starts empty, so HasUserCalcChannels is false until
            // channels are added.
            this.TransmitterPerformance = 14;
            this.channels = new List<ChannelSgxSensor>();
        }

        /// <summary>
        /// The out texts default to "1" and "0" even when the channel is missing or a state code is
        /// not in the label table.
        /// </summary>
        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            var vTmpChannel = Channels.FirstOrDefault(ch => ch.Number == channelNumber);

            trueDesc = "1";
            falseDesc = "0";

            if (vTmpChannel == null) return false;

            //ziskanie desciptionu
            string vTrueValue;
            if (SgxSensorChannelHelper.GetBinarStatesRange().TryGetValue(vTmpChannel.BinarStateHi, out vTrueValue))
            {
                trueDesc = vTrueValue;
            }
            string vFalseValue;
            if (SgxSensorChannelHelper.GetBinarStatesRange().TryGetValue(vTmpChannel.BinarStateLo, out vFalseValue))
            {
                falseDesc = vFalseValue;
            }

            // The labels are filled for any channel that is found, but true is returned only for a
            // binary channel.
            return vTmpChannel.IsBinar;
        }

        /// <summary>
        /// Returns an empty string when no channel has this number.
        /// </summary>
        public override string GetChannelDescriptionExt( byte channelNumber )
        {
            var vTmpChannel = Channels.FirstOrDefault( ch => ch.Number == channelNumber );

            if( vTmpChannel == null ) return "";

            return vTmpChannel.Description;
        }

        public override bool IsNeedEraseRecord(Configuration conf)
        {
            return false;
        }

        #region Konštruktory
        public ConfigurationSgxSensor()
        {
            InitializeMembers();
        }
        #endregion
    }
}
