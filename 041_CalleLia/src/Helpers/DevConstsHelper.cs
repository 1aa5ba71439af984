/*
 * Resolves the model name of a device from its series and a per-series kind number by calling
 * GetDevSpec on the matching constants class. Overloads that take an integer series id first turn
 * it into the enum through SqlDataHelper.SerieIdToEnum. The nullable overloads check for a missing
 * kind before casting and return either a caller-chosen fallback or null. The non-nullable
 * overloads go straight to the lookup. A series without a case throws InvalidOperationException.
 */
using System;

using CalleLia.Consts;
using CalleLia.Enums;

namespace CalleLia.Helpers
{
    public static class DevConstsHelper
    {
        /// <summary>
        /// Series ids 1 to 6 are accepted. Any other id throws from SerieIdToEnum before any kind
        /// argument is looked at.
        /// </summary>
        public static string GetModel(int serieId, byte? SigfoxKind, int? ULoggerKind, int? WifiSensorKind, int? WebSensorKind, int? MSKind, string resultWhenNoKind = "")
        {
            return GetModel(SqlDataHelper.SerieIdToEnum(serieId), SigfoxKind, ULoggerKind, WifiSensorKind, WebSensorKind, MSKind, resultWhenNoKind);
        }

        /// <summary>
        /// Only the kind argument that belongs to the given series is read, and the others are
        /// ignored. For example, with Sigfox and SigfoxKind null, the method returns
        /// resultWhenNoKind even when ULoggerKind is set.
        /// </summary>
        public static string GetModel(DeviceSerieEnum serie, byte? SigfoxKind, int? ULoggerKind, int? WifiSensorKind, int? WebSensorKind, int? MSKind, string resultWhenNoKind = "")
        {
            // HasKind runs before the switch so the casts below never unwrap a null. It returns
            // false for LoraSensor, which therefore always yields resultWhenNoKind here, and it
            // throws for a series it does not know.
            if (!HasKind(serie, SigfoxKind, ULoggerKind, WifiSensorKind, WebSensorKind, MSKind))
            {
                return resultWhenNoKind;
            }

            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return SigfoxConsts.GetDevSpec((byte)SigfoxKind).Model;

                case DeviceSerieEnum.ULogger:
                    return ULoggerConsts.GetDevSpec((int)ULoggerKind).Model;

                case DeviceSerieEnum.WifiSensor:
                    return WifiSensorConsts.GetDevSpec((int)WifiSensorKind).Model;

                case DeviceSerieEnum.WebSensor:
                    return WebSensorConsts.GetDevSpec((int)WebSensorKind).Model;

                case DeviceSerieEnum.MS:
                    return MSConsts.GetDevSpec((int)MSKind).Model;

                default:
                    throw new InvalidOperationException($"{nameof(DevConstsHelper)}.{nameof(GetModel)}: Unknown serie ({serie})");
            }
        }

        /// <summary>
        /// Reports whether the kind argument matching the series is non-null. LoraSensor has no
        /// kind parameter and always reports false.
        /// </summary>
        public static bool HasKind(DeviceSerieEnum serie, byte? sigfoxKind, int? uLoggerKind, int? wifiSensorKind, int? webSensorKind, int? msKind)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return sigfoxKind != null;

                case DeviceSerieEnum.ULogger:
                    return uLoggerKind != null;

                case DeviceSerieEnum.WifiSensor:
                    return wifiSensorKind != null;

                case DeviceSerieEnum.WebSensor:
                    return webSensorKind != null;

                case DeviceSerieEnum.MS:
                    return msKind != null;

                case DeviceSerieEnum.LoraSensor:
                    return false;

                default:
                    throw new InvalidOperationException($"{nameof(DevConstsHelper)}.{nameof(HasKind)}: Unknown serie ({serie})");
            }
        }

        /// <summary>
        /// Handles only the five series that have their own kind argument. LoraSensor and any other
        /// value throw InvalidOperationException.
        /// </summary>
        public static string GetModel(DeviceSerieEnum serie, byte SigfoxKind, int ULoggerKind, int WifiSensorKind, int WebSensorKind, int MSKind)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return SigfoxConsts.GetDevSpec(SigfoxKind).Model;

                case DeviceSerieEnum.ULogger:
                    return ULoggerConsts.GetDevSpec(ULoggerKind).Model;

                case DeviceSerieEnum.WifiSensor:
                    return WifiSensorConsts.GetDevSpec(WifiSensorKind).Model;

                case DeviceSerieEnum.WebSensor:
                    return WebSensorConsts.GetDevSpec(WebSensorKind).Model;

                case DeviceSerieEnum.MS:
                    return MSConsts.GetDevSpec(MSKind).Model;

                default:
                    throw new InvalidOperationException($"{nameof(DevConstsHelper)}.{nameof(GetModel)}: Unknown serie ({serie})");
            }
        }

        /// <summary>
        /// Gets model name.
        /// </summary>
        /// <param name="serieId"></param>
        /// <param name="kind">If parameter is null, method will return NULL. Otherwise will return device model - but can also throw exception if model does't exist.</param>
        /// <returns></returns>
        public static string GetModel(int serieId, int? kind)
        {
            // The null check comes before the series conversion. An unknown serieId with a null
            // kind therefore returns null instead of throwing.
            if (kind == null)
            {
                return null;
            }

            return DevConstsHelper.GetModel(SqlDataHelper.SerieIdToEnum(serieId), (int)kind);
        }

        /// <summary>
        /// Unlike the overload with five kind arguments, this one also covers LoraSensor. The
        /// Sigfox and LoraSensor kinds are cast to byte for their lookups, while the other series
        /// pass the int unchanged.
        /// </summary>
        public static string GetModel(DeviceSerieEnum serie, int kind)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    return SigfoxConsts.GetDevSpec((byte)kind).Model;

                case DeviceSerieEnum.ULogger:
                    return ULoggerConsts.GetDevSpec(kind).Model;

                case DeviceSerieEnum.WifiSensor:
                    return WifiSensorConsts.GetDevSpec(kind).Model;

                case DeviceSerieEnum.WebSensor:
                    return WebSensorConsts.GetDevSpec(kind).Model;

                case DeviceSerieEnum.MS:
                    return MSConsts.GetDevSpec(kind).Model;

                case DeviceSerieEnum.LoraSensor:
                    return LoraSensorConsts.GetDevSpec((byte)kind).Model;

                default:
                    throw new InvalidOperationException($"{nameof(DevConstsHelper)}.{nameof(GetModel)}: Unknown serie ({serie})");
            }
        }
    }
}
