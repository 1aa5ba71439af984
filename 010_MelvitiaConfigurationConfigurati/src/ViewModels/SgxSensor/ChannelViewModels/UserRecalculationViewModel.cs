/*
 * Edits a user recalculation for an SgxSensor channel: two raw points, two final points, a
 * description, a unit, a decimal count and a used flag. The constructor copies a
 * UserRecalculationVM into bindable properties and wires CancelCommand to the caller's action and
 * SaveCommand to Save. The IDataErrorInfo indexer and CanSave both require the two raw values to
 * differ and the two final values to differ. Save packs the current values into a new
 * UserRecalculationVM and hands it to the caller's save action on a separate thread, raising
 * Saving around the call.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types.Cloud.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    public class UserRecalculationViewModel : ViewModelBase, IDataErrorInfo
    {
        private bool isUsed;
        private bool saving;
        private string description;
        private string unit;
        private byte decimals;
        private double raw1;
        private double raw2;
        private double final1;
        private double final2;

        /// <summary>
        /// Supplied by the constructor. Save invokes it with a fresh UserRecalculationVM and skips
        /// the call when it is null.
        /// </summary>
        private Action<UserRecalculationVM> saveAction;

        public bool Saving
        {
            get { return saving; }
            set
            {
                saving = value;
                OnPropertyChanged("Saving");
            }
        }

        public bool IsUsed
        {
            get { return isUsed; }
            set
            {
                isUsed = value;
                OnPropertyChanged("IsUsed");
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public string Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                OnPropertyChanged("Unit");
            }
        }
        public byte Decimals
        {
            get { return decimals; }
            set
            {
                decimals = value;
                OnPropertyChanged("Decimals");
            }
        }
        public double Raw1
        {
            get { return raw1; }
            set
            {
                raw1 = value;
                OnPropertyChanged("Raw1");
                // The validation of either raw value depends on the other, so both are re-notified
                // to refresh both error displays, and CanSave is re-evaluated.
                OnPropertyChanged("Raw2");
                OnPropertyChanged("CanSave");
            }
        }
        public double Raw2
        {
            get { return raw2; }
            set
            {
                raw2 = value;
                OnPropertyChanged("Raw2");
                OnPropertyChanged("Raw1");
                OnPropertyChanged("CanSave");
            }
        }

        public double Final1
        {
            get { return final1; }
            set
            {
                final1 = value;
                OnPropertyChanged("Final1");
                // The final values are paired the same way as the raw values, so editing one
                // refreshes the other's validation and CanSave.
                OnPropertyChanged("Final2");
                OnPropertyChanged("CanSave");
            }
        }
        public double Final2
        {
            get { return final2; }
            set
            {
                final2 = value;
                OnPropertyChanged("Final2");
                OnPropertyChanged("Final1");
                OnPropertyChanged("CanSave");
            }
        }
        /// <summary>
        /// Can you save user recalculation values?
        /// </summary>
        public bool CanSave
        {
            get
            {
                // Example: raw 0 and 10 with final 0 and 100 allows saving, while raw 5 and 5
                // blocks it whatever the final values are.
                return Raw1 != Raw2 && Final1 != Final2;
            }
        }

        /// <summary>
        /// A new dictionary is built on each read, mapping each allowed decimal count from 0 to 3
        /// to itself.
        /// </summary>
        public Dictionary<byte, byte> DecimalsRanges => new Dictionary<byte, byte>
        {
            { 0, 0 },
            { 1, 1 },
            { 2, 2 },
            { 3, 3 }
        };

        public ChannelSgxSensor ChanConf { get; private set; }
        public UserRecalculationViewModel(Action<object> cancelAction, Action<UserRecalculationVM> saveAction, ChannelSgxSensor chanConf, UserRecalculationVM userRecalculation)
        {
            // Cancel goes straight to the caller's action, while save goes through Save so the
            // values are packed first.
            CancelCommand = new RelayCommand(cancelAction);
            this.saveAction = saveAction;
            SaveCommand = new RelayCommand(Save);

            ChanConf = chanConf;

            IsUsed = userRecalculation.IsUsed;
            Description = userRecalculation.Description;
            Unit = userRecalculation.Unit;
            Decimals = userRecalculation.Decimal;
            // Each assignment raises notifications, including CanSave, so a bound view reflects
            // the loaded values immediately.
            Raw1 = userRecalculation.Raw1;
            Raw2 = userRecalculation.Raw2;
            Final1 = userRecalculation.Final1;
            Final2 = userRecalculation.Final2;
        }

        #region Commands
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }

        #endregion Commands

        #region ValidationProperty

        /// <summary>
        /// There is no whole-object error; validation is reported per property through the indexer.
        /// </summary>
        public string Error => null;

        public string this[string columnName]
        {
            get
            {
                // Both final fields report the same message when they are equal, so the view marks
                // the two fields together.
                if (columnName == "Final1" || columnName == "Final2")
                {
                    if (Final1 == Final2)
                    {
                        return StrLocal.FinalValuesSame;
                    }
                }
                if (columnName == "Raw1" || columnName == "Raw2")
                {
                    if (Raw1 == Raw2)
                    {
                        return StrLocal.InputValuesSame;
                    }
                }

                return null;
            }
        }

        #endregion ValidationProperty

        private void Save(object obj)
        {
            // The snapshot is taken on the calling thread before the worker starts, so edits made
            // during saving do not change what is passed.
            UserRecalculationVM newUserRecalculation = new UserRecalculationVM
            {
                IsUsed = IsUsed,
                Description = Description,
                Unit = Unit,
                Decimal = Decimals,
                Raw1 = Raw1,
                Raw2 = Raw2,
                Final1 = Final1,
                Final2 = Final2,
            };
            // The save action runs on a new thread so the calling thread is not blocked. Saving is
            // true for the duration of the call.
            Thread th = new Thread(() =>
            {
                Saving = true;
                saveAction?.Invoke(newUserRecalculation);
                Saving = false;
            });
            th.Start();
        }
    }
}
