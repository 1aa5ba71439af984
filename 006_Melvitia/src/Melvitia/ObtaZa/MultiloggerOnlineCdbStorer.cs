using System;
using System.Data;
using System.Data.Common;
using Melvitia.Types;

namespace Melvitia.ObtaZa
{
    /// <summary>
    /// Stores one round of a Multilogger's online values (DataLink): the channels' values are put aside
    /// with procInsertOnlineMulDataToTmp, then procInsertDataLinkMul stores the device, its channels, the values
    /// and the alarm states at once. Both run on the storer's own connection, which the database uses to
    /// keep one round apart from another.
    /// </summary>
    public class MultiloggerOnlineCdbStorer : IDisposable
    {
        private DbConnection conn;

        internal MultiloggerOnlineCdbStorer(DbConnection conn)
        {
            this.conn = conn;
            Cdb.Run(conn, "procClearOnlineMulDataTmp", new Cdb.Par[0]);
        }

        /// <param name="dataType">1 analog, 2 binary (as GenericDataTypeEnum).</param>
        /// <param name="binaryState">State of a binary channel.</param>
        public void procInsertOnlineMulDataToTmp(int physicalNumber, byte dataType, string description, string quantityName, string quantityUnit,
            byte quantityDecs, string stateLTitle, string stateHTitle, FloatAndState value, FloatAndState valueMin, FloatAndState valueMax,
            bool binaryState, bool alarm1, bool alarm2)
        {
            Cdb.Run(conn, "procInsertOnlineMulDataToTmp", new[] {
                new Cdb.Par("@pPhysicalNumber", DbType.Int32, physicalNumber),
                new Cdb.Par("@pDataType", DbType.Int32, (int)dataType),
                new Cdb.Par("@pDescription", DbType.String, description),
                new Cdb.Par("@pQuantityName", DbType.String, quantityName),
                new Cdb.Par("@pQuantityUnit", DbType.String, quantityUnit),
                new Cdb.Par("@pQuantityDecs", DbType.Byte, quantityDecs),
                new Cdb.Par("@pStateLTitle", DbType.String, stateLTitle),
                new Cdb.Par("@pStateHTitle", DbType.String, stateHTitle),
                new Cdb.Par("@pValue", DbType.Double, Cdb.FloatAndStateToDBDouble(value)),
                new Cdb.Par("@pValueMin", DbType.Double, Cdb.FloatAndStateToDBDouble(valueMin)),
                new Cdb.Par("@pValueMax", DbType.Double, Cdb.FloatAndStateToDBDouble(valueMax)),
                new Cdb.Par("@pBinaryState", DbType.Boolean, binaryState),
                new Cdb.Par("@pAlarm1", DbType.Boolean, alarm1),
                new Cdb.Par("@pAlarm2", DbType.Boolean, alarm2) });
        }

        /// <param name="sourceName">Name of the DataLink source.</param>
        /// <param name="pcDateTimeUtc">When the values were read.</param>
        /// <param name="deviceDateTime">Device time of the values: the time of the stored samples.</param>
        /// <param name="interval">Online interval of the DataLink configuration.</param>
        public void procInsertDataLinkMul(string sourceName, DateTime pcDateTimeUtc, DateTime deviceDateTime, int serialNumber, string description, int kind,
            byte[] alarm1States, byte[] alarm2States, byte[] alarmFlags, int interval, string deviceIP)
        {
            Cdb.Run(conn, "procInsertDataLinkMul", new[] {
                new Cdb.Par("@pSourceName", DbType.String, sourceName),
                new Cdb.Par("@pPcDtUtc", DbType.DateTime, pcDateTimeUtc),
                new Cdb.Par("@pDeviceDt", DbType.DateTime, deviceDateTime),
                new Cdb.Par("@pSerialNumber", DbType.Int32, serialNumber),
                new Cdb.Par("@pDescription", DbType.String, description),
                new Cdb.Par("@pKind", DbType.Int32, kind),
                new Cdb.Par("@pAlarm1", DbType.Binary, alarm1States),
                new Cdb.Par("@pAlarm2", DbType.Binary, alarm2States),
                new Cdb.Par("@pAlarmFlags", DbType.Binary, alarmFlags),
                new Cdb.Par("@pInterval", DbType.Int32, interval),
                new Cdb.Par("@pDeviceIP", DbType.String, deviceIP) });
        }

        public void Dispose()
        {
            if (conn != null)
            {
                conn.Dispose();
                conn = null;
            }
        }
    }
}
