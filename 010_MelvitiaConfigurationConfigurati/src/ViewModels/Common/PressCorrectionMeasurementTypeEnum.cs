/*
 * Absolute or sea-level pressure type, valued zero and one by declaration order.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    public enum PressCorrectionMeasurementTypeEnum
    {
        absolutePress,
        seaLevelPress
    }
}
