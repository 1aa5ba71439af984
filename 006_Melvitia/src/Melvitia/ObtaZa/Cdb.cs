/*
 * Wraps the ObtaZa stored procedures behind typed C# methods for three device families. The public
 * methods for Multilogger, RSLogger and ULogger fill in family-specific defaults and forward to
 * shared private inserts for devices, channels, analog, binary and alarm samples, and batches.
 * Those build Par arrays through In and pass them to Run, which opens a connection, binds the
 * inputs and the Int32 outputs, executes, and returns the outputs in the order they were named.
 * The only state is the ConnPars clone and the provider factory, both fixed in the constructor and
 * read by every call. The online storer instead receives a connection that is already open.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using EvdaVan.ConvertUtils;
using Melvitia.Types;

namespace Melvitia.ObtaZa
{
    /// <summary>
    /// Access to the ObtaZa database. Every call runs one stored procedure of the schema (Schema/ObtaZa.sql)
    /// with parameters, on a connection of its own (the provider pools them).
    /// The ADO.NET provider is the application setting ObtaZaProviderInvariantName, System.Data.SqlClient by default.
    /// </summary>
    public partial class Cdb
    {
        public const string PROVIDER_SETTING = "ObtaZaProviderInvariantName";
        public const string DEFAULT_PROVIDER = "System.Data.SqlClient";

        /// <summary>
        /// Holds what connPars.Clone() returned rather than the caller's reference; OpenConnection
        /// reads Server, Database, OSAuth, User and Password from it on every call.
        /// </summary>
        private readonly ConnPars connPars;
        /// <summary>
        /// Every connection, and through it every command and parameter, is created by this
        /// factory, so the provider stays the same for the lifetime of the instance.
        /// </summary>
        private readonly DbProviderFactory factory;

        public Cdb(ConnPars connPars)
        {
            // A null argument fails here rather than on the first OpenConnection, which reads
            // connPars on every call.
            if (connPars == null)
            {
                throw new ArgumentNullException("connPars");
            }

            this.connPars = connPars.Clone();

            string provider = ConfigurationManager.AppSettings[PROVIDER_SETTING];
            // DbProviderFactories.GetFactory throws for an invariant name that is not registered,
            // so a wrong setting fails at construction rather than at the first procedure call.
            factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(provider) ? DEFAULT_PROVIDER : provider);
        }

        #region Connection and procedure calls
        /// <summary>
        /// Opens a connection to the server, and to the database when withDatabase.
        /// </summary>
        internal DbConnection OpenConnection(bool withDatabase)
        {
            // The generic builder only formats key=value pairs; the keys written below must be
            // ones that the provider created by the factory understands.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder["Data Source"] = connPars.Server;
            // With withDatabase false the connection string names only the server, so the
            // connection opens without selecting a database.
            if (withDatabase)
            {
                builder["Initial Catalog"] = connPars.Database;
            }
            // With OSAuth set, User and Password are left out of the string entirely; otherwise
            // both are written even if they are empty.
            if (connPars.OSAuth)
            {
                builder["Integrated Security"] = true;
            }
            else
            {
                builder["User ID"] = connPars.User;
                builder["Password"] = connPars.Password;
            }

            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = builder.ConnectionString;
            // If Open fails, the connection is disposed before the bare throw rethrows the
            // original exception with its stack. On success the caller owns the open connection
            // and must dispose it.
            try
            {
                conn.Open();
            }
            catch
            {
                conn.Dispose();
                throw;
            }
            return conn;
        }

        /// <summary>
        /// An input parameter of a stored procedure.
        /// </summary>
        internal struct Par
        {
            /// <summary>
            /// Value may be null, including a boxed empty nullable such as (int?)null; Run sends it
            /// as SQL NULL.
            /// </summary>
            public string Name;
            public DbType Type;
            public object Value;

            public Par(string name, DbType type, object value)
            {
                Name = name;
                Type = type;
                Value = value;
            }
        }

        /// <summary>
        /// Runs the procedure on a new connection; returns its integer output parameters in the order named.
        /// </summary>
        internal int[] Run(string procName, Par[] inPars, params string[] outPars)
        {
            // Each call opens its own connection and disposes it after the output values have been
            // read into the returned array.
            using (DbConnection conn = OpenConnection(true))
            {
                return Run(conn, procName, inPars, outPars);
            }
        }

        internal static int[] Run(DbConnection conn, string procName, Par[] inPars, params string[] outPars)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = procName;

                foreach (Par par in inPars)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = par.Name;
                    p.DbType = par.Type;
                    // Providers take DBNull.Value, not null, as SQL NULL, so every null input goes
                    // to the procedure as NULL.
                    p.Value = par.Value ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }

                // Select is lazy, and ToArray forces the lambda to run now. Without it the output
                // parameters would only be created during the later Select over outs, after
                // ExecuteNonQuery had already run without them.
                DbParameter[] outs = outPars.Select(name =>
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = name;
                    p.DbType = DbType.Int32;
                    p.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(p);
                    return p;
                }).ToArray();

                // Output parameter values are only filled in once the command has executed, so
                // they are read after this call.
                cmd.ExecuteNonQuery();

                // A NULL or missing output becomes 0. Callers test flags with != 0, so a NULL
                // @pInserted reads as false and a NULL id as 0.
                return outs.Select(p => (p.Value == null || p.Value == DBNull.Value) ? 0 : Convert.ToInt32(p.Value)).ToArray();
            }
        }

        private static Par In(string name, DbType type, object value)
        {
            return new Par(name, type, value);
        }
        #endregion

        #region Values
        /// <summary>
        /// Value of a measured float as the database stores it: null unless its state is Normal.
        /// </summary>
        public static double? FloatAndStateToDBDouble(FloatAndState value)
        {
            // Null, any state other than Normal, NaN and both infinities all give null, which Run
            // sends as SQL NULL, so the database never receives a non-finite value.
            if (value == null || value.State != FloatStateEnum.Normal || float.IsNaN(value.Value) || float.IsInfinity(value.Value))
            {
                return null;
            }

            // the float's shortest text keeps 21.3f as 21.3 (a plain cast gives 21.299999237...)
            return double.Parse(value.Value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Bit 0 is interrupt, bit 1 is alarm 1 and bit 2 is alarm 2. For example, interrupt false
        /// with both alarms true gives 0|2|4 = 6, and all three true gives 7.
        /// </summary>
        private static byte EncFlags(bool interrupt, bool alarm1, bool alarm2)
        {
            return (byte)((interrupt ? 1 : 0) | (alarm1 ? 2 : 0) | (alarm2 ? 4 : 0));
        }
        #endregion

        #region Sources, devices, channels
        public bool procInsertSource(SourceTypeEnum sourceType, string name, string description, DateTime? minDateTime, DateTime? maxDateTime, out int idSource)
        {
            int[] res = Run("procInsertSource", new[] {
                In("@pSourceType", DbType.Int32, (int)sourceType),
                In("@pName", DbType.String, name),
                In("@pDescription", DbType.String, description),
                In("@pMinDt", DbType.DateTime, minDateTime),
                In("@pMaxDt", DbType.DateTime, maxDateTime) },
                "@pIdSource", "@pInserted");

            idSource = res[0];
            return res[1] != 0;
        }

        /// <summary>
        /// Shared by all three families, with the family passed as its enum value. Multilogger
        /// passes null for both power-save values, and RSLogger also passes false and nulls for the
        /// battery values.
        /// </summary>
        private bool InsertDevice(DevFamilyEnum family, int? serialNumber, string description, int? kind, int? idSource,
            bool refreshBatteryLevelSoon, byte? batteryLevel, double? batteryVoltage, bool? powerSaveMode, int? powerSaveEndInSec)
        {
            return Run("procInsertDevice", new[] {
                In("@pDevFamily", DbType.Int32, (int)family),
                In("@pSerialNumber", DbType.Int32, serialNumber),
                In("@pDescription", DbType.String, description),
                In("@pKind", DbType.Int32, kind),
                In("@pIdSource", DbType.Int32, idSource),
                In("@pRefreshBatteryLevelSoon", DbType.Boolean, refreshBatteryLevelSoon),
                In("@pBatteryLevel", DbType.Byte, batteryLevel),
                In("@pBatteryVoltage", DbType.Double, batteryVoltage),
                In("@pPowerSaveMode", DbType.Boolean, powerSaveMode),
                In("@pPowerSaveEndInSec", DbType.Int32, powerSaveEndInSec) },
                "@pInserted")[0] != 0;
        }

        /// <summary>
        /// The three outputs come back in the order named: the virtual channel id, the data type
        /// id, then the inserted flag. The ids are set even when the flag is 0.
        /// </summary>
        private bool InsertChannel(DevFamilyEnum family, int? serialNumber, int? physicalNumber, GenericDataTypeEnum dataType, DataOriginEnum dataOrigin,
            string description, string quantityName, string quantityUnit, byte? quantityDecs, bool? isAverage, bool isComputed,
            string stateLTitle, string stateHTitle, int? idSource, out int idVirtCh, out int idDataType)
        {
            int[] res = Run("procInsertChannel", new[] {
                In("@pDevFamily", DbType.Int32, (int)family),
                In("@pSerialNumber", DbType.Int32, serialNumber),
                In("@pPhysicalNumber", DbType.Int32, physicalNumber),
                In("@pDataType", DbType.Int32, (int)dataType),
                In("@pDataOrigin", DbType.Int32, (int)dataOrigin),
                In("@pDescription", DbType.String, description),
                In("@pQuantityName", DbType.String, quantityName),
                In("@pQuantityUnit", DbType.String, quantityUnit),
                In("@pQuantityDecs", DbType.Byte, quantityDecs),
                In("@pIsAverage", DbType.Boolean, isAverage),
                In("@pIsComputed", DbType.Boolean, isComputed),
                In("@pStateLTitle", DbType.String, stateLTitle),
                In("@pStateHTitle", DbType.String, stateHTitle),
                In("@pIdSource", DbType.Int32, idSource) },
                "@pIdVirtCh", "@pIdDataType", "@pInserted");

            idVirtCh = res[0];
            idDataType = res[1];
            return res[2] != 0;
        }
        #endregion

        #region Samples
        /// <summary>
        /// Each of the three values goes through FloatAndStateToDBDouble, so a value that is not
        /// Normal is stored as NULL. The nulls passed for min and max by the RSLogger path become
        /// NULL in the same way.
        /// </summary>
        private bool InsertDataAnalog(int? idVirtCh, DateTime? dateTime, int? idSource, FloatAndState value, FloatAndState valueMin, FloatAndState valueMax,
            bool interrupt, bool alarm1, bool alarm2)
        {
            return Run("procInsertDataAnalog", new[] {
                In("@pIdVirtCh", DbType.Int32, idVirtCh),
                In("@pDt", DbType.DateTime, dateTime),
                In("@pIdSource", DbType.Int32, idSource),
                In("@pValue", DbType.Double, FloatAndStateToDBDouble(value)),
                In("@pValueMin", DbType.Double, FloatAndStateToDBDouble(valueMin)),
                In("@pValueMax", DbType.Double, FloatAndStateToDBDouble(valueMax)),
                In("@pFlags", DbType.Byte, EncFlags(interrupt, alarm1, alarm2)) },
                "@pInserted")[0] != 0;
        }

        /// <summary>
        /// A null state, which only the ULogger overload can pass, is sent as NULL; the flags byte
        /// is always sent.
        /// </summary>
        private bool InsertDataBinary(int? idVirtCh, DateTime? dateTime, int? idSource, bool? state, bool interrupt, bool alarm1, bool alarm2)
        {
            return Run("procInsertDataBinary", new[] {
                In("@pIdVirtCh", DbType.Int32, idVirtCh),
                In("@pDt", DbType.DateTime, dateTime),
                In("@pIdSource", DbType.Int32, idSource),
                In("@pState", DbType.Boolean, state),
                In("@pFlags", DbType.Byte, EncFlags(interrupt, alarm1, alarm2)) },
                "@pInserted")[0] != 0;
        }

        /// <summary>
        /// Here interrupt is a separate boolean rather than a bit of a flags byte. The three state
        /// arrays are sent as binary, and a null array becomes NULL.
        /// </summary>
        private bool InsertAlarm(int? idVirtCh, DateTime? dateTime, int? idSource, bool interrupt, byte[] alarm1States, byte[] alarm2States, byte[] alarmFlags, byte action)
        {
            return Run("procInsertAlarm", new[] {
                In("@pIdVirtCh", DbType.Int32, idVirtCh),
                In("@pDt", DbType.DateTime, dateTime),
                In("@pIdSource", DbType.Int32, idSource),
                In("@pInterrupt", DbType.Boolean, interrupt),
                In("@pAlarm1", DbType.Binary, alarm1States),
                In("@pAlarm2", DbType.Binary, alarm2States),
                In("@pAlarmFlags", DbType.Binary, alarmFlags),
                In("@pAction", DbType.Byte, action) },
                "@pInserted")[0] != 0;
        }

        /// <summary>
        /// Stores a batch of samples: ASCII rows ending in '\r', as the storers encode them
        /// (analog "idVirtCh;yyyy-MM-ddTHH:mm:ss.fff;value;min;max;flags" or "idVirtCh;dt;value;interrupt",
        /// binary "idVirtCh;dt;0|1;flags", alarm "idVirtCh;dt;alarm1;alarm2;alarmFlags;action;interrupt";
        /// flags = 1 interrupt | 2 alarm 1 | 4 alarm 2). A sample already stored for its channel and time is ignored.
        /// </summary>
        private void InsertBatch(string procName, int? idSource, int? rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            // rowCount is sent alongside the rows as given and is not checked against them here.
            // The added and ignored counts come from the outputs and are 0 when the procedure
            // leaves them NULL.
            int[] res = Run(procName, new[] {
                In("@pIdSource", DbType.Int32, idSource),
                In("@pRowCount", DbType.Int32, rowCount),
                In("@pRows", DbType.Binary, rows) },
                "@pAdded", "@pIgnored");

            addedRows = res[0];
            ignoredRows = res[1];
        }
        #endregion

        #region Multilogger
        public bool procInsertMul(int serialNumber, string description, int kind, int idSource, bool refreshBatteryLevelSoon, byte? batteryLevel, double? batteryVoltage)
        {
            // Multilogger devices carry no power-save data, so both of those parameters are passed
            // as null.
            return InsertDevice(DevFamilyEnum.Multilogger, serialNumber, description, kind, idSource, refreshBatteryLevelSoon, batteryLevel, batteryVoltage, null, null);
        }

        /// <summary>
        /// idVirtCh and idDataType are ref but are written as out, so the values passed in are
        /// never read and are always overwritten. isComputed is always false for this family.
        /// </summary>
        public bool procInsertMulChannel(int serialNumber, int physicalNumber, GenericDataTypeEnum dataType, string description, string quantityName, string quantityUnit,
            byte quantityDecs, bool isAverage, string stateLTitle, string stateHTitle, DataOriginEnum dataOrigin, int idSource, ref int idVirtCh, ref int idDataType)
        {
            return InsertChannel(DevFamilyEnum.Multilogger, serialNumber, physicalNumber, dataType, dataOrigin, description, quantityName, quantityUnit,
                quantityDecs, isAverage, false, stateLTitle, stateHTitle, idSource, out idVirtCh, out idDataType);
        }

        public bool procInsertMulDataAnalog(int idVirtCh, DateTime dateTime, int idSource, FloatAndState value, FloatAndState valueMin, FloatAndState valueMax,
            bool interrupt, bool alarm1, bool alarm2)
        {
            return InsertDataAnalog(idVirtCh, dateTime, idSource, value, valueMin, valueMax, interrupt, alarm1, alarm2);
        }

        public bool procInsertMulDataBinary(int idVirtCh, DateTime dateTime, int idSource, bool state, bool interrupt, bool alarm1, bool alarm2)
        {
            return InsertDataBinary(idVirtCh, dateTime, idSource, state, interrupt, alarm1, alarm2);
        }

        public bool procInsertMulAlarm(int idVirtCh, DateTime dateTime, int idSource, bool interrupt, byte[] alarm1States, byte[] alarm2States, byte[] alarmFlags, byte action)
        {
            return InsertAlarm(idVirtCh, dateTime, idSource, interrupt, alarm1States, alarm2States, alarmFlags, action);
        }

        public void procInsertMulDataAnalogBatch(int idSource, int rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            // Multilogger and ULogger batches use the same procedure names; the family is not
            // sent, so rows are told apart only by the idVirtCh inside them and by idSource.
            InsertBatch("procInsertDataAnalogBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }

        public void procInsertMulDataBinaryBatch(int idSource, int rowCount, byte[] rows, ref int addedRows, ref int ignoredRows)
        {
            // The incoming values of the ref counters are ignored and replaced by the procedure's
            // outputs.
            InsertBatch("procInsertDataBinaryBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }

        public void procInsertMulAlarmBatch(int idSource, int rowCount, byte[] rows, ref int addedRows, ref int ignoredRows)
        {
            InsertBatch("procInsertAlarmBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }
        #endregion

        #region RSLogger
        public bool procInsertRSLogger(int serialNumber, string description, int kind, int idSource)
        {
            // RSLogger devices do not ask for a battery refresh and send NULL for all battery and
            // power-save values.
            return InsertDevice(DevFamilyEnum.RSLogger, serialNumber, description, kind, idSource, false, null, null, null, null);
        }

        public bool procInsertRSLoggerChannel(int serialNumber, int physicalNumber, string description, string quantityUnit, byte quantityDecs, bool isComputed,
            string stateLTitle, string stateHTitle, bool isBinary, int idSource, ref int idVirtCh, ref int idDataType)
        {
            // isBinary picks the Binary or Analog data type. The origin is always Recorded, the
            // quantity name is always NULL and isAverage is always false for this family.
            return InsertChannel(DevFamilyEnum.RSLogger, serialNumber, physicalNumber, isBinary ? GenericDataTypeEnum.Binary : GenericDataTypeEnum.Analog,
                DataOriginEnum.Recorded, description, null, quantityUnit, quantityDecs, false, isComputed, stateLTitle, stateHTitle, idSource, out idVirtCh, out idDataType);
        }

        public bool procInsertRSLoggerDataAnalog(int idVirtCh, DateTime dateTime, int idSource, FloatAndState value, bool interrupt)
        {
            // Only the actual value is stored; min and max go as NULL and both alarm bits are
            // cleared, so the flags are 0 or 1.
            return InsertDataAnalog(idVirtCh, dateTime, idSource, value, null, null, interrupt, false, false);
        }

        public bool procInsertRSLoggerDataBinary(int idVirtCh, DateTime dateTime, int idSource, bool state, bool interrupt)
        {
            return InsertDataBinary(idVirtCh, dateTime, idSource, state, interrupt, false, false);
        }

        public void procInsertRSLoggerDataAnalogBatch(int idSource, int rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            InsertBatch("procInsertDataAnalogBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }

        public void procInsertRSLoggerDataBinaryBatch(int idSource, int rowCount, byte[] rows, ref int addedRows, ref int ignoredRows)
        {
            InsertBatch("procInsertDataBinaryBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }
        #endregion

        #region ULogger
        public bool procInsertULogger(int? serialNumber, string description, int? kind, int? idSource, bool refreshBatteryLevelSoon,
            byte? batteryLevel, double? batteryVoltage, bool? powerSaveMode, int? powerSaveEndInSec)
        {
            // Unlike the other families, every value here is nullable and passed through
            // unchanged, so a missing serial number or kind reaches the procedure as NULL.
            return InsertDevice(DevFamilyEnum.ULogger, serialNumber, description, kind, idSource, refreshBatteryLevelSoon, batteryLevel, batteryVoltage, powerSaveMode, powerSaveEndInSec);
        }

        public bool procInsertULoggerChannel(int? serialNumber, int? physicalNumber, GenericDataTypeEnum dataType, string description, string quantityName, string quantityUnit,
            byte? quantityDecs, bool? isAverage, string stateLTitle, string stateHTitle, DataOriginEnum dataOrigin, int? idSource, out int idVirtCh, out int idDataType)
        {
            return InsertChannel(DevFamilyEnum.ULogger, serialNumber, physicalNumber, dataType, dataOrigin, description, quantityName, quantityUnit,
                quantityDecs, isAverage, false, stateLTitle, stateHTitle, idSource, out idVirtCh, out idDataType);
        }

        public bool procInsertULoggerDataAnalog(int? idVirtCh, DateTime? dateTime, int? idSource, FloatAndState value, FloatAndState valueMin, FloatAndState valueMax,
            bool interrupt, bool alarm1, bool alarm2)
        {
            return InsertDataAnalog(idVirtCh, dateTime, idSource, value, valueMin, valueMax, interrupt, alarm1, alarm2);
        }

        public bool procInsertULoggerDataBinary(int? idVirtCh, DateTime? dateTime, int? idSource, bool? state, bool interrupt, bool alarm1, bool alarm2)
        {
            return InsertDataBinary(idVirtCh, dateTime, idSource, state, interrupt, alarm1, alarm2);
        }

        public bool procInsertULoggerAlarm(int? idVirtCh, DateTime? dateTime, int? idSource, bool interrupt, byte[] alarm1States, byte[] alarm2States, byte[] alarmFlags, byte action)
        {
            return InsertAlarm(idVirtCh, dateTime, idSource, interrupt, alarm1States, alarm2States, alarmFlags, action);
        }

        public void procInsertULoggerDataAnalogBatch(int? idSource, int? rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            InsertBatch("procInsertDataAnalogBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }

        public void procInsertULoggerDataBinaryBatch(int? idSource, int? rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            InsertBatch("procInsertDataBinaryBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }

        public void procInsertULoggerAlarmBatch(int? idSource, int? rowCount, byte[] rows, out int addedRows, out int ignoredRows)
        {
            InsertBatch("procInsertAlarmBatch", idSource, rowCount, rows, out addedRows, out ignoredRows);
        }
        #endregion

        #region Multilogger online values (DataLink)
        /// <summary>
        /// Opens a storer of one round of online values; it keeps its connection until disposed.
        /// </summary>
        public MultiloggerOnlineCdbStorer CreateMultiloggerOnlineCdbStorer()
        {
            // The connection is opened here, so a connection failure surfaces from this call and
            // not from the storer's later writes.
            return new MultiloggerOnlineCdbStorer(OpenConnection(true));
        }
        #endregion
    }
}
