using System.Runtime.Serialization;

namespace Melvitia.ObtaZa
{
    /// <summary>
    /// Kind of database server the records are stored to; None switches storing off.
    /// </summary>
    [DataContract]
    public enum ServerTypeEnum
    {
        [EnumMember]
        None,
        [EnumMember]
        MsSql,
    }

    /// <summary>
    /// Connection parameters of the ObtaZa database.
    /// </summary>
    [DataContract]
    public class ConnPars
    {
        [DataMember]
        public ServerTypeEnum ServerType { get; set; }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public string Database { get; set; }

        /// <summary>
        /// Windows (integrated) authentication; User and Password are then not used.
        /// </summary>
        [DataMember]
        public bool OSAuth { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string Password { get; set; }

        public ConnPars Clone()
        {
            ConnPars cloned = new ConnPars();
            cloned.CopyFrom(this);
            return cloned;
        }

        public void CopyFrom(ConnPars from)
        {
            ServerType = from.ServerType;
            Server = from.Server;
            Database = from.Database;
            OSAuth = from.OSAuth;
            User = from.User;
            Password = from.Password;
        }
    }
}
