/*
 * Contract for receivers of new min/max time mark data for a device.
 */
using Melvitia.Display.Models;

namespace Melvitia.Display.ViewModels
{
  public interface IMinMaxMarks
    {
        void NewMinMaxTimeMarks( MinMaxTimeMarksDeviceModel aMinMaxTimeMarksModel );
    }
}
