/*
 * Models the saved file list as a tree for XmlSerializer. FileOptions holds the root list,
 * CommonFilePoint records one file path, and GroupFilePoint gathers nested file points under a
 * device's description and serial number.
 */
namespace Melvitia.Turtle.Main.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class FileOptions
    {
        public List<FilePoint> Files { get; set; }

        public FileOptions() { this.Files = new List<FilePoint>(); }
    }

    [Serializable]
    [XmlInclude(typeof(CommonFilePoint))]
    [XmlInclude(typeof(GroupFilePoint))]
    public abstract class FilePoint
    {
        public FilePoint() { }
    }

    [Serializable]
    public class CommonFilePoint : FilePoint
    {
        /// <summary>
        /// The class has no constructor of its own, so FilePath starts null until set.
        /// </summary>
        public string FilePath { get; set; }
        public bool HasForeignTab { get; set; }
    }

    [Serializable]
    public class GroupFilePoint : FilePoint
    {
        public string DeviceDescription { get; set; }
        public int AssociateDeviceSerialNumber { get; set; }
        public List<FilePoint> Files { get; set; }

        public GroupFilePoint() { Files = new List<FilePoint>(); }
    }
}
