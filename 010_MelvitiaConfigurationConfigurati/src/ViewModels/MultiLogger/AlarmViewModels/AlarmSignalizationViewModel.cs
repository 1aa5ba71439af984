/*
 * Exposes the LED alarm-signal choice as a checkbox plus a matching description text. UseGreenLED
 * writes DataML.LEDOption under a pass-through FuncIsEditMode, then asks the real edit-mode
 * delegate whether to keep it. If the edit is declined, the old option is restored under a no-op
 * delegate and both properties are re-notified.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels
{
    class AlarmSignalizationViewModel : MultiLoggerConfCommonVM
    {
        public bool UseGreenLED
        {
            get
            {                
                // True only for redOrangeGreen; clearing the box writes redOrange, so any other
                // LED option becomes redOrange.
                return DataML.LEDOption == LEDOptionEnum.redOrangeGreen;
            }

            set
            {
                var oldValue = DataML.LEDOption;
                var del = DataML.FuncIsEditMode;
                DataML.FuncIsEditMode = (a, b) => a();
                if (value)
                {
                    DataML.LEDOption = LEDOptionEnum.redOrangeGreen;
                }
                else
                {
                    DataML.LEDOption = LEDOptionEnum.redOrange;
                }
                
                DataML.FuncIsEditMode = del;
                // The description depends on LEDOption too, so it is notified on both the accept
                // and the decline paths.
                DataML.FuncIsEditMode(()=> 
                {
                    OnPropertyChanged("UseGreenLED");
                    OnPropertyChanged("LEDAlarmSignalDescription");
                }, 
                ()=>
                {
                    // The no-op delegate keeps the restore assignment from starting another
                    // edit-mode check; del is put back right after.
                    DataML.FuncIsEditMode = (a, b) =>
                    {
                    };
                    DataML.LEDOption = oldValue;
                    DataML.FuncIsEditMode = del;
                    

                    OnPropertyChanged("UseGreenLED");
                    OnPropertyChanged("LEDAlarmSignalDescription");
                });
            }
        }

        public string LEDAlarmSignalDescription
        {
            get
            {
                if (DataML.LEDOption == LEDOptionEnum.redOrangeGreen)
                {
                    return StrLocal.LEDAlarmSignalDescription1;
                }
                else
                {
                    return StrLocal.LEDAlarmSignalDescription2;
                }
            }
        }

        public AlarmSignalizationViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {

        }

    }
}
