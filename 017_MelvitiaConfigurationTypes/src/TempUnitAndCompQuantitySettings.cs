using System.Collections.Generic;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types
{
    public static class Helper
    {
        /// <summary>
        /// Unknown enum values fall back to the localized "unknown" string instead of throwing.
        /// </summary>
        public static string GetComputedQuantityName(ComputedQuantitiesEnum computedQuantitiesEnum)
        {
            switch (computedQuantitiesEnum)
            {
                case ComputedQuantitiesEnum.dewPointTemperature:
                    return Resources.StrLocal.DewPointStr;
                case ComputedQuantitiesEnum.absoluteHumidity:
                    return Resources.StrLocal.AbsoluteHumidityStr;
                case ComputedQuantitiesEnum.specificHumidity:
                    return Resources.StrLocal.SpecificHumidityStr;
                case ComputedQuantitiesEnum.mixingRatio:
                    return Resources.StrLocal.MixRatioStr;
                case ComputedQuantitiesEnum.specificEnthalpy:
                    return Resources.StrLocal.SpecificEnthalpyStr;
                case ComputedQuantitiesEnum.humidex:
                    return Resources.StrLocal.HumidexStr;
                default:
                    return Resources.StrLocal.UnkStr;
            }
        }
    }

    public class TempUnitAndCompQuantitySettings
    {
        /// <summary>
        /// A new settings object starts as Celsius with dew point as the only computed quantity.
        /// </summary>
        public TempUnitAndCompQuantitySettings()
        {
            ComputedQuantities = new List<ComputedQuantitiesEnum>();
            ComputedQuantities.Add(ComputedQuantitiesEnum.dewPointTemperature);
            TemperatureUnit = TemperatureUnitEnum.celsius;
        }
        public TemperatureUnitEnum TemperatureUnit { get; set; }
        public List<ComputedQuantitiesEnum> ComputedQuantities { get; set; }
        /// <summary>
        /// Comparing the counts and then checking that each item is present makes the list
        /// comparison ignore order. Duplicates can still make two lists with different contents
        /// compare equal when their counts match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TempUnitAndCompQuantitySettings other))
                return false;
            if (TemperatureUnit != other.TemperatureUnit)
                return false;
            if (ComputedQuantities.Count != other.ComputedQuantities.Count)
                return false;
            foreach (var compQ in ComputedQuantities)
            {
                if (!other.ComputedQuantities.Exists((i) => i == compQ))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// The hash is based on identity, so two objects that are Equals can hash differently. Do
        /// not use this type as a dictionary or set key.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();
    }
}
