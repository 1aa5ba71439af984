/*
 * Keeps one DeviceViewModel per configured logger serial number, creating it the first time data
 * for that serial arrives and passing its events on through this object's own events and
 * delegates. Every read or change of the device list is guarded by lockerDevices, and additions
 * are run on the main dispatcher so bound views see them on the UI thread. Custom display settings
 * hide the state panel and rebuild the devices whenever those settings change. Common settings
 * instead host a SettingsView whose Apply resizes the chart buffers. Layout switches and refreshes
 * are passed on to every device in turn.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using Melvitia.Display.Models;
using Melvitia.Turtle.ControlLibrary;
using Melvitia.Display.Views.MultiLogger;
using System.Timers;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Windows.Threading;
using Melvitia.Display.Models.MultiLogger;
using System.Collections.Generic;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.ServiceUtils;


namespace Melvitia.Display.ViewModels.MultiLogger
{
  public class GeneralViewModel: SharedPropertiesViewModel
  {
    #region Eventos

    internal event BoolChangeEventHandler ChangeIsSettingsVisibleEvent;
    internal event BoolChangeEventHandler ChangeIsMinMaxValuesViewEvent;
    /// <summary>
    /// These are plain delegate fields, not events, so assigning one replaces any earlier handler
    /// instead of adding to it.
    /// </summary>
    internal System.EventHandler<DeviceEventArgs> RefreshMinMaxTimeMarkDelegate;
    /// <summary>
    /// The device commands, set by the owner (014), which sends them to the device. A Multilogger
    /// clears all its min/max values at once, so a channel's erase request also comes here.
    /// </summary>
    public DisplayCommandDelegate ResetMinMaxValuesDelegate;
    public DisplayCommandDelegate ClearCounterDelegate;
    public DisplayCommandDelegate DeactivateMemoryAlarmDelegate;
    public DisplayCommandDelegate MuteDelegate;
    internal event LogMessageEventHandler LogMessageEvent;
    #endregion

    #region Public properties

    public DisplaySettingsModel DisplaySettings { get; protected set; }

    public ObservableCollection<DeviceViewModel> Devices
    {
      get { return this.devices; }
    }

    public bool IsSettingsVisible
    {
      get { return this.isSettingsVisible; }
      set
      {
        // The early return means that setting the same value again raises neither PropertyChanged
        // nor ChangeIsSettingsVisibleEvent.
        if (this.isSettingsVisible == value)
          return;

        this.isSettingsVisible = value;
        this.OnPropertyChanged("IsSettingsVisible");

        if (this.ChangeIsSettingsVisibleEvent != null)
          this.ChangeIsSettingsVisibleEvent(this, new BoolChangeEventArgs(value));
      }
    }

    public SettingsView SettingsView { get; private set; }

    public SettingsViewModel SettingsViewModel { get; private set; }

    public bool IsMinMaxValuesView
    {
      get { return this.isMinMaxValuesView; }
      set 
      {
        if (this.isMinMaxValuesView == value)
          return;

        this.isMinMaxValuesView = value;
        this.OnPropertyChanged("IsMinMaxValuesView");

        if (this.ChangeIsMinMaxValuesViewEvent != null)
          this.ChangeIsMinMaxValuesViewEvent(this, new BoolChangeEventArgs(value));
        
      }
    }

    public bool IsFirstData
    {
      get { return this.isFirstData; }
      set
      {
        if (this.isFirstData == value)
          return;

        this.isFirstData = value;
        this.OnPropertyChanged("IsFirstData");
      }
    }
    #endregion

    #region Constructor

    public GeneralViewModel(Dispatcher aMainDispatcher, DisplaySettingsModel displaySettings, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel, SettingsViewModel aSettingsViewModel)
      : base (aMainDispatcher, aDisplayModel, aGraphViewModel)
    {
      this.isFirstData = false;

      this.isMinMaxValuesView = false;

      this.DisplaySettings = displaySettings;

      this.devices = new ObservableCollection<DeviceViewModel>();

      // This lock serializes lookups, additions, removals and loops over devices, which can come
      // from a data thread as well as the UI thread.
      this.lockerDevices = new object();


      // The field already defaults to false, so this setter returns early and no event is raised
      // during construction.
      this.IsSettingsVisible = false;

      // Any settings type other than CommonDisplaySettingsModel is treated as custom. In that case
      // SettingsView and SettingsViewModel stay null.
      if (!(displaySettings is CommonDisplaySettingsModel))
      {
        //es personalizado
        DisplayModel.IsStatePnlVisible = false;
        if (displaySettings is CustomDisplaySettingsModel)
          (displaySettings as CustomDisplaySettingsModel).ChangeSettingsEvent += GeneralViewModel_ChangeSettingsEvent;
      }
      else
      {
        //es comun, hay Settings

        this.SettingsViewModel = aSettingsViewModel;
        this.SettingsView = new SettingsView();
        this.SettingsView.DataContext = this.SettingsViewModel;
        this.SettingsViewModel.ApplySettingsEvent +=new EventHandler(SettingsViewModel_ApplySettingsEvent);
        this.SettingsViewModel.CloseSettingsEvent += delegate
          {
            this.IsSettingsVisible = false;
          };
      }

    }
    #endregion



    #region Proteced methods

    /// <summary>
    /// Sets IsFirstData, then rejects a serial number that is not in the display settings by
    /// logging a configAlarm message. Otherwise it finds or creates the matching DeviceViewModel
    /// under the lock and hands it the raw values outside the lock.
    /// </summary>
    public void NewDisplayData(ConfigurationMultiLogger configuration, byte[] actualValues)
    {
      this.IsFirstData = true;
      if (!this.DisplaySettings.Devices.Exists(delegate(DeviceDisplaySettingsModel device)
        {
          return device.Configuration.SerialNumber == (FourBytesType)configuration.SerialNumber;
        }))
      {
        string str = string.Format(StrLocal.LogMessageEvent2,
          configuration.SerialNumber != null ? configuration.SerialNumber.ToString() : "null");
        if  (this.LogMessageEvent != null)
          LogMessageEvent(this, new LogMessageEventArgs(LogTypeEnum.configAlarm, str));
        return;
      }

      DeviceViewModel deviceVM;
      lock (this.lockerDevices)
      {
        // Devices are matched by serial number, so at most one view model is ever created per
        // logger.
        deviceVM = this.devices.FirstOrDefault(device =>
          device.Configuration.SerialNumber == configuration.SerialNumber);

        if (deviceVM == null)
        {
          // configDev is the settings entry with the same serial number, which is passed to the
          // new device.
          DeviceDisplaySettingsModel configDev = this.DisplaySettings.Devices.First(device => device.Configuration.SerialNumber == configuration.SerialNumber);
          deviceVM = new DeviceViewModel(this.mainDispatcher, this.DisplayModel, this.GraphViewModel, configuration, configDev);
          // Each forwarder checks the outer delegate when it fires, not when it is wired. Handlers
          // assigned to this object later still receive the device's events.
          deviceVM.DeactivateMemoryAlarmDelegate = delegate(object sender, DeviceEventArgs e)
            {
              if (this.DeactivateMemoryAlarmDelegate != null)
                this.DeactivateMemoryAlarmDelegate();
            };
          deviceVM.MuteDelegate = delegate(object sender, DeviceEventArgs e)
            {
              if (this.MuteDelegate != null)
                this.MuteDelegate();
            };
          deviceVM.RefreshMinMaxTimeMarkDelegate = delegate(object sender, DeviceEventArgs e)
            {
              if (this.RefreshMinMaxTimeMarkDelegate != null)
                this.RefreshMinMaxTimeMarkDelegate(sender, e);
            };
          deviceVM.LogMessageEvent += delegate(object sender, LogMessageEventArgs e)
          {
            if (this.LogMessageEvent != null)
              this.LogMessageEvent(sender, e);
          };
          deviceVM.EraseMinMaxValuesDelegate = delegate(object sender, EraseMinMaxValuesEventArgs e)
            {
              if (this.ResetMinMaxValuesDelegate != null)
                this.ResetMinMaxValuesDelegate();
            };
          deviceVM.ClearCounterDelegate = delegate(object sender, DeviceEventArgs e)
            {
              if (this.ClearCounterDelegate != null)
                this.ClearCounterDelegate();
            };
          // Invoke is synchronous, so the device is already in the bound collection before the
          // lock is released. A second data packet for the same serial therefore finds it instead
          // of creating a duplicate.
          this.mainDispatcher.Invoke(new Action(delegate
          {
            this.devices.Add(deviceVM);
          }));
        }
      }
      // Runs outside the lock so that processing one device's data does not block the other device
      // operations.
      deviceVM.NewDisplayData(configuration, actualValues);
    }

    /// <summary>
    /// Matches devices by the BCD integer form of their serial number. Time marks for a serial with
    /// no view model are silently dropped.
    /// </summary>
    public void NewMinMaxTimeMarks(int deviceSN, MultiLoggerMinMaxTimeMarksModel aMultiLoggerMinMaxTimeMarksModel)
    {
      lock (this.lockerDevices)
      {
        DeviceViewModel tmpDev = this.devices.FirstOrDefault(d => d.Configuration.SerialNumber.ToBCDInt() == deviceSN);
        if (tmpDev != null)
          tmpDev.NewMinMaxTimeMarks(aMultiLoggerMinMaxTimeMarksModel);
      }
    }

    internal void Refresh()
    {
      lock (this.lockerDevices)
      {
        foreach (var device in this.devices)
          device.Refresh();
      }
    }

    /// <summary>
    /// Runs when custom settings change. The graph relations are cleared first, then each device is
    /// redrawn if it is still configured, or disposed if it is not. Removals are collected in toDel
    /// and applied after the loop, because removing from the collection while enumerating it would
    /// throw.
    /// </summary>
    void GeneralViewModel_ChangeSettingsEvent(object sender, EventArgs e)
    {
      List<DeviceViewModel> toDel = new List<DeviceViewModel>();
      this.GraphViewModel.ReLoad();
      lock (this.lockerDevices)
      {
        foreach (var deviceVM in this.devices)
        {
          DeviceDisplaySettingsModel DevSet = this.DisplaySettings.GetDeviceDisplaySettingsModel(deviceVM.Configuration.SerialNumber.ToBCDInt());
          if (DevSet != null)
            deviceVM.ReDraw();
          else
          {
            toDel.Add(deviceVM);
            deviceVM.Dispose();
          }
        }
        foreach (var deviceVM in toDel)
          this.devices.Remove(deviceVM);
      }
    }

    void SettingsViewModel_ApplySettingsEvent(object sender, EventArgs e)
    {
      //aplicar a que todas las gráficas tengan una capacidad correcta
      foreach (var item in this.GraphViewModel.ChannelToChanByChanChartRelations.Values)
      {
        // The capacity is 10% above GraphRange, truncated toward zero. For example, a GraphRange
        // of 1000 gives 1100 points and 25 gives 27.
        item.ChannelDataSeries.FifoCapacity = (int)((this.DisplaySettings as CommonDisplaySettingsModel).DeviceDisplaySettingsModel.GraphRange * 1.1);
      }  
      // The combined chart's series get the same capacity as the per-channel charts.
      foreach (var item in this.GraphViewModel.AllInOneVM.ChannelToSeriesRelations)
      {
        item.Value.DataSeries.FifoCapacity = (int)((this.DisplaySettings as CommonDisplaySettingsModel).DeviceDisplaySettingsModel.GraphRange * 1.1);
      } 
      this.IsSettingsVisible = false;
    }

    /// <summary>
    /// Any dashboard layout switch also leaves the min/max values view.
    /// </summary>
    internal void SetDashBoardTiles()
    {
      lock (this.lockerDevices)
      {
        foreach (DeviceViewModel device in this.devices)
          device.SetDashBoardTiles();
      }
      this.IsMinMaxValuesView = false;
    }

    internal void SetDashBoardLines()
    {
      lock (this.lockerDevices)
      {
        foreach (DeviceViewModel device in this.devices)
          device.SetDashBoardLines();
      }
      this.IsMinMaxValuesView = false;
    }

    internal void SetDashBoardGraphs()
    {
      lock (this.lockerDevices)
      {
        foreach (DeviceViewModel device in this.devices)
          device.SetDashBoardGraphs();
      }
      this.IsMinMaxValuesView = false;
    }
    #endregion

    #region Private methods
    #endregion

    #region Private properties

    private object lockerDevices;

    private ObservableCollection<DeviceViewModel> devices;

    private bool isSettingsVisible;

    private bool isMinMaxValuesView;

    private bool isFirstData;

    #endregion

    #region Implementación IDisposable


    private bool disposed = false;

    /// <summary>
    /// When called from the finalizer, disposing is false, so devices are left alone because they
    /// may already have been finalized.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          lock (this.lockerDevices)
          {
            foreach (DeviceViewModel device in this.devices)
              device.Dispose();
          }
        }
      }
      disposed = true;
    }

    /// <summary>
    /// Suppressing finalization after an explicit dispose stops the finalizer from running this
    /// again.
    /// </summary>
    public override void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~GeneralViewModel()
    {
      Dispose(false);
    }
    #endregion
  }
}
