/*
 * Charts of the new-generation device displays (ULogger, SgxSensor): one FIFO data series per
 * channel, holding GraphRange × 1.1 points like the Multilogger charts. Values are appended on the
 * UI dispatcher because the chart views bind to the series.
 */
using Abt.Controls.SciChart.Model.DataSeries;
using EvdaVan.ConvertUtils;
using Melvitia.Types;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels.Graphs
{
    public class GraphViewModel : ViewModelBase
    {
        private Dispatcher dispatcher;
        private Dictionary<ChannelViewModel, IXyDataSeries<DateTime, double>> channelSeries = new Dictionary<ChannelViewModel, IXyDataSeries<DateTime, double>>();

        public GraphViewModel(Dispatcher aDispatcher)
        {
            dispatcher = aDispatcher;
        }

        /// <summary>The channel's series, made on its first use.</summary>
        public IXyDataSeries<DateTime, double> GetChannelSeries(ChannelViewModel channel)
        {
            IXyDataSeries<DateTime, double> series;
            if (!channelSeries.TryGetValue(channel, out series))
            {
                series = new XyDataSeries<DateTime, double> { FifoCapacity = (int)(channel.DeviceSettings.GraphRange * 1.1), SeriesName = channel.GrafLineDescription };
                channelSeries.Add(channel, series);
            }
            return series;
        }

        /// <summary>A value that is not normal leaves a gap in the line.</summary>
        public void NewData(ChannelViewModel channel, DateTime valueTime, FloatAndState value)
        {
            IXyDataSeries<DateTime, double> series = GetChannelSeries(channel);
            double y = value == null || value.State != FloatStateEnum.Normal ? double.NaN : value.Value;
            dispatcher.BeginInvoke(new Action(() => series.Append(valueTime, y)));
        }

        public void RemoveChannel(ChannelViewModel channel)
        {
            channelSeries.Remove(channel);
        }
    }
}
