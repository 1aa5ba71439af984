/*
 * Edits the pressure correction of a device, either as absolute pressure or as sea-level pressure
 * given by altitude or by two sea-level readings. Pressures are stored in hPa and converted to and
 * from the selected PressureUnit only in property getters and setters. The derived values are kept
 * consistent: the correction is the environment reading minus the device reading, and altitude and
 * correction are converted into each other through ConfUtils. The constructor fills the fields
 * through InitValues without side effects and then picks the initial type from the correction. The
 * owner learns of changes through NewValuesEvent, which reports the name of the changed property.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    public class PressureSettingsVM : ViewModelBase
    {
        /// <summary>
        /// When null, every pressure value is taken and shown in hPa and the unit label is hidden.
        /// </summary>
        public PressureUnit PressureUnit { get; set; }
        public string PressureUnitAsString
        {
            get
            {
                if (PressureUnit == null)
                {
                    return @"hPa";
                }
                else
                {
                    return PressureUnit.Description;
                }
            }
        }
        private Visibility unitVisibility;
        public Visibility UnitVisibility
        {
            get { return unitVisibility; }
            set { unitVisibility = value; OnPropertyChanged("UnitVisibility"); }
        }

        private Visibility pressSectionVisibility;
        public Visibility PressSectionVisibility
        {
            get { return pressSectionVisibility; }
            set { pressSectionVisibility = value; OnPropertyChanged("PressSectionVisibility"); }
        }

        private Visibility ambientAvgPressureVisibility;
        public Visibility AmbientAvgPressureVisibility
        {
            get { return ambientAvgPressureVisibility; }
            set { ambientAvgPressureVisibility = value; OnPropertyChanged("AmbientAvgPressureVisibility"); }
        }

        private Visibility pressureCorrectionVisibility;
        public Visibility PressureCorrectionVisibility
        {
            get { return pressureCorrectionVisibility; }
            set { pressureCorrectionVisibility = value; OnPropertyChanged("PressureCorrectionVisibility"); }
        }

        /// <summary>
        /// Maps each selectable correction type to its localized caption for the type selector; it
        /// is filled in InitializeMemebers.
        /// </summary>
        public Dictionary<PressCorrectionMeasurementTypeEnum, string> PressCorrMeasTypeList { get; private set; }
        private PressCorrectionMeasurementTypeEnum pressCorrMeasType;
        /// <summary>
        /// Changing the type also re-raises the sea-level availability flag and calls RefrehValues,
        /// which recomputes the derived values for the new type.
        /// </summary>
        public PressCorrectionMeasurementTypeEnum PressCorrMeasType
        {
            get
            {
                return pressCorrMeasType;
            }
            set
            {
                if (pressCorrMeasType == value)
                {
                    return;
                }

                pressCorrMeasType = value;

                OnPropertyChanged("PressCorrMeasType");
                OnPropertyChanged("PressSeaLevelSettingsAvailable");

                RefrehValues();
            }
        }

        public bool PressSeaLevelSettingsAvailable
        {
            get
            {
                return PressCorrMeasType.Equals(PressCorrectionMeasurementTypeEnum.seaLevelPress);
            }
        }

        public Dictionary<PressCorrectionMeasurementModeEnum, string> PressCorrMeasModeList { get; private set; }
        private PressCorrectionMeasurementModeEnum pressCorrMeasMode;
        /// <summary>
        /// Choosing between altitude and sea-level readings re-raises the altitude availability
        /// flag and recomputes the derived values in the same way as a type change.
        /// </summary>
        public PressCorrectionMeasurementModeEnum PressCorrMeasMode
        {
            get
            {
                return pressCorrMeasMode;
            }
            set
            {
                if (pressCorrMeasMode == value)
                {
                    return;
                }

                pressCorrMeasMode = value;

                OnPropertyChanged("PressCorrMeasMode");
                OnPropertyChanged("PressSeaLevelSettingsAltitudeAvailable");

                RefrehValues();
            }
        }

        public bool PressSeaLevelSettingsAltitudeAvailable
        {
            get
            {
                return PressCorrMeasMode.Equals(PressCorrectionMeasurementModeEnum.altitude);
            }
        }

        /// <summary>
        /// A public delegate field, not an event, set by the owner. It is called with
        /// "PressureCorrection" or "AmbientAvgPressure" after those values change through their
        /// setters.
        /// </summary>
        public Action<string> NewValuesEvent = null;

        private double pressureCorrection;
        /// <summary>
        /// The setter has no equality check: each assignment raises PropertyChanged and invokes
        /// NewValuesEvent, even when the value is the same.
        /// </summary>
        public double PressureCorrection
        {
            get
            {
                return pressureCorrection;
            }
            set
            {
                pressureCorrection = value;
                OnPropertyChanged("PressureCorrection");
                NewValuesEvent?.Invoke("PressureCorrection");
            }
        }

        /// <summary>
        /// Write-only path that stores the correction with no notification and no NewValuesEvent,
        /// for callers that must update the value without triggering change handling.
        /// </summary>
        public double PressureCorrectionWithoutOnPropertyChanged
        {
            set
            {
                pressureCorrection = value;
            }
        }

        private int altitude;
        public int Altitude
        {
            get
            {
                return altitude;
            }
            set
            {
                // The equality check stops the loop altitude → correction → RefrehValues →
                // altitude from running again once the values agree.
                if (altitude == value)
                {
                    return;
                }

                altitude = value;

                // A new altitude is turned into a correction through ConfUtils, and that
                // correction is assigned through PressureCorrection so the owner receives
                // NewValuesEvent.
                OnPropertyChanged("Altitude");

                //Recalculate back to press corr 
                PressureCorrection = ConfUtils.RecalculatePressureCorrectionFromSeaLevel(altitude);
            }
        }

        private double seaLevelPressFromDevice;
        public double SeaLevelPressFromDevice
        {
            get
            {
                // The field always holds hPa. With a unit set, the getter converts from hPa to
                // that unit for display.
                if (PressureUnit == null)
                {
                    return seaLevelPressFromDevice;
                }
                else
                {
                    return ConfUtils.ConvertPressure(PressureUnitEnum.hPa, PressureUnit, seaLevelPressFromDevice);
                }
            }
            set
            {
                // User input arrives in the displayed unit and is converted back to hPa before it
                // is compared and stored.
                double ToSave = PressureUnit == null ? value : ConfUtils.ConvertPressure(PressureUnit, PressureUnitEnum.hPa, value);

                // Differences below 0.00001 hPa count as equal, so converting a value there and
                // back does not register as a change.
                if (Math.Abs(seaLevelPressFromDevice - ToSave) < 0.00001)
                {
                    return;
                }
                // After storing, the correction is environment minus device; for example,
                // environment 1012 and device 1000 give a correction of 12.
                seaLevelPressFromDevice = ToSave;

                OnPropertyChanged("SeaLevelPressFromDevice");

                //Recalculate
                PressureCorrection = seaLevelPressFromEnvironment - seaLevelPressFromDevice;
            }
        }

        private double seaLevelPressFromEnvironment;
        public double SeaLevelPressFromEnvironment
        {
            get
            {
                if (PressureUnit == null)
                {
                    return seaLevelPressFromEnvironment;
                }
                else
                {
                    return ConfUtils.ConvertPressure(PressureUnitEnum.hPa, PressureUnit, seaLevelPressFromEnvironment);
                }
            }
            set
            {
                // The same hPa conversion and tolerance as the device reading apply here; a change
                // also recomputes the correction as environment minus device.
                double ToSave = PressureUnit == null ? value : ConfUtils.ConvertPressure(PressureUnit, PressureUnitEnum.hPa, value);

                if (Math.Abs(seaLevelPressFromEnvironment - ToSave) < 0.00001)
                {
                    return;
                }
                seaLevelPressFromEnvironment = ToSave;

                OnPropertyChanged("SeaLevelPressFromEnvironment");

                //Recalculate
                PressureCorrection = seaLevelPressFromEnvironment - seaLevelPressFromDevice;
            }
        }

        private double ambientAvgPressure;
        public double AmbientAvgPressure
        {
            get
            {
                if (PressureUnit == null)
                {
                    return ambientAvgPressure;
                }
                else
                {
                    return ConfUtils.ConvertPressure(PressureUnitEnum.hPa, PressureUnit, ambientAvgPressure);
                }
            }
            set
            {
                // Ambient average pressure does not feed into the correction; a change only
                // notifies the view and calls NewValuesEvent.
                double ToSave = PressureUnit == null ? value : ConfUtils.ConvertPressure(PressureUnit, PressureUnitEnum.hPa, value);

                if (Math.Abs(ambientAvgPressure - ToSave) < 0.00001)
                {
                    return;
                }
                ambientAvgPressure = ToSave;

                OnPropertyChanged("AmbientAvgPressure");
                NewValuesEvent?.Invoke("AmbientAvgPressure");
            }
        }

        public PressureSettingsVM(bool isVisible, bool isPressureCorrectionVisible, bool isAmbientAvgPressureVisible, double pressureCorr = 0, double ambientAvgPress = 0, PressureUnit pressureUnit = null)
        {
            // Section visibilities are fixed by the caller at construction; the properties are not
            // changed anywhere else in this class.
            PressSectionVisibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            PressureCorrectionVisibility = isPressureCorrectionVisible ? Visibility.Visible : Visibility.Collapsed;
            AmbientAvgPressureVisibility = isAmbientAvgPressureVisible ? Visibility.Visible : Visibility.Collapsed;
            PressureUnit = pressureUnit;

            // InitValues writes the fields directly, so these starting values cause no
            // recalculation and no NewValuesEvent.
            InitValues(pressureCorr, ambientAvgPress);

            UnitVisibility = PressureUnit == null ? Visibility.Collapsed : Visibility.Visible;
            if (PressureUnit != null)
            {
                // Once the unit changes its DataValue, the label and every converted pressure are
                // re-raised so the view re-reads them in the new unit; the stored hPa values are
                // unchanged.
                PressureUnit.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "DataValue")
                    {
                        OnPropertyChanged("PressureUnitAsString");
                        OnPropertyChanged("SeaLevelPressFromDevice");
                        OnPropertyChanged("SeaLevelPressFromEnvironment");
                        OnPropertyChanged("AmbientAvgPressure");
                    }
                };
            }

            // Runs after InitValues because the choice of the starting type depends on the
            // correction already being set.
            InitializeMemebers();
        }

        /// <summary>
        /// From press corrections
        /// Gets and init all properties
        /// </summary>
        private void InitializeMemebers()
        {
            PressCorrMeasTypeList = new Dictionary<PressCorrectionMeasurementTypeEnum, string>();
            PressCorrMeasTypeList.Add(PressCorrectionMeasurementTypeEnum.absolutePress, StrLocal.PressCorrTypeAbsolutePress);
            PressCorrMeasTypeList.Add(PressCorrectionMeasurementTypeEnum.seaLevelPress, StrLocal.PressCorrTypeSeaLevelPress);

            // Assigned to the field, so setting the default raises no notification and does not
            // call RefrehValues.
            pressCorrMeasMode = PressCorrectionMeasurementModeEnum.altitude; //Default is altitude.

            PressCorrMeasModeList = new Dictionary<PressCorrectionMeasurementModeEnum, string>();
            PressCorrMeasModeList.Add(PressCorrectionMeasurementModeEnum.seaLevelPress, StrLocal.PressCorrModeSeaLevel);
            PressCorrMeasModeList.Add(PressCorrectionMeasurementModeEnum.altitude, StrLocal.PressCorrModeAltitude);

            // A zero correction is treated as absolute pressure; any other value selects sea-level
            // pressure.
            if (PressureCorrection == 0)
            {
                pressCorrMeasType = PressCorrectionMeasurementTypeEnum.absolutePress;
            }
            else
            {
                pressCorrMeasType = PressCorrectionMeasurementTypeEnum.seaLevelPress;
                // InitValues has already stored the altitude computed from this correction, so the
                // Altitude setter returns early when ConfUtils returns the same value again.
                Altitude = ConfUtils.RecalculateSeaLevelFromPressureCorrection(PressureCorrection);
            }
        }

        /// <summary>
        /// Refreshes displayed values according pressure type
        /// </summary>
        private void RefrehValues()
        {
            //If Absolute pressure is selected
            if (PressCorrMeasType.Equals(PressCorrectionMeasurementTypeEnum.absolutePress))
            {
                //Reset Sea level pressure - difference from device status between Sea level and Absolute pressure
                pressureCorrection = 0;
            }

            // For absolute pressure the correction was just zeroed in the field without
            // notification. This assignment brings the altitude in line with the current
            // correction, and when the altitude changes, its setter writes the correction back
            // through PressureCorrection.
            Altitude = ConfUtils.RecalculateSeaLevelFromPressureCorrection(PressureCorrection);      
            // With the device reading at 1000 and a correction of 12, the environment reading
            // becomes 1012; after a switch to absolute pressure the correction is 0, so it becomes
            // 1000.
            seaLevelPressFromEnvironment = seaLevelPressFromDevice + PressureCorrection;

            OnPropertyChanged("SeaLevelPressFromEnvironment");
        }

        /// <summary>
        /// From press corrections
        /// Inits pressure values (get pressure from received status and set there property values)
        /// </summary>
        public void InitValues(double pressureCorr, double ambientAvgPress)
        {

            pressureCorrection = pressureCorr;
            // The device sea-level reading always starts at a fixed 1000 hPa; the environment
            // reading is derived from it by adding the correction.
            seaLevelPressFromDevice = 1000;
            seaLevelPressFromEnvironment = seaLevelPressFromDevice + PressureCorrection;
            ambientAvgPressure = ambientAvgPress;
            // The field is set directly so that the Altitude setter does not write the correction
            // back during initialization.
            altitude = ConfUtils.RecalculateSeaLevelFromPressureCorrection(pressureCorr);

            OnPropertyChanged("SeaLevelPressFromDevice");
            OnPropertyChanged("SeaLevelPressFromEnvironment");
            OnPropertyChanged("AmbientAvgPressure");
            OnPropertyChanged("Altitude");
        }
    }
}
