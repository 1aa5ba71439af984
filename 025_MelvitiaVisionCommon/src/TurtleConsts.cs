/*
 * Holds application constants as a single lazily created shared instance extending AppConsts,
 * carrying the device type name table and the list of supported device types. Its overrides set
 * the application names and replace device and category names with alternatives read from XML.
 * Callers reach it through Instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Melvitia.Types;

namespace Melvitia.VisionCommon
{
    /// <summary>
    /// Class consts include names of properties for application and some consts values.
    /// </summary>
    public class TurtleConsts : AppConsts
    {
        // use Singleton design pattern (http://en.wikipedia.org/wiki/Singleton_pattern), with Volatile intance - http://en.wikipedia.org/wiki/Double-checked_locking#Usage_in_C_and_C.2B.2B
        private static volatile TurtleConsts instance;
        /// <summary>
        /// Guards first creation of the shared instance.
        /// </summary>
        private static object oLock = new object();

        public static TurtleConsts Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new TurtleConsts();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Protected, so outside code goes through Instance while subclasses can still derive.
        /// </summary>
        protected TurtleConsts()
        {
            StartWithParam = false;
            DeviceTypesNames = new DeviceTypes();

            // Five device types, kept in the listed order.
            SupportedDeviceTypes = new List<DevType>()
            {
                DevType.GulfStreamLegacy,
                DevType.Turtle,
                DevType.GulfStream,
                DevType.OldCommLoRa,
                DevType.DL160
            };
        }

        public String FilePathStartupEventArgs { get; set; }
        public bool StartWithParam { get; set; }

        /// <summary>
        /// Name of devices loaded from xml source
        /// </summary>
        public DeviceTypes DeviceTypesNames { get; set; }

        public List<DevType> SupportedDeviceTypes { get; private set; }

        protected override void InitToMelvitia()
        {
            base.InitToMelvitia();
            // Set after the base call, so these names replace any set there.
            AppName = "MELVITIA Vision";
            AppNameLong = "MELVITIA Vision - software for measuring devices and dataloggers";
        }

        protected override void LoadAlternativeDeviceTypeNames(XmlNodeList devList)
        {
            // A null list leaves the current names unchanged.
            if (devList != null)
            {
                DeviceTypesNames.ReplaceByAlternative(devList);
            }
        }

        protected override void LoadAlternativeDeviceTypeNames(XmlDocument xmlDoc)
        {
            // Categories are replaced before devices; xmlDoc must not be null.
            XmlNodeList catList = xmlDoc.GetElementsByTagName("Category");
            if (catList != null)
            {
                DeviceTypesNames.ReplaceCategoryByAlternative(catList);
            }
            XmlNodeList devList = xmlDoc.GetElementsByTagName("Device");
            if (devList != null)
            {
                DeviceTypesNames.ReplaceByAlternative(devList);
            }
        }
    }
}
