using Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.ChannelViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Ranges.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Reports.ReportConfig;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// 
    /// Správa obrazovky „Shrnutí konfigurace“ (Summary)
    /// 
    /// </summary>
    public class SummaryViewModel : SgxSensorConfCommonVM
    {
        #region Private, helpers members
        SgxSensorRangesModel rangeModel;
        #endregion

        #region  Public, view-model members 

        ///<summary>
        /// Prislusny popisny retezec regulujici casove mereni zarizeni
        ///</summary>

        public System.String MeasurementInterval
        {
            get
            {
                string measIntervalInfo = "";
                if (!rangeModel.MeasurementIntervalList.TryGetValue((((ConfigurationSgxSensor)RootMainViewModel.Data).MeasInterval), out measIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return measIntervalInfo;
            }
        }

        ///<summary>
        /// Prislusny popisny retezec regulujici frekvenci odesilani dat v daném zařízení
        ///</summary>
        public System.String DataSendingInterval
        {
            get
            {
                string measIntervalInfo = "";
                if (!rangeModel.MsgSendingIntervalList.TryGetValue((((ConfigurationSgxSensor)RootMainViewModel.Data).MsgSendingInterval), out measIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return measIntervalInfo;
            }
        }

        ///<summary>
        /// odpovídající popisek pro kompenzaci atmosferického tlaku
        ///</summary>

        public System.String PressCorrSumValue
        {
            get { return (DataSgx.PressureCorrection / 10.0).ToString("F1") + " hPa"; }
        }

        ///<summary>
        /// odpovídající popisek pro typ tlakové kompenzace
        ///</summary>

        public System.String SumPressCorrTypeInfo
        {
            get
            {
                if (DataSgx.PressureCorrection != 0)
                {
                    return Resources.StrLocal.PressCorrTypeSeaLevelPress;
                }
                return Resources.StrLocal.PressCorrTypeAbsolutePress;
            }
        }

        ///<summary>
        /// odpovídající popisek vzhledem k výšce nad mořem hodnoty v kPa
        ///</summary>

        public System.String SumPressCorrAltitudeInfo
        {
            get
            {
                double nmv = ConfUtils.RecalculateSeaLevelFromPressureCorrection(DataSgx.PressureCorrection / 10.0);
                return string.Format("{0:F1} m", nmv);
            }
        }

        ///<summary>
        /// Vrací výčtový typ který je použít k řízení viditelnosti sekce s tlakovými parametry
        ///</summary>

        public Visibility PressSectionVisibility
        {
            get
            {
                if (DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.SeaLevelPressure)) ||
                    DataSgx.Channels.Exists(o => o.Type.Equals(SgxSensorChannelTypeEnum.pressure)))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        ///<summary>
        /// Vrací true pokud je nenulový tlak
        ///</summary>
        public bool SumPressCorrAltitudeInfoAvailable => DataSgx.PressureCorrection != 0;

        /// <summary>
        /// Určuje jestli je viditelná sekce s nastavením vzdáleného nastavení
        /// </summary>
        public Visibility RemoteSettingsVisibility => !DataSgx.IsFwLess100 ? Visibility.Visible : Visibility.Collapsed;

        #endregion
        /// <summary>
        /// Všechny nastavení kanálů zobrazuj jako samostatná tlačítka s navigací na konkrétní nastavení kanálu (pozor, je závislá na klasickém pojmenování konrolky ListBox s danným názvem v XAML deklaraci). 
        /// </summary>
        private void IncludeChannelsPartToSummaryVisualTree()
        {
            ChannelsViewModel vm = RootSgxSensorMainVM.ChannelsVM;
            object summaryPart = RootSgxSensorMainVM.SummaryPnl.FindName("lbSummaryItems");
            if (summaryPart == null)
            {
                throw new System.EntryPointNotFoundException(Resources.StrLocal.ExcMessage8);
            }
            ListBox summaryPartAccessControl = (ListBox)summaryPart;
            foreach (ChannelViewModel item in vm.Channels)
            {
                UserControl summaryChannel = null;
                //if SWITCH
                if (item.ChanConf.Type == SgxSensorChannelTypeEnum.binar)
                {
                    summaryChannel = new SumBinarPnl()
                    {
                        DataContext = item
                    };
                }
                //Common section
                else
                {
                    summaryChannel = new SumCommonPnl()
                    {
                        DataContext = item
                    };
                }
                if (summaryChannel != null)
                {
                    Button sumBtn = new Button()
                    {
                        Command = MoveToSetting,
                        CommandParameter = ConfigPageSgxSensorIDs.channels,
                        Content = summaryChannel
                    };
                    summaryPartAccessControl.Items.Add(sumBtn);
                }
            }
        }

        #region ICommands from SummaryViewModel

        ///<summary>
        /// Navigace zpět na konkrétní nastavení
        ///</summary>

        public RelayCommand MoveToSetting
        {
            get
            {
                return new RelayCommand((o) =>
                {
                    ConfigPageSgxSensorIDs targetPageId = (ConfigPageSgxSensorIDs)o;
                    RootMainViewModel.FindAndShowMenuItem((int)targetPageId);
                });
            }
        }

        #endregion

        /// <summary>
        /// Při změně vlastností v datovém modelu kofigurace aktualizuj příslušný popisky na stránce shrnutí konfigurace.
        /// </summary>
        private void DataEventHandler(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MeasInterval":
                    OnPropertyChanged("MeasurementInterval");
                    break;
                case "MsgSendingInterval":
                    OnPropertyChanged("DataSendingInterval");
                    break;
                case "PressureCorrection":
                    OnPropertyChanged("PressCorrSumValue");
                    OnPropertyChanged("SumPressCorrTypeInfo");
                    OnPropertyChanged("SumPressCorrAltitudeInfo");
                    OnPropertyChanged("SumPressCorrAltitudeInfoAvailable");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Import specifické vlastnosti pro generování obrazovky „Shrnutí konfigurace“ (Summary)
        /// </summary>
        /// <param name="report"> Parametry pro vyhotoveni tiskového generatoru  </param>
        protected override void ImportDataForPrintSummary(ReportConfig report)
        {
            base.ImportDataForPrintSummary(report);
        }

        /// <summary>
        /// Hlavní výchozí metoda definující chování pro třídu. Nastavuje výchozí hodnoty atributum a sleduje změny událostí.
        /// </summary>
        public SummaryViewModel(SgxSensorMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            rangeModel = RootMainViewModel.Ranges as SgxSensorRangesModel;
            IncludeChannelsPartToSummaryVisualTree();
            DataSgx.PropertyChanged += DataEventHandler;
        }
    }//Summary
}
