/*
 * Holds one cable-correction probe's settings as plain settable properties, alongside enums for
 * probe identity and correction mode; ToString builds a one-line summary that Info returns.
 */
namespace Melvitia.Configuration.Types.ULogger
{
    public class CableCorrectionProbeData
    {
        public CableCorrectionProbeEnum ID { get; set; }
        public string Description { get; set; }
        public float Resistance { get; set; }
        public float CrossSection { get; set; }
        public byte CableLength { get; set; }
        public int MeasRangeMin { get; set; }
        public int MeasRangeMax { get; set; }

        /// <summary>
        /// Exposes the ToString summary as a property.
        /// </summary>
        public string Info { get { return this.ToString(); } }

        public override string ToString()
        {
            // Example: Resistance 0.25 and CrossSection 1.5 print as 0.250 and 1.50, followed by
            // length and [min, max].
            return $@"{Description} ({Resistance:0.000} Ohm/m, {CrossSection:0.00} mm2, {CableLength} m, [{MeasRangeMin}, {MeasRangeMax}])";
        }
    }
    public enum CableCorrectionModeEnum
    {
        probes,
        resistance,
        lengthWithCrossSection,
        emperatureProbe
    }
    public enum CableCorrectionProbeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so a default ID of 0 matches no named probe.
        /// </summary>
        probe2021 = 1,
        probe2031 = 2,
        probe2061 = 3,
        probe2091 = 4,
        probe2301 = 5,
        probeTG7 = 6,
        probeTG8 = 7,
        probeTGL40 = 8,
        probeTR050 = 9,
        probeTR160A = 10,
        probePTS350A = 11,
        probeTR125B = 12,
        probeS2034_220 = 13,
        PT1000 = 14,
        probeTG3 = 15,
        probeTG68 = 16,
        probeTR050M = 17
    }
}
