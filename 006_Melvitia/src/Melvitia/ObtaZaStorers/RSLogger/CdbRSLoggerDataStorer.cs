/*
 * Writes an RSLogger recording into the CDB database through the same base-class steps as the
 * Multilogger storer, but with RSLogger procedures and no alarm support: alarm channels and
 * samples are skipped. Samples go either one per procedure call or through StoreDataBatch.
 * StoreDataBatch buffers ASCII rows per type and flushes them to batch procedures when a buffer is
 * full or the last sample is reached. Inserted and ignored counts for devices and samples are
 * added to StoreResult.
 */
using System;
using System.Linq;
using System.Text;
using Ci = Melvitia.ObtaZa;
using Melvitia.RecordCodecs;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.ObtaZaStorers.Constants;


namespace Melvitia.ObtaZaStorers.RSLogger
{
    /// <summary>
    /// Storer for RSLogger-type database
    /// </summary>
    public class CdbRSLoggerDataStorer : CdbDataStorer
    {
    #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public CdbRSLoggerDataStorer(Ci.Cdb cdb, bool useBatchStore, RecordData data,
            MSXUtils.MSXDevType devType, string sourceName) : base(cdb, useBatchStore, data, devType, sourceName) { }
    #endregion
    #region Abstract overrides
        #region Storing to CDB - overrides

        /// <summary>
        /// See base class
        /// </summary>
        protected override void StoreDev()
        {
            // Stores the device at entityIdx with its serial number, description and kind; the
            // result goes to Devs as inserted or ignored.
            Device dev = data.Devices[entityIdx];

            bool isInserted = cdb.procInsertRSLogger(dev.SerialNumber, dev.Description, dev.KindActual, dbIdSource);

            StoreResult.Inc(CdbStorerResult.EntityEnum.Devs, isInserted);
        }

        /// <summary>
        /// See base class
        /// </summary>
        protected override bool StoreChan(Channel chan, Device dev, Ci.GenericDataTypeEnum dataType, ref int DbIdVirtCh)
        {
            bool isInserted = false;
            // Receives the data type id from the procedure and is not read afterwards.
            int idDataType = -1;

            switch (dataType)
            {
                case Ci.GenericDataTypeEnum.Analog:
                    AnalogChannel anlgChan = (AnalogChannel) chan;
                    // For RSLoggerPIEZO_RSLX150 devices the unit is wrapped in square brackets, so
                    // mV becomes [mV]; other devices keep the unit as read.
                    string quantityUnit = anlgChan.QuantityUnit;

                    // some DATA files have QuantityUnit for unipolar binary channels in brackets (so it fits into QuantityUnit.Length = 20 chars)
                    if (anlgChan != null)
                        if (dev.Type == Types.DevType.RSLoggerPIEZO_RSLX150)
                            quantityUnit = "[" + quantityUnit + "]";

                    // QuantityDecs must be 0 to 255, or the channel is rejected with an exception
                    // before the insert.
                    if (anlgChan.QuantityDecs < 0 || anlgChan.QuantityDecs > 255)
                        throw new System.Exception("DldbMultiloggerDataStorer.StoreChans: anlgChan.QuantityDecs out of byte range");

                    // Analog rows pass IsComputed, empty state titles and false for the last flag.
                    // Binary rows pass an empty unit, 0 decimals, the two state titles and true.
                    isInserted = cdb.procInsertRSLoggerChannel(dev.SerialNumber, chan.PhysicalNumber, chan.Description,
                        quantityUnit, anlgChan.QuantityDecs, anlgChan.IsComputed, "", "", false,
                        dbIdSource, ref DbIdVirtCh, ref idDataType);

                    break;

                case Ci.GenericDataTypeEnum.Binary:
                    BinaryChannel binChan = (BinaryChannel)chan;

                    isInserted = cdb.procInsertRSLoggerChannel(dev.SerialNumber, chan.PhysicalNumber, chan.Description,
                        String.Empty, 0, false, binChan.StateLTitle, binChan.StateHTitle, true,
                        dbIdSource, ref DbIdVirtCh, ref idDataType);

                    break;

                // Alarm channels are not stored: isInserted stays false and DbIdVirtCh keeps the
                // value passed in.
                case Ci.GenericDataTypeEnum.Alarm:
                    break;

                default:
                    throw new System.Exception("DldbMultiloggerDataStorer.StoreChans: Unknown DataTypeEnum");
            }


            return (isInserted);
        }



