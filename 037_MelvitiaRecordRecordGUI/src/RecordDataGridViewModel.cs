/*
 * Holds the date-and-time range filter for the data table. FilterViewModel reads the recording's
 * earliest and latest timestamps from the controller and splits each into a date part and a
 * time-of-day part for binding. When the filter is applied, the two parts are joined again and
 * sent to the controller on a background worker. The apply button stays disabled until that work
 * ends. ViewModelBase supplies the change notification that every bound property here raises.
 */
using System;
using System.ComponentModel;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;

namespace Melvitia.Record.RecordGUI
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, so bindings re-read that property; it does
        /// nothing when no handler is attached.
        /// </summary>
        internal void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels
{
    public class FilterViewModel : ViewModelBase
    {
        RecordGUIController mainController;

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        private bool isEnabledApplyFilter;
        public bool IsEnabledApplyFilter
        {
            get { return isEnabledApplyFilter; }
            set
            {
                isEnabledApplyFilter = value;
                OnPropertyChanged("IsEnabledApplyFilter");
            }
        }

        private DateTime startDate;
        /// <summary>
        /// Unlike the graph view models, these setters raise a notification even when the new value
        /// equals the old one.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        private DateTime endDate;
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        private TimeSpan startTime;
        public TimeSpan StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        private TimeSpan endTime;
        public TimeSpan EndTime
        {
            get { return endTime; }
            set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
            }
        }


        public FilterViewModel(RecordGUIController mainController)
        {
            this.mainController = mainController;
            // Both calls read mainController.RecordData at once, so the controller and its
            // RecordData must already be set up when this view model is built.
            SetMinDateTime();
            SetMaxDateTime();
            IsEnabledApplyFilter = true;
            IsVisible = false;
            ApplyFilterCommand = new RelayCommand(
                o =>
                {
                    // The button is disabled before the worker starts, so a second click cannot
                    // queue another filter run while one is still going.
                    IsEnabledApplyFilter = false;
                    System.ComponentModel.BackgroundWorker applyFilterWorker = new System.ComponentModel.BackgroundWorker();
                    applyFilterWorker.DoWork += new DoWorkEventHandler(applyFilterWorker_DoWork);
                    applyFilterWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(applyFilterWorker_RunWorkerCompleted);
                    applyFilterWorker.RunWorkerAsync();
                });

            SetMinDateCommand = new RelayCommand(
                o =>
                {
                    SetMinDateTime();
                });

            SetMaxDateCommand = new RelayCommand(
                o =>
                {
                    SetMaxDateTime();
                });

        }

        /// <summary>
        /// Runs when the filter work ends, even if it failed. When the worker was started from the
        /// UI thread, this runs back on that thread, so the bound flag can be reset here.
        /// </summary>
        private void applyFilterWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsEnabledApplyFilter = true;
        }

        /// <summary>
        /// Runs on a worker thread and reads the backing fields as they are when the run starts.
        /// </summary>
        private void applyFilterWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The date part is midnight, so adding the time of day rebuilds the full moment; for
            // example, a start time of 08:30:15 gives that day at 08:30:15.
            DateTime startDateTime = startDate.Add(startTime);
            DateTime endDateTime = endDate.Add(endTime);

            mainController.ApplayFilter(startDateTime, endDateTime);
        }

        public void SetMinDateTime()
        {
            // The minimum timestamp is split into its calendar day and its hours, minutes and
            // seconds. Milliseconds are dropped, so 10:00:00.750 becomes 10:00:00.
            StartDate = new DateTime(mainController.RecordData.MinDateTime.Year, mainController.RecordData.MinDateTime.Month, mainController.RecordData.MinDateTime.Day);
            StartTime = new TimeSpan(mainController.RecordData.MinDateTime.Hour, mainController.RecordData.MinDateTime.Minute, mainController.RecordData.MinDateTime.Second);
        }

        public void SetMaxDateTime()
        {
            // Same split for the latest timestamp, but its fraction of a second is kept so the
            // end matches the true maximum.
            EndDate = new DateTime(mainController.RecordData.MaxDateTime.Year, mainController.RecordData.MaxDateTime.Month, mainController.RecordData.MaxDateTime.Day);
            EndTime = mainController.RecordData.MaxDateTime.TimeOfDay;
        }

        public RelayCommand ApplyFilterCommand { get; private set; }
        public RelayCommand SetMinDateCommand { get; private set; }
        public RelayCommand SetMaxDateCommand { get; private set; }

    }
}
