/*
 * View model for a dialog that attaches an SMS recipient to one channel alarm event, chosen from
 * the parent's UnusedChannelAlarms entries. The three selections cascade: setting the channel
 * rebuilds the alarm list and selects the first unused alarm for it, and setting the alarm
 * rebuilds the event list and picks an event. The OK command is enabled only when CanApply finds
 * that the recipient is not already on the chosen alarm's send list in the ULogger configuration.
 * On OK, the chosen channel, alarm and event are copied into the parent's SelectedChannelAlarmVM
 * before the OK callback runs.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Resources;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
  public class ModemSMSChannelAlarmNewDialogViewModel : ViewModelBase
  {
    private SMSRecipientViewModel parent;
    private System.Action okAction;
    private System.Action cancelAction;
    private Melvitia.Configuration.Types.ULogger.ConfigurationULogger conf;
    private string warningInfo;
    private Visibility warningInfoVisibility;
    private bool noSettingsAvailable;

    /// <summary>
    /// Backing dictionaries for the list properties; each getter clears and refills them from
    /// UnusedChannelAlarms on every read.
    /// </summary>
    private Dictionary<int, string> chansList;
    private Dictionary<int, string> alarmList;
    private Dictionary<AlarmSendingEventEnum, string> eventsList;
    private int selectedChannelID;
    private int selectedAlarmNo;
    private AlarmSendingEventEnum selectedEventID;

    public int SelectedChannelID
    {
      get
      {
        return selectedChannelID;
      }
      set
      {
        if (selectedChannelID != value)
        {
          selectedChannelID = value;

          // The alarm list depends on the channel, so the view is told to re-read it before a new
          // alarm is selected.
          OnPropertyChanged("AlarmsList");

          List<ChannelAlarmViewModel> tmpChanAlarmVMsList = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID).ToList();
          if (tmpChanAlarmVMsList.Count > 0)
          {
            // The field is zeroed so that the SelectedAlarmNo setter always sees a change and
            // reselects the event. For example, moving from channel 3 alarm 1 to channel 5 alarm 1
            // would otherwise skip refreshing EventsList and SelectedEventID.
            selectedAlarmNo = 0;
            SelectedAlarmNo = tmpChanAlarmVMsList[0].AlarmNo;
          }
          else
          {
            // Throws when the new channel has no unused alarm entry, so only channel IDs that
            // appear in UnusedChannelAlarms may be assigned.
            throw new System.MissingMemberException("List of unused channel alarm sms sending does not contain expected value.");
          }
          // Raised last, after the dependent alarm and event have already been updated.
          OnPropertyChanged("SelectedChannelID");
        }
      }
    }
    public int SelectedAlarmNo
    {
      get
      {
        return selectedAlarmNo;
      }
      set
      {
        if (selectedAlarmNo != value)
        {
          selectedAlarmNo = value;

          OnPropertyChanged("EventsList");

          // select event
          if ((parent.UnusedChannelAlarms.Where(o => (o.ChannelID == SelectedChannelID) && (o.AlarmNo == SelectedAlarmNo)).ToList().FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onBegining))) != null)
          {
            SelectedEventID = AlarmSendingEventEnum.onBegining;
          }
          else
          {
            SelectedEventID = AlarmSendingEventEnum.onExpiration;
          }
          OnPropertyChanged("SelectedAlarmNo");
        }
      }
    }
    public AlarmSendingEventEnum SelectedEventID
    {
      get
      {
        return selectedEventID;
      }
      set
      {
        if (selectedEventID != value)
        {
          selectedEventID = value;
          OnPropertyChanged("SelectedEventID");
        }
      }
    }

    public Melvitia.Configuration.Types.MsgRecipient Recip { get; set; }
    public Dictionary<int, string> ChannelsList
    {
      get
      {
        // Deduplicated by ChannelID, so the first entry's description is kept; channel 2 with
        // description "Tank" shows as "CH 2: Tank".
        chansList.Clear();

        foreach (ChannelAlarmViewModel chanAlarmVM in parent.UnusedChannelAlarms)
        {
          if (!chansList.ContainsKey(chanAlarmVM.ChannelID))
          {
            chansList.Add(chanAlarmVM.ChannelID, string.Format("CH {0}: {1}", chanAlarmVM.ChannelID, chanAlarmVM.ChannelDescription));
          }
        }
        return chansList;
      }
    }
    public Dictionary<int, string> AlarmsList
    {
      get
      {
        alarmList.Clear();
        alarmList = null;
        // Each read returns a new dictionary instance, not the one returned by the previous read.
        alarmList = new Dictionary<int, string>();
        List<ChannelAlarmViewModel> tmpAlarmsList = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID).ToList();

        // Only alarm numbers 1 and 2 are offered; entries with any other AlarmNo are ignored.
        if (tmpAlarmsList.FirstOrDefault(o => o.AlarmNo == 1) != null)
        {
          alarmList.Add(1, "Alarm I");
        }
        if (tmpAlarmsList.FirstOrDefault(o => o.AlarmNo == 2) != null)
        {
          alarmList.Add(2, "Alarm II");
        }
        return alarmList;
      }
    }
    public Dictionary<AlarmSendingEventEnum, string> EventsList
    {
      get
      {
        eventsList.Clear();
        eventsList = null;
        eventsList = new Dictionary<AlarmSendingEventEnum, string>();
        // Lists only the events still unused for the current channel and alarm pair.
        List<ChannelAlarmViewModel> tmpEventsList = parent.UnusedChannelAlarms.Where(o => (o.ChannelID == SelectedChannelID) && (o.AlarmNo == SelectedAlarmNo)).ToList();

        if (tmpEventsList.FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onBegining)) != null)
        {
          eventsList.Add(AlarmSendingEventEnum.onBegining, StrLocal.WhenOccures);
        }
        if (tmpEventsList.FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onExpiration)) != null)
        {
          eventsList.Add(AlarmSendingEventEnum.onExpiration, StrLocal.WhenDisappeares);
        }
        return eventsList;
      }
    }
    public ICommand CancelCommand { get; private set; }
    public ICommand OkCommand { get; private set; }

    public string WarningInfo
    {
      get { return warningInfo; }
      set
      {
        if (warningInfo != value)
        {
          warningInfo = value;
          OnPropertyChanged("WarningInfo");
        }
      }
    }

    public Visibility WarningInfoVisibility
    {
      get { return warningInfoVisibility; }
      set
      {
        if (warningInfoVisibility != value)
        {
          warningInfoVisibility = value;
          OnPropertyChanged("WarningInfoVisibility");
        }
      }
    }

    public bool NoSettingsAvailable
    {
      get { return noSettingsAvailable; }
      set
      {
        if (noSettingsAvailable != value)
        {
          noSettingsAvailable = value;
          OnPropertyChanged("NoSettingsAvailable");
        }
      }
    }

    /// <summary>
    /// Looks up the configured channel by Number. If there is none, it sets NoSettingsAvailable and
    /// returns false. Otherwise it returns true only if the recipient's ID is absent from the
    /// selected alarm's beginning or expiration send list. It also updates the warning text and its
    /// visibility.
    /// </summary>
    private bool CanApply()
    {
      bool retVal = true;
      ChannelULogger chann = this.conf.Channels.FirstOrDefault(o => o.Number == SelectedChannelID);
      if (chann == null)
      {
        this.NoSettingsAvailable = true;
        retVal = false;
      }
      else
      {
        if (SelectedEventID.Equals(AlarmSendingEventEnum.onBegining))
        {
          // Alarms is indexed with SelectedAlarmNo - 1, so alarm 1 maps to index 0 and alarm 2 to
          // index 1.
          retVal = chann.Alarms[this.SelectedAlarmNo - 1].AlarmSMSSending.SendOnBeginning.FirstOrDefault(o => o.ID == this.Recip.ID) == null;
        }
        else
        {
          retVal = chann.Alarms[this.SelectedAlarmNo - 1].AlarmSMSSending.SendOnExpiration.FirstOrDefault(o => o.ID == this.Recip.ID) == null;
        }
        this.WarningInfo = StrLocal.CannotApplySettSelSettIsUsed;
        this.WarningInfoVisibility = retVal ? Visibility.Collapsed : Visibility.Visible;
      }
      return retVal;
    }

    private void InitializeCommands()
    {
      this.CancelCommand = new RelayCommand(o =>
      {
        // Clears the modal flag on the root view model before running the caller's callback.
        this.parent.RootMainViewModel.IsModalView = false;
        if (cancelAction != null)
        {
          cancelAction();
        }
      });

      this.OkCommand = new RelayCommand(o =>
      {
        this.parent.RootMainViewModel.IsModalView = false;
        // The selection is written into the parent before okAction runs, so the callback reads the
        // chosen values.
        parent.SelectedChannelAlarmVM.ChannelID = SelectedChannelID;
        parent.SelectedChannelAlarmVM.AlarmNo = SelectedAlarmNo;
        parent.SelectedChannelAlarmVM.EventID = SelectedEventID;
        if (okAction != null)
        {
          okAction();
        }
      },
      o2 => { return this.CanApply(); });
    }

    /// <summary>
    /// Writes the backing fields directly, so no cascade runs and no change notifications are
    /// raised. With an empty unused list, the selections keep their default values.
    /// </summary>
    private void InitializeMembers()
    {
      noSettingsAvailable = false;
      chansList = new Dictionary<int, string>();
      alarmList = new Dictionary<int, string>();
      eventsList = new Dictionary<AlarmSendingEventEnum, string>();

      if (parent.UnusedChannelAlarms.Count > 0)
      {
        selectedChannelID = parent.UnusedChannelAlarms[0].ChannelID;
        selectedAlarmNo = parent.UnusedChannelAlarms[0].AlarmNo;
        selectedEventID = parent.UnusedChannelAlarms[0].EventID;
      }
    }

    public ModemSMSChannelAlarmNewDialogViewModel(ConfCommonVM aParent, Melvitia.Configuration.Types.MsgRecipient aRecipient, System.Action aOkAction, System.Action aCancelAction)
    {
      if (aParent is SMSRecipientViewModel)
      {
        this.parent = aParent as SMSRecipientViewModel;
      }
      else
      {
        // The dialog depends on SMSRecipientViewModel members, so any other parent type is
        // rejected.
        throw new System.TypeAccessException("Invalid parent of dialog view model for new alarm with recipient (requires SMSRecipientViewModel).");
      }
      this.Recip = aRecipient;
      // The ULogger configuration that CanApply searches for the selected channel.
      this.conf = this.parent.Data as Melvitia.Configuration.Types.ULogger.ConfigurationULogger;
      this.okAction = aOkAction;
      this.cancelAction = aCancelAction;

      // Members are initialised after parent is set, because InitializeMembers reads
      // parent.UnusedChannelAlarms.
      this.InitializeMembers();
      this.InitializeCommands();
    }
  }
}
