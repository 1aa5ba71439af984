using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Melvitia.Types;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// Reprezentuje konfiguraci pro zarizeni RSLogger nebo SLogger
    /// Trida je k dispozici jako Configuration veci RSLogger a SLogger
    /// Je potomkem tridy Configuration, obsahuje tedy i jeji vlastnosti.
    /// Konstaknty nazvu a XML adresaru ulozene v Configuration.cs
    /// </summary>
    public class ConfigurationRSLogger : Configuration
    {
        #region Konstanty

        /// <summary>
        /// Velikost hlavičky u každého záznamu = datum + čas + čislo + přestup.
        /// </summary>
        private const int RECORD_HEADER_SIZE = 16;

        /// <summary>
        /// Konstanta s názvem pro identifikátor, který zajišťuje zobrazení popisu zařízení.
        /// </summary>
        private const string DEVICE_DESCRIPTION = "DeviceDescription";

        /// <summary>
        /// Konstanta s názvem vlastnosti signalizující zapnutí přístroje.
        /// </summary>
        private const string SWITCHED_ON = "SwitchedOn";

        /// <summary>
        /// Konstanta s názvem vlastnosti signalizující řízení externím signálem.
        /// </summary>
        private const string IS_CONTROLLED_BY_EXTERNAL_SIGNAL = "IsControlledByExternalSignal";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zapnutí magnetem.
        /// </summary>
        private const string SWITCH_ON_BY_MAGNET = "SwitchOnByMagnet";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro vypnutí magnetem.
        /// </summary>
        private const string SWITCH_OFF_BY_MAGNET = "SwitchOffByMagnet";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro automatický start.
        /// </summary>
        private const string AUTO_START = "AutoStart";

        /// <summary>
        /// Konstanta s názvem vlastnosti s časem automatického startu.
        /// </summary>
        private const string AUTO_START_TIME = "AutoStartTime";

        /// <summary>
        /// Konstanta s názvem vlastnosti signalizující zapnutí displeje.
        /// </summary>
        private const string DISPLAY_IS_SWITCHED_ON = "DisplayIsSwitchedOn";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro trvalou indikaci alarmu.
        /// </summary>
        private const string PERMANENT_ALARM_INDICATION = "PermanentAlarmIndication";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zobrazení min a max.
        /// </summary>
        private const string SHOW_MIN_MAX = "ShowMinMax";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro reset min a max magnetem.
        /// </summary>
        private const string MIN_MAX_RESET_BY_MAGNET = "MinMaxResetByMagnet";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zobrazení rosného bodu.
        /// </summary>
        private const string SHOW_DEW_POINT = "ShowDewPoint";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zobrazení diference.
        /// </summary>
        private const string SHOW_DIFFERENCE = "ShowDifference";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zobrazení binárních kanálů.
        /// </summary>
        private const string SHOW_BINAR_CHANNELS = "ShowBinChannels";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zobrazení napěťových kanálů.
        /// </summary>
        private const string SHOW_VOLTAGE_CHANNELS = "ShowVoltageChannels";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro úsporný režim.
        /// </summary>
        private const string LOW_POWER_CONSUMPTION = "LowPowerConsumption";

        /// <summary>
        /// Konstanta s názvem vlastnosti s datem výměny baterie.
        /// </summary>
        private const string BATTERY_DATE_OF_REPLACE = "BatteryDateOfReplace";

        /// <summary>
        /// Konstanta s názvem vlastnosti se jmenovitou kapacitou baterie.
        /// </summary>
        private const string BATTERY_CAPACITY_NOMINAL = "BatteryCapacityNominal";

        /// <summary>
        /// Konstanta s názvem vlastnosti s aktuální kapacitou baterie.
        /// </summary>
        private const string BATTERY_CAPACITY_ACTUAL = "BatteryCapacityActual";

        /// <summary>
        /// Konstanta s názvem vlastnosti s aktuální kapacitou baterie v procentech.
        /// </summary>
        private const string BATTERY_CAPACITY_ACTUAL_PERCENT = "BatteryCapacityActualPercent";

        /// <summary>
        /// Konstanta s názvem vlastnosti s polaritou externího signálu.
        /// </summary>
        private const string EXTERNAL_SIGNAL_POLARITY = "ExternalSignalPolarity";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro povolení přetečení čítače.
        /// </summary>
        private const string COUNTER_OVERFLOW_ENABLED = "CounterOverflowEnabled";

        /// <summary>
        /// Konstanta s názvem vlastnosti pro zápis přírůstku čítače.
        /// </summary>
        private const string COUNTER_AS_INCREMENT = "CounterAsIncrement";

        /// <summary>
        /// Konstanta s názvem pro identifikátor, který zajišťuje zobrazení režimu ukládání záznamu.
        /// </summary>
        public const string RECORD_MODE = "RecordMode";

        /// <summary>
        /// Konstanta s názvem pro identifikátor, který zajišťuje zobrazení intervalu ukládání záznamů.
        /// </summary>
        public const string RECORD_INTERVAL = "RecordInterval";

        /// <summary>
        /// Konstanta s názvem pro identifikátor, který zajišťuje zobrazení způsobu zápisu do paměti.
        /// </summary>
        public const string RECORD_WRITE_METHOD = "RecordWriteMethod";

        /// <summary>
        /// Konstanta s názvem vlastnosti s nastavením hesla zařízení.
        /// </summary>
        private const string SECURITY = "Security";

        #endregion

        /// <summary>
        /// Backing field for DeviceDescription; it is checked through GetValidationError, which
        /// limits it to 32 via ConfigurationValidation.ValidateString.
        /// </summary>
        private string deviceDescription;
        /// <summary>
        /// Vlastnost, která obsahuje popis zařízení 31znaků
        /// </summary>
        public override string DeviceDescription
        {
            get { return this.deviceDescription; }
            // The change notification is raised only when the value really differs, so reassigning
            // the same text does not mark the configuration as changed or re-run validation
            // bindings.
            set { if (deviceDescription != value) { deviceDescription = value; OnPropertyChanged(DEVICE_DESCRIPTION); } }
        }
        /// <summary>
        /// Datum výroby zařízení
        /// </summary>
        public DateTime ProductionDate { get; set; }


        /// <summary>
        /// Shows the firmware as major.minor in decimal, taking the major part from Data[1] and the
        /// minor part from Data[0]; for Data = {5, 2} it shows "02.05".
        /// </summary>
        public override String FirmwareBinding
        {
            // The cast to FourBytesType throws if Firmware holds another type, and Data needs at
            // least two bytes.
            get { return string.Format("{0:D2}.{1:D2}", this.Firmware.Data[1], this.Firmware.Data[0]); }
        }


        /// <summary>
        /// Same byte order as FirmwareBinding but in hex; for Data = {0x1A, 0x03} it shows "03.1A".
        /// </summary>
        public override String FirmwareHexBinding
        {
            get { return string.Format("{0:X2}.{1:X2}", this.Firmware.Data[1], this.Firmware.Data[0]); }
        }

        /// <summary>
        /// Vrací true pokud je konfigurace pro RLogger.
        /// </summary>
        public bool IsRLogger
        {
            // The high byte of Kind selects the device family; for example Kind 0x0110 gives
            // 0x0100 and counts as RLogger.
            get { return ((Kind & 0xFF00) == 0x0100); }
        }

        /// <summary>
        /// Vrací true pokud je konfigurace pro SLogger.
        /// </summary>
        public bool IsSLogger
        {
            // A Kind whose high byte is neither 0x01 nor 0x02 is neither RLogger nor SLogger.
            get { return ((Kind & 0xFF00) == 0x0200); }
        }

        private bool switchedOn;
        /// <summary>
        /// Vlastnost signalizující, zda je přístroj zapnut.
        /// </summary>
        public bool SwitchedOn
        {
            get { return this.switchedOn; }
            set { if (switchedOn != value) { switchedOn = value; OnPropertyChanged(SWITCHED_ON); } }
        }

        private bool isControlledByExternalSignal;
        /// <summary>
        /// Vlastnost signalizující, zda externí signál pomocí konektoru DSUB.
        /// </summary>
        public bool IsControlledByExternalSignal
        {
            get { return this.isControlledByExternalSignal; }
            set { if (isControlledByExternalSignal != value) { isControlledByExternalSignal = value; OnPropertyChanged(IS_CONTROLLED_BY_EXTERNAL_SIGNAL); } }
        }

        private ExternalSignalPolarityEnum externalSignalPolarity;
        /// <summary>
        /// Vlastnost signalizující, jak bude reagovat zasílání signálu po konektoru DSUB.
        /// </summary>
        public ExternalSignalPolarityEnum ExternalSignalPolarity
        {
            get { return this.externalSignalPolarity; }
            set { if (externalSignalPolarity != value) { externalSignalPolarity = value; OnPropertyChanged(EXTERNAL_SIGNAL_POLARITY); } }
        }

        private bool switchOnByMagnet;
        /// <summary>
        /// Vlastnost signalizující, zda je zapnutí/reset přístroje pomocí magnet povoleno.
        /// </summary>
        public bool SwitchOnByMagnet
        {
            get { return this.switchOnByMagnet; }
            set { if (switchOnByMagnet != value) { switchOnByMagnet = value; OnPropertyChanged(SWITCH_ON_BY_MAGNET); } }
        }

        private bool switchOffByMagnet;
        /// <summary>
        /// Vlastnost signalizující, zda je vypnutí přístroje pomocí magnetu povoleno.
        /// </summary>
        public bool SwitchOffByMagnet
        {
            get { return this.switchOffByMagnet; }
            set { if (switchOffByMagnet != value) { switchOffByMagnet = value; OnPropertyChanged(SWITCH_OFF_BY_MAGNET); } }
        }

        private bool autoStart;
        /// <summary>
        /// Vlastnost signalizující, zda je povolen automatický start.
        /// </summary>
        public bool AutoStart
        {
            get { return this.autoStart; }
            set { if (autoStart != value) {autoStart = value; OnPropertyChanged(AUTO_START); } }
        }


        private DateTime autoStartTime;
        /// <summary>
        /// Cas nasatveni casu logeru po prvni inicializaci
        /// </summary>
        public DateTime AutoStartTime
        {
            get { return this.autoStartTime; }
            set { if (autoStartTime != value) { autoStartTime = value; OnPropertyChanged(AUTO_START_TIME); } }
        }

        private bool displayIsSwitchedOn;
        /// <summary>
        /// Vlastnost signalizující, že se stiskem tlačítka OFF přístroj vypne.
        /// </summary>
        public bool DisplayIsSwitchedOn
        {
            get { return this.displayIsSwitchedOn; }
            set { if (displayIsSwitchedOn != value) { displayIsSwitchedOn = value; OnPropertyChanged(DISPLAY_IS_SWITCHED_ON); } }
        }

        private bool permanentAlarmIndication;
        /// <summary>
        /// Vlastnost signalizující, aktivaci alarmu na displeji.
        /// </summary>
        public bool PermanentAlarmIndication
        {
            get { return this.permanentAlarmIndication; }
            set { if (permanentAlarmIndication != value) { permanentAlarmIndication = value; OnPropertyChanged(PERMANENT_ALARM_INDICATION); } }
        }

        private bool showMinMax;
        /// <summary>
        /// Vlastnost signalizující, aktivaci zobrazení min a max alarmu na displeji.
        /// Zobrazuje se pouze pokud ShowDiffrent != true.
        /// </summary>
        public bool ShowMinMax
        {
            get { return this.showMinMax; }
            set { if (showMinMax != value) { showMinMax = value; OnPropertyChanged(SHOW_MIN_MAX); } }
        }

        private bool minMaxResetByMagnet;
        /// <summary>
        /// Vlastnost signalizující, aktivaci resetu min a max alarmu magnet.
        /// </summary>
        public bool MinMaxResetByMagnet
        {
            get { return this.minMaxResetByMagnet; }
            set { if (minMaxResetByMagnet != value) { minMaxResetByMagnet = value; OnPropertyChanged(MIN_MAX_RESET_BY_MAGNET); } }
        }

        private bool showDewPoint;
        /// <summary>
        /// Vlastnost signalizující, aktivaci zobrazení rosného bodu na displeji.
        /// </summary>
        public bool ShowDewPoint
        {
            get { return this.showDewPoint; }
            set { if (showDewPoint != value) { showDewPoint = value; OnPropertyChanged(SHOW_DEW_POINT); } }
        }

        private bool showDifference;
        /// <summary>
        /// Vlastnost signalizující, aktivaci zobrazení diference na displeji.
        /// </summary>
        public bool ShowDifference
        {
            get { return this.showDifference; }
            set { if (showDifference != value) { showDifference = value; OnPropertyChanged(SHOW_DIFFERENCE); } }
        }

        private bool showBinChannels;
        /// <summary>
        /// Vlastnost signalizující, aktivaci zobrazení binarnich kanalu na displeji.
        /// </summary>
        public bool ShowBinChannels
        {
            get { return this.showBinChannels; }
            set { if (showBinChannels != value) { showBinChannels = value; OnPropertyChanged(SHOW_BINAR_CHANNELS); } }
        }

        private bool showVoltageChannels;
        /// <summary>
        /// Vlastnost signalizující, aktivaci zobrazení voltage kanálu na displeji.
        /// </summary>
        public bool ShowVoltageChannels {
            get { return this.showVoltageChannels; }
            set { if (showVoltageChannels != value) { showVoltageChannels = value; OnPropertyChanged(SHOW_VOLTAGE_CHANNELS); } }
        }

        private bool lowPowerConsumption;
        /// <summary>
        /// Vlastnost signalizující, aktivaci slavkového režimu.
        /// Podsvícení displeje zůstane při aktivní konfiguraci vypnuto, i když se s ním manipuluje. 
        /// Po uplynutí 60 sekund je displej úplně vypnut.
        /// </summary>
        public bool LowPowerConsumption
        {
            get { return this.lowPowerConsumption; }
            set { if (lowPowerConsumption != value) { lowPowerConsumption = value; OnPropertyChanged(LOW_POWER_CONSUMPTION); } }
        }
       
        private DateTime batteryDateOfReplace;
        /// <summary>
        /// Datum poslední výměny baterie
        /// </summary>
        public DateTime BatteryDateOfReplace
        {
            get { return this.batteryDateOfReplace; }
            set { if (batteryDateOfReplace != value) { batteryDateOfReplace = value; OnPropertyChanged(BATTERY_DATE_OF_REPLACE); } }
        }

        private double batteryCapacityNominal;
        /// <summary>
        /// Jmenovitá velikost baterie, zadává se uživatelem jako údaj z prodejních materiálů
        /// </summary>
        public double BatteryCapacityNominal
        {
            get { return this.batteryCapacityNominal; }
            set { if (batteryCapacityNominal != value) { batteryCapacityNominal = value; OnPropertyChanged(BATTERY_CAPACITY_NOMINAL); } }
        }

        private double batteryCapacityActual;
        /// <summary>
        /// Aktuální velikost baterie, vypočítaná pomocí kalibrační konstanty a posledního zaznamenaného cyklu nabíjení
        /// </summary>
        public double BatteryCapacityActual
        {
            get { return this.batteryCapacityActual; }
            set { if (batteryCapacityActual != value) { batteryCapacityActual = value; OnPropertyChanged(BATTERY_CAPACITY_ACTUAL); } }
        }

        private double batteryCapacityActualPercent;
        /// <summary>
        /// Aktuální velikost baterie v procentech vypočítaná pomocí kalibrační konstanty a posledního zaznamenaného cyklu nabíjení
        /// </summary>
        public double BatteryCapacityActualPercent
        {
            get { return this.batteryCapacityActualPercent; }
            set { if (batteryCapacityActualPercent != value) { batteryCapacityActualPercent = value; OnPropertyChanged(BATTERY_CAPACITY_ACTUAL_PERCENT); } }
        }

        /// <summary>
        /// Kalibrační konstanta baterie
        /// </summary>
        public int BatteryCalibrationConstant { get; set; }

        /// <summary>
        /// Hodnota počtu cyklů na baterii
        /// </summary>
        public double BatteryCyclesCount { get; set; }

        private RecordTypeRSLoggerEnum recordMode;
        /// <summary>
        /// Vlastnost s režimem ukládání záznamu
        /// </summary>
        public RecordTypeRSLoggerEnum RecordMode
        {
            get { return this.recordMode; }
            set { if (recordMode != value) { recordMode = value; OnPropertyChanged(RECORD_MODE); } }
        }

        private int recordInterval;
        /// <summary>
        /// Interval ukládání záznamů v sekundách.
        /// </summary>
        public int RecordInterval
        {
            get { return this.recordInterval; }
            // A different interval changes the time the free memory can hold, so the estimate is
            // recalculated right after the notification.
            set { if (recordInterval != value) { recordInterval = value; OnPropertyChanged(RECORD_INTERVAL); CalculateApproximateRemainingRecordTime(); } }
        }

        private RecordWriteMethodEnum recordWriteMethod;
        /// <summary>
        /// Vlastnost s hodnotou zápisu do paměti.
        /// </summary>
        public RecordWriteMethodEnum RecordWriteMethod
        {
            get { return this.recordWriteMethod; }
            // Cyclic and noncyclic writing use different memory layouts in the estimate, so a
            // change of method also recalculates it.
            set { if (recordWriteMethod != value) { recordWriteMethod = value; OnPropertyChanged(RECORD_WRITE_METHOD); CalculateApproximateRemainingRecordTime(); } }
        }

        private bool counterOverflowEnabled;
        /// <summary>
        /// Vlastnost signalizující, zda je povoleno přetečení 16bitového RSLogger standardního čítače.
        /// </summary>
        public bool CounterOverflowEnabled
        {
            get { return this.counterOverflowEnabled; }
            set { if (counterOverflowEnabled != value) { counterOverflowEnabled = value; OnPropertyChanged(COUNTER_OVERFLOW_ENABLED); } }
        }

        private bool counterAsIncrement;
        /// <summary>
        /// Vlastnost signalizující, zda je povolen režim zápisu pocetare pro RSLogger. 
        /// counterAsIncrement=false => Zaznamenany je stav citace
        /// counterAsIncrement=true  => Zaznamenany je jen prirustek citace
        /// </summary>
        public bool CounterAsIncrement
        {
            get { return this.counterAsIncrement; }
            set { if (counterAsIncrement != value) { counterAsIncrement = value; OnPropertyChanged(COUNTER_AS_INCREMENT); } }
        }

        /// <summary>
        /// Pomocná třída pro výpočet aproximovaného zbývajícího času ukládání záznamů.
        /// </summary>
        public ApproximateRemainingRecordTimeHelperRSLogger ApproximateRemainingRecordTimeHelper { get; set; }

        /// <summary>
        /// Prizak toho ze vytvarim konfiguraci vzhledem k tomu se nebude vubec na ni reagvoat. nemelo by to 
        /// trvat dele nez jednu, dve vteriny
        /// </summary>
        public bool IsConfigurationBuilding { get; set; }

        /// <summary>
        /// Backing field for Security; the setter compares references, so assigning a different
        /// object with equal content still raises the notification.
        /// </summary>
        private SecuritySimple security;
        /// <summary>
        /// Nastavení hesla zařízení.
        /// </summary>
        public SecuritySimple Security
        {
            get { return security; }
            set
            {
                if (value == security) { return; }
                security = value;
                OnPropertyChanged(SECURITY);
            }
        }

        /// <summary>
        /// Kanály přístroje.
        /// </summary>
        public List<ChannelRSLogger> Channels { get; set; }

        /// <summary>
        /// Pokud je true bude se provádět lineární kalibrace měřených kanáků. 
        /// adcLinearizationCorrection drží kalibrační hodnoty
        /// </summary>
        /// <see cref="ADCLinearizationCorrection"></see>
        public bool ADCLinearization { get; set; }

        /// <summary>
        /// Kalibrační hodnoty, které se použijí, když je nastaven ADCLinearization
        /// </summary>
        /// <see cref="ADCLinearization"></see>
        public int[] ADCLinearizationCorrection { get; set; }
     
        /// <summary>
        /// Metoda pro naplneni konfigurace vychozimi daty
        /// </summary>
        void InitializeMembers()
        {
            // Set first, because CalculateApproximateRemainingRecordTime returns early while this
            // flag is true.
            this.IsConfigurationBuilding = false;

            // Fields are set directly here, not through the properties, so that no change
            // notifications or estimate recalculations fire during construction.
            this.deviceDescription = "";
            this.ProductionDate = new DateTime(2000, 1, 1);
            this.TimeClock = DateTime.Now;
            this.RelatedSystemTimeClock = DateTime.Now;
            this.switchedOn = false;
            this.isControlledByExternalSignal = false;
            this.switchOnByMagnet = false;
            this.switchOffByMagnet = false;
            this.autoStart = false;
            this.autoStartTime = DateTime.Now;
            // Must exist before any property setter calls CalculateApproximateRemainingRecordTime,
            // which dereferences it without a null check.
            this.ApproximateRemainingRecordTimeHelper = new ApproximateRemainingRecordTimeHelperRSLogger();
            this.displayIsSwitchedOn = false;
            this.permanentAlarmIndication = false;
            this.showMinMax = false;
            this.minMaxResetByMagnet = false;
            this.showDewPoint = false;
            this.showDifference = false;
            this.showBinChannels = false;
            this.showVoltageChannels = false;
            this.batteryDateOfReplace = new DateTime(2000, 1, 1);
            this.batteryCapacityNominal = 0;
            this.batteryCapacityActual = 0;
            this.batteryCapacityActualPercent = 0;
            this.BatteryCalibrationConstant = 0;
            this.BatteryCyclesCount = 0;
            this.recordMode = RecordTypeRSLoggerEnum.common;
            // The default interval of 10 seconds matches the 0x03 entry of RecordInterval.
            this.recordInterval = 10;
            this.recordWriteMethod = RecordWriteMethodEnum.noncyclic;
            this.externalSignalPolarity = ExternalSignalPolarityEnum.switched_as_ON;
            this.counterOverflowEnabled = false;
            this.counterAsIncrement = false;
            this.security = new SecuritySimple();
            this.Channels = new List<ChannelRSLogger>();
            this.ADCLinearization = false;
            // Eight linearization correction values; they are used only when ADCLinearization is
            // true.
            this.ADCLinearizationCorrection = new int[8];
        }
        #region validace

        /// <summary>
        /// Vlastnosti, které se budou validovat.
        /// </summary>
        private readonly string[] validatedProperties = { DEVICE_DESCRIPTION };

        #endregion
        #region constructors
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ConfigurationRSLogger():base()
        {
            InitializeMembers();
        }
        #endregion
        

        /// <summary>
        /// Returns the bytes one record takes across all channels that are recording: 2 bytes for
        /// 16-bit values and 4 bytes for 32-bit counters. For example, two pt1000 channels and one
        /// counter32bit channel give 2 + 2 + 4 = 8.
        /// </summary>
        private int GetRecordItemSize()
        {
            int itemSize = 0;

            // Input types not listed in the switch, such as binar, add nothing, so a configuration
            // that records only such channels gives 0.
            for (int i = 0; i < Channels.Count; i++)
            {
                if (!Channels[i].Recording)
                {
                    continue;
                }

                switch (Channels[i].InputType)
                {
                    case InputTypeEnum.ni1000:
                    case InputTypeEnum.pt1000:
                    case InputTypeEnum.humidity:
                    case InputTypeEnum.voltageOrCurrent:
                    case InputTypeEnum.counter16bit:
                    case InputTypeEnum.counter16DifferenceCalculated:
                        itemSize += 2;
                        break;
                    case InputTypeEnum.counter32bit:
                    case InputTypeEnum.counter32DifferenceCalculated:
                        itemSize += 4;
                        break;
                }
            }

            return itemSize;
        }

        /// <summary>
        /// Cyclic memory is treated as blocks of 64 × itemSize bytes, each preceded by a 16-byte
        /// header, followed by a partial block that also needs its own header.
        /// </summary>
        private TimeSpan ComputeApproximateRemainingRecordTimeForCyclicRecord()
        {
            TimeSpan tts = new TimeSpan(0);
            int deviceFreeMemory = ApproximateRemainingRecordTimeHelper.MemorySize - ApproximateRemainingRecordTimeHelper.DataPointer;
            // With less free space than one header, no record fits, so the result is zero.
            if (deviceFreeMemory < RECORD_HEADER_SIZE)
            {
                return tts;
            }

            int itemSize = GetRecordItemSize();
            // A zero size would divide by zero below; with nothing recorded, the time is zero.
            if (itemSize == 0)
            {
                return tts;
            }

            int byteCountToStoreBasePartion = itemSize * 64;
            int byteCountToStoreBasePartionWithHeader = byteCountToStoreBasePartion + RECORD_HEADER_SIZE;

            int wholeBaseBagrsCount = deviceFreeMemory / byteCountToStoreBasePartionWithHeader;
            // This is a byte count of whole blocks, not a record count; it is divided by itemSize
            // on line 634. For itemSize 4 and 1000 free bytes: block = 256 + 16 = 272, 3 whole
            // blocks = 768 bytes = 192 records, and the remaining 184 bytes give (184 − 16) / 4 =
            // 42 more records.
            int recordsCountOfWholeBasePartsCount = byteCountToStoreBasePartion * wholeBaseBagrsCount;
            int remainingIntegralPartionFreeMemory = deviceFreeMemory - wholeBaseBagrsCount * byteCountToStoreBasePartionWithHeader;
            int recordsCountOfRemainingPartNoheader = 0;
            if (remainingIntegralPartionFreeMemory > RECORD_HEADER_SIZE) { recordsCountOfRemainingPartNoheader = (remainingIntegralPartionFreeMemory - RECORD_HEADER_SIZE) / itemSize; }

            // records × interval in seconds / 86400 gives days as an OLE Automation date;
            // subtracting FromOADate(0) turns it back into a TimeSpan. The multiplication is done
            // in double, so a large record count × interval does not overflow.
            DateTime dt = DateTime.FromOADate((double)((recordsCountOfWholeBasePartsCount / itemSize) + recordsCountOfRemainingPartNoheader) * this.RecordInterval / 86400.0);
            DateTime dt0 = DateTime.FromOADate(0);
            tts = dt - dt0;

            return tts;
        }

        /// <summary>
        /// Noncyclic memory is one run with a single header, so free space is MemorySize minus
        /// DataPointer minus 16, divided by the record size.
        /// </summary>
        private TimeSpan ComputeApproximateRemainingRecordTimeForNonCyclicRecord()
        {
            TimeSpan tts = new TimeSpan(0);
            int deviceFreeMemory = ApproximateRemainingRecordTimeHelper.MemorySize - (ApproximateRemainingRecordTimeHelper.DataPointer + RECORD_HEADER_SIZE);
            if (deviceFreeMemory < 0)
            {
                return tts;
            }
            int itemSize = GetRecordItemSize();
            if (itemSize == 0)
            {
                return tts;
            }

            // Integer division drops any partial record. For 10000 free bytes, itemSize 4 and an
            // interval of 60 s, this gives 2500 records × 60 = 150000 s, about 1.74 days.
            DateTime dt = DateTime.FromOADate((double)(deviceFreeMemory / itemSize) * this.RecordInterval / 86400.0);
            DateTime dt0 = DateTime.FromOADate(0);
            tts = dt - dt0;

            return tts;
        }

        /// <summary>
        /// Returns true only if at least one channel is binar and no other channel is recording.
        /// Channels numbered 5 and 6 count as binary even when their InputType is not binar.
        /// </summary>
        private Boolean CheckOnlyBinarChannelsAreRecording()
        {
            var bc = Channels.FirstOrDefault(o => o.InputType.Equals(InputTypeEnum.binar));
            if (bc == null)
            {
                return false;
            }

            bool result = true;
            // The loop stops at the first non-binary channel that is recording.
            for (int i = 0; result && i < this.Channels.Count; i++)
            {
                //kanaly 5 a 6 jsou binarni, 
                if (this.Channels[i].InputType.Equals(InputTypeEnum.binar) || this.Channels[i].Number == 5 || this.Channels[i].Number == 6)
                {
                    continue;
                }

                result = result && !this.Channels[i].Recording;
            }

            return result;
        }

        /// <summary>
        /// Vypočítá přibližný zbývající čas ukládání záznamů a uloží ho do pomocné třídy.
        /// </summary>
        public void CalculateApproximateRemainingRecordTime()
        {
            // Skipped while the configuration is being filled in, so that intermediate states do
            // not produce an estimate.
            if (IsConfigurationBuilding)
            {
                return;
            }

            // Kind 534 gets no estimate at all; the helper keeps its previous values.
            if (Kind == 534)
            {
                return;
            }

            // When memory is full, the helper's stored values are left untouched.
            if (ApproximateRemainingRecordTimeHelper.IsFullMemory)
            {
                return;
            }

            TimeSpan time;
            if (CheckOnlyBinarChannelsAreRecording())
            {
                time = new TimeSpan(0);
                // Binary channels add no bytes in GetRecordItemSize, so the result is marked
                // invalid instead of being reported as zero time.
                this.ApproximateRemainingRecordTimeHelper.IsValid = false;
            }
            else
            {
                this.ApproximateRemainingRecordTimeHelper.IsValid = true;

                if (RecordWriteMethod == RecordWriteMethodEnum.cyclic)
                {
                    time = ComputeApproximateRemainingRecordTimeForCyclicRecord();
                }
                else
                {
                    time = ComputeApproximateRemainingRecordTimeForNonCyclicRecord();
                }
            }

            if (!this.ApproximateRemainingRecordTimeHelper.IsValid)
            {
                return;
            }

            // Splits the days into years (365.2550 days), months (30.4375 days) and leftover days.
            // For 400 days: 1 year, floor(365.255) = 365, (400 − 365) / 30.4375 gives 1 month,
            // then 400 − 30.4375 − 365 = 4.56, which floors to 4 days.
            this.ApproximateRemainingRecordTimeHelper.YearsCount = (int)Math.Floor(time.Days / 365.2550);
            Double daysToSubstractAsYears = Math.Floor(this.ApproximateRemainingRecordTimeHelper.YearsCount * 365.2550);
            this.ApproximateRemainingRecordTimeHelper.MonthsCount = (int)Math.Floor((time.Days - daysToSubstractAsYears) / 30.4375);
            Double daysToSubstractAsMonths = this.ApproximateRemainingRecordTimeHelper.MonthsCount * 30.4375;
            this.ApproximateRemainingRecordTimeHelper.DaysCount = (int)Math.Floor(time.Days - daysToSubstractAsMonths - daysToSubstractAsYears);
            // Hours and minutes come straight from the TimeSpan, so seconds are dropped.
            this.ApproximateRemainingRecordTimeHelper.HoursCount = time.Hours;
            this.ApproximateRemainingRecordTimeHelper.MinutesCount = time.Minutes;
        }

        

        /// <summary>
        /// Metoda vrací popisek z konfigurace pro daný kanál.
        /// </summary>
        /// <param name="channelNumber">Číslo kanálu pro který chceme získat popisek.</param>
        /// <returns>Vrací popisek konkrétního kanálu z konfigurace.</returns>
        public override String GetChannelDescriptionExt(byte channelNumber)
        {
            // The lookup is by channel Number, not by position in the list; an unknown number
            // returns an empty string.
            var ch = this.Channels.FirstOrDefault(o => o.Number == channelNumber);
            if (ch == null)
            {
                return "";
            }

            return ch.Description;
        }

        /// <summary>
        /// Metoda vrátí binární popisek pro aktuální kanál
        /// </summary>
        /// <param name="channelNumber">číslo kanálu, pro který chceme získat binární popisek</param>
        /// <param name="trueDesc">popisek binárního kanálu v aktivním stavu</param>
        /// <param name="falseDesc">popisek binárního kanálu v neaktivním stavu</param>
        /// <returns>Metoda vrací informaci, zda je kanál binární.</returns>
        public override Boolean GetChannelBinaryDescription(byte channelNumber, out String trueDesc, out String falseDesc)
        {
            trueDesc = "";
            falseDesc = "";
            var ch = this.Channels.FirstOrDefault(o => o.Number == channelNumber);
            if (ch == null)
            {
                return false;
            }

            // A channel that exists but is not binary returns false, and both descriptions stay
            // empty.
            if (!ch.IsBinar)
            {
                return false;
            }

            trueDesc = ch.BinarStateOnDescription;
            falseDesc = ch.BinarStateOffDescription;
            return true;
        }

        /// <summary>
        /// Porovnava vlastnost konfigurace tykajici se AutoStartu
        /// </summary>
        /// <param name="conf">konfigurace k porovnani</param>
        /// <returns>pokud je hodnota vlastnosti ruzna, pak je true</returns>
        public bool IsAutoStartChanged(ConfigurationRSLogger conf) 
        {
            // Only AutoStartTime is compared; the AutoStart flag itself is not considered.
            return !this.AutoStartTime.Equals(conf.AutoStartTime);
        }

        /// <summary>
        /// Porovnava vlastnost konfigurace tykajici se CounterAsIncrement
        /// </summary>
        /// <param name="conf">konfigurace k porovnani</param>
        /// <returns>pokud je hodnota vlastnosti ruzna, pak je true</returns>
        public bool IsCounterChanged(ConfigurationRSLogger conf) 
        {
            // problém se vymazáváním záznamu pokud je RSLogger typu 528, v okamžiku, kdy je nastaven zápis přírůstku CounterAsIncrement měla se záměna smazat.
            if ((Kind == 528) && !this.CounterAsIncrement.Equals(conf.CounterAsIncrement)) { return true; }
            return false;
        }

        /// <summary>
        /// Zjisti, zda je kvuli zmene zpusobu zapisu do pameti nutne smazat zaznamy.
        /// </summary>
        /// <param name="conf">konfigurace k porovnani</param>
        /// <returns>true, pokud se zpusob zapisu do pameti lisi</returns>
        public override bool IsNeedEraseRecord(Configuration conf)
        {
            // Only another ConfigurationRSLogger can be compared; any other type throws. A null
            // conf throws NullReferenceException from conf.GetType().
            if (!(conf is ConfigurationRSLogger))
            {
                throw new ArgumentException("Unexpected argument type. Argument type is: " + conf.GetType()?.ToString());
            }

            // Records must be erased only when the write method changes between cyclic and
            // noncyclic.
            return !RecordWriteMethod.Equals((conf as ConfigurationRSLogger).RecordWriteMethod);
        }

        /// <summary>
        /// Pokud je dodáno pole byte s ID firmware je true pokud je oreste Firmware
        /// </summary>
        /// <param name="firmware">ID firmware jako pole byte (primo z XSD nacteni firmeware)</param>
        /// <returns>True,  pokud je starši nebo shodne firmware s Firmware - v tehoto objektu</returns>
        public bool FirmwareGreaterEqualsThen(byte[] firmware)
        {
            // Only a 2-byte array is compared, ordered as [minor, major] like Firmware.Data. It
            // returns true when the given version is not newer than this Firmware; any other
            // length returns false.
            if (firmware.Length == 2)
            {
                if (firmware[1] < this.Firmware.Data[1]){return true;}
                if (firmware[1] == this.Firmware.Data[1])
                {
                    if (firmware[0] <= this.Firmware.Data[0]){return true;}
                }
            }
            return false;
        }

        #region verifikace

        /// <summary>
        /// Only DeviceDescription is validated here; any other property returns null, meaning no
        /// error.
        /// </summary>
        public override String GetValidationError(String aProperty, ValidationType aType)
        {
            String result = null;

            //DEVICE_DESCRIPTION
            if (aProperty == DEVICE_DESCRIPTION)
            {
                result = ConfigurationValidation.ValidateString(DeviceDescription, 32, DevType.RSLogger);
            }

            return result;
        }

        public override Boolean Validate()
        {
            Boolean result = true;

            foreach (ChannelRSLogger iCh in this.Channels) { result = result && iCh.Validate(); }

            // Every channel must pass validation before the base checks and the property checks
            // listed in validatedProperties are run.
            return result && base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion
    }
}
