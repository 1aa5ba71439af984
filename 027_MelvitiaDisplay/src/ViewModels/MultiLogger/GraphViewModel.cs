/*
 * Keeps two chart views of channel data. One is a per-channel chart for each ChannelViewModel,
 * held in a dictionary keyed by channel, and the other is the combined AllInOneViewModel. Each
 * sample or interrupt goes to both charts. Per-channel updates are queued to the UI dispatcher,
 * where alarm ranges and line colour are adjusted. The combined chart gets the value with any
 * binary state labels. A channel's chart must be registered through NewChanByChanChart first, and
 * per-channel data for unregistered channels is dropped; ReLoad clears all per-channel charts and
 * resets the combined one.
 */
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Resources;
using Melvitia.GUICompoment.MVVMCommon;
using EvdaVan.ConvertUtils;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.ViewModels.MultiLogger.Graph;
using Melvitia.Types;
using Melvitia.Display.Models;
using System.Windows.Media;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.Turtle.ControlLibrary;
using System;
using System.Collections.Generic;
using Abt.Controls.SciChart;
using System.Windows.Threading;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.ServiceUtils;

namespace Melvitia.Display.ViewModels.MultiLogger
{
  public class GraphViewModel: ViewModelBase, IDisposable
  {
    #region Eventos

    public event LogMessageEventHandler LogMessageEvent;


    #endregion
    #region Public Properties
    /// <summary>
    /// ReLoad replaces the backing field directly, so that path raises no PropertyChanged.
    /// </summary>
    public Dictionary<ChannelViewModel, ChanByChanChartViewModel> ChannelToChanByChanChartRelations
    {
      get { return this.channelToChanByChanChartRelations; }
      set
      {
        this.channelToChanByChanChartRelations = value;
        this.OnPropertyChanged("ChannelToChanByChanChartRelations");
      }
    }

    public DisplayModel DisplayModel { get; private set; }

    public AllInOneViewModel AllInOneVM
    {
      get
      {
        return this.allInOneVM;
      }
      set
      {
        if (this.allInOneVM == value)
          return;

        this.allInOneVM = value;
        this.OnPropertyChanged("AllInOneVM");
      }
    }

    #endregion

    #region CONSTRUCTORES

    /// <summary>
    /// allInOneVM must exist before ReLoad, which calls AllInOneVM.ReLoad. No handler can be
    /// attached yet, so the reload message is not logged here.
    /// </summary>
    public GraphViewModel(Dispatcher aDispatcher, DisplayModel aDisplayModel)
    {
      this.DisplayModel = aDisplayModel;
      this.dispatcher = aDispatcher;
      this.allInOneVM = new AllInOneViewModel(aDispatcher, aDisplayModel);
      ReLoad();
    }
    #endregion

    #region Propiedades privadas

    private Dictionary<ChannelViewModel, ChanByChanChartViewModel> channelToChanByChanChartRelations;

    private Dispatcher dispatcher;

    private AllInOneViewModel allInOneVM;

    #endregion

    #region Private methods
    /// <summary>
    /// Replaces the per-channel dictionary with an empty one, so every channel chart must be
    /// registered again before it can draw.
    /// </summary>
    internal void ReLoad()
    {
      ReleaseGraphs();

      this.channelToChanByChanChartRelations = new Dictionary<ChannelViewModel, ChanByChanChartViewModel>();
      this.AllInOneVM.ReLoad();

      if (this.LogMessageEvent != null)
      {
        string msg = string.Format(StrLocal.LogMessageEvent3);
        LogMessageEvent(this, new LogMessageEventArgs(LogTypeEnum.commSystem, msg));
      }
    }

