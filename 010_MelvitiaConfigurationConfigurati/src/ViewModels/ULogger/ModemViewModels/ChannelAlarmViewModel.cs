/*
 * Holds one channel alarm entry for display: its identifiers, channel description, alarm number
 * and triggering event, a localized event label, and a command that hands the entry to a
 * caller-supplied removal action.
 */
using System;
using System.Linq;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.Resources;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    public class ChannelAlarmViewModel : ModelBase
    {
        public int ID { get; set; }
        public int ChannelID { get; set; }
        public int AlarmNo { get; set; }
        public string ChannelDescription { get; set; }
        public AlarmSendingEventEnum EventID { get; set; }
        /// <summary>
        /// Any EventID other than onBegining yields the disappearance text.
        /// </summary>
        public string EventIDStr
        {
            get
            {
                if (this.EventID.Equals(AlarmSendingEventEnum.onBegining))
                {
                    return StrLocal.WhenOccures;
                }
                return StrLocal.WhenDisappeares;
            }
        }
        public System.Windows.Input.ICommand RemChanAlarmRecipientCommand { get; set; }

        /// <summary>
        /// Copies every data property but not the command, so this instance keeps its own removal
        /// action.
        /// </summary>
        public void CopyFrom(ChannelAlarmViewModel aSource)
        {
            this.ID = aSource.ID;
            this.ChannelID = aSource.ChannelID;
            this.ChannelDescription = aSource.ChannelDescription;
            this.AlarmNo = aSource.AlarmNo;
            this.EventID = aSource.EventID;
        }

        public ChannelAlarmViewModel(Action<object> aRemChanAlarmRecipientAction)
        {
            // The command parameter is ignored; the action always receives this entry itself.
            this.RemChanAlarmRecipientCommand = new RelayCommand(o => aRemChanAlarmRecipientAction(this));
        }
    }
}
