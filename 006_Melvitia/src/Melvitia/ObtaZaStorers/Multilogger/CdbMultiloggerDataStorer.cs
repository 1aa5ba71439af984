/*
 * Writes one Multilogger recording into the CDB database by overriding the per-entity steps of
 * CdbDataStorer: a device row, virtual channel rows for analog, binary and alarm channels, and
 * then samples. StoreData sends each sample through its own stored-procedure call. StoreDataBatch
 * instead appends each sample as an ASCII text row to a per-type buffer kept in the base class,
 * and hands that buffer to a batch procedure when it fills or when the last sample is reached.
 * Both paths add to StoreResult, and the static helpers convert alarm states and actions into the
 * byte form the CDB procedures take.
 */
using System;
using System.Linq;
using System.Text;
using Ci = Melvitia.ObtaZa;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.ObtaZaStorers.Constants;

namespace Melvitia.ObtaZaStorers.Multilogger
{
    /// <summary>
    /// Storer for Multilogger-type database
    /// </summary>
    public class CdbMultiloggerDataStorer : CdbDataStorer
    {
        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public CdbMultiloggerDataStorer(Ci.Cdb cdb, bool useBatchStore, RecordData data,
            MSXUtils.MSXDevType devType, string sourceName) : base(cdb, useBatchStore, data, devType, sourceName) { }
        #endregion
        #region Abstract overrides
            #region Storing to CDB - overrides

        /// <summary>
        /// See base class
        /// </summary>
        protected override void StoreDev()
        {
            // entityIdx, maintained by the base class, selects which device of the loaded data
            // this call stores.
            Device dev = data.Devices[entityIdx];

            // dbIdSource links the device to the stored source; false and the two nulls are passed
            // as constants for every device.
            bool isInserted = cdb.procInsertMul(dev.SerialNumber, dev.Description, dev.KindActual,
                dbIdSource, false, null, null);

            // A true result raises Devs.Inserted and false raises Devs.Ignored.
            StoreResult.Inc(CdbStorerResult.EntityEnum.Devs, isInserted);
        }

        /// <summary>
        /// See base class
        /// </summary>
        protected override bool StoreChan(Channel chan, Device dev, Ci.GenericDataTypeEnum dataType, ref int DbIdVirtCh)
        {
            // StoreChan does not touch StoreResult itself; it only returns the insert flag and
            // passes the virtual channel id back through DbIdVirtCh.
            bool isInserted = false;
            // Filled by the procedure through ref but not read after the call.
            int idDataType = -1;


            // Every channel kind goes to the same procedure with a different argument set; each
            // cast assumes dataType matches the runtime type of chan, and a mismatch raises
            // InvalidCastException.
            switch (dataType)
            {
                case Ci.GenericDataTypeEnum.Analog:
                    AnalogChannel anlgChan = (AnalogChannel)chan;

                    // QuantityDecs must fit a byte: 3 passes, while 300 or -1 throw before
                    // anything is written.
                    if (anlgChan.QuantityDecs < 0 || anlgChan.QuantityDecs > 255)
                        throw new System.Exception("DldbMultiloggerDataStorer.StoreChans: anlgChan.QuantityDecs out of byte range");

                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber, dataType,
                        chan.Description, anlgChan.QuantityName, anlgChan.QuantityUnit, anlgChan.QuantityDecs,
                        anlgChan.IsAverage, null, null, Ci.DataOriginEnum.Measured, dbIdSource, ref DbIdVirtCh, ref idDataType);

                    break;

                case Ci.GenericDataTypeEnum.Binary:
                    BinaryChannel binChan = (BinaryChannel)chan;

                    // Binary channels have no unit or decimals, so an empty string, 0 and false
                    // fill those slots; the low and high state titles take the slots that analog
                    // leaves null.
                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber, dataType,
                        chan.Description, binChan.SignalName, String.Empty, 0, false, binChan.StateLTitle, binChan.StateHTitle,
                        Ci.DataOriginEnum.Measured, dbIdSource, ref DbIdVirtCh, ref idDataType);

                    break;