        /// <summary>
        /// See base class
        /// </summary>
        protected override void StoreData(Sample smpl, Channel chan, int DbIdVirtCh, Ci.GenericDataTypeEnum dataType)
        {
            bool isInserted = false;

            switch (dataType)
            {
                case Ci.GenericDataTypeEnum.Analog:
                    // Analog samples are always cast to AnalogSample, with no average variant, and
                    // only the value and interrupt are stored.
                    AnalogSample anlgSmpl = (AnalogSample) smpl;

                    isInserted = cdb.procInsertRSLoggerDataAnalog(DbIdVirtCh, anlgSmpl.DateTime, dbIdSource, anlgSmpl.Value, anlgSmpl.Interrupt);

                    break;

                case Ci.GenericDataTypeEnum.Binary:
                    BinarySample binSmpl = (BinarySample) smpl;

                    isInserted = cdb.procInsertRSLoggerDataBinary(DbIdVirtCh, binSmpl.DateTime, dbIdSource, binSmpl.State, binSmpl.Interrupt);
                    break;

                // An alarm sample is not written, but isInserted stays false, so the Inc below
                // still counts it as one ignored sample.
                case Ci.GenericDataTypeEnum.Alarm:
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
            // Only the analog and binary buffers are used here; alarm samples add nothing to any
            // buffer.
            AnalogSample anlgSmpl;
            BinarySample binSmpl;
            int addedRows = 0, ignoredRows = 0;
            // formated single record encode length
            Byte[] rec = null;
            int recLen = 0;

            switch (dataType)
            {
                // The analog row is id, timestamp, value, then 1 or 0 for the interrupt, ended by
                // a carriage return and encoded as ASCII.
                case Ci.GenericDataTypeEnum.Analog:
                    // get correctly typed input
                    anlgSmpl = (AnalogSample)smpl;
                    // encode input data
                    rec = Encoding.ASCII.GetBytes(String.Format("{0};{1};{2};{3}\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), DoubleToDbStrConst(Ci.Cdb.FloatAndStateToDBDouble(anlgSmpl.Value)), ((smpl.Interrupt) ? StrConst.FixInterruptState1 : StrConst.FixInterruptState0)));
                    // The row is appended at offset encAnlgCnt; encAnlgRows must have recLen free
                    // bytes there or Array.Copy throws ArgumentException.
                    recLen = rec.Length;
                    // NOTE: Buffer can store samples only from one channel !!!
                    // store encoded samples
                    Array.Copy(rec, 0, encAnlgRows, encAnlgCnt, recLen);
                    // prepare buffer for next sample
                    encAnlgCnt += recLen;
                    encAnlgSmplCnt++;
                    break;

                // The binary row uses the four-field template: id, timestamp, 1 or 0 for the
                // state, and 1 or 0 for the interrupt.
                case Ci.GenericDataTypeEnum.Binary:
                    // get correctly typed input
                    binSmpl = (BinarySample)smpl;
                    // encode input data
                    rec = Encoding.ASCII.GetBytes(String.Format(StrConst.FmtStoreDataBatchBinary + "\r", DbIdVirtCh, smpl.DateTime.ToString(StrConst.FixDTFormatISO8601), ((binSmpl.State) ? StrConst.FixBinaryState1 : StrConst.FixBinaryState0), ((smpl.Interrupt) ? StrConst.FixInterruptState1 : StrConst.FixInterruptState0)));
                    recLen = rec.Length;
                    // NOTE: Buffer can store samples only from one channel !!!
                    // store encoded samples
                    Array.Copy(rec, 0, encBinRows, encBinCnt, recLen);
                    // prepare buffer for next sample;
                    encBinCnt += recLen;
                    encBinSmplCnt++;
                    break;

                // No row is buffered for alarms, yet the flush checks below still run, so a last
                // sample of alarm type sends any pending analog or binary rows.
                case Ci.GenericDataTypeEnum.Alarm:
                    break;

                default:
                    throw new System.Exception("DldbMultiloggerDataStorer.StoreData: Unknown DataTypeEnum");
            }

            // Flushes when the buffer reaches BATCH_ENC_DATA_SIZE bytes, or at the last sample
            // when it holds anything; with samplesCnt 5, the flush happens at entityIdx 4.
            if (encAnlgCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encAnlgCnt > 0))
            {
                // set correct length of encoded data
                rec = new Byte[encAnlgCnt];
                // Only the first encAnlgCnt bytes are copied, so bytes left from a longer earlier
                // batch are not sent.
                Array.Copy(encAnlgRows, rec, encAnlgCnt);
                // insert encoded data into database
                cdb.procInsertRSLoggerDataAnalogBatch(this.dbIdSource, encAnlgSmplCnt, rec, out addedRows, out ignoredRows);

                // store result
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, addedRows, ignoredRows);
                // prepare buffer for next serie of samples
                encAnlgCnt = 0;
                // The counters reset so the next sample writes from offset zero.
                encAnlgSmplCnt = 0;
            }

            // Same condition and steps, applied to the binary buffer.
            if (encBinCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encBinCnt > 0))
            {
                // set correct length of encoded data
                rec = new Byte[encBinCnt];
                Array.Copy(encBinRows, rec, encBinCnt);
                // insert encoded data into database
                cdb.procInsertRSLoggerDataBinaryBatch(this.dbIdSource, encBinSmplCnt, rec, ref addedRows, ref ignoredRows);

                // store result
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, addedRows, ignoredRows);
                // prepare buffer for next serie of samples
                encBinCnt = 0;
                encBinSmplCnt = 0;
            }
        }
        #endregion
        #endregion
    }
}
