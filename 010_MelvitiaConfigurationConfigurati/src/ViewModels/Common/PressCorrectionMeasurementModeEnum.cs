/*
 * Altitude or sea-level pressure mode, valued zero and one by declaration order.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    public enum PressCorrectionMeasurementModeEnum
    {
        altitude,
        seaLevelPress
    }
}
