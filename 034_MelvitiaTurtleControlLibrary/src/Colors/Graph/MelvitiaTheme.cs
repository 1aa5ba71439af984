using System.Windows;

namespace Melvitia.Turtle.ControlLibrary.Colors.Graph
{
    /// <summary>
    /// Chart theme the record charts register with the chart library under the name "Melvitia".
    /// Its plainest form holds no resources, so the charts keep the library's own colours.
    /// </summary>
    public class MelvitiaTheme : ResourceDictionary
    {
    }
}
