using System;
using System.Collections.Generic;
using CalleLia.Enums;

namespace CalleLia.Consts
{
    public static class WifiSensorConsts
    {
        /// <summary>
        /// Models by kind; no kind of this serie is known here yet
        /// </summary>
        private static readonly Dictionary<int, DevSpec> devSpecs = new Dictionary<int, DevSpec>
        {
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
                throw new ArgumentException(string.Format("{0}.{1} Unknown kind ({2})", "WifiSensorConsts", "GetDevSpec", kind));
            }
            return devSpecs[kind];
        }

        public static readonly TimeOriginEnum[] TimeOrigins = new TimeOriginEnum[] { TimeOriginEnum.DeviceTime, TimeOriginEnum.ArrivalTime };

        public class DevSpec
        {
            public string Model { get; set; }
        }
    }
}
