/*
 * Controller of the record table screen: builds 032's table model (header and rows) from a decoded
 * record and rebuilds the rows when the date filter is applied. The view (the table with its
 * filter panel) is made by CreateView on the UI thread and follows DataModelChangedEvent.
 */
using System;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.Models;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;
using Melvitia.Record.RecordGUI.RecordDataGrid.Views;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.RSLogger;

namespace Melvitia.Record.RecordGUI
{
    public class RecordGUIController
    {
        /// <summary>Raised after the rows were rebuilt (ApplayFilter runs on a worker thread).</summary>
        public event EventHandler DataModelChangedEvent;

        public RecordData RecordData { get; private set; }

        public FilterModel Filter { get; private set; }

        public CommonModel DataModel { get; private set; }

        public RecordGUIController(RecordData recordData)
        {
            RecordData = recordData;
            Header header = recordData is RecordDataRSLogger
                ? CalculateRSLoggerSeriesDeviceData.GetRecordHeader(recordData)
                : CalculateNewSeriesDeviceData.GetRecordHeader(recordData);
            Filter = new FilterModel(recordData, header, true);
            DataModel = new CommonModel(header, createRows(header, null), recordData.MinDateTime, recordData.MaxDateTime, false);
        }

        /// <summary>Rows of the samples from <paramref name="from"/> to <paramref name="to"/> (both included).</summary>
        public void ApplayFilter(DateTime from, DateTime to)
        {
            Filter.DateTimeFilter.From = from;
            Filter.DateTimeFilter.To = to;
            Filter.DateTimeFilter.IsActive = true;
            Header header = DataModel.Header;
            DataModel = new CommonModel(header, createRows(header, Filter), from, to, true);
            DataModelChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private System.Collections.Generic.List<object[]> createRows(Header header, FilterModel filter)
        {
            return RecordData is RecordDataRSLogger
                ? CalculateRSLoggerSeriesDeviceData.CreateDataGridSource(header, filter, RecordData)
                : CalculateNewSeriesDeviceData.CreateDataGridSource(header, filter, RecordData, null);
        }

        /// <summary>The table with its filter panel; call on the UI thread.</summary>
        public VirtualizationChannelsDataGrid CreateView()
        {
            VirtualizationChannelsDataGrid view = new VirtualizationChannelsDataGrid(DataModel, new FilterViewModel(this));
            DataModelChangedEvent += (s, e) => view.Dispatcher.BeginInvoke(new Action(() => view.ShowData(DataModel)));
            return view;
        }
    }
}
