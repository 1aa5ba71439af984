using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;

namespace Melvitia.AutodownloaderConf
{
  [DataContract]
  public class AutodownloaderConfiguration
  {
    public const string CONF_FILENAME = "AutodownloaderConfiguration.xml";
    public AutodownloaderConfiguration()
    {
      // Every member except AdvacedConf gets a non-null default here, so a fresh instance passes
      // Verify without further setup.
      DefaultScheduleConf = new ScheduleConf();
      DeviceConfs = new List<DeviceConf>();
      FileStorerConf = new FileStorerConf();
      ConnPars = new ObtaZa.ConnPars();
    }

    [DataMember]
    public ScheduleConf DefaultScheduleConf { get; private set; }
    [DataMember]
    public List<DeviceConf> DeviceConfs { get; private set; }
    [DataMember]
    public FileStorerConf FileStorerConf { get; private set; }
    [DataMember]
    public ObtaZa.ConnPars ConnPars { get; private set; }
    /// <summary>
    /// Not created by the constructor, so it stays null until SetAllNotAssignedToDefault runs;
    /// Clone keeps that null.
    /// </summary>
    [DataMember]
    public AdvacedConf AdvacedConf { get; private set; }

    /// <summary>
    /// Verification almost erverything except DevIdent, which is probably whatever.
    /// </summary>
    /// <exception cref="ArgumentNullException">Most of components can not be null. In fact verifier only tests. if an item is null.
    /// DevIdent is not tested for Nulls. Because assumed to be never null.</exception>
    public void Verify()
    {
      // Only null checks are made; content such as an empty DestFolder or an empty device list
      // passes.
      if (DefaultScheduleConf == null) throw new ArgumentNullException("DefaultScheduleConf", "AutodownloaderConfiguration verification failed. Default schedule configuration is not set.");
      if (FileStorerConf == null) throw new ArgumentNullException("FileStorerConf", "AutodownloaderConfiguration verification failed. File Storer configuration is not set.");
      if (ConnPars == null) throw new ArgumentNullException("ConnPars", "AutodownloaderConfiguration verification failed. Database connection parameters are not set.");
      if (DeviceConfs == null) throw new ArgumentNullException("DeviceConfs", "AutodownloaderConfiguration verification failed. Device configurations is not set.");
    }

    /// <summary>
    /// DataContractSerializer does not run the constructor, so members missing from an older XML
    /// file come back null; call this after LoadConf to restore defaults.
    /// </summary>
    public void SetAllNotAssignedToDefault()
    {
      if (DefaultScheduleConf == null) DefaultScheduleConf = new ScheduleConf();
      if (FileStorerConf == null) FileStorerConf = new FileStorerConf();
      if (ConnPars == null) ConnPars = new ObtaZa.ConnPars();
      if (DeviceConfs == null) DeviceConfs = new List<DeviceConf>();
      if (AdvacedConf == null) AdvacedConf = new AdvacedConf();
      if (AdvacedConf.ExportToCSVConf == null) AdvacedConf.ExportToCSVConf = new ExportToCSVConf();
      if (string.IsNullOrEmpty(AdvacedConf.ExportToCSVConf.ValueSeparator)) AdvacedConf.ExportToCSVConf.ValueSeparator = ";";
    }

    public void SetFileStorerAndDeviceConfsNotAssignedToDefault()
    {
      if (FileStorerConf == null) FileStorerConf = new FileStorerConf();
      if (DeviceConfs == null) DeviceConfs = new List<DeviceConf>();
    }

    /// <summary>
    /// Returns null both when the file does not exist and when every read attempt within the retry
    /// window fails.
    /// </summary>
    public static AutodownloaderConfiguration LoadConf(string file)
    {
      if (!File.Exists(file)) return null;

      DateTime beginTime = DateTime.UtcNow;
      bool firstTryPassed = true; //noneed to wait at first attempt
      Random wait = new Random();
      // Uses the Seconds component rather than TotalSeconds, which matches elapsed time only while
      // it is under one minute; the window is about 3 seconds.
      while ((DateTime.UtcNow - beginTime).Seconds < 3)
      {
        // A random pause of 0 to 99 ms between attempts spreads out retries from processes reading
        // the same file.
        if (!firstTryPassed) Thread.Sleep(wait.Next(100));
        firstTryPassed = false;
        try
        {
          var serializer = new DataContractSerializer(typeof(AutodownloaderConfiguration));
          using (FileStream fStream = new FileStream(file, FileMode.Open, FileAccess.Read))
          {
            // A file holding another root type yields null through "as" rather than an exception,
            // and that null is returned without retrying.
            return serializer.ReadObject(fStream) as AutodownloaderConfiguration;
          }
        }
        catch { } //ignored. it's probably cause of the parallelism so we are looping.
      }
      return null;
    }

    public static void SaveConf(AutodownloaderConfiguration conf, string file)
    {
      // FileMode.Create truncates any existing file before writing.
      using (FileStream fStream = new FileStream(file, FileMode.Create))
      {
        SaveConf(conf, fStream);
      }
    }

    public static void SaveConf(AutodownloaderConfiguration conf, FileStream fs)
    {
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.IndentChars = "  ";
      // Disposing the writer flushes the XML; the stream stays owned by the caller.
      using (XmlWriter w = XmlWriter.Create(fs, settings))
      {
        var serializer = new DataContractSerializer(typeof(AutodownloaderConfiguration));
        serializer.WriteObject(w, conf);
      }
    }

    /// <summary>
    /// Throws NullReferenceException if DefaultScheduleConf, DeviceConfs, FileStorerConf or
    /// ConnPars is null, so run Verify or the defaulting method first.
    /// </summary>
    public AutodownloaderConfiguration Clone()
    {
      AutodownloaderConfiguration r = new AutodownloaderConfiguration();
      r.DefaultScheduleConf = DefaultScheduleConf.Clone();
      foreach (var dc in DeviceConfs)
      {
        r.DeviceConfs.Add(dc.Clone());
      }
      r.FileStorerConf = FileStorerConf.Clone();
      r.ConnPars = ConnPars.Clone();
      r.AdvacedConf = AdvacedConf != null ? AdvacedConf.Clone() : null;
      return r;
    }
  }
}
