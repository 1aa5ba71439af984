/*
 * Builds a display label for a device channel from its number, a quantity name and an optional
 * user-given name. The serie-based GetChannelDesc overload chooses the quantity source per device
 * serie and calls a per-serie wrapper. Every wrapper ends in the basic GetChannelDesc, which holds
 * the formatting rule. Sigfox and LoraSensor read the number and the quantity from channel specs
 * looked up by kind and channel number, while the other series take both from the caller.
 */
using System;
using CalleLia.Consts;
using CalleLia.Enums;

namespace CalleLia.Helpers
{
    public static class ChannelDescHelperCommon
    {
        /// <summary>
        /// Checks in this order: a non-blank user name, then a non-blank quantity, then the number
        /// alone. For example, (3, "Temperature") gives "Ch3 Temperature", and adding the user name
        /// "Fridge" gives "Fridge", or "Ch3 Fridge" with the prefix flag. A whitespace-only
        /// quantity counts as blank, so (3, " ") gives "Ch3".
        /// </summary>
        public static string GetChannelDesc(
            int chNum,
            string quantity,
            string userChName = null,
            bool forceChNumPrefixForUserChName = false
        )
        {
            // The first else pairs with the inner if on the flag and the second with the outer if,
            // so a blank user name falls through to the quantity checks.
            if (!string.IsNullOrWhiteSpace(userChName))
                if (forceChNumPrefixForUserChName)
                    return $"Ch{chNum} {userChName}";
                else
                    return userChName;
            else if (!string.IsNullOrWhiteSpace(quantity))
                return $"Ch{chNum} {quantity}";
            else
                return $"Ch{chNum}";
        }

        public static string GetSigfoxChannelDesc(
            SigfoxConsts.ChannelSpec channelSpec,
            string userChName = null,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                channelSpec.ChNum,
                channelSpec.Quantity,
                userChName,
                forceChNumPrefixForUserChName
            );
        }

        /// <summary>
        /// The ULogger, WifiSensor and MS wrappers pass null as the user name. For those series the
        /// label is the number plus the quantity, and the prefix flag has no effect.
        /// </summary>
        public static string GetULoggerChannelDesc(
            int chNum,
            string quantity,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                chNum,
                quantity,
                null,
                forceChNumPrefixForUserChName
            );
        }

        public static string GetWifiSensorChannelDesc(
            int chNum,
            string quantity,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                chNum,
                quantity,
                null,
                forceChNumPrefixForUserChName
            );
        }

        public static string GetWebSensorChannelDesc(
            int chNum,
            string quantity,
            string userChName = null,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                chNum,
                quantity,
                userChName,
                forceChNumPrefixForUserChName
            );
        }

        public static string GetMSChannelDesc(
            int chNum,
            string quantity,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                chNum,
                quantity,
                null,
                forceChNumPrefixForUserChName
            );
        }

        public static string GetLoraSensorChannelDesc(
            LoraSensorConsts.ChannelSpec channelSpec,
            string userChName = null,
            bool forceChNumPrefixForUserChName = false
        )
        {
            return GetChannelDesc(
                channelSpec.ChNum,
                channelSpec.Quantity,
                userChName,
                forceChNumPrefixForUserChName
            );
        }

        /// <summary>
        /// Only Sigfox and LoraSensor use kind, and only Sigfox, WebSensor and LoraSensor pass
        /// userChName on. Each quantity argument is read only for its own serie.
        /// </summary>
        public static string GetChannelDesc(
            DeviceSerieEnum serie,
            int kind,
            int chNum,
            string userChName,
            string uLoggerQuantity,
            string wifiSensorQuantity,
            string webSensorQuantity,
            string msQuantity,
            bool forceChNumPrefixForUserChName = false
        )
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                    // The byte casts keep only the low 8 bits, so a kind of 257 is looked up as 1.
                    return GetSigfoxChannelDesc(SigfoxConsts.GetDevSpec((byte)kind).GetChSpec((byte)chNum)
                        , userChName, forceChNumPrefixForUserChName);
                case DeviceSerieEnum.ULogger:
                    return GetULoggerChannelDesc(chNum, uLoggerQuantity, forceChNumPrefixForUserChName);
                case DeviceSerieEnum.WifiSensor:
                    return GetWifiSensorChannelDesc(chNum, wifiSensorQuantity, forceChNumPrefixForUserChName);
                case DeviceSerieEnum.WebSensor:
                    return GetWebSensorChannelDesc(chNum, webSensorQuantity, userChName, forceChNumPrefixForUserChName);
                case DeviceSerieEnum.MS:
                    return GetMSChannelDesc(chNum, msQuantity, forceChNumPrefixForUserChName);
                case DeviceSerieEnum.LoraSensor:
                    return GetLoraSensorChannelDesc(LoraSensorConsts.GetDevSpec((byte)kind).GetChSpec((byte)chNum)
                        , userChName, forceChNumPrefixForUserChName);
                // An unlisted serie, including an undefined enum value, throws instead of getting
                // a default label.
                default:
                    throw new NotImplementedException($"{nameof(ChannelDescHelperCommon)}.{nameof(GetChannelDesc)} unknown SerieId ({serie}");
            }
        }
    }
}
