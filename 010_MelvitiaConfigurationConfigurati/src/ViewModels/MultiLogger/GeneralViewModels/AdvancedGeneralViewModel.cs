/*
 * Exposes the data object's energy-saving flag and whether the CO2 measure interval can be edited.
 * The setter swaps DataML.FuncIsEditMode for a stub that just runs its first callback while the
 * raw assignment happens, then puts the original delegate back. It then calls that original
 * delegate with an accept callback, which applies the matching interval settings, and a reject
 * callback, which reverts the flag. The constructor turns each EnergySavingMode change on the data
 * object into a CO2MeasIntervalAvailable notification.
 */
using System;
using System.Linq;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels
{
    /// <summary>
    /// Advanced general view model class
    /// </summary>
    public class AdvancedGeneralViewModel : MultiLoggerConfCommonVM
    {
        #region public properties

        /// <summary>
        /// Energy saving property
        /// </summary>
        public bool EnergySavingMode
        {
            get
            {
                return DataML.EnergySavingMode; 
            }
            set
            {
                if (value != DataML.EnergySavingMode)
                {
                    // Saved so the reject callback can restore the flag.
                    bool oldValue = DataML.EnergySavingMode;
                    // Kept so the original delegate is put back once the stubbed assignment is
                    // done.
                    var del=DataML.FuncIsEditMode;
                    DataML.FuncIsEditMode = new Types.Configuration.YesNoDelegate((a, b) =>
                    {
                        a();
                    });

                    DataML.EnergySavingMode = value;
                    DataML.FuncIsEditMode = del;

                    // The original delegate picks which callback runs: the first applies the
                    // change, the second undoes it.
                    DataML.FuncIsEditMode(() =>
                    {
                        OnPropertyChanged("EnergySavingMode");
                        DataML.TimeOfLastPropertyChanged = DateTime.Now;

                        if (DataML.EnergySavingMode)
                        {
                            // In energy-saving mode the record interval gets its energy-save range
                            // set and the CO2 interval is set to 2.
                            DataML.RecordInterval.ReInitializeDictionary(Ranges.RecordIntervalEnergySave);
                            DataML.CO2MeasureInterval.DataValue = 2;
                            // Raises the record interval to at least 3: a value of 1 becomes 3,
                            // while 5 is written back unchanged.
                            if (DataML.RecordInterval.DataValue < 3)
                            {
                                DataML.RecordInterval.DataValue = 3;
                            }
                            else
                            {
                                DataML.RecordInterval.DataValue = DataML.RecordInterval.DataValue;
                            }
                        }
                        else
                        {
                            DataML.RecordInterval.ReInitializeDictionary(Ranges.RecordIntervalNotEnergySave);
                            DataML.CO2MeasureInterval.DataValue = 0;
                        }
                    },
                    () =>
                    {
                        // The revert uses the same stub as above, restores the saved delegate,
                        // then notifies so bindings show the old value again.
                        DataML.FuncIsEditMode = new Types.Configuration.YesNoDelegate((a, b) =>
                        {
                            a();
                        });

                        DataML.EnergySavingMode = oldValue; ;
                        DataML.FuncIsEditMode = del;
                        OnPropertyChanged("EnergySavingMode");
                    }
                    );
                }
            }
        }

        /// <summary>
        /// CO2 measure interval available
        /// </summary>
        public bool CO2MeasIntervalAvailable
        {
            get
            {
                // True only when some input is a CO2 input and energy saving is off.
                var co2Input = DataML.Inputs.FirstOrDefault(o => o.IsInputTypeCO2);
                if(co2Input==null)
                {
                    return false;                   
                }
                if (DataML.EnergySavingMode == true)
                {               
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion public properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedGeneralViewModel"/> class.
        /// </summary>
        public AdvancedGeneralViewModel(MultiLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            // The availability depends on EnergySavingMode, so each change of that data property
            // also refreshes CO2MeasIntervalAvailable.
            DataML.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "EnergySavingMode") OnPropertyChanged("CO2MeasIntervalAvailable");
            };          
        }
    }
}
