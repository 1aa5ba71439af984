/*
 * Cable cross-section choices num34, num22 or other, numbered zero to two.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public enum CableCrossSectionEnum
    {
        num34 = 0,
        num22 = 1,
        other = 2
    }
}
