/*
 * Turns user input from the LAN adapter panels into localized error messages, returning an empty
 * string when the input passes. Format checks are delegated to SetupDataHelper. This class adds
 * the empty-input, password-confirmation and numeric-range rules on top.
 */
using System;
using Melvitia.Configuration.Types.XPortFlash;
using Melvitia.Configuration.ConfigurationGUI.Resources;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public static class ValidationHelper
    {
        /// <summary>
        /// The messages are read once, when the class is first used, so later changes to the
        /// resource culture are not reflected.
        /// </summary>
        private static readonly string MSG_CANNOT_BE_EMPTY = StrLocal.FixLANAdapterValidationCannotBeEmpty;
        private static readonly string MSG_ILLEGAL_CHARACTER = StrLocal.FixLANAdapterValidationIllegalCharacter;
        private static readonly string MSG_INVALID_FORMAT = StrLocal.FixLANAdapterValidationInvalidFormat;
        private static readonly string MSG_PASSWORD_NOT_RETYPED = StrLocal.FixLANAdapterValidationPasswordNotRetyped;
        private static readonly string MSG_PASSWORDS_DO_NOT_MATCH = StrLocal.FixLANAdapterValidationPasswordsDoNotMatch;
        private static readonly string FMT_VALUE_TOO_SMALL = StrLocal.FmtLANAdapterValidationValueTooSmall;
        private static readonly string FMT_VALUE_TOO_BIG = StrLocal.FmtLANAdapterValidationValueTooBig;

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only 0 to 9. An empty string returns
        /// true, so callers check for empty input first.
        /// </summary>
        private static bool IsNumeric(string value)
        {
            foreach (var c in value)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        public static string CheckASCIIChars(string value)
        {
            if (!SetupDataHelper.CheckASCIIChars(value))
            {
                return MSG_ILLEGAL_CHARACTER;
            }
            return string.Empty;
        }

        public static string CheckSetupPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return MSG_CANNOT_BE_EMPTY;
            }
            if (!SetupDataHelper.CheckASCIIChars(value))
            {
                return MSG_ILLEGAL_CHARACTER;
            }
            return string.Empty;
        }

        public static string CheckConfirmSetupPassword(string value, string pattern)
        {
            // When the original password already fails its own check, no confirmation error is
            // reported. This also ensures pattern is non-null below.
            if (!string.IsNullOrEmpty(CheckSetupPassword(pattern)))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(value))
            {
                return MSG_PASSWORD_NOT_RETYPED;
            }
            // string.Equals compares ordinally, so the confirmation must match character for
            // character, including case.
            if (!(pattern.Equals(value)))
            {
                return MSG_PASSWORDS_DO_NOT_MATCH;
            }
            return string.Empty;
        }

        public static string CheckIPAddress(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return MSG_CANNOT_BE_EMPTY;
            }
            byte[] result = null;
            // Only the success flag is used and the parsed bytes are discarded; the subnet mask
            // check below does the same.
            if (!SetupDataHelper.CheckIPAddress(value, out result))
            {
                return MSG_INVALID_FORMAT;
            }
            return string.Empty;
        }

        public static string CheckSubnetMask(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return MSG_CANNOT_BE_EMPTY;
            }
            byte result = 0;
            if (!SetupDataHelper.CheckSubnetMask(value, out result))
            {
                return MSG_INVALID_FORMAT;
            }
            return string.Empty;
        }

        public static string CheckTwoByteValue(string value, UInt16 lowLimit, UInt16 HighLimit)
        {
            if (string.IsNullOrEmpty(value))
            {
                return MSG_CANNOT_BE_EMPTY;
            }
            if (!IsNumeric(value))
            {
                return MSG_INVALID_FORMAT;
            }
            UInt16 result;
            // Example with limits 10 and 100: "5" yields the too-small message with 10, "150"
            // yields the too-big message with 100, and "50" yields an empty string.
            if (SetupDataHelper.CheckTwoByteValue(value, out result))
            {
                if (result < lowLimit)
                {
                    return string.Format(FMT_VALUE_TOO_SMALL, lowLimit);
                }
                if (result > HighLimit)
                {
                    return string.Format(FMT_VALUE_TOO_BIG, HighLimit);
                }
                return string.Empty;
            }
            else
            {
                // A digits-only value that SetupDataHelper cannot convert is reported with the
                // too-big message.
                return string.Format(FMT_VALUE_TOO_BIG, HighLimit);
            }
        }
    }
}
