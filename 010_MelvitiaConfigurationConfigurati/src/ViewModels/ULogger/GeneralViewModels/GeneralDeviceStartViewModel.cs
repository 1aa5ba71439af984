/*
 * Exposes the logger's automatic start time of day for editing and decides whether the external
 * signal control section is shown. The time setter writes the new time, then passes a confirm
 * action and an undo action to the data's edit-mode delegate.
 */
using Melvitia.Configuration.Types.ULogger;
using System;
using System.Linq;
using System.Windows;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /// <summary>
    /// ViewModel for the device start settings of the general ULogger (auto start time, external signal control)
    /// </summary>
    public class GeneralDeviceStartViewModel : ULoggerConfCommonVM
    {
        public TimeSpan AutoStartTime
        {
            get 
            {
                // Only the time part is shown, and the setter keeps the stored date.
                return DataUL.AutoStartTime.TimeOfDay;
            }

            set
            {
                // Only the time changes: a stored 08:00 with a value of 09:30 becomes 09:30 on the
                // same date. An equal value does nothing.
                if (DataUL.AutoStartTime != (DataUL.AutoStartTime.Date + value))
                {
                    DateTime oldValue = DataUL.AutoStartTime;
                    global::Melvitia.Configuration.Types.Configuration.YesNoDelegate del = DataUL.FuncIsEditMode;
                    // While this temporary delegate is installed, an edit-mode call runs its first
                    // action at once.
                    DataUL.FuncIsEditMode = (a, b) => { a(); return; };
                    DataUL.AutoStartTime = DataUL.AutoStartTime.Date + value;
                    DataUL.FuncIsEditMode = del;
                    // The confirm action notifies the view, and the undo action writes back the
                    // old value.
                    DataUL.FuncIsEditMode(() => { OnPropertyChanged("AutoStartTime"); }, () =>
                    {
                        // A no-op delegate is installed during the undo write, and the original is
                        // restored afterwards.
                        DataUL.FuncIsEditMode = (a, b) => { };
                        DataUL.AutoStartTime = oldValue;
                        DataUL.FuncIsEditMode = del;
                        OnPropertyChanged("AutoStartTime");
                    });
                }
            }
        }

        public Visibility ExternalSignalControlVisibility
        {
            get
            {
                // The section is collapsed unless at least one channel has the
                // ExternalSignalControl type.
                if (DataUL.Channels.FirstOrDefault(o => o.Type.Equals(ChannelTypeEnum.ExternalSignalControl)) == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public GeneralDeviceStartViewModel(ULoggerMenuMainVM rootMainViewModel) :
            base(rootMainViewModel)
        {
        }
    }
}
