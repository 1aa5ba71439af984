using System.Collections.Generic;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Memory map of one firmware family: setting to its place in the flash.
    /// </summary>
    public class SetupItemInfoTable : Dictionary<SetupItemId, SetupItemInfo>
    {
    }
}
