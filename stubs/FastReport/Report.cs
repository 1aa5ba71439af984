// Stand-in for the commercial FastReport .NET engine (not served): the report, its print settings and
// environment settings, saving and loading, with only the members that the project's reports (038, 040) call.
// Written from those callers. Preparing lays the report out (Engine.cs); exports and preview hand on from there.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using FastReport.Data;

namespace FastReport
{
    public enum PageRange { All, Current, PageNumbers }
    public enum PrintPages { All, Odd, Even }
    public enum PrintMode { Default, Split, Scale }
    public enum PagesOnSheet { One, Two, Four, Eight }

    [Flags]
    public enum PreviewButtons
    {
        None = 0, Print = 1, Open = 2, Save = 4, Email = 8, Find = 16, Zoom = 32, Outline = 64, PageSetup = 128,
        Edit = 256, Watermark = 512, Navigator = 1024, Close = 2048, All = 4095
    }

    public class PrintSettings
    {
        public bool ShowDialog { get; set; } = true;
        public bool SavePrinterWithReport { get; set; }
        public string Printer { get; set; } = "";
        public bool PrintToFile { get; set; }
        public PageRange PageRange { get; set; }
        public string PageNumbers { get; set; } = "";
        public int Copies { get; set; } = 1;
        public bool Collate { get; set; } = true;
        public PrintPages PrintPages { get; set; }
        public bool Reverse { get; set; }
        public Duplex Duplex { get; set; } = Duplex.Default;
        public int PaperSource { get; set; } = 7;
        public PrintMode PrintMode { get; set; }
        public float PrintOnSheetWidth { get; set; } = 210;
        public float PrintOnSheetHeight { get; set; } = 297;
        public PagesOnSheet PagesOnSheet { get; set; }
    }

    public class PreviewSettings
    {
        public PreviewButtons Buttons { get; set; } = PreviewButtons.All;
    }

    public class ReportSettings
    {
        public bool ShowPerformance { get; set; }
    }

    /// <summary>Settings of the preview window, shared by every report of the program.</summary>
    public class EnvironmentSettings : IDisposable
    {
        private static readonly PreviewSettings preview = new PreviewSettings();
        private static readonly ReportSettings report = new ReportSettings();

        public PreviewSettings PreviewSettings { get { return preview; } }
        public ReportSettings ReportSettings { get { return report; } }
        public Utils.UIStyle UIStyle { get; set; }
        public void Dispose() { }
    }

    public class Report : Base
    {
        private readonly Dictionary<string, DataSourceBase> dataSources = new Dictionary<string, DataSourceBase>();

        public ObjectCollection<Base> Pages { get; private set; }
        public bool DoublePass { get; set; }
        public bool ConvertNulls { get; set; } = true;
        public bool SmoothGraphics { get; set; }
        [Browsable(false)]
        public PrintSettings PrintSettings { get; private set; } = new PrintSettings();
        /// <summary>The pages laid out by the last Prepare.</summary>
        [Browsable(false)]
        internal List<Engine.PreparedPage> PreparedPages { get; private set; } = new List<Engine.PreparedPage>();

        public Report() { Pages = new ObjectCollection<Base>(this); }

        public override IEnumerable<Base> ChildObjects { get { return Pages; } }
        public override void AddChild(Base child) { Pages.Add(child); }

        public void RegisterData(System.Collections.IEnumerable data, string name)
        {
            dataSources[name] = new DataSourceBase(name, data) { Parent = this };
        }

        public void RegisterData(System.Data.DataTable data, string name)
        {
            dataSources[name] = new DataSourceBase(name, data) { Parent = this };
        }

        public DataSourceBase GetDataSource(string name)
        {
            DataSourceBase ds;
            return dataSources.TryGetValue(name, out ds) ? ds : null;
        }

        /// <summary>
        /// This stub always returns true; FastReport's Prepare returns false when preparing does
        /// not finish, for example when it is aborted.
        /// </summary>
        public bool Prepare()
        {
            PreparedPages = new Engine(this).Run();
            return true;
        }

        public void ShowPrepared()
        {
            using (Preview preview = new Preview(this)) preview.ShowDialog();
        }

        public void Print()
        {
            Preview.Print(this);
        }

        public void Export(Export.ExportBase export, string fileName)
        {
            export.Export(this, fileName);
        }

        private static readonly Regex EXPRESSION = new Regex(@"\[([^\[\]]+)\]");