    /// <summary>
    /// Drops only the given device's channel charts; Dictionary.Remove returns false for channels
    /// that were never registered. The combined chart is still reloaded as a whole.
    /// </summary>
    internal void ReLoadByDevice(DeviceViewModel deviceViewModel)
    {
      foreach (var item in deviceViewModel.Inputs)
      {
        foreach (var chan in item.Channels)
        {
          this.channelToChanByChanChartRelations.Remove(chan);
        }
      }
      AllInOneVM.ReLoad();
      if (this.LogMessageEvent != null)
      {
        string msg = string.Format(StrLocal.LogMessageEvent3);
        LogMessageEvent(this, new LogMessageEventArgs(LogTypeEnum.commSystem, msg));
      }
    }

    /// <summary>
    /// Binary state descriptions are looked up only for binary probe inputs, and every other input
    /// passes empty strings. The alarm flags reach only the per-channel chart.
    /// </summary>
    public void NewData(DeviceInput aInputConf, ChannelViewModel aChanVM, DateTime aValueTime, ChannelValue aValue, bool aIsAlarm1, bool aIsAlarm2)
    {
      string trueValue = "";
      string falseValue = "";

      NewDataChannelByChannel(aInputConf, aChanVM, aValueTime, aValue, aIsAlarm1, aIsAlarm2, false);

      if (aInputConf != null && aInputConf.IsProbeBinary)
        this.GetBinaryInputDescription(aInputConf.Number, aChanVM.Configuration, out trueValue, out falseValue);

      AllInOneVM.NewData(aInputConf, aChanVM, aValueTime, aValue, false, trueValue, falseValue);
    }

    /// <summary>
    /// An interrupt is drawn as a null value, which the per-channel chart shows with the
    /// unavailable text.
    /// </summary>
    public void NewInterrupt(DeviceInput aInputConf, ChannelViewModel aChanVM, DateTime aValueTime)
    {
      NewDataChannelByChannel(aInputConf, aChanVM, aValueTime, null, false, false, true);

      string trueValue = "";
      string falseValue = "";

      if (aInputConf != null && aInputConf.IsProbeBinary)
        this.GetBinaryInputDescription(aInputConf.Number, aChanVM.Configuration, out trueValue, out falseValue);

      AllInOneVM.NewData(aInputConf, aChanVM, aValueTime, null, false, trueValue, falseValue);
    }

    private void NewDataChannelByChannel(DeviceInput aInputConf, ChannelViewModel chanVM, 
      DateTime aValueTime, ChannelValue aValue, bool aIsAlarm1, bool aIsAlarm2, bool aIsInterrupt)
    {
      // BeginInvoke is asynchronous, so the dictionary lookup happens later on the UI thread. A
      // chart registered between the call and its execution still receives the value.
      dispatcher.BeginInvoke(new Action(() =>
      {
        int decimals = (int)chanVM.DeviceSettings.GraphRange;
                  
        ChanByChanChartViewModel chanByChanVM = null;
        // Values for channels without a registered chart are discarded here.
        if (!this.channelToChanByChanChartRelations.TryGetValue(chanVM, out chanByChanVM))
          return;

        if (!aIsInterrupt && aValue != null)
        {
          // Alarm ranges follow the alarm changes. For example, normal, then alarm at t1, alarm at
          // t2, normal at t3 gives one range opened at t1 and closed with end X set to t3.
          if (aIsAlarm1 || aIsAlarm2)
          {
            chanByChanVM.ChanGraphColor.Mode = ChannelGraphColorMode.alarm;

            if (!chanByChanVM.AlarmPaPro.LastValueInAlarm)
            {
              AlarmRange ar = new AlarmRange(aValueTime);
              chanByChanVM.AlarmPaPro.AlarmRanges.Add(ar);
              chanByChanVM.AlarmPaPro.ClearAlarmRangesToLimit();
              chanByChanVM.AlarmPaPro.LastValueInAlarm = true;
            }
          }
          else
          {
            if (chanByChanVM.AlarmPaPro.LastValueInAlarm)
            {
              int li = chanByChanVM.AlarmPaPro.AlarmRanges.Count - 1;
              // Guards against an empty range list, for example after the ranges have been
              // trimmed.
              if (li >= 0)
                chanByChanVM.AlarmPaPro.AlarmRanges[li].EndPoint.X = aValueTime;
              chanByChanVM.AlarmPaPro.LastValueInAlarm = false;
            }

            // Outside an alarm, the colour shows whether the current value is in error.
            if (aValue.Actual.State == FloatStateEnum.DataError)
              chanByChanVM.ChanGraphColor.Mode = ChannelGraphColorMode.error;
            else
              chanByChanVM.ChanGraphColor.Mode = ChannelGraphColorMode.value;
          }
        }

        if (aIsInterrupt || aValue == null)
          chanByChanVM.AddNewValues(aValueTime, null, StrLocal.UnavailableStr, decimals);
        else
          chanByChanVM.AddNewValues(aValueTime, aValue, chanVM.ActualValue, decimals);

      }));  
    }

