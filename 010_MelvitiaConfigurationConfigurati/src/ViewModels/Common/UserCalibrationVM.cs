/*
 * Presents a two-point linear user calibration, where points A and B map source values to target
 * values. In counter mode it also offers a basic form: a value per count, held as CountedValue
 * counts giving CountedValueShow. RecalculateToBasicSett derives the basic form from the points,
 * and RecalculateToAdvanced rewrites the points from the basic form. Two flags stop each direction
 * from triggering the other. User edits in the basic form go through the configuration's edit-mode
 * check, whose second callback restores the previous value. For non-counter channels only advanced
 * mode is used.
 */
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    public class UserCalibrationVM : ViewModelBase
    {
        /// <summary>
        /// Set while RecalculateToBasicSett writes CountedValue and CountedValueShow, so their
        /// setters skip the edit-mode check and do not rewrite the points.
        /// </summary>
        private bool isChangingBasicValues = false;
        /// <summary>
        /// Set while RecalculateToAdvanced writes the four points, so the PropertyChanged handler
        /// does not recompute the basic values from half-updated points.
        /// </summary>
        private bool isChangingAdvancetValues = false;
        private Melvitia.Configuration.Types.Configuration Configuration;

        private bool isCounter;
        public bool IsCounter
        {
            get
            {
                return isCounter;
            }
            set
            {
                isCounter = value;
                OnPropertyChanged("IsCounter");
            }
        }

        private bool canRecalculateToBasic;
        public bool CanRecalculateToBasic
        {
            get
            {
                return canRecalculateToBasic;
            }
            set
            {
                canRecalculateToBasic = value;
                OnPropertyChanged("CanRecalculateToBasic");
            }
        }

        private bool advancedMode;
        public bool AdvancedMode
        {
            get
            {
                return advancedMode;
            }
            set
            {
                if (advancedMode != value)
                {
                    bool oldValue = advancedMode;
                    advancedMode = value;
                    OnPropertyChanged("AdvancedMode");

                    // Only leaving advanced mode needs the edit-mode check. If the change is
                    // refused, the old mode is restored. Switching to advanced mode happens
                    // without a check.
                    if (advancedMode == false)
                    {
                        //IsEditMode set Advanced
                        Configuration.FuncIsEditMode.Invoke(() => 
                        {
                            // A zero source delta leaves CountedValueShow as NaN or Infinity;
                            // resetting it to 1 goes through its own setter, which then rewrites
                            // the points.
                            if (float.IsNaN(CountedValueShow) || float.IsInfinity(CountedValueShow))
                            {
                                CountedValueShow = 1;
                            }
                            else
                            {
                                RecalculateToAdvanced();
                            }
                        }, () => {
                            advancedMode = oldValue;
                            OnPropertyChanged("AdvancedMode");
                        });
                    }
                }
            }
        }

        private float countedValue;
        public float CountedValue
        {
            get
            {
                return countedValue;
            }
            set
            {
                // The setter has no equality check, so it notifies and, outside
                // RecalculateToBasicSett, runs the edit-mode check on every assignment.
                float oldValue = countedValue;
                countedValue = value;
                OnPropertyChanged("CountedValue");

                if (isChangingBasicValues == false)
                {
                    //IsEditMode for recalculate
                    Configuration.FuncIsEditMode.Invoke(() => 
                    {
                        RecalculateToAdvanced();
                    }, () => {
                        countedValue = oldValue;
                        OnPropertyChanged("CountedValue");
                    });
                }

            }
        }

        private float countedValueShow;
        public float CountedValueShow
        {
            get
            {
                return countedValueShow;
            }
            set
            {
                float oldValue = countedValueShow;
                countedValueShow = value;
                OnPropertyChanged("CountedValueShow");

                if (isChangingBasicValues == false)
                {
                    //IsEditMode for recalculate
                    Configuration.FuncIsEditMode.Invoke(() => 
                    {
                        RecalculateToAdvanced();
                    }, () => {
                        countedValueShow = oldValue;
                        OnPropertyChanged("CountedValueShow");
                    });
                }
            }
        }

        /// <summary>
        /// Wrapped channel data - Is for get range value
        /// </summary>
        public IChannel ChannelData
        {
            get;
            private set;
        }

        /// <summary>
        /// Wrapped user calibraion data
        /// </summary>
        public UserCalibration UserCalibrationData
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aConfiguration"></param>
        /// <param name="aChannelData"></param>
        /// <param name="aUserCalibrationData"></param>
        /// <param name="aIsCounter"></param>
        public UserCalibrationVM(Melvitia.Configuration.Types.Configuration aConfiguration, IChannel aChannelData, UserCalibration aUserCalibrationData, bool aIsCounter = false)
        {
            Configuration = aConfiguration;
            ChannelData = aChannelData;
            UserCalibrationData = aUserCalibrationData;

            IsCounter = aIsCounter;

            // Counter channels follow point edits made elsewhere and start in basic mode only when
            // the points can be shown as a pure value per count. Setting AdvancedMode in the
            // constructor never leaves advanced mode, so it never reaches the edit-mode check.
            if (IsCounter)
            {
                UserCalibrationData.PropertyChanged += UserCalibrationData_PropertyChanged;

                RecalculateToBasicSett();
                AdvancedMode = !CanRecalculateToBasic;
            }
            else
            {
                AdvancedMode = true;
            }
        }

        /// <summary>
        /// On change UserCalibrationData
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserCalibrationData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (isChangingAdvancetValues == false)
            {
                // Only changes to the four point values affect the basic form; other
                // UserCalibration properties are ignored.
                if (e.PropertyName == "PointASource" || e.PropertyName == "PointATarget" ||
                e.PropertyName == "PointBSource" || e.PropertyName == "PointBTarget")
                {
                    RecalculateToBasicSett();
                }
            }
        }

        /// <summary>
        /// Calculates value for presentation in UI - basic setting
        /// </summary>
        private void RecalculateToBasicSett()
        {
            if (IsCounter == true)
            {
                isChangingBasicValues = true;
                // With A = (0, 0) and B = (10, 5), the ratio is 5 / 10 = 0.5 and the offset is 0 −
                // 0 × 0.5 = 0. CountedValue then becomes 1 and CountedValueShow 0.5.
                float deltaValue = UserCalibrationData.PointBTarget - UserCalibrationData.PointATarget;
                float deltaCounter = UserCalibrationData.PointBSource - UserCalibrationData.PointASource;
                float basicCoefMultiply = deltaValue / deltaCounter;
                float basicCoefOffset = UserCalibrationData.PointATarget - (UserCalibrationData.PointASource * basicCoefMultiply);

                CountedValue = 1;
                CountedValueShow = CountedValue * basicCoefMultiply;

                // The basic form has no offset, so it is offered only when the line passes through
                // zero and both deltas are non-zero; for example, A = (0, 2) gives an offset of 2
                // and advanced mode is kept.
                CanRecalculateToBasic = deltaCounter != 0 && deltaValue != 0 && basicCoefOffset == 0;

                isChangingBasicValues = false;
            }
        }

        /// <summary>
        /// Recalculates basic settings to advanced
        /// </summary>
        private void RecalculateToAdvanced()
        {

            if (IsCounter == true)
            {
                isChangingAdvancetValues = true;


                // With CountedValue 4 and CountedValueShow 2 the ratio is 0.5. A CountedValue of 0
                // gives NaN or Infinity, in which case the points are left unchanged.
                float multiplyCoef = CountedValueShow / CountedValue;
                if (float.IsNaN(multiplyCoef) || float.IsInfinity(multiplyCoef))
                {
                    isChangingAdvancetValues = false;
                    return;
                }

                // The points are rewritten as A = (0, 0) and B = (1, ratio), which describes the
                // same value per count with no offset; a ratio of 0.5 gives B = (1, 0.5).
                UserCalibrationData.PointASource = 0;
                UserCalibrationData.PointATarget = 0;
                UserCalibrationData.PointBSource = 1;
                UserCalibrationData.PointBTarget = UserCalibrationData.PointBSource * multiplyCoef;

                isChangingAdvancetValues = false;
            }
        }
    }
}
