/*
 * Data for the entries of the notify centre and for the channels offered to online displays.
 */
namespace Melvitia.Turtle.Main.Models
{
    using System;

    public enum ActionLevelEnum
    {
        information,
        warning,
        error
    }

    /// <summary>One action shown in the notify centre</summary>
    public class NotifyCentrumItemModel
    {
        public NotifyCentrumItemModel(ActionLevelEnum level, string title)
        {
            this.Level = level;
            this.Title = title;
            // Local time taken when the entry is created, not when it is shown.
            this.Time = DateTime.Now;
        }

        public ActionLevelEnum Level { get; private set; }
        public string Title { get; private set; }
        /// <summary>
        /// Description and DeviceDesc stay null until set; in the log line of AddAction a null
        /// Description gives empty text.
        /// </summary>
        public string Description { get; set; }
        public string DeviceDesc { get; set; }
        public DateTime Time { get; private set; }
    }

    /// <summary>A channel offered for an online display</summary>
    public class ChannelDisplayModel : ModelBase
    {
        private bool isCustomDisplay;
        /// <summary>
        /// Setters raise the notification on every assignment, even when the value does not change.
        /// </summary>
        public bool IsCustomDisplay
        { get { return isCustomDisplay; } set { isCustomDisplay = value; OnPropertyChanged("IsCustomDisplay"); } }

        private bool isSelected;
        public bool IsSelected
        { get { return isSelected; } set { isSelected = value; OnPropertyChanged("IsSelected"); } }

        public byte ChannelNo { get; protected set; }

        public string Description { get; protected set; }
    }
}
