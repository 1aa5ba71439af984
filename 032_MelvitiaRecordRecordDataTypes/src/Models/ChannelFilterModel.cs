/*
 * Wraps one grid channel column as a selectable entry of the channel filter. Alarm channels get
 * their description from a localized resource string, other channels from the channel's ToString.
 * IsSelected raises a change notification only when its value actually changes.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.Resources;

namespace Melvitia.Record.RecordDataTypes.Models
{
    public class ChannelFilterModel : ModelBase
    {
        private bool isSelected;

        #region Properties

        public Channel RecordCodecsChannel
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public bool IsAlarmChannel
        {
            get { return RecordCodecsChannel is AlarmChannel; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { if (isSelected != value) { isSelected = value; OnPropertyChanged(nameof(IsSelected)); } }
        }

        #endregion Properties

        #region Constructor

        public ChannelFilterModel(Channel aRecordCodecsChannel)
        {
            RecordCodecsChannel = aRecordCodecsChannel;
            if (aRecordCodecsChannel is AlarmChannel)
                Description = StrLocal.FixRecGUIDeviceStates;
            else
                Description = aRecordCodecsChannel.ToString();
            // New entries start selected. FilterModel overrides this for alarm channels through an
            // object initializer, which runs after this constructor.
            isSelected = true;
        }

        #endregion Constructor
    }
}
