using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.ChannelViews;
using Melvitia.Configuration.Types;
using AlarmDirectionEnum = Melvitia.Configuration.Types.Multilogger.AlarmDirectionEnum;
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types.Cloud.Configuration;
using Melvitia.Turtle.ControlLibrary.Helpers;
using Melvitia.VisionCommon;
using System.Collections.Generic;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    public class AlarmViewModel : ViewModelBase
    {
        #region Private, helpers members

        private int alarmIndex;

        #endregion

        #region Public, helpers members

        ///<summary>
        /// Aktuální alaram z datového modelu kanálu. Rámec s alarmem je již propojen s danným alarmem pro konkrétní kanál. Je techže teoreticky zcela zbytečně.
        ///</summary>

        public AlarmSgxSensor Alarm { get; private set; }

        ///<summary>
        /// Celý datový model konfigurace
        ///</summary>

        public ConfigurationSgxSensor Conf { get; private set; }

        ///<summary>
        /// Datový model konfigurace kanálu
        ///</summary>

        public ChannelSgxSensor ChanConf { get; private set; }

        //Pro naveigaci pro libovolne rámce

        /// <summary>
        /// Root Main View Model for access from same Channel Viewmodels a control class for page navigation
        /// </summary>
        public ConfMenuMainVM RootMainViewModel { get; private set; }

        ///<summary>
        /// Pojmenování stavů ve vazbě na settings (prefix Dynamic pro zvýraznění vazby na hodnoty v datovém modelu).
        ///</summary>
        public Dictionary<AlarmDirectionEnum, string> DynamicBinarAlarmDirectionList
        {
            get
            {
                string binarAlarmDirection0 = "";
                string binarAlarmDirection1 = "";
                (RootMainViewModel.Ranges as SgxSensorRangesModel).BinarStatesList.TryGetValue(ChanConf.BinarStateLo, out binarAlarmDirection0);
                (RootMainViewModel.Ranges as SgxSensorRangesModel).BinarStatesList.TryGetValue(ChanConf.BinarStateHi, out binarAlarmDirection1);
                return new Dictionary<AlarmDirectionEnum, string>() {
                    {AlarmDirectionEnum.down, binarAlarmDirection0 },
                    {AlarmDirectionEnum.up, binarAlarmDirection1 }
                  };
            }
        }

        /// <summary>
        /// Pojmenování prodležení alarmu
        /// </summary>
        public Dictionary<byte, string> AlarmDelayList
        {
            get
            {
                SgxSensorRangesModel rng = RootMainViewModel.Ranges as SgxSensorRangesModel;
                if (rng == null)
                {
                    return new Dictionary<byte, string>();
                }
                if (ChanConf.Type == SgxSensorChannelTypeEnum.co2Int
                    || ChanConf.Type == SgxSensorChannelTypeEnum.co2Ext
                    || ChanConf.Type == SgxSensorChannelTypeEnum.SeaLevelPressure)
                {
                    return rng.AlarmCO2DelayList;
                }
                else
                {
                    return rng.AlarmDelayList;
                }
            }
        }

        public string AlarmSettingsTitle
        {
            get
            {
                return string.Format(Resources.StrLocal.AlarmXSettings, this.alarmIndex + 1);
            }
        }

        /// <summary>
        /// Obrázek s vysvětlivkami pro nastavení alarmu.
        /// </summary>
        public string AlarmSettingsHelpPicturePath
        {
            get
            {
                if (TurtleConsts.Instance.IsMelvitia && RootMainViewModel.VisionDM.ProgramCulture.TwoLetterISOLanguageName == "cs")
                {
                    return ResourceHelper.FindPathFromResources("AlarmExampleImagePathCZ");
                }
                return ResourceHelper.FindPathFromResources("AlarmExampleImagePathEN");
            }
        }
        public string BinarSuppressHelpPicturePath
        {
            get
            {
                if (TurtleConsts.Instance.IsMelvitia && RootMainViewModel.VisionDM.ProgramCulture.TwoLetterISOLanguageName == "cs")
                {
                    return ResourceHelper.FindPathFromResources("BinarSuppressExampleImagePathCZ");
                }
                return ResourceHelper.FindPathFromResources("BinarSuppressExampleImagePathEN");
            }
        }

        ///<summary>
        /// Příkaz pro zobrazení nápovědy k nastavení alarmu.
        ///</summary>   

        public ICommand AlarmSettingsHelpCommand { get; private set; }

        ///<summary>
        /// Příkaz pro zavření nápovědy k nastavení alarmu.
        ///</summary>   

        public ICommand AlarmSettingsHelpCloseCommand { get; private set; }

        /// <summary>
        /// Příkaz pro zobrazení příkladů pro nastavení suprese binárního vstupu.
        /// </summary>
        public ICommand DataSendingExamplesCommand { get; private set; }

        /// <summary>
        /// Příkaz pro zavření obrazovky s příklady. 
        /// </summary>
        public ICommand SuppressCloseCommand { get; private set; }

        public virtual bool UserRecalcEnabled { get { return false; } }

        #endregion

        #region Private, helpers methods

        ///<summary>
        /// Otevře nápovědu k nastavení alarmu
        ///</summary>

        private void OpenAlarmSettingsHelpView()
        {
            RootMainViewModel.ModalView = new ChannelAlarmSettingsHelpView()
            {
                DataContext = this
            };
            RootMainViewModel.IsModalView = true;
        }

        /// <summary>
        /// Otevře dialog s příklady pro nastavení suprese binárního vstupu.
        /// </summary>
        private void OpenDataSendingExamplesView()
        {
            RootMainViewModel.ModalView = new BinarSuppressHelpView()
            {
                DataContext = this
            };
            RootMainViewModel.IsModalView = true;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Defaul class constructor
        /// </summary>
        /// <param name="aConf"> Aktuální data konfigurace </param>
        /// <param name="aChanConf"> Jednotlivé data konfigurace konkétního kanálu </param>
        /// <param name="aAlarmIndex"> Index aktuálního alarmu </param>
        /// <param name="aRootMainViewModel"> Pro možnost místné komunikace z konkrétního alarmu s hlavním view modelem </param>
        public AlarmViewModel(ConfigurationSgxSensor aConf, ChannelSgxSensor aChanConf, int aAlarmIndex, ConfMenuMainVM aRootMainViewModel)
        {
            alarmIndex = aAlarmIndex;
            Conf = aConf;
            ChanConf = aChanConf;
            Alarm = ChanConf.Alarms[alarmIndex];
            RootMainViewModel = aRootMainViewModel;
            AlarmSettingsHelpCommand = new RelayCommand((o) =>
            {
                OpenAlarmSettingsHelpView();
            });
            AlarmSettingsHelpCloseCommand = new RelayCommand((o) =>
            {
                RootMainViewModel.IsModalView = false;
            });
            DataSendingExamplesCommand = new RelayCommand((o) =>
            {
                OpenDataSendingExamplesView();
            });
            SuppressCloseCommand = new RelayCommand((o) =>
            {
                RootMainViewModel.IsModalView = false;
            });
        }

        #endregion

    }
}
