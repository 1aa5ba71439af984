using System.Runtime.Serialization;
namespace Melvitia.AutodownloaderConf
{
  [DataContract]
  public class FileStorerConf
  {
    public FileStorerConf()
    {
      // Null means no destination folder has been chosen yet.
      DestFolder = null;
      SubfolderBy = FileStorerSubfolderByEnum.DevName;
    }

    [DataMember]
    public string DestFolder { get; set; }
    [DataMember]
    public FileStorerSubfolderByEnum SubfolderBy { get; set; }

    public FileStorerConf Clone()
    {
      // string.Copy makes a separate string instance even though strings are immutable.
      return new FileStorerConf()
      {
        DestFolder = DestFolder != null ? string.Copy(DestFolder) : null,
        SubfolderBy = SubfolderBy
      };
    }
  }
}
