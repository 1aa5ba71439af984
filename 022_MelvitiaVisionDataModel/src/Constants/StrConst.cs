/*
 * Holds registry path pieces and a value name as compile-time strings; the root ends in a
 * backslash and the last segment starts with one, so root plus name plus last segment forms one
 * key path.
 */
namespace Melvitia.VisionDataModel.Constants
{
    public static class StrConst
    {
        public const string REG_PATH_TRASH = @"Software\CLSec CS Limited\";
        public const string REG_PATH_PROG_ROOT = @"Software\MelvitiaLoggers\";
        public const string REG_PATH_PROG_NAME = @"Vision";
        public const string REG_PATH_PROG_FIN = @"\MainForm";
        public const string REG_PATH_LAN_CULTURE_PROP = "Locale";
    }
    
}
