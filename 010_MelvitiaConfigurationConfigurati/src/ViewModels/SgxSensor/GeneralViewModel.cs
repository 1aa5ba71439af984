using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types;
using System;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// 
    /// Správa generálního nastavení
    /// 
    /// </summary>
    public class GeneralViewModel : SgxSensorConfCommonVM
    {
        #region Private, helper members

        private bool settingsLock = false;//Admin settings lock

        private double propStateValueSEADevice = 0;//Hodnota absolutniho tlaku pro vypocet SEA v ramci zarizeni
        private double propStateValueSEAEnvironment = 0;//Hodnota absolutniho tlaku pro vypocet SEA v okoli zarizeni

        #endregion

        #region  Public, view-model members

        ///<summary>
        /// Aktualni casovy interval mereni v datovem modelu zarizeni jako text
        ///</summary>

        public System.String MeasIntervalInfo
        {
            get
            {
                SgxSensorRangesModel rng = RootMainViewModel.Ranges as SgxSensorRangesModel;
                string intervalDesc = "";
                if (!rng.MeasurementIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationSgxSensor).MeasInterval, out intervalDesc))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return intervalDesc;
            }
        }

        /// <summary>
        /// Příznak, že je poždováno zobrazení nastavení související se vzdáleným nastavením
        /// </summary>
        public Boolean RemoteSettingsAvailable => !(DataSgx.IsFwLess100 || DataSgx.Kind == 4880);
        ///<summary>
        ///Pokud je sekce pro tlak dostupna
        ///</summary>

        public bool PressSectionAvailable
        {
            get { return DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.pressure)); }
        }

        /// <summary>
        /// Jestli je viditelný interval měření
        /// </summary>
        public Boolean IsIntervalVisible => DataSgx.Kind != 4880;
        #endregion

        public PressureSettingsVM PressureSettingsVM { get; set; }

        /// <summary>
        /// Hlavní výchozí metoda definující chování pro třídu. Nastavuje výchozí hodnoty atributum a sleduje změny událostí.
        /// </summary>
        public GeneralViewModel(SgxSensorMenuMainVM aRootVM) : base(aRootVM)
        {
            PressureSettingsVM = new PressureSettingsVM(PressSectionAvailable, true, false, DataSgx.PressureCorrection / 10.0,
                DataSgx.PressureCorrection / 10.0);
            PressureSettingsVM.NewValuesEvent += ActualizeValues;
        }

        /// <summary>
        /// Aktualizuje hodnoty
        /// </summary>
        private void ActualizeValues(string propertyName)
        {
            if (propertyName == nameof(PressureSettingsVM.PressureCorrection))
            {
                DataSgx.PressureCorrection = Convert.ToInt32(PressureSettingsVM.PressureCorrection * 10);
            }

            if (propertyName == nameof(PressureSettingsVM.AmbientAvgPressure))
            {
                DataSgx.PressureCorrection = Convert.ToInt32(PressureSettingsVM.AmbientAvgPressure * 10);
            }
        }
    }
}
