/*
 * Lists three record types, with common as the zero default value.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
    public enum RecordTypeEnum
    {
        common,

        onAlarmOnly,

        controlledByBinaryInput
    }
}
