/*
 * Holds constants shared by all device series. These are the aggregation intervals offered and the
 * IntEval values allowed in any serie. Those values are the MS and LoRa sensor lists joined
 * without duplicates and sorted ascending.
 */
using System.Linq;
using CalleLia.Enums;

namespace CalleLia.Consts
{
    public static class CommonConsts
    {
        public static readonly AggregationIntervalEnum[] AggregationIntervals = new AggregationIntervalEnum[] { AggregationIntervalEnum.OneDay, AggregationIntervalEnum.OneHour };

        /// <summary>
        /// `AnalogInputDAmper.ctrl.IntEval` values allowed in any serie
        /// </summary>
        public static readonly int[] AllowedIntEvalIdents = MSConsts.AllowedIntEvalValues.Union(LoraSensorConsts.AllowedIntEvalValues).OrderBy(v => v).ToArray();
    }
}
