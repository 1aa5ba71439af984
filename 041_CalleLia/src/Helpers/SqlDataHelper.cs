/*
 * Translates between the integer series ids stored in the database, DeviceSerieEnum values, fixed
 * series names and localized display names, and records which device warnings apply to each
 * series. SerieIdToEnum and EnumToSerieId use the same mapping of ids 1 to 6, so they invert each
 * other over those six series. Every converter here throws for a value outside that set. Display
 * names are fetched through ResourcesHelperCommon for the given culture name.
 */
using EvdaVan.ConvertUtils;

using System;
using System.Collections.Generic;
using System.Linq;

using CalleLia.Converters;
using CalleLia.Consts;
using CalleLia.Enums;

namespace CalleLia.Helpers
{
    public class SqlDataHelper
    {
        /// <summary>
        /// Lists, for each series, the warning types it may raise, and IsDevWarningAllowedForDevice
        /// reads this table. IS_OFFLINE and CALIB_EXPIR appear for all six series, battery warnings
        /// only for Sigfox and ULogger, and ERROR_ON_ANY_CHANNEL_COMPUTED_NO_ASTATE only for Sigfox
        /// and WebSensor. A series added to the enum without an entry here makes that check throw.
        /// </summary>
        public static readonly Dictionary<DeviceSerieEnum, List<WarningPerDeviceTypeEnum>> DEV_WARNINGS_PER_DEVICE_DIFFERENTIATOR = new Dictionary<DeviceSerieEnum, List<WarningPerDeviceTypeEnum>>()
        {
            {
                DeviceSerieEnum.Sigfox,
                new List<WarningPerDeviceTypeEnum> {
                    WarningPerDeviceTypeEnum.SIGFOX_BATTERY,
                    WarningPerDeviceTypeEnum.ERROR_ON_ANY_CHANNEL_COMPUTED_NO_ASTATE,
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            },
            {
                DeviceSerieEnum.ULogger,
                new List<WarningPerDeviceTypeEnum>
                {
                    WarningPerDeviceTypeEnum.ULOGGER_BATTERY_LOW,
                    WarningPerDeviceTypeEnum.ULOGGER_BATTER_CRITIC,
                    WarningPerDeviceTypeEnum.ULOGGER_MEM_OCCUPANCY,
                    WarningPerDeviceTypeEnum.ULOGGER_SYS_FAILURE,
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            },
            {
                DeviceSerieEnum.WifiSensor,
                new List<WarningPerDeviceTypeEnum>
                {
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.WIFISENSOR_SYS_FAILURE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            },
            {
                DeviceSerieEnum.WebSensor,
                new List<WarningPerDeviceTypeEnum>
                {
                    WarningPerDeviceTypeEnum.ERROR_ON_ANY_CHANNEL_COMPUTED_NO_ASTATE,
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            },
            {
                DeviceSerieEnum.MS,
                new List<WarningPerDeviceTypeEnum>
                {
                    WarningPerDeviceTypeEnum.MS_SYS_FAILURE,
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            },
            {
                DeviceSerieEnum.LoraSensor,
                new List<WarningPerDeviceTypeEnum>
                {
                    WarningPerDeviceTypeEnum.IS_OFFLINE,
                    WarningPerDeviceTypeEnum.CALIB_EXPIR
                }
            }
        };

        /// <summary>
        /// For example, id 3 gives WifiSensor and EnumToSerieId(WifiSensor) gives 3 back, while id
        /// 0 or 7 throws InvalidOperationException.
        /// </summary>
        public static DeviceSerieEnum SerieIdToEnum(int serieId)
        {
            switch (serieId)
            {
                case 1:
                    return DeviceSerieEnum.Sigfox;

                case 2:
                    return DeviceSerieEnum.ULogger;

                case 3:
                    return DeviceSerieEnum.WifiSensor;

                case 4:
                    return DeviceSerieEnum.WebSensor;

                case 5:
                    return DeviceSerieEnum.MS;

                case 6:
                    return DeviceSerieEnum.LoraSensor;

                default:
                    throw new InvalidOperationException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.SerieIdToEnum)} Unknown {nameof(serieId)}: {serieId}");
            }
        }

        /// <summary>
        /// Must stay in step with SerieIdToEnum. Changing one mapping without the other breaks
        /// round trips between database ids and the enum, and DevConstsHelper relies on
        /// SerieIdToEnum for its id-based overloads.
        /// </summary>
        public static int EnumToSerieId(DeviceSerieEnum serie)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return 1;

                case DeviceSerieEnum.ULogger:
                    return 2;

                case DeviceSerieEnum.WifiSensor:
                    return 3;

                case DeviceSerieEnum.WebSensor:
                    return 4;

                case DeviceSerieEnum.MS:
                    return 5;

                case DeviceSerieEnum.LoraSensor:
                    return 6;

                default:
                    throw new InvalidOperationException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.EnumToSerieId)} Unknown {nameof(serie)}: {serie}");
            }
        }

