using System;
using System.IO;
using System.Text;
using System.Xml;
using EvdaVan.ConvertUtils;

namespace Melvitia.Types
{
    /// <summary>
    /// Names and folders of a program. The program's own class (TurtleConsts) sets its names in
    /// InitToMelvitia; an init file beside the program may rename device types.
    /// </summary>
    public class AppConsts
    {
        /// <summary>
        /// The init file read by LoadXMLInitFile, looked for in the program's folder.
        /// </summary>
        public const string INIT_FILE_NAME = "init.xml";

        public string AppName { get; protected set; }

        public string AppNameLong { get; protected set; }

        public bool IsMelvitia { get; protected set; }

        /// <summary>
        /// The user's data of the program (settings, results).
        /// </summary>
        public string AppDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName); }
        }

        /// <summary>
        /// Data shared by all users (files written by the services).
        /// </summary>
        public string CommonDataFolderPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppName); }
        }

        /// <summary>
        /// Where the user's record files go by default.
        /// </summary>
        public string DefaultDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppName); }
        }

        protected AppConsts()
        {
            InitToMelvitia();
        }

        protected virtual void InitToMelvitia()
        {
            IsMelvitia = true;
            AppName = "MELVITIA";
            AppNameLong = "MELVITIA";
        }

        /// <summary>
        /// Reads the init file, when there is one, and hands its alternative device type names on.
        /// </summary>
        public void LoadXMLInitFile()
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, INIT_FILE_NAME);
            if (!File.Exists(fileName)) return;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(fileName);
            LoadAlternativeDeviceTypeNames(xmlDoc);
        }

        protected virtual void LoadAlternativeDeviceTypeNames(XmlNodeList devList)
        {
        }

        protected virtual void LoadAlternativeDeviceTypeNames(XmlDocument xmlDoc)
        {
            LoadAlternativeDeviceTypeNames(xmlDoc.GetElementsByTagName("Device"));
        }

        /// <summary>
        /// The PC info block of a record file: operating system, program name and version.
        /// </summary>
        public byte[] GetPCInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Operation system:");
            sb.AppendLine(Environment.OSVersion.ToString());
            sb.AppendLine("Program name:");
            sb.AppendLine(string.Format("{0} {1}", AppName, ProgramVersion.GetVersionToString()));
            return Encoding.Default.GetBytes(sb.ToString());
        }
    }
}
