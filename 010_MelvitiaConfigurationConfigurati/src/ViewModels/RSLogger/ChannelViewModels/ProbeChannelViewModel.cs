/*
 * Edits a probe channel's cable correction, which is held in one value on the channel
 * configuration, ChanConf.CableLenCorrectionValueQ, stored as the negated cable resistance in
 * ohms. The user either types the resistance directly or, in length mode, enters a cable length
 * and a cross-section from which the resistance is derived. Switching into length mode, or turning
 * length correction on, works backwards from the stored resistance to a length. Every change to
 * the stored value raises notifications for the properties derived from it, including
 * CorrectionInfo, which turns the value into a temperature offset through the Ni or Pt conversion
 * chosen by the input type. Length, cross-section and mode live only in this view model and start
 * from the constructor defaults.
 */
using System;
using System.Collections.Generic;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    /// <summary>
    /// Model pro nastavení přidavných funcí pro sondy
    /// </summary>
    public class ProbeChannelViewModel : ChannelViewModel
    {
        /// <summary>
        /// True pokud je korekce na délku kabelu zapnuta
        /// </summary>
        private bool lengthCorrectionEnabled;
        /// <summary>
        /// Délka kabelu k odporové koreckci
        /// </summary>
        private double cableLength;
        /// <summary>
        /// Průřez kabelu
        /// </summary>
        private CableCrossSectionEnum crossSection;
        /// <summary>
        /// Vlastní průřez kabelu
        /// </summary>
        private double crossSectionValue;
        /// <summary>
        /// Způsob zadávání délky/odporu kabelu
        /// </summary>
        private Dictionary<RSLoggerCableCrossSettingModeEnum, string> correctionSettingModeList;
        /// <summary>
        /// Provoleny způsob zadávání délky/odporu kabelu
        /// </summary>
        private RSLoggerCableCrossSettingModeEnum correctionSettingMode;
        /// <summary>
        /// True pokud jsou určity hodnoty ReadOnly
        /// </summary>
        public bool DetailsReadOnly
        {
            get
            {
                // Always false, so no details are locked in this view model.
                return false;
            }
        }
        /// <summary>
        /// True pokud je dostupné nastavení průřezu kabelu
        /// </summary>
        public bool CableCrossSectionAvailable
        {
            get
            {
                // False only when the root model's company value equals the one enum member tested
                // here; for every other company the cross-section controls are offered.
                return !RootMainViewModel.VisionDM.Company.Equals(VisionDataModel.CompanyEnum.RENNEREL);
            }
        }
        /// <summary>
        /// True pokud je dostupné nastavení koreckcí kabelu v sondách
        /// </summary>
        public bool CableCrossSectionSettingsAvailable
        {
            get
            {
                // Both conditions must hold, so the settings are hidden when correction is off or
                // when cross-section setting is unavailable.
                return CorrectionEnabled && CableCrossSectionAvailable;
            }
        }
        /// <summary>
        /// True pokud je Koreckce sondy na prodlouženx z externího měření odporu pokud je přidavný kabel povolena
        /// </summary>
        public bool CorrectionEnabled
        {
            get
            {
                // Correction counts as on whenever the stored value is nonzero, so a resistance of
                // exactly 0 reads as disabled.
                return ChanConf.CableLenCorrectionValueQ != 0;
            }
            set
            {
                if (value)
                {
                    // Turning correction on writes a small nonzero placeholder so the getter
                    // reports true, and CableResistance then shows 0.1 ohm until the user enters a
                    // value.
                    ChanConf.CableLenCorrectionValueQ = -0.1;
                }else
                {
                    // Turning correction off clears any entered resistance, and it is not restored
                    // when correction is turned on again.
                    ChanConf.CableLenCorrectionValueQ = 0;
                }
                // Resistance, the info text and the combined availability all derive from the
                // stored value, so each one is refreshed.
                OnPropertyChanged(nameof(CableResistance));
                OnPropertyChanged(nameof(CorrectionInfo));
                OnPropertyChanged(nameof(CableCrossSectionSettingsAvailable));
            }
        }
        public Types.RSLogger.InputTypeEnum ChannelInputType
        {
            get
            {
                return ChanConf.InputType;
            }
            set
            {
                // The guard prevents redundant notifications when the same type is selected again.
                if(ChanConf.InputType != value)
                {
                    ChanConf.InputType = value;
                    OnPropertyChanged(nameof(ChannelInputType));
                    OnPropertyChanged(nameof(InputTypeInfo));
                    // CorrectionInfo picks the Ni or Pt conversion from the input type, so it must
                    // be refreshed whenever the type changes.
                    OnPropertyChanged(nameof(CorrectionInfo));
                }
            }
        }
        /// <summary>
        /// Odpor kabelu v ohmech
        /// </summary>
        public double CableResistance
        {
            get
            {
                // The stored value is the negated resistance, so a stored -1.5 reads as 1.5 ohm.
                return -1 * ChanConf.CableLenCorrectionValueQ;
            }
            set
            {
                // Negating keeps the stored sign convention, and entering 0 also makes
                // CorrectionEnabled read false.
                ChanConf.CableLenCorrectionValueQ = -1 * value;
                OnPropertyChanged(nameof(CableResistance));
                OnPropertyChanged(nameof(CorrectionInfo));
            }
        }
        /// <summary>
        /// Informace pro korekci
        /// </summary>
        public string CorrectionInfo
        {
            get
            {
                double correctionInfo;
                // Ni input uses the nickel conversion, and every other input type falls through to
                // the Pt conversion.
                if (ChanConf.InputType.Equals(Types.RSLogger.InputTypeEnum.ni1000))
                {
                    // The stored negative value is added to a fixed base resistance, the sum is
                    // converted to a temperature, and 20 is subtracted; when the conversion
                    // returns its 9999 out-of-range result, the text shows 9979.00.
                    correctionInfo = TemperatureOfNi(ChanConf.CableLenCorrectionValueQ + 1112.4) - 20;
                }
                else
                {
                    correctionInfo = TemperatureOfPt(ChanConf.CableLenCorrectionValueQ + 1077.94) - 20;
                }
                // The physical unit fills two placeholders of the localized format, and the offset
                // is printed with two decimals.
                return string.Format(ConfigurationGUI.Resources.StrLocal.FmtCableLenCorrectionInfo, ChanConf.PhysicalUnit, correctionInfo.ToString("F2"), ChanConf.PhysicalUnit);
            }
        }
        /// <summary>
        /// True pokud je zadaváno odporem kabelu
        /// </summary>
        public bool CorrectionModeResistanceAvailable
        {
            get
            {
                // Resistance entry is shown only in resist mode, because in length mode the
                // resistance is derived.
                return CorrectionSettingMode.Equals(RSLoggerCableCrossSettingModeEnum.resist);
            }
        }
        /// <summary>
        /// Dostupný režim korekce odporu
        /// </summary>
        public Dictionary<RSLoggerCableCrossSettingModeEnum, string> CorrectionSettingModeList
        {
            get
            {
                // Built once in the constructor, with localized labels keyed by mode.
                return correctionSettingModeList;
            }
        }
        /// <summary>
        /// Vybraný režim korekce odporu kabelu
        /// </summary>
        public RSLoggerCableCrossSettingModeEnum CorrectionSettingMode
        {
            get
            {
                return correctionSettingMode;
            }
            set
            {
                // Selecting the current mode again does nothing, so the length is not
                // recalculated.
                if (correctionSettingMode.Equals(value))
                {
                    return;
                }
                correctionSettingMode = value;
                if (correctionSettingMode.Equals(RSLoggerCableCrossSettingModeEnum.length))
                {
                    // Entering length mode derives the length from the stored resistance so that
                    // the two agree; leaving length mode keeps the stored resistance unchanged.
                    CalculateCableLength();
                }
                OnPropertyChanged(nameof(CorrectionSettingMode));
                OnPropertyChanged(nameof(CorrectionModeResistanceAvailable));
            }
        }
        /// <summary>
        /// True pokud je zapnuta korekce na délku kabelu sondy
        /// </summary>
        public bool LengthCorrectionEnabled
        {
            get
            {
                return lengthCorrectionEnabled;
            }
            set
            {
                if (lengthCorrectionEnabled == value)
                {
                    return;
                }
                lengthCorrectionEnabled = value;
                if (value == true)
                {
                    // Only turning this on works out the length again; turning it off leaves the
                    // stored resistance as it is.
                    CalculateCableLength();
                }
                OnPropertyChanged(nameof(LengthCorrectionEnabled));
            }
        }
        /// <summary>
        /// Delka kableu v Metrech
        /// </summary>
        public double CableLength 
        { 
            get
            {
                // Shown rounded to whole metres while the field keeps full precision, so 10.49
                // shows as 10.
                return Math.Round(cableLength);
            }
            set 
            { 
                // The comparison uses the unrounded field, so typing the displayed rounded value
                // can still count as a change.
                if(cableLength == value) 
                { 
                    return; 
                }
                cableLength = value;
                OnPropertyChanged(nameof(CableLength));
                // Every length change rewrites the stored resistance through CableResistance,
                // which also refreshes CorrectionInfo.
                CalculateCableResistanceFromLength();
            }
        }
        /// <summary>
        /// Průřez kabelu
        /// </summary>
        public CableCrossSectionEnum CrossSection 
        { 
            get
            {
                return crossSection;
            }
            set
            {
                if (crossSection == value)
                {
                    return;
                }
                crossSection = value;
                OnPropertyChanged(nameof(CrossSection));
                OnPropertyChanged(nameof(IsCrossSectionSettingVisible));
                OnPropertyChanged(nameof(CrossSectionSummaryInfo));
                // The length is kept and the resistance recalculated, so 10 m gives about 1.047
                // ohm at 0.34 and about 1.618 ohm after switching to 0.22.
                if (correctionSettingMode.Equals(RSLoggerCableCrossSettingModeEnum.length)) CalculateCableResistanceFromLength();
            }
        }
        /// <summary>
        /// Průřez kabelu v mm2
        /// </summary>
        public double CrossSectionValue 
        {
            get
            {
                return crossSectionValue;
            }
            set
            {
                if (crossSectionValue == value)
                {
                    return;
                }
                crossSectionValue = value;
                OnPropertyChanged(nameof(CrossSectionValue));
                OnPropertyChanged(nameof(CrossSectionSummaryInfo));
                // This recalculates even when the selection is not other, and the resistance then
                // comes out unchanged because the custom value is ignored.
                if (correctionSettingMode.Equals(RSLoggerCableCrossSettingModeEnum.length)) CalculateCableResistanceFromLength();
            }
        }
        /// <summary>
        /// True pokud je dostupné nastavení vlastní hodnoty průřezu
        /// </summary>
        public bool IsCrossSectionSettingVisible
        {
            get
            {
                // The custom value box appears only for the other choice.
                return CrossSection == CableCrossSectionEnum.other;
            }
        }
        /// <summary>
        /// Seznam dostupných nastavení
        /// </summary>
        public Dictionary<CableCrossSectionEnum, string> CableCrossSectionList
        {
            get
            {
                // A new dictionary is built on every read; its three keys are the choices handled
                // by CrossSectionValueFromSelection and CrossSectionSummaryInfo.
                return new Dictionary<CableCrossSectionEnum, string>()
                {
                    {CableCrossSectionEnum.num34, "0,34 mm² (probes xxxTG8, xxxTR050)" },
                    {CableCrossSectionEnum.num22, "0,22 mm² (other probe types)" },
                    {CableCrossSectionEnum.other, "Other cross-section: " }
                };
            }
        }
        /// <summary>
        /// Jednoky průřezu zobrazené v text boxu
        /// </summary>
        public string CrossSectionUnitWithPowerTwo
        {
            get
            {
                return "mm\u00B2";
            }
        }
        /// <summary>
        /// Infomace o vybraném průřezu 
        /// </summary>
        public string CrossSectionSummaryInfo
        {
            get
            {
                string info = "";
                // Fixed choices return their list label, and other returns the custom value with
                // two decimals in the current culture, so 0.5 becomes 0.50.
                switch (this.CrossSection)
                {
                    case CableCrossSectionEnum.num34:
                        {
                            if (CableCrossSectionList.TryGetValue(CableCrossSectionEnum.num34, out info))
                            {
                                return info;
                            }
                            break;
                        }
                    case CableCrossSectionEnum.num22:
                        {
                            if (CableCrossSectionList.TryGetValue(CableCrossSectionEnum.num22, out info))
                            {
                                return info;
                            }
                            break;
                        }
                    case CableCrossSectionEnum.other:
                        {
                            return CrossSectionValue.ToString("F2");
                        }
                    default:
                        return "";
                }
                return "";
            }
        }

        /// <summary>
        /// Konstruktor vytvoří se ViewModel pro zobrazení a nastození kanálu logger s sondou
        /// </summary>
        public ProbeChannelViewModel(Types.RSLogger.ChannelRSLogger aChanConf, Types.RSLogger.ConfigurationRSLogger aConf, ConfMenuMainVM aRootMainViewModel) : base(aChanConf, aConf, aRootMainViewModel)
        {
            correctionSettingModeList = new Dictionary<RSLoggerCableCrossSettingModeEnum, string>()
            {
                { RSLoggerCableCrossSettingModeEnum.resist, ConfigurationGUI.Resources.StrLocal.CableCorrectionModeResistance },
                { RSLoggerCableCrossSettingModeEnum.length, ConfigurationGUI.Resources.StrLocal.CableCorrectionModeLen }
            };
            // Fields are assigned directly so that the setters' recalculation does not run and
            // overwrite the channel's loaded correction value; the view starts in resist mode with
            // 0.34 selected.
            lengthCorrectionEnabled = false;
            correctionSettingMode = RSLoggerCableCrossSettingModeEnum.resist;
            cableLength = 0;
            crossSection = CableCrossSectionEnum.num34;
            // The custom default of 0.22 is used only once other is chosen.
            crossSectionValue = 0.22;
        }
        /// <summary>
        /// Výpočet teploty z odporu
        /// </summary>
        /// <param name="p">Odpor v Ohm</param>
        private double TemperatureOfNi(double p)
        {
            // 9999 is the result returned for anything outside the handled range.
            double t = 9999;
            // Two fourth-order polynomials in the resistance are used, split at 1618 ohm.
            if (p < 1618)
            {
                t = -2.51051950399946E+02 + 3.57418534510043E-01 * p + -1.53644130295761E-04 * p * p + 5.69240414740043E-08 * p * p * p + -9.6465371416611E-12 * p * p * p * p;
            }
            else
            {
                t = -2.20470999999998E+02 + 2.66355000000003E-01 * p + -5.25279999999997E-05 * p * p + 7.17058999999996E-09 * p * p * p + -4.84679999999994E-13 * p * p * p * p;
            }
            // Results outside -50 to 300 are replaced by 9999.
            if (t < -50 || t > 300)
            {
                t = 9999;
            }

            return t;
        }
        /// <summary>
        /// Výpočet teploty z odporu
        /// </summary>
        /// <param name="aRez">Odpor v Ohm</param>
        private double TemperatureOfPt(double aRez)
        {
            // The resistance is divided by 1000 before either formula is applied.
            double ksi = (aRez / 1000);
            double y = 3383.80523059200;
            double t = 9999;

            // Below 1 a fourth-order polynomial in ksi is used, and at or above 1 the closed form
            // y minus a square root applies, so exactly one branch runs.
            if (ksi < 1.0)
            {
                t = -241.96560251 + 221.63854354 * ksi + 28.548406119 * ksi * ksi - 9.960255151 * ksi * ksi * ksi + 1.7389080065 * ksi * ksi * ksi * ksi;
            }

            if (ksi >= 1.0)
            {
                double under = ((y * y) - (((ksi) - (1)) / 0.00000057750));
                // A negative value under the root would give NaN, so 9999 is returned instead.
                if (under >= 0)
                {
                    t = y - Math.Sqrt(under);
                }
                else
                {
                    t = 9999;
                }
            }

            // Any result outside -210 to 650 becomes 9999.
            if (t < -210 || t > 650)
            {
                t = 9999;
            }
            return t;
        }
        /// <summary>
        /// Pokud je zvolena pole s preddefinovaným velikostí vrátí velikost v mm2 
        /// </summary>
        private double CrossSectionValueFromSelection()
        {
            double crossSection;
            // Maps the choice to mm², and an unknown enum value falls back to 0.34, as num34 does.
            switch (CrossSection)
            {
                case CableCrossSectionEnum.num34:
                    {
                        crossSection = 0.34;
                        break;
                    }
                case CableCrossSectionEnum.num22:
                    {
                        crossSection = 0.22;
                        break;
                    }
                case CableCrossSectionEnum.other:
                    {
                        // For other the user's value is used as entered; a value of 0 makes the
                        // resistance division infinite, or NaN when the length is also 0.
                        crossSection = CrossSectionValue;
                        break;
                    }
                default:
                    crossSection = 0.34;
                    break;
            }
            return crossSection;
        }
        /// <summary>
        /// Vypočítá délku kabelu z odporu kabelu a průřezu
        /// </summary>
        private void CalculateCableLength()
        {
            // This is the inverse of CalculateCableResistanceFromLength: a stored -1.047 with 0.34
            // gives about 10 m. It writes the field rather than the property, so the resistance is
            // not recomputed back from the length.
            this.cableLength = (-1 * (ChanConf.CableLenCorrectionValueQ * CrossSectionValueFromSelection()) / 0.0356);
            OnPropertyChanged(nameof(CableLength));
        }
        /// <summary>
        /// Vypočítá odpor kabelu z délky kabelu a průřezu
        /// </summary>
        private void CalculateCableResistanceFromLength()
        {
            double lenght = cableLength;
            // Resistance is the length divided by the cross-section, times 0.0356, so 10 m / 0.34
            // * 0.0356 gives about 1.047 ohm; going through the property stores it negated and
            // raises notifications.
            CableResistance = lenght / CrossSectionValueFromSelection() * 0.0356;
        }
    }
}
