/*
 * Defines three axis choices, main, second and binar, as an enum.
 */
namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings
{
    public enum AxisEnum
    {
        main,
        second,
        binar
    }
}
