using System.Runtime.Serialization;

namespace Melvitia.AutodownloaderConf
{
  [DataContract]
  public class AdvacedConf
  {
  [DataMember]
    public ExportToCSVConf ExportToCSVConf{ get; set; }
    
    public AdvacedConf()
    {
      // Always created, so Clone can call ExportToCSVConf.Clone unless a deserialized file left it
      // null.
      ExportToCSVConf = new ExportToCSVConf();
    }
    internal AdvacedConf Clone()
    {
      // Throws NullReferenceException if ExportToCSVConf is null, for example after loading XML
      // without that element.
      return new AdvacedConf()
      {
        ExportToCSVConf = ExportToCSVConf.Clone()
      };
    }
  }
  [DataContract]
  public class ExportToCSVConf
  {
    [DataMember]
    public bool IsEnabled { get; set; }
    [DataMember]
    public string DecimalSeparator { get; set; }
    [DataMember]
    public string ValueSeparator { get; set; }

    public ExportToCSVConf()
	  {
      IsEnabled =false;
      // Defaults give values like 1.5;2.0, with the value separator differing from the decimal
      // point.
      DecimalSeparator = ".";
      ValueSeparator = ";";
    }
    internal ExportToCSVConf Clone()
    {
      return new ExportToCSVConf()
      {
        IsEnabled = IsEnabled,
        DecimalSeparator = DecimalSeparator,
        ValueSeparator = ValueSeparator
      };
    }
  }
  


}
