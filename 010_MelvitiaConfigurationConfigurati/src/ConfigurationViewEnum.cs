/*
 * Four view modes, from read-only to file edit, numbered zero to three.
 */
namespace Melvitia.Configuration.ConfigurationGUI
{
    public enum ConfigurationViewEnum
    {
        readOnly = 0,
        lockEdit = 1,
        freeEdit = 2,
        fileEdit = 3
    }
}
