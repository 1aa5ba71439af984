using System.Collections.Generic;
using Melvitia.Configuration.Types.XPortFlash.LANAdapter;

namespace Melvitia.Configuration.Types.XPortFlash
{
    /// <summary>
    /// Setup of a LAN adapter's flash, one text value a setting. Which settings the adapter holds, and how long
    /// each may be, comes from the memory map of its firmware version (DeviceSetup); a setting the map marks
    /// unused is not supported and keeps no value.
    /// </summary>
    public class Configuration
    {
        private readonly SetupItemInfoTable setupItemInfoTable;
        private readonly Dictionary<SetupItemId, string> values = new Dictionary<SetupItemId, string>();

        public Configuration(uint firmwareVersion)
        {
            if (!DeviceSetup.SetupItemInfoTables.TryGetValue(firmwareVersion, out setupItemInfoTable))
                throw new UnsupportedFirmwareException();
        }

        public bool IsSupported(SetupItemId id)
        {
            SetupItemInfo info;
            return setupItemInfoTable.TryGetValue(id, out info) && info.Used;
        }

        /// <summary>
        /// Bytes the setting takes in the flash, 0 when not supported.
        /// </summary>
        public int GetMaxLength(SetupItemId id)
        {
            return IsSupported(id) ? setupItemInfoTable[id].Length : 0;
        }

        public string GetValue(SetupItemId id)
        {
            string value;
            return values.TryGetValue(id, out value) ? value : string.Empty;
        }

        public void SetValue(SetupItemId id, string value)
        {
            if (IsSupported(id))
                values[id] = value;
        }
    }
}
