/*
 * Models the saved display layouts as a tree for XmlSerializer. DisplayOptions holds the root
 * list, GroupDisplayPoint nests further display points under a name, and DisplaySettingsPoint
 * names one layout built from per-device entries.
 */
namespace Melvitia.Turtle.Main.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class DisplayOptions
    {
        public List<DisplayPoint> Displays { get; set; }

        public DisplayOptions() { this.Displays = new List<DisplayPoint>(); }
    }

    [Serializable]
    [XmlInclude(typeof(DisplaySettingsPoint))]
    [XmlInclude(typeof(GroupDisplayPoint))]
    [XmlInclude(typeof(DeviceDisplayPoint))]
    public abstract class DisplayPoint
    {
        public DisplayPoint() { }
    }

    [Serializable]
    public class DeviceDisplayPoint
    {
        public int DeviceSerialNumber { get; set; }
        /// <summary>
        /// Channel numbers are stored as bytes, so each is 0 to 255.
        /// </summary>
        public List<byte> ChannelNumberList { get; set; }
        public UInt16 RefreshInterval { get; set; }
        public UInt32 GraphRange { get; set; }

        public DeviceDisplayPoint()
        {
            this.ChannelNumberList = new List<byte>();

            // Defaults for a new entry; XmlSerializer keeps them when the XML has no such element.
            this.RefreshInterval = 5;
            this.GraphRange = 3600;
        }
    }

    public class DisplaySettingsPoint : DisplayPoint
    {
        public List<DeviceDisplayPoint> DeviceDisplayPoint { get; set; }
        public string Name { get; set; }
        public bool IsCustom { get; set; }

        /// <summary>
        /// Starts with an empty list so device entries can be added without a null check.
        /// </summary>
        public DisplaySettingsPoint() { this.DeviceDisplayPoint = new List<DeviceDisplayPoint>(); }
    }

    public class GroupDisplayPoint : DisplayPoint
    {
        public string Name { get; set; }
        public List<DisplayPoint> Displays { get; set; }

        public GroupDisplayPoint()
        {
            Name = "";
            Displays = new List<DisplayPoint>();
        }
    }
}
