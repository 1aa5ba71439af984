/*
 * Backs the Ethernet data link settings of a multilogger. It exposes a download toggle mapped onto
 * RecordDownloadInterval (0 for off, 60 for on), a help flag driven by validation of Interval, and
 * a help text. While the toggle writes the new interval, the setter swaps in a FuncIsEditMode that
 * runs the yes action at once. It then restores the original delegate and lets that delegate
 * either confirm the change or roll it back. Changes to Interval or RecordDownloadInterval
 * re-raise the help flag.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    internal class EthernetDataLinkViewModel : MultiLoggerConfCommonVM
    {
        public bool DownloadRecordEnabled
        {
            get
            {
                // Any nonzero interval reads as enabled, including stored values other than 60.
                return DataML.XPort.DataLink.RecordDownloadInterval != 0;
            }

            set
            {
                // The current delegate is saved so it can be put back after the temporary swaps.
                Types.Configuration.YesNoDelegate del = DataML.FuncIsEditMode;
                DataML.FuncIsEditMode = new Types.Configuration.YesNoDelegate((yesAction, noAction) =>
                {
                    yesAction();
                });

                // The old interval is kept so the no branch can restore it.
                int oldInterval = DataML.XPort.DataLink.RecordDownloadInterval;
                SetDownloadRecordEnabledValue(value);
                DataML.FuncIsEditMode = del;

                // The original delegate decides. On yes, the UI is notified and
                // TimeOfLastPropertyChanged is stamped. On no, the interval is rolled back.
                DataML.FuncIsEditMode(() =>
                {
                    OnPropertyChanged("DownloadRecordEnabled");
                    DataML.TimeOfLastPropertyChanged = DateTime.Now;
                },
                () =>
                {
                    // During the rollback, FuncIsEditMode does nothing, so any call to it made
                    // while the old interval is restored runs neither action. The original
                    // delegate is reinstated afterwards.
                    DataML.FuncIsEditMode = new Types.Configuration.YesNoDelegate((yesAction, noAction) =>
                    {
                    });
                    DataML.XPort.DataLink.RecordDownloadInterval = oldInterval;
                    DataML.FuncIsEditMode = del;
                    OnPropertyChanged("DownloadRecordEnabled");
                });
            }
        }

        public bool DatalinkIntervalsHlpVisible
        {
            get
            {
                // The help is visible while the UI-level validation of "Interval" returns an
                // error.
                return DataML.XPort.DataLink.GetValidationError("Interval", Types.ValidationType.userInterfaceValidation) !=
                       null;
            }
        }

        public string DataLinkHelpInfo
        {
            get
            {
                // The device name carries its own trailing space, or is empty when IsMelvitia is
                // false. It fills the placeholder in the two help parts, which are joined with a
                // space.
                string deviceName = Melvitia.VisionCommon.TurtleConsts.Instance.IsMelvitia ? "Melvitia " : "";
                return string.Format(Resources.StrLocal.DataLinkHelpInfoPart1 + " " + Resources.StrLocal.DataLinkHelpInfoPart2, deviceName);
            }
        }

        private void SetDownloadRecordEnabledValue(bool aValue)
        {
            if (aValue)
            {
                // Enabling always writes 60, whatever interval was stored before it was disabled.
                DataML.XPort.DataLink.RecordDownloadInterval = 60;
            }
            else
            {
                DataML.XPort.DataLink.RecordDownloadInterval = 0;
            }
        }

        private void DatalinkPropChangedEventHandler(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Both names raise the same notification, because a change to either can change
                // the Interval validation result.
                case "Interval":
                    {
                        OnPropertyChanged("DatalinkIntervalsHlpVisible");
                        break;
                    }
                case "RecordDownloadInterval":
                    {
                        OnPropertyChanged("DatalinkIntervalsHlpVisible");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        public EthernetDataLinkViewModel(MultiLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            DataML.XPort.DataLink.PropertyChanged += DatalinkPropChangedEventHandler;
        }
    }
}
