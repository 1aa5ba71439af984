/*
 * Backs the record settings page. It exposes the allowed record types, computed from the
 * multilogger ranges and the current inputs, and the selected record type, whose setter passes the
 * change through the model's FuncIsEditMode gate as an apply action and an undo action. Applying
 * refreshes the IsCommon and IsControledBinary flags and, for non-common types, forces sample
 * record mode. Undoing restores the old type. When the model raises a RecordType change, the view
 * re-reads both the list and the selection. The constructor also forces RecordAlarms on and
 * narrows the record interval choices in energy-saving mode.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;
using System.Collections.Generic;
using System.ComponentModel;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger
{
    internal class RecordGeneralViewModel : MultiLoggerConfCommonVM
    {
        public Dictionary<RecordTypeEnum, string> RecordTypeValues
        {
            get
            {
                // Recomputed on every read from the current Inputs; the cast throws if Ranges is
                // not a MultiLoggerRangesModel.
                return ((Types.Ranges.MultiLogger.MultiLoggerRangesModel)Ranges).RecordTypeList(DataML.Inputs);
            }
        }

        public RecordTypeEnum RecordType
        {
            get
            {
                return DataML.RecordType;
            }

            set
            {

                // Re-selecting the current type does nothing, so no edit gate is involved.
                if (value != DataML.RecordType)
                {
                    var oldValue = DataML.RecordType;
                    var del = DataML.FuncIsEditMode;
                    // A temporary gate that runs its first action at once, so the model takes the
                    // new value whatever its setter does with FuncIsEditMode.
                    DataML.FuncIsEditMode = (a, b) => { a.Invoke(); };

                    DataML.RecordType = value;
                    DataML.FuncIsEditMode = del;
                    // The restored gate then receives an apply action and an undo action; for
                    // example, switching common to onAlarmOnly clears both flags and forces
                    // RecordMode to sample.
                    DataML.FuncIsEditMode(() =>
                        {
                            OnPropertyChanged(nameof(RecordType));
                            DataML.TimeOfLastPropertyChanged = System.DateTime.Now;
                            switch (DataML.RecordType)
                            {
                                case RecordTypeEnum.common:
                                    IsCommon = true;
                                    IsControledBinary = false;
                                    break;
                                case RecordTypeEnum.controlledByBinaryInput:
                                    IsCommon = false;
                                    IsControledBinary = true;
                                    DataML.RecordMode = RecordModeEnum.sample;
                                    break;
                                case RecordTypeEnum.onAlarmOnly:
                                    IsCommon = false;
                                    IsControledBinary = false;
                                    DataML.RecordMode = RecordModeEnum.sample;
                                    break;
                            }

                        }, () =>
                        {
                            // This gate runs neither action while oldValue is written back; the
                            // original gate is then restored and the notification lets the bound
                            // control show the old type again.
                            DataML.FuncIsEditMode = (a, b) => { };
                            DataML.RecordType = oldValue;
                            DataML.FuncIsEditMode = del;
                            OnPropertyChanged(nameof(RecordType));
                        });
                }
            }
        }

        private bool isControledBinary;
        /// <summary>
        /// Setters always raise change notifications, even when the value is unchanged.
        /// </summary>
        public bool IsControledBinary
        {
            get
            {
                return isControledBinary;
            }
            set
            {
                isControledBinary = value;
                OnPropertyChanged(nameof(IsControledBinary));
            }
        }

        private bool isCommon;
        public bool IsCommon
        {
            get
            {
                return isCommon;
            }
            set
            {
                isCommon = value;
                OnPropertyChanged(nameof(IsCommon));
            }
        }



        private void DataPropertyChangedEventHandler(object o, PropertyChangedEventArgs e)
        {
            // Reacts only to RecordType; other model properties are ignored here.
            if (e.PropertyName == nameof(DataML.RecordType))
            {
                OnPropertyChanged(nameof(RecordTypeValues));
                OnPropertyChanged(nameof(RecordType));
            }
        }

        public RecordGeneralViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            var del = DataML.FuncIsEditMode;
            DataML.FuncIsEditMode = (a, b) => { }; // pokud je to z konstrukturu zmenim stav bez potvrzeni
            // Unlike the setter, this swapped-in gate runs neither action, and RecordAlarms is set
            // this way each time the page is built.
            DataML.RecordAlarms = true;
            DataML.FuncIsEditMode = del;

            // Flags start from the model's current type; onAlarmOnly leaves both false.
            IsControledBinary = DataML.RecordType == RecordTypeEnum.controlledByBinaryInput;
            IsCommon = DataML.RecordType == RecordTypeEnum.common;

            if (DataML.EnergySavingMode)
            {
                // Only in energy-saving mode are the record interval choices rebuilt from the
                // energy-save range.
                DataML.RecordInterval.ReInitializeDictionary(Ranges.RecordIntervalEnergySave);
            }

            // Subscribed last, so the model writes made above do not reach this handler.
            DataML.PropertyChanged += DataPropertyChangedEventHandler;
        }

    }
}
