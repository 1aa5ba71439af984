using System.Globalization;
using System.Runtime.CompilerServices;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;
using Melvitia.VisionDataModel.Reports;

namespace Melvitia.VisionDataModel
{
    public class VisionDataModel : ModelBase
    {
        private CompanyEnum company;

        public CompanyEnum Company
        {
            get
            {
                return company;
            }
            set
            {
                // There is no equality check here, so assigning the same company still notifies
                // listeners.
                company = value;
                OnPropertyChanged(nameof(Company));
            }
        }

        public bool IsServiceMode { get; set; }
        public bool IsSupportedAllSWApi { get; set; }

        public bool IsHelpWithULoggerPassword { get; set; }

        public CultureInfo ProgramCulture { get; set; }

        #region loggers properties

        /// <summary>
        /// Private setters let callers change a record's flag but not replace the record itself.
        /// </summary>
        public CommonData MultiLoggerData { get; private set; }
        public CommonData RSLoggerData { get; private set; }
        public CommonData CommeterData { get; private set; }
        public CommonData ULoggerData { get; private set; }
        public CommonData SgxSensorData { get; private set; }
        public CommonData LoraSensorData { get; private set; }

        public DeviceTypes DeviceTypesNames { get; set; }
        #endregion

        /// <summary>
        /// determinate the old logger is detect or not
        /// </summary>
        public bool OldLoggerSWKeyFound { get; set; }
        public string OldLoggerSWKey { get; set; }
        public ReportModel ReportModel { get; set; }
        public ParamsCopyright ParamsCopyright { get; set; }

        public VisionDataModel()
        {
            DeviceTypesNames = new DeviceTypes();

            IsServiceMode = false;
            IsSupportedAllSWApi = false;
            // Assigning through the property raises a Company notification during construction.
            Company = CompanyEnum.melvitia;

            MultiLoggerData = new CommonData();
            RSLoggerData = new CommonData();
            CommeterData = new CommonData();
            ULoggerData = new CommonData();
            SgxSensorData = new CommonData();
            LoraSensorData = new CommonData();

            ReportModel = new ReportModel();

            // CommonData already defaults this flag to true, so its equality check suppresses any
            // notification here.
            SgxSensorData.IsFullLicence = true;
            LoraSensorData.IsFullLicence = true;


            OldLoggerSWKeyFound = false;

            ParamsCopyright = new ParamsCopyright("Vendor Instruments Ltd.", "www.vendor-instruments.example");
        }
    }

}
