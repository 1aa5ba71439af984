/*
 * Numbers Commeter configuration pages one to seven, general through summary, with unknown at
 * zero.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    public enum ConfigPageCommeterIDs
    {
        unknown = 0,
        general = 1,
        record = 2,
        advanced = 3,
        channels = 4,
        datetime = 5,
        security = 6,
        summary = 7
    }
}
