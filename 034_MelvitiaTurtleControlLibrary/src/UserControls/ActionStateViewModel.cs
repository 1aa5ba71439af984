/*
 * Holds a progress label and one of four states; each setter stores the value, then raises a
 * change notice naming that property so bound views refresh.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Turtle.ControlLibrary.UserControls {
    public enum ActionStateEnum {
        working,
        done,
        fail,
        cancel
    }
    public class ActionStateViewModel : ViewModelBase{
        private string text;
        public string Text {
            get {
                return text;
            }
            set {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        private ActionStateEnum state;
        public ActionStateEnum State {
            get { return state; }
            set {
                state = value;
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// Sets the fields directly, so no change notice is raised; every new instance starts as
        /// working.
        /// </summary>
        public ActionStateViewModel(string aText) {
            text = aText;
            state = ActionStateEnum.working;
        }
    }
}
