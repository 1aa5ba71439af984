
namespace Melvitia.Configuration.Types.Sonds
{
    /// <summary>
    /// Модель данных конфигурации датчика DigiSond
    /// </summary>
    public class DigiSondConfiguration : ModelBase
    {
        /// <summary>
        /// Name of the probe.
        /// </summary>
        private string devName;
        /// <summary>
        /// Manufacturer of the probe.
        /// </summary>
        private string manufSer;
        private SerialNumberType serialNumber;
        /// <summary>
        /// Probe execution type as a raw byte.
        /// </summary>
        private byte kind;
        private byte probeVersion;
        private byte backupProbeVersion;
        /// <summary>
        /// Active calibration coefficients: two per channel, K and Q, for the first (T) and second
        /// (RH) channel.
        /// </summary>
        private float calibTK;
        private float calibTQ;
        private float calibRHK;
        private float calibRHQ;
        /// <summary>
        /// Backup copies of the version and the four coefficients, kept apart from the active set
        /// so the two can be compared or restored separately.
        /// </summary>
        private float backupCalibTK;
        private float backupCalibTQ;
        private float backupCalibRHK;
        private float backupCalibRHQ;


        /// <summary>
        /// Имя датчика
        /// </summary>
        public string DevName
		{
			get { return devName; }
			set
            {
				devName = value;
                // The name passed must match the property name exactly, or bindings on this
                // property will not refresh.
                OnPropertyChanged("DevName");
            }
		}

        /// <summary>
        /// Предприятие-изготовитель
        /// </summary>
        public string ManufSer
        {
            get { return manufSer; }
            set
            {
                manufSer = value;
                OnPropertyChanged("ManufSer");
            }
        }

        /// <summary>
        /// Заводской номер
        /// </summary>
        public SerialNumberType SerialNumber
        {
		    get { return serialNumber; }
			set
            {
				serialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }

        /// <summary>
        /// Тип исполнения датчика
        /// </summary>
        public byte Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                OnPropertyChanged("Kind");
            }
        }

        /// <summary>
        /// Версия
        /// </summary>
        public byte ProbeVersion
        {
            get { return probeVersion; }
            set
            {
                probeVersion = value;
                OnPropertyChanged("ProbeVersion");
            }
        }      
        
        /// <summary>
        /// Коэффициент 1 для первого канала
        /// </summary>
        public float CalibTK
       {
            get { return calibTK; }
            set
            {
                calibTK = value;
                OnPropertyChanged("CalibTK");
            }
        }
        
        /// <summary>
        ///Коэффициент 2 для первого канала
        /// </summary>
        public float CalibTQ
       {
            get { return calibTQ; }
            set
            {
                calibTQ = value;
                OnPropertyChanged("CalibTQ");
            }
        }
        
        /// <summary>
        /// Коэффициент 1 для второго канала
        /// </summary>
        public float CalibRHK
       {
            get { return calibRHK; }
            set
            {
                calibRHK = value;
                OnPropertyChanged("CalibRHK");
            }
        }

        /// <summary>
        ///Коэффициент 2 для второго канала
        /// </summary>
        public float CalibRHQ
        {
            get { return calibRHQ; }
            set
            {
                calibRHQ = value;
                OnPropertyChanged("CalibRHQ");
            }
        }

        /// <summary>
        /// Версия
        /// </summary>
        public byte BackupProbeVersion
        {
            get { return backupProbeVersion; }
            set
            {
                backupProbeVersion = value;
                OnPropertyChanged("BackupProbeVersion");
            }
        }

        /// <summary>
        /// Коэффициент 1 для первого канала
        /// </summary>
        public float BackupCalibTK
        {
            get { return backupCalibTK; }
            set
            {
                backupCalibTK = value;
                OnPropertyChanged("BackupCalibTK");
            }
        }

        /// <summary>
        ///Коэффициент 2 для первого канала
        /// </summary>
        public float BackupCalibTQ
        {
            get { return backupCalibTQ; }
            set
            {
                backupCalibTQ = value;
                OnPropertyChanged("BackupCalibTQ");
            }
        }

        /// <summary>
        /// Коэффициент 1 для второго канала
        /// </summary>
        public float BackupCalibRHK
        {
            get { return backupCalibRHK; }
            set
            {
                backupCalibRHK = value;
                OnPropertyChanged("BackupCalibRHK");
            }
        }

        /// <summary>
        ///Коэффициент 2 для второго канала
        /// </summary>
        public float BackupCalibRHQ
        {
            get { return backupCalibRHQ; }
            set
            {
                backupCalibRHQ = value;
                OnPropertyChanged("BackupCalibRHQ");
            }
        }

        /// <summary>
        /// Serial number starts as a new instance rather than null, so bindings to its members have
        /// an object to read before any data is loaded.
        /// </summary>
        public DigiSondConfiguration()
		{
			SerialNumber = new SerialNumberType();
		}

    }
}
