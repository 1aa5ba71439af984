/*
 * Holds one chart series for binding: its data series, its alarm palette provider, a binary flag
 * and the text for the true and false states. Each property setter returns early when the new
 * value equals the current one, so PropertyChanged is raised only on a real change.
 */
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.Turtle.ControlLibrary;

namespace Melvitia.Record.RecordGUI.RecordDataGraph
{
    public class SharedSeriesDataItem : ViewModelBase
    {
        private IDataSeries data;
        public IDataSeries Data
        {
            get { return data; }
            set
            {
                // IDataSeries is an interface, so this comparison is by reference: assigning the
                // same series object again raises no notification.
                if (data == value) return;
                data = value;
                OnPropertyChanged("Data");
            }
        }

        private AlarmPaletteProvider alarmProvider;
        public AlarmPaletteProvider AlarmProvider
        {
            get { return alarmProvider; }
            set
            {
                if (alarmProvider == value) return;
                alarmProvider = value;
                OnPropertyChanged("AlarmProvider");
            }
        }

        private bool isBinar;
        public bool IsBinar
        {
            get { return isBinar; }
            set
            {
                if (isBinar == value) return;
                isBinar = value;
                OnPropertyChanged("IsBinar");
            }
        }

        private string binarStateTrueDescription;
        public string BinarStateTrueDescription
        {
            get { return binarStateTrueDescription; }
            set
            {
                // String == compares contents, so assigning an equal but separate string raises no
                // notification.
                if (binarStateTrueDescription == value) return;
                binarStateTrueDescription = value;
                OnPropertyChanged("BinarStateTrueDescription");
            }
        }

        private string binarStateFalseDescription;
        public string BinarStateFalseDescription
        {
            get { return binarStateFalseDescription; }
            set
            {
                if (binarStateFalseDescription == value) return;
                binarStateFalseDescription = value;
                OnPropertyChanged("BinarStateFalseDescription");
            }
        }

        public SharedSeriesDataItem()
        {
            // Data and AlarmProvider start null here, so bound consumers must handle a null series
            // or provider until they are set.
            data = null;
            alarmProvider = null;
            binarStateTrueDescription = "";
            binarStateFalseDescription = "";
            isBinar = false;
        }

        public SharedSeriesDataItem(IDataSeries aData, AlarmPaletteProvider aAlarmProvider, bool aIsBinar)
        {
            // Fields are set directly rather than through the properties, so construction raises
            // no PropertyChanged; the state descriptions start empty and are set later through
            // their properties.
            data = aData;
            alarmProvider = aAlarmProvider;
            binarStateTrueDescription = "";
            binarStateFalseDescription = "";
            isBinar = aIsBinar;
        }
    }
}
