using System;
using System.Collections.Generic;
using System.Xml;

namespace Melvitia.Types
{
    /// <summary>
    /// Names of device types shown to the user. A name not set gives the type's own name or
    /// number; an init file may replace names: &lt;Device Kind="528" Name="..."/&gt; for a device
    /// kind, &lt;Category Type="Multilogger" Name="..."/&gt; for a device type.
    /// </summary>
    public class DeviceTypes
    {
        private readonly Dictionary<ushort, string> kindNames = new Dictionary<ushort, string>();
        private readonly Dictionary<DevType, string> typeNames = new Dictionary<DevType, string>();

        /// <summary>
        /// Name of a device kind (the Kind of a configuration).
        /// </summary>
        public string GetName(ushort kind)
        {
            string name;
            return kindNames.TryGetValue(kind, out name) ? name : kind.ToString();
        }

        /// <summary>
        /// Name of an Ethernet device by its type id (firmware family in the high byte, device type
        /// in the low byte, which goes to subType).
        /// </summary>
        public string GetEthName(ushort typeId, ref ushort subType)
        {
            subType = (ushort)(typeId & 0xFF);
            string name;
            return kindNames.TryGetValue(typeId, out name) ? name : string.Format("XPort {0:X4}", typeId);
        }

        public string DevTypeToName(DevType devType)
        {
            string name;
            return typeNames.TryGetValue(devType, out name) ? name : devType.ToString();
        }

        public void ReplaceByAlternative(XmlNodeList devList)
        {
            foreach (XmlNode node in devList)
            {
                ushort kind;
                if (node.Attributes?["Kind"] != null && node.Attributes["Name"] != null && ushort.TryParse(node.Attributes["Kind"].Value, out kind))
                {
                    kindNames[kind] = node.Attributes["Name"].Value;
                }
            }
        }

        public void ReplaceCategoryByAlternative(XmlNodeList catList)
        {
            foreach (XmlNode node in catList)
            {
                DevType devType;
                if (node.Attributes?["Type"] != null && node.Attributes["Name"] != null && Enum.TryParse(node.Attributes["Type"].Value, out devType))
                {
                    typeNames[devType] = node.Attributes["Name"].Value;
                }
            }
        }
    }
}