                case Ci.GenericDataTypeEnum.Alarm:
                    // Alarm channels carry no metadata of their own, so a fixed description and
                    // empty strings are stored.
                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber, dataType,
                        "Alarm channel", String.Empty, String.Empty, 0, false, String.Empty, String.Empty,
                        Ci.DataOriginEnum.Measured, dbIdSource, ref DbIdVirtCh, ref idDataType);

                    break;

                default:
                    throw new System.Exception("DldbMultiloggerDataStorer.StoreChans: Unknown DataTypeEnum");
            }

            return isInserted;
        }



        /// <summary>
        /// See base class
        /// </summary>
        protected override void StoreData(Sample smpl, Channel chan, int DbIdVirtCh, Ci.GenericDataTypeEnum dataType)
        {
            // Each call stores one sample and counts it in Samples, through EntityEnum.Data, as
            // inserted or ignored.
            bool isInserted = false;

            switch (dataType)
            {
                case Ci.GenericDataTypeEnum.Analog:
                    // The channel's IsAverage flag decides the sample type, not the sample itself.
                    // Average channels send min and max values, and plain channels pass null for
                    // both.
                    if (!((AnalogChannel)chan).IsAverage)
                    {
                        AnalogSample anlgSmpl = (AnalogSample)smpl;

                        isInserted = cdb.procInsertMulDataAnalog(DbIdVirtCh, anlgSmpl.DateTime, dbIdSource, anlgSmpl.Value,
                        null, null, anlgSmpl.Interrupt, anlgSmpl.Alarm1State, anlgSmpl.Alarm2State);
                    }
                    else
                    {
                        AnalogAverageSample anlgSmpl = (AnalogAverageSample)smpl;

                        isInserted = cdb.procInsertMulDataAnalog(DbIdVirtCh, anlgSmpl.DateTime, dbIdSource, anlgSmpl.Value,
                            anlgSmpl.ValueMin, anlgSmpl.ValueMax, anlgSmpl.Interrupt, anlgSmpl.Alarm1State, anlgSmpl.Alarm2State);
                    }

                    break;

                case Ci.GenericDataTypeEnum.Binary:
                    BinarySample binSmpl = (BinarySample)smpl;

                    isInserted = cdb.procInsertMulDataBinary(DbIdVirtCh, binSmpl.DateTime, dbIdSource, binSmpl.State, 
                        binSmpl.Interrupt, binSmpl.Alarm1State, binSmpl.Alarm2State);
                    break;

                case Ci.GenericDataTypeEnum.Alarm:
                    // Alarm states are sent as two-byte big-endian arrays from
                    // AlarmSampleAlarmsIntToCdbBytes, and the action is sent as its 0 to 5 code.
                    AlarmSampleMultilogger alrmSmpl = (AlarmSampleMultilogger)smpl;

                    isInserted = cdb.procInsertMulAlarm(DbIdVirtCh, alrmSmpl.DateTime, dbIdSource, alrmSmpl.Interrupt,
                        AlarmSampleAlarmsIntToCdbBytes(alrmSmpl.Alarm1States), AlarmSampleAlarmsIntToCdbBytes(alrmSmpl.Alarm2States),
                        CommunicationLibraryCommon.Protocols.BeltevoProtocols.BeltevoProtoAStateHelper.Multilogger.GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(alrmSmpl),
                        AlarmSampleActionToByte(alrmSmpl.AlarmAction));
                    break;

                default:
                    throw new System.Exception("DldbMultiloggerDataStorer.StoreData: Unknown DataTypeEnum");

            }


            StoreResult.Inc(CdbStorerResult.EntityEnum.Data, isInserted);
        }

        /// <summary>
        /// See base class
        /// </summary>
        protected override void StoreDataBatch(Sample smpl, Channel chan, int DbIdVirtCh, Ci.GenericDataTypeEnum dataType)
        {
            // formated single record encode length
            Byte[] rec = null;
            // rec is reused: first for this sample's encoded row, later for the trimmed copy of
            // any buffer that is flushed.
            int recLen = 0;
            // Receive the row counts from whichever batch procedure runs; the same pair serves all
            // three flush blocks.
            int addedRows = 0, ignoredRows = 0;

            switch (dataType)
            {
                case Ci.GenericDataTypeEnum.Analog:
                    // Rows are id, timestamp, value, min, max and the EncInterruptAl1Al2 text,
                    // ended by a carriage return. For a plain sample min and max are null, so the
                    // row has two adjacent empty fields after the value.
                    if (!((AnalogChannel)chan).IsAverage)
                    {
                        // get correctly typed input
                        AnalogSample anlgSmpl = (AnalogSample)smpl;
                        // encode input data
                        rec = Encoding.ASCII.GetBytes(String.Format(StrConst.FmtStoreDataBatchAnalog + "\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), DoubleToDbStrConst(Ci.Cdb.FloatAndStateToDBDouble(anlgSmpl.Value)), null, null, EncInterruptAl1Al2(anlgSmpl)));
                        // The row is appended at offset encAnlgCnt; encAnlgRows must have recLen
                        // free bytes there or Array.Copy throws ArgumentException.
                        recLen = rec.Length;
                        // NOTE: Buffer can store samples only from one channel !!!
                        // store encoded samples
                        Array.Copy(rec, 0, encAnlgRows, encAnlgCnt, recLen);
                        // prepare buffer for next sample
                        encAnlgCnt += recLen;

                    }
                    else
                    {
                        AnalogAverageSample anlgSmplAbg = (AnalogAverageSample)smpl;
                        // encode input data
                        rec = Encoding.ASCII.GetBytes(String.Format(StrConst.FmtStoreDataBatchAnalog + "\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), DoubleToDbStrConst(Ci.Cdb.FloatAndStateToDBDouble(anlgSmplAbg.Value)), DoubleToDbStrConst(Ci.Cdb.FloatAndStateToDBDouble(anlgSmplAbg.ValueMin)), DoubleToDbStrConst(Ci.Cdb.FloatAndStateToDBDouble(anlgSmplAbg.ValueMax)), EncInterruptAl1Al2(anlgSmplAbg)));
                        recLen = rec.Length;
                        // NOTE: Buffer can store samples only from one channel !!!
                        // store encoded samples
                        Array.Copy(rec, 0, encAnlgRows, encAnlgCnt, recLen);
                        // prepare buffer for next sample
                        encAnlgCnt += recLen;
                    }

                    // The sample count travels with the bytes so the batch procedure is told how
                    // many rows the buffer holds.
                    encAnlgSmplCnt++;
                    break;

                case Ci.GenericDataTypeEnum.Binary:
                    // get correctly typed input
                    BinarySample binSmpl = (BinarySample)smpl;
                    // encode input data
                    rec = Encoding.ASCII.GetBytes(String.Format(StrConst.FmtStoreDataBatchBinary + "\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), ((binSmpl.State) ? StrConst.FixBinaryState1 : StrConst.FixBinaryState0), EncInterruptAl1Al2(binSmpl)));
                    recLen = rec.Length;
                    // NOTE: Buffer can store samples only from one channel !!!
                    // store encoded samples
                    Array.Copy(rec, 0, encBinRows, encBinCnt, recLen);
                    // prepare buffer for next sample;
                    encBinCnt += recLen;
                    encBinSmplCnt++;
                    break;

                // Unlike StoreData, the alarm row writes both alarm state words as decimal text
                // and the flags as an integer, then the action code and 1 or 0 for the interrupt.
                case Ci.GenericDataTypeEnum.Alarm:
                    // get correctly typed input
                    AlarmSampleMultilogger alrmSmpl = (AlarmSampleMultilogger)smpl;
                    // encode input data
                    rec = Encoding.ASCII.GetBytes(String.Format(StrConst.FmtStoreDataBatchAlarm + "\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), alrmSmpl.Alarm1States.ToString(), alrmSmpl.Alarm2States.ToString(), CommunicationLibraryCommon.Protocols.BeltevoProtocols.BeltevoProtoAStateHelper.Multilogger.GetCdbMulAlarmFlagsFromAlarmSampleAsInt(alrmSmpl), AlarmSampleActionToByte(alrmSmpl.AlarmAction), ((smpl.Interrupt) ? StrConst.FixInterruptState1 : StrConst.FixInterruptState0)));
                    recLen = rec.Length;
                    // NOTE: Buffer can store samples only from one channel !!!
                    // store encoded samples
                    Array.Copy(rec, 0, encAlrmRows, encAlrmCnt, recLen);
                    // prepare buffer for next sample;
                    encAlrmCnt += recLen;
                    encAlrmSmplCnt++;
                    break;

                default:
                    throw new System.Exception("DldbMultiloggerDataStorer.StoreData: Unknown DataTypeEnum");
            }

            // Flushes when the analog buffer reaches BATCH_ENC_DATA_SIZE bytes, or when this is
            // the last sample and something is buffered. With samplesCnt 10, entityIdx 9 flushes
            // the leftovers even if they are small. The check runs after every sample of any type,
            // so a final binary or alarm sample still sends pending analog rows.
            if (encAnlgCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encAnlgCnt > 0))
            {
                // set correct length of encoded data
                rec = new Byte[encAnlgCnt];
                // Only the filled prefix is passed on, so bytes from earlier, longer batches that
                // lie past encAnlgCnt are never sent.
                Array.Copy(encAnlgRows, rec, encAnlgCnt);
                // insert encoded data into database
                cdb.procInsertMulDataAnalogBatch(this.dbIdSource, encAnlgSmplCnt, rec, out addedRows, out ignoredRows);

                // store result
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, addedRows, ignoredRows);
                // prepare buffer for next serie of samples
                encAnlgCnt = 0;
                // Resetting both counters lets the next sample write from the start of the same
                // buffer.
                encAnlgSmplCnt = 0;
            }

            // Same size-or-last-sample rule as the analog flush, applied to the binary buffer.
            if (encBinCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encBinCnt > 0))
            {
                // set correct length of encoded data
                rec = new Byte[encBinCnt];
                Array.Copy(encBinRows, rec, encBinCnt);
                // insert encoded data into database
                cdb.procInsertMulDataBinaryBatch(this.dbIdSource, encBinSmplCnt, rec, ref addedRows, ref ignoredRows);

                // store result
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, addedRows, ignoredRows);
                // prepare buffer for next serie of samples
                encBinCnt = 0;
                encBinSmplCnt = 0;
            }

            // Same rule again for the alarm buffer.
            if (encAlrmCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encAlrmCnt > 0))
            {
                // set correct length of encoded data
                rec = new Byte[encAlrmCnt];
                Array.Copy(encAlrmRows, rec, encAlrmCnt);
                // insert encoded data into database
                cdb.procInsertMulAlarmBatch(this.dbIdSource, encAlrmSmplCnt, rec, ref addedRows, ref ignoredRows);

                // store result
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, addedRows, ignoredRows);
                // prepare buffer for next serie of samples
                encAlrmCnt = 0;
                encAlrmSmplCnt = 0;
            }
        }
        #endregion
        #endregion
        #region Serialization and deserialization

        /// <summary>
        /// Serialization of alarm sample alarm states into CDB format
        /// </summary>
        public static Byte[] AlarmSampleAlarmsIntToCdbBytes(ushort alarmsInt)
        {
            // Bits 0 to 7 of alarmsInt go to index 1, and bits 8 to 15, shifted down by 8, go to
            // index 0, giving big-endian order; 0x0102 yields {0x01, 0x02}. The mask is 1 << i
            // because << binds tighter than &.
            Byte[] alarmsCdb = new Byte[2];

            for (int i = 0; i < 16; i++)
            {
                alarmsCdb[1 - (i / 8)] |= (Byte)((alarmsInt & 1 << i) >> (8 * (i / 8)));
            }

            return alarmsCdb;
        }

        /// <summary>
        /// Serialize alarm cation into CDB format
        /// </summary>
        /// <param name="action">Type of argument is RecordCodecs.AlarmAction</param>
        public static Byte AlarmSampleActionToByte(AlarmActions action)
        {
            // The six known actions map to codes 0 to 5 in the order checked here; any other value
            // throws ArgumentException.
            if (action == AlarmActions.None)
                return 0;

            else if (action == AlarmActions.RecOn)
                return 1;

            else if (action == AlarmActions.MuteFromDevice)
                return 2;

            else if (action == AlarmActions.MuteFromComputer)
                return 3;

            else if (action == AlarmActions.RecOffFromDevice)
                return 4;

            else if (action == AlarmActions.RecOffFromComputer)
                return 5;

            else
                throw new System.ArgumentException("Unknown type of argument action");
        }
        #endregion
    }
}
