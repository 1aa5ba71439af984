/*
 * Backs the general information page with the measurement interval text, a flag for the pressure
 * section and a PressureSettingsVM. The stored pressure correction is an integer in tenths. It is
 * divided by 10 to seed the settings view model and multiplied back by 10 when that view model
 * raises NewValuesEvent. Both property names handled in ActualizeValues write the same
 * PressureCorrection field.
 */
using System;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.Ranges.LoraSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class GeneralViewModel : LoraSensorConfCommonVM
    {
        private bool settingsLock;
        private double propStateValueSEADevice;
        private double propStateValueSEAEnvironment;
        public string MeasIntervalInfo
        {
            get
            {

                LoraSensorRangesModel rangeModel = RootMainViewModel.Ranges as LoraSensorRangesModel;

                string measIntervalInfo = "";

                // The configured interval is a key in the ranges model's list. A value that is not
                // in the list returns the localized invalid-interval text instead of an empty
                // string.
                if (!rangeModel.MeasurementIntervalList.TryGetValue((RootMainViewModel.Data as ConfigurationLoraSensor).MeasInterval, out measIntervalInfo))
                {
                    return Resources.StrLocal.InvalidInterval;
                }
                return measIntervalInfo;
            }
        }

        public bool RemoteSettingsAvailable
        {
            get
            {
                return true;
            }
        }

        public bool PressSectionAvailable
        {
            get
            {
                // True when at least one channel has the absolute-pressure type.
                return DataLora.Channels.Exists(o => o.Type.Equals(LoraSensorChannelTypeEnum.AbsolPress));
            }
        }

        public bool IsIntervalVisible
        {
            get
            {
                return true;
            }
        }

        public PressureSettingsVM PressureSettingsVM { get; set; }

        public GeneralViewModel(LoraSensorMenuMainVM aRootVM) : base(aRootVM)
        {
            // PressSectionAvailable is read once here, so later channel changes do not reach the
            // settings view model. A stored 25 seeds both the correction and the ambient value as
            // 2.5.
            PressureSettingsVM = new PressureSettingsVM(PressSectionAvailable, true, false,
                DataLora.PressureCorrection / 10d, DataLora.PressureCorrection / 10d, null);

            PressureSettingsVM.NewValuesEvent += ActualizeValues;
        }

        private void ActualizeValues(string propertyName)
        {
            if (propertyName == "PressureCorrection")
            {
                // Scales back to tenths, so 2.5 becomes 25. Convert.ToInt32 rounds to the nearest
                // integer, with halves going to the even number.
                DataLora.PressureCorrection = Convert.ToInt32(PressureSettingsVM.PressureCorrection * 10.0);
            }
            if (propertyName == "AmbientAvgPressure")
            {
                DataLora.PressureCorrection = Convert.ToInt32(PressureSettingsVM.AmbientAvgPressure * 10.0);
            }
        }
    }
}