    /// <summary>
    /// Inputs 2 and 3 use description sets A and B; any other input number gets empty labels.
    /// </summary>
    private void GetBinaryInputDescription(byte inputNumber, ConfigurationMultiLogger conf, out string trueValue, out string falseValue)
    {
      switch (inputNumber)
      {
        case 2:
          trueValue = conf.BinaryStateTrueDescriptionA;
          falseValue = conf.BinaryStateFalseDescriptionA;
          break;
        case 3:
          trueValue = conf.BinaryStateTrueDescriptionB;
          falseValue = conf.BinaryStateFalseDescriptionB;
          break;
        default:
          trueValue = "";
          falseValue = "";
          break;   }

    }

    /// <summary>
    /// Builds the chart subtitle from the input and channel descriptions. When the input is not
    /// found, the channel is labelled as calculated and its description is appended.
    /// </summary>
    public ChanByChanChartViewModel NewChanByChanChart(ChannelViewModel channelViewModel)
    {
      #region Determinar subtítulo
      DeviceInput inp = channelViewModel.Configuration.GetInput(channelViewModel.ChannelData.Input);
      string subtitle = "";

      if (inp == null)
        subtitle = string.Format("{0} - ", StrLocal.CalculatedStr) + channelViewModel.ChannelData.Description;
      else
        subtitle = inp.Description + " - " + channelViewModel.ChannelData.Description;
      #endregion

      int decimals = (int)channelViewModel.DeviceSettings.GraphRange;
      ChanByChanChartViewModel chanByChanChartViewModel = new ChanByChanChartViewModel(subtitle, Colors.Blue, decimals);

      if (inp != null)
        chanByChanChartViewModel.IsBinar = inp.IsProbeBinary;

      // Binary charts use the binarAxis axis and a label provider that shows the two state
      // descriptions instead of numbers.
      if (chanByChanChartViewModel.IsBinar)
        chanByChanChartViewModel.AxisID = "binarAxis";

      if (chanByChanChartViewModel.IsBinar && inp != null)
      {
        string trueValue = "";
        string falseValue = "";
        if (inp != null)
          this.GetBinaryInputDescription(inp.Number, channelViewModel.Configuration, out trueValue, out falseValue);
        chanByChanChartViewModel.BinLabProvider = new Turtle.ControlLibrary.BinarLabelProvider();
        (chanByChanChartViewModel.BinLabProvider as Turtle.ControlLibrary.BinarLabelProvider).AddBinarStates(trueValue, falseValue);
      }
      else
        chanByChanChartViewModel.BinLabProvider = new Abt.Controls.SciChart.Visuals.Axes.NumericLabelProvider();

      // Dictionary.Add throws if the channel already has a chart, so each channel may be
      // registered only once between reloads.
      ChannelToChanByChanChartRelations.Add(channelViewModel, chanByChanChartViewModel);
      return chanByChanChartViewModel;
    }
    #endregion

    #region Implementación IDisposable

    /// <summary>
    /// Only the combined chart is disposed; per-channel charts are just released with the
    /// dictionary.
    /// </summary>
    public void Dispose()
    {
      AllInOneVM.Dispose();
    }
    #endregion
    #region manage the excess of points in graph
    private void ReleaseGraphs()
    {
    }
    #endregion
  }
}
