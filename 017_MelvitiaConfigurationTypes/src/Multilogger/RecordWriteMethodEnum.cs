/*
 * Lists two record write methods, with noncyclic as the zero default value.
 */
namespace Melvitia.Configuration.Types.Multilogger
{
    public enum RecordWriteMethodEnum
    {
        noncyclic,

        cyclic
    }
}
