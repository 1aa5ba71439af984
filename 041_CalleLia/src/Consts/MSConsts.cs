/*
 * Maps MS device kinds to DevSpec objects carrying only a model name, and groups the series'
 * channel limit, system-failure type codes and allowed integration values. GetDevSpec is the
 * lookup path, throwing ArgumentException for kinds other than 6 and 85, e.g. "MSConsts.GetDevSpec
 * Unknown kind (5)".
 */
using System;
using System.Collections.Generic;
using CalleLia.Enums;

namespace CalleLia.Consts
{
    public static class MSConsts
    {
        public const int PHYS_CH_MAX_CNT = 16;


        /// <summary>
        /// type 1 = error on any channel 
        /// </summary>
        public const int SYSFAILURE_TYPE_ERROR_ON_ANY_CHANNEL = 1;
        public const int SYSFAILURE_TYPE_SELF = 2;
        public const int SYSFAILURE_TYPE_ACC = 3;
        public const int SYSFAILURE_TYPE_OUT = 4;

        public static string SerieCommonModel { get => "MS"; }

        /// <summary>
        /// Private, unlike the LoRa table, so outside code reaches entries only through GetDevSpec
        /// and the DevSpecs value view.
        /// </summary>
        private static readonly Dictionary<int, DevSpec> devSpecs = new Dictionary<int, DevSpec>
        {
            {6, new DevSpec(){Model = "MS6"} },
            {85, new DevSpec(){Model = "MS55"} },
        };

        /// <summary>
        /// Throws ArgumentException if not found
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static DevSpec GetDevSpec(int kind)
        {
            if (!devSpecs.ContainsKey(kind))
            {
                throw new ArgumentException(string.Format("{0}.{1} Unknown kind ({2})", "MSConsts", "GetDevSpec", kind));
            }
            return devSpecs[kind];
        }

        public static ICollection<DevSpec> DevSpecs { get => devSpecs.Values; }

        /// <summary>
        /// for parameter `AnalogInputDAmper.ctrl.IntEval`
        /// </summary>
        public static readonly int[] AllowedIntEvalValues = new int[] { 1, 10, 20, 30 };

        /// <summary>
        /// Like its LoRa counterpart, a single element holding TimeOriginEnum's default value.
        /// </summary>
        public static readonly TimeOriginEnum[] TimeOrigins = new TimeOriginEnum[1];

        public class DevSpec
        {
            public string Model { get; set; }

        }
    }
}
