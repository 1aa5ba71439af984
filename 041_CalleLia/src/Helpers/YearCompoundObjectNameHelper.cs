using System;
using System.Collections.Generic;
using CalleLia.VM;

namespace CalleLia.Helpers
{
    public static class YearCompoundObjectNameHelper
    {
        /// <summary>
        /// Based on fromYear and futureYearsCnt returns list of fresh object names to be object to modif
        /// These names are only names of existence calendar years
        /// historyYearsCnt and futureYearsCnt are the upper and lower bound of period for being object modified - in fact these are months - but we use years because of readibility
        /// 
        /// historyYearsCnt and futureYearsCnt are simplification - in fact we hard the firt day of calendar year as semantical level boundary - but this is in sence - 
        /// historyMonthsCnt / 12 while we here use simple arithmetic division. So 2 * 12 + 3 (35) in fact means that 2 years + 2 months are in perios from upper bond point of systems time 
        /// </summary>
        public static List<string> GetObjectNamesForCreation(YearCompoundObjectNameCfg cfg)
        {
            List<string> objectNamesForCreation = new List<string>();
            ValueTuple<int, int> activeCalendarYearsBounds = GetActiveYearsBounds(cfg);

            for (int year = activeCalendarYearsBounds.Item2; year >= activeCalendarYearsBounds.Item1; year--)
            {
                objectNamesForCreation.Add(GetTableName(cfg, year));
            }
            return objectNamesForCreation;
        }

        /// <summary>
        /// Retruns years bounds - it is from_year_as_config or by_intervap_computed_lower_bound_year greatest value - gives intervap_computed_upper_bound_year. It garantee minimaly one year exitence
        /// </summary>
        public static ValueTuple<int, int> GetActiveYearsBounds(YearCompoundObjectNameCfg cfg, DateTime? from = null, DateTime? to = null)
        {
            int lowerBoundYear = cfg.FromYear;
            if (from != null)
            {
                int cmpYear = ((DateTime)from).Year;

                if (IsFirstDayOfYear((DateTime)from))
                {
                    cmpYear--;
                }

                if (cmpYear > lowerBoundYear)
                {
                    lowerBoundYear = cmpYear;
                }
            }

            int upperBoundYear = DateTime.UtcNow.Year  + cfg.FutureYearsCnt;
            if (to != null)
            {
                int cmpYear = ((DateTime)to).Year;

                if (IsLastYearOfDay((DateTime)to))
                {
                    cmpYear++;
                }

                if (cmpYear < upperBoundYear)
                {
                    upperBoundYear = cmpYear;
                }
            }

            if (lowerBoundYear > upperBoundYear)
            {
                throw new ArgumentException($"{nameof(YearCompoundObjectNameHelper)}.{nameof(YearCompoundObjectNameHelper.GetActiveYearsBounds )}: Minimaly one year must be active");
            }

            return new ValueTuple<int, int>(lowerBoundYear, upperBoundYear);
        }

        public static bool IsYearInBounds(int year, ValueTuple<int, int> yearBounds)
        {
            if (year >= yearBounds.Item1 && year <= yearBounds.Item2)
            {
                return true;
            }
            return false;
        }

        public static bool IsYearInActiveYearsBounds(int year, YearCompoundObjectNameCfg cfg, DateTime? from = null, DateTime? to = null)
        {
            return IsYearInBounds(year, GetActiveYearsBounds(cfg, from, to));
        }

        public static string GetTableName(YearCompoundObjectNameCfg cfg, int year)
        {
            return $"{cfg.Prefix}{(string.IsNullOrWhiteSpace(cfg.Separator) == true ? "" : cfg.Separator)}{year}";
        }

        public static bool IsLastYearOfDay(DateTime dt)
        {
            if (dt.Year == dt.AddDays(1).Year)
            {
                return false;
            }
            return true;
        }

        public static bool IsFirstDayOfYear(DateTime dt)
        {
            if (dt.Year == dt.AddDays(-1).Year)
            {
                return false;
            }
            return true;
        }
    }
}