        /// <summary>
        /// Returns fixed names that do not depend on culture; EnumToNameUI gives the localized text
        /// for display.
        /// </summary>
        public static string EnumToName(DeviceSerieEnum serie)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return "Sigfox";

                case DeviceSerieEnum.ULogger:
                    return "ULogger";

                case DeviceSerieEnum.WifiSensor:
                    return "WifiSensor";

                case DeviceSerieEnum.WebSensor:
                    return "WebSensor";

                case DeviceSerieEnum.MS:
                    return "MS";

                case DeviceSerieEnum.LoraSensor:
                    return "LoraSensor";

                default:
                    throw new InvalidOperationException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.EnumToName)} Unknown {nameof(serie)}: {serie}");
            }
        }

        /// <summary>
        /// The resource keys mostly match the names from EnumToName, except that Sigfox uses the
        /// key SigfoxSensor. A missing key or an unknown culture yields null or an empty string
        /// from ResourcesHelperCommon rather than an exception.
        /// </summary>
        public static string EnumToNameUI(DeviceSerieEnum serie, string ln)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return ResourcesHelperCommon.GetString("SigfoxSensor", ln);

                case DeviceSerieEnum.ULogger:
                    return ResourcesHelperCommon.GetString("ULogger", ln);

                case DeviceSerieEnum.WifiSensor:
                    return ResourcesHelperCommon.GetString("WifiSensor", ln);

                case DeviceSerieEnum.WebSensor:
                    return ResourcesHelperCommon.GetString("WebSensor", ln);

                case DeviceSerieEnum.MS:
                    return ResourcesHelperCommon.GetString("MS", ln);

                case DeviceSerieEnum.LoraSensor:
                    return ResourcesHelperCommon.GetString("LoraSensor", ln);

                default:
                    throw new InvalidOperationException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.EnumToName)} Unknown {nameof(serie)}: {serie}");
            }
        }

        /// <summary>
        /// Repeats the id mapping of SerieIdToEnum instead of calling it, so both must be kept in
        /// step. For example, id 5 goes to the MS display name, and unknown ids throw
        /// InvalidOperationException.
        /// </summary>
        public static string SerieIdToNameUI(int serieId, string ln)
        {
            switch (serieId)
            {
                case 1:
                    return EnumToNameUI(DeviceSerieEnum.Sigfox, ln);

                case 2:
                    return EnumToNameUI(DeviceSerieEnum.ULogger, ln);

                case 3:
                    return EnumToNameUI(DeviceSerieEnum.WifiSensor, ln);

                case 4:
                    return EnumToNameUI(DeviceSerieEnum.WebSensor, ln);

                case 5:
                    return EnumToNameUI(DeviceSerieEnum.MS, ln);

                case 6:
                    return EnumToNameUI(DeviceSerieEnum.LoraSensor, ln);

                default:
                    throw new InvalidOperationException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.SerieIdToEnum)} Unknown {nameof(serieId)}: {serieId}");
            }
        }

        /// <summary>
        /// Throws NotImplementedException for a series missing from the table rather than returning
        /// false, so only listed series can be queried. For example, ULogger with
        /// ULOGGER_MEM_OCCUPANCY gives true, while WifiSensor with the same warning gives false.
        /// </summary>
        public static bool IsDevWarningAllowedForDevice(DeviceSerieEnum serie, WarningPerDeviceTypeEnum warningType)
        {
            if (!DEV_WARNINGS_PER_DEVICE_DIFFERENTIATOR.ContainsKey(serie))
            {
                throw new NotImplementedException($"{nameof(SqlDataHelper)}.{nameof(SqlDataHelper.IsDevWarningAllowedForDevice)} Unknown {nameof(serie)}: {serie}");
            }

            return DEV_WARNINGS_PER_DEVICE_DIFFERENTIATOR[serie].Contains(warningType);
        }

        /// <summary>
        /// Turns the database flag for presenting history in arrival time into a time origin: true
        /// gives ArrivalTime and false gives DeviceTime. TimeOriginConverter can then map the
        /// result to its table suffix.
        /// </summary>
        public static TimeOriginEnum TimeOriginDbBoolToEnum(bool presentHistoryInArrivalTime)
        {
            return (presentHistoryInArrivalTime ? TimeOriginEnum.ArrivalTime : TimeOriginEnum.DeviceTime);
        }
    }
}