        /// <summary>Fills a text from its [Source.Column] expressions; a text that is one expression also gives Value.</summary>
        internal void FillText(TextObject text)
        {
            if (!text.AllowExpressions || string.IsNullOrEmpty(text.Text)) return;
            Match whole = EXPRESSION.Match(text.Text);
            if (whole.Success && whole.Length == text.Text.Length)
                text.Value = Evaluate(whole.Groups[1].Value, whole.Value);
            text.Text = EXPRESSION.Replace(text.Text, m =>
            {
                object value = Evaluate(m.Groups[1].Value, m.Value);
                return value == null ? "" : value.ToString();
            });
        }

        private object Evaluate(string expression, string original)
        {
            if (expression == "Date") return DateTime.Now;
            if (expression == "Page#" || expression == "TotalPages#") return original; // numbered when the pages are known
            int dot = expression.IndexOf('.');
            // When the part before the dot names no registered data source, this stub leaves the
            // bracketed text as it stands; FastReport instead fails to compile a report whose
            // expression names an unknown source.
            DataSourceBase ds = dot > 0 ? GetDataSource(expression.Substring(0, dot)) : null;
            if (ds == null) return original;
            return ds[expression.Substring(dot + 1)];
        }

        #region Save and load (XML: one element per object, its simple properties as attributes)

        public void Save(Stream stream)
        {
            XElement root = SaveObject(this);
            root.Add(SaveProperties(new XElement("PrintSettings"), PrintSettings));
            new XDocument(root).Save(stream);
        }

        public void Load(Stream stream)
        {
            Load(XDocument.Load(stream));
        }

        public void Load(string fileName)
        {
            Load(XDocument.Load(fileName));
        }

        private void Load(XDocument document)
        {
            Pages.Clear();
            LoadProperties(document.Root, this);
            foreach (XElement e in document.Root.Elements())
            {
                if (e.Name == "PrintSettings") LoadProperties(e, PrintSettings);
                else AddChild(LoadObject(e));
            }
        }

        private static IEnumerable<PropertyInfo> SimpleProperties(object obj)
        {
            return obj.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null
                && p.GetIndexParameters().Length == 0
                && !p.GetCustomAttributes(typeof(BrowsableAttribute), true).Cast<BrowsableAttribute>().Any(b => !b.Browsable)
                && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string)
                    || p.PropertyType == typeof(Color) || p.PropertyType == typeof(Font) || p.PropertyType == typeof(Padding)));
        }

        private static XElement SaveProperties(XElement e, object obj)
        {
            foreach (PropertyInfo p in SimpleProperties(obj))
            {
                object value = p.GetValue(obj, null);
                if (value != null)
                    e.SetAttributeValue(p.Name, TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(value));
            }
            return e;
        }

        private static void LoadProperties(XElement e, object obj)
        {
            foreach (PropertyInfo p in SimpleProperties(obj))
            {
                XAttribute a = e.Attribute(p.Name);
                if (a != null)
                    p.SetValue(obj, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value), null);
            }
        }

        private static XElement SaveObject(Base obj)
        {
            XElement e = SaveProperties(new XElement(obj.GetType().Name), obj);
            if (obj is ReportComponentBase)
                e.Add(SaveProperties(new XElement("Border"), ((ReportComponentBase)obj).Border));
            foreach (Base child in obj.ChildObjects) e.Add(SaveObject(child));
            return e;
        }

        private static Base LoadObject(XElement e)
        {
            Type type = typeof(Report).Assembly.GetTypes().First(t => t.Name == e.Name.LocalName && typeof(Base).IsAssignableFrom(t));
            Base obj = (Base)Activator.CreateInstance(type, true);
            LoadProperties(e, obj);
            if (obj is DataBand) ((DataBand)obj).DataSourceName = (string)e.Attribute("DataSource");
            foreach (XElement child in e.Elements())
            {
                if (child.Name == "Border") LoadProperties(child, ((ReportComponentBase)obj).Border);
                else obj.AddChild(LoadObject(child));
            }
            return obj;
        }

        #endregion
    }
}

namespace FastReport.Utils
{
    public enum UIStyle { VisualStudio2005, Office2003, Office2007Blue, Office2007Silver, Office2007Black, VistaGlass }

    /// <summary>Report units are pixels at 96 dpi.</summary>
    public static class Units
    {
        public const float Millimeters = 3.78f;
        public const float Centimeters = 37.8f;
        public const float Inches = 96f;
    }
}
