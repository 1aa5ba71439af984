/*
 * View model for one step in the list: its text, an optional comment, a state, and a progress
 * value whose bar starts hidden. Each setter raises change notifications so that bound views
 * update.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    public class ActionStateVM : ViewModelBase
    {
        private string text;
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        private string comment;
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged(nameof(Comment));
                // IsCommentVisible depends on the comment, so it is raised here too; a null or
                // empty comment makes it false.
                OnPropertyChanged(nameof(IsCommentVisible));
            }
        }

        public bool IsCommentVisible
        {
            get { return !string.IsNullOrEmpty(comment); }
        }


        private ActionStateEnum state;
        public ActionStateEnum State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        private byte progressValue;
        /// <summary>
        /// Typed as a byte, so progress ranges from 0 to 255 and the caller chooses the scale.
        /// </summary>
        public byte ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged(nameof(ProgressValue));
            }
        }

        private System.Windows.Visibility progressVisibility;
        public System.Windows.Visibility ProgressVisibility
        {
            get { return progressVisibility; }
            set
            {
                progressVisibility = value;
                OnPropertyChanged(nameof(ProgressVisibility));
            }
        }

        public ActionStateVM(string aText)
        {
            text = aText;
            state = ActionStateEnum.working;
            progressValue = 0;
            // Fields are set directly, so no notifications fire; in WPF, Hidden keeps the bar's
            // layout space, unlike Collapsed.
            progressVisibility = Visibility.Hidden;
        }
    }
}
