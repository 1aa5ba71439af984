/*
 * Gives the short table-name suffix for a time origin, either device time or arrival time, from a
 * static lookup table.
 */
using System;
using System.Collections.Generic;

using CalleLia.Enums;

namespace CalleLia.Converters
{
    public static class TimeOriginConverter
    {
        private static readonly DataTable dataTable = new DataTable() {
            { TimeOriginEnum.DeviceTime, "DT" },
            { TimeOriginEnum.ArrivalTime, "AT" }
        };

        private class DataTable : Dictionary<TimeOriginEnum, string>
        {
        }

        /// <summary>
        /// Throws NotImplementedException both for a value outside the enum and for a declared
        /// member missing from the table. Adding an enum member without a table entry therefore
        /// fails on the first call instead of silently returning something.
        /// </summary>
        public static string GetAzureTableSuffix(TimeOriginEnum timeOrigin)
        {
            if (Enum.IsDefined(typeof(TimeOriginEnum), timeOrigin) == true)
            {
                if (dataTable.TryGetValue(timeOrigin, out string value) == true)
                {
                    return value;
                }

                throw new NotImplementedException($"'{nameof(TimeOriginConverter)}.{nameof(dataTable)}' doesn't contain an entry for the value '{Enum.GetName(typeof(TimeOriginEnum), timeOrigin)}'.");
            }
            throw new NotImplementedException($"'{nameof(TimeOriginEnum)}' doesn't contain a member for the value '{timeOrigin}'.");
        }
    }
}
