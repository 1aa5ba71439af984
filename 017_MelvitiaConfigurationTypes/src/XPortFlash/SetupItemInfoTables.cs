using System.Collections.Generic;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Memory maps by LAN adapter firmware version.
    /// </summary>
    public class SetupItemInfoTables : Dictionary<uint, SetupItemInfoTable>
    {
    }
}
