/*
 * Binds the Commeter recording mode and derives from it whether the interval and type controls are
 * shown. The mode is read from and written to the shared configuration object.
 */
using System.Windows;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    public class RecordViewModel : CommeterConfCommonVM
    {
        public RecordTypeCommeterEnum RecordMode
        {
            get
            {
                return ConfData.RecordMode;
            }
            set
            {
                if (ConfData.RecordMode == value)
                {
                    return;
                }
                ConfData.RecordMode = value;
                // RecordIntervalAndTypeVisibility is computed from RecordMode, so it has to be
                // re-raised here or the view would keep the old visibility.
                OnPropertyChanged("RecordMode");
                OnPropertyChanged("RecordIntervalAndTypeVisibility");
            }
        }


        public Visibility RecordIntervalAndTypeVisibility
        {
            get
            {
                // Only the common mode shows the interval and type controls; every other mode
                // collapses them.
                if (!ConfData.RecordMode.Equals(RecordTypeCommeterEnum.common))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }



        public RecordViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
