/*
 * Copies one multilogger recording into the Cdb database in resumable steps: first a source row,
 * then each device, then each channel, then every sample. ProcessPart runs one step per call,
 * driven by doState, and reports a 0–100 Progress split 10/20/70 across devices, channels and
 * samples. FullStore calls it until the state leaves InProgress. Channels must be stored before
 * samples because StoreChans fills virtChanSearchTable, which maps each channel id to the database
 * channel-data id that every sample insert needs. Samples go either one procedure call each
 * (StoreData) or as semicolon-separated ASCII rows gathered in three per-type buffers and sent in
 * batches (StoreDataBatch).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melvitia.ObtaZa;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Melvitia.CommunicationLibraryCommon;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using ZenveNix.Constants;


namespace ZenveNix
{
    /// <summary>
    /// Outward lifecycle of the storer: Init moves it to InicDone, the first ProcessPart moves it
    /// to InProgress, and it ends in Done or Error; calling ProcessPart in NoData, Done or Error
    /// throws.
    /// </summary>
    public enum CdbMultiloggerStorerStateEnum
    {
        NoData,
        InicDone,
        InProgress,
        Done,
        Error
    }


    /// <summary>
    /// Internal step of ProcessPart, taken in declaration order. Each Pre state only resets
    /// entityIdx and uses a call of its own; each Do state stores one entity per call (or up to
    /// BATCH_PART_SMPLS_CNT samples in batch mode) and moves on once the index passes the end of
    /// its list.
    /// </summary>
    public enum CdbMultiloggerStorerDoStateEnum
    {
        DoSource,
        PreDevs,
        DoDevs,
        PreChans,
        DoChans,
        PreSamples,
        DoSamples
    }


    public class CdbMultiloggerDataStorer
    {
        /// <summary>
        /// Payload for FullStore's progress callback, carrying the same 0–100 value as Progress.
        /// </summary>
        public class ProgressEventArgs : EventArgs
        {
            public int Progress { get; set; }
        }


        /// <summary>
        /// Share of the 0–100 progress scale for devices; the three ranges add up to 100, so
        /// devices cover 0–10, channels 10–30 and samples 30–100.
        /// </summary>
        private const double DEVICES_PROGRESS_RANGE = 10.0;

        private const double CHANNELS_PROGRESS_RANGE = 20.0;

        private const double SAMPLES_PROGRESS_RANGE = 70.0;

        /// <summary>
        /// A per-type buffer is flushed to the database once its byte count reaches this size.
        /// </summary>
        private const int BATCH_ENC_DATA_SIZE = 100000;

        /// <summary>
        /// Extra room past BATCH_ENC_DATA_SIZE. A row is appended only while the count is below
        /// 100000, so a write starts at index 99999 at most; any row up to 150 bytes then ends by
        /// index 100148, inside the 100150-byte array.
        /// </summary>
        private const int BATCH_ENC_DATA_SAFE_TAIL_SIZE = 150; // WARNING: Max physical sample length e.g. 112 bytes, you have to use min 2x

        /// <summary>
        /// Samples handled per ProcessPart call in batch mode, so a caller gets a progress update
        /// after every 100 samples.
        /// </summary>
        private const int BATCH_PART_SMPLS_CNT = 100;

        private Cdb cdb;

        /// <summary>
        /// True sends samples through StoreDataBatch, false through StoreData; FullStore always
        /// passes true.
        /// </summary>
        private bool useBatchStore = true;

        private RecordData data;

        private MSXEntriesMultilogger file;

        /// <summary>
        /// Current step of ProcessPart; set to DoSource by the first call after Init.
        /// </summary>
        private CdbMultiloggerStorerDoStateEnum doState;

        /// <summary>
        /// Database id of the source row, filled by StoreSource and passed with every device,
        /// channel and sample insert.
        /// </summary>
        private int dbIdSource;

        /// <summary>
        /// Index into the list walked by the current step (devices, channels or samples); reset to
        /// 0 in each Pre step.
        /// </summary>
        private int entityIdx;

        /// <summary>
        /// Buffer of encoded analog rows awaiting a batch insert; allocated once and reused, with
        /// only the first encAnlgCnt bytes live.
        /// </summary>
        private byte[] encAnlgRows;

        private byte[] encBinRows;

        private byte[] encAlrmRows;

        /// <summary>
        /// Bytes used in encAnlgRows; the next analog row is copied in at this offset.
        /// </summary>
        private int encAnlgCnt;

        private int encBinCnt;

        private int encAlrmCnt;

        /// <summary>
        /// Number of rows currently held in encAnlgRows, passed to the batch procedure and reset
        /// together with the buffer.
        /// </summary>
        private int encAnlgSmplCnt;

        private int encBinSmplCnt;

        private int encAlrmSmplCnt;

        /// <summary>
        /// Maps a channel's Id to (database channel-data id, data type, channel). StoreChans fills
        /// it and every sample reads it; a sample whose ChannelId has no entry fails with
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, Tuple<int, GenericDataTypeEnum, Channel>> virtChanSearchTable;

        /// <summary>
        /// Sample count taken at Init; StoreDataBatch compares entityIdx with samplesCnt - 1 to
        /// force a final flush of all buffers.
        /// </summary>
        private int samplesCnt;


        /// <summary>
        /// Buffers are allocated here rather than in Init, so one storer can be reinitialised and
        /// reused without reallocating them; State stays NoData until Init.
        /// </summary>
        public CdbMultiloggerDataStorer(Cdb cdb, bool useBatchStore)
        {
            if (cdb == null)
            {
                throw new ArgumentNullException("cdb");
            }

            this.cdb = cdb;
            this.useBatchStore = useBatchStore;

            State = CdbMultiloggerStorerStateEnum.NoData;

            StoreResult = new CdbStorerResult();

            virtChanSearchTable = new Dictionary<int, Tuple<int, GenericDataTypeEnum, Channel>>();

            encAnlgRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];
            encBinRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];
            encAlrmRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];
        }


        public CdbMultiloggerStorerStateEnum State { get; private set; }


        public byte Progress { get; private set; }


        public CdbStorerResult StoreResult { get; private set; }


        public string ErrorMsg { get; private set; }


        /// <summary>
        /// Binds the recording and its file, returns the storer to InicDone and clears every
        /// counter, result and channel mapping left from an earlier run; doState and entityIdx are
        /// set later by the first ProcessPart.
        /// </summary>
        public void Init(RecordData data, MSXEntriesMultilogger file)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            this.data = data;
            this.file = file;

            State = CdbMultiloggerStorerStateEnum.InicDone;

            StoreResult.Clear();

            virtChanSearchTable.Clear();

            Progress = 0;

            ErrorMsg = String.Empty;

            dbIdSource = 0;

            encAlrmCnt = 0;
            encBinCnt = 0;
            encAnlgCnt = 0;

            encAnlgSmplCnt = 0;
            encBinSmplCnt = 0;
            encAlrmSmplCnt = 0;

            // Counted once here so that StoreDataBatch can detect the last sample without
            // enumerating again.
            samplesCnt = data.Samples.Count<Sample>();
        } // public void Init(RecordData data, MSXEntriesMultilogger file)


        /// <summary>
        /// Performs one step and returns. Any exception inside a step is caught and turns State to
        /// Error with the message in ErrorMsg, so callers check State rather than catch. The
        /// wrong-state check sits before the try, so that exception reaches the caller.
        /// </summary>
        public void ProcessPart()
        {
            if ((State != CdbMultiloggerStorerStateEnum.InicDone) && (State != CdbMultiloggerStorerStateEnum.InProgress))
            {
                throw new Exception(StrConst.FixExceptionIncorrectCall);
            }
            else if (State == CdbMultiloggerStorerStateEnum.InicDone)
            {
                State = CdbMultiloggerStorerStateEnum.InProgress;
                doState = CdbMultiloggerStorerDoStateEnum.DoSource;
            }

            try
            {
                switch (doState)
                {
                    case CdbMultiloggerStorerDoStateEnum.DoSource:
                        StoreSource();
                        doState = CdbMultiloggerStorerDoStateEnum.PreDevs;
                        break;

                    case CdbMultiloggerStorerDoStateEnum.PreDevs:
                        entityIdx = 0;
                        doState = CdbMultiloggerStorerDoStateEnum.DoDevs;
                        break;

                    case CdbMultiloggerStorerDoStateEnum.DoDevs:
                        if (entityIdx < data.Devices.Count())
                        {
                            StoreDevs();
                            // Example: with 4 devices, storing index 1 gives round(2 / 4 × 10) =
                            // 5.
                            Progress = (byte)Math.Round(((double)(entityIdx + 1) / data.Devices.Count()) * DEVICES_PROGRESS_RANGE);
                            entityIdx++;
                        }
                        else
                        {
                            // With no devices, this branch runs on the first DoDevs call and
                            // Progress stays unchanged.
                            doState = CdbMultiloggerStorerDoStateEnum.PreChans;
                        }
                        break;

                    case CdbMultiloggerStorerDoStateEnum.PreChans:
                        entityIdx = 0;
                        doState = CdbMultiloggerStorerDoStateEnum.DoChans;
                        break;

                    case CdbMultiloggerStorerDoStateEnum.DoChans:
                        if (entityIdx < data.Channels.Count())
                        {
                            StoreChans();
                            // Channels continue from 10; for example, the 5th of 10 channels gives
                            // round(10 + 0.5 × 20) = 20.
                            Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + ((double)(entityIdx + 1) / data.Channels.Count()) * CHANNELS_PROGRESS_RANGE);
                            entityIdx++;
                        }
                        else
                        {
                            doState = CdbMultiloggerStorerDoStateEnum.PreSamples;
                        }
                        break;

                    case CdbMultiloggerStorerDoStateEnum.PreSamples:
                        entityIdx = 0;
                        doState = CdbMultiloggerStorerDoStateEnum.DoSamples;
                        break;

                    case CdbMultiloggerStorerDoStateEnum.DoSamples:
                        if (useBatchStore)
                        {
                            // Stops after 100 samples or at the end of the list, whichever comes
                            // first; with zero samples the loop does nothing and the else branch
                            // below finishes at once.
                            for (int pc = 0; (entityIdx < data.Samples.Count()) && (pc < BATCH_PART_SMPLS_CNT); pc++)
                            {
                                StoreDataBatch();
                                entityIdx++;
                            }

                            if (entityIdx < data.Samples.Count())
                            {
                                // entityIdx already points past the last stored sample here, so
                                // the +1 counts one ahead; after 100 of 1000 samples this gives
                                // round(30 + 101 / 1000 × 70) = 37.
                                Progress = (byte)Math.Round((DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE) + ((double)(entityIdx + 1) / data.Samples.Count()) * SAMPLES_PROGRESS_RANGE);
                            }
                            else
                            {
                                // Finishing sets 100; the last StoreDataBatch call has already
                                // flushed every buffer.
                                Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE + SAMPLES_PROGRESS_RANGE);
                                State = CdbMultiloggerStorerStateEnum.Done;
                            }
                        }
                        else
                        {
                            // One sample per call; the call after the last sample only marks Done.
                            if (entityIdx < data.Samples.Count())
                            {
                                StoreData();
                                Progress = (byte)Math.Round((DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE) + ((double)(entityIdx + 1) / data.Samples.Count()) * SAMPLES_PROGRESS_RANGE);
                                entityIdx++;
                            }
                            else
                            {
                                State = CdbMultiloggerStorerStateEnum.Done;
                            }
                        }

                        break;

                    default:
                        throw new Exception(StrConst.FixExceptionUnknownDoState);
                } // switch (doState)
            }
            catch (Exception ex)
            {
                State = CdbMultiloggerStorerStateEnum.Error;
                ErrorMsg = ex.Message;
            }
        } // public void ProcessPart()


        /// <summary>
        /// Runs a batch-mode storer to completion on the calling thread, invoking OnProgress after
        /// every step with a null sender. It returns the counts on Done; on Error it throws with
        /// ErrorMsg appended to a fixed prefix.
        /// </summary>
        public static CdbStorerResult FullStore(Cdb cdb, RecordData data, MSXEntriesMultilogger file, EventHandler<ProgressEventArgs> OnProgress)
        {
            var storer = new CdbMultiloggerDataStorer(cdb, true);

            storer.Init(data, file);

            do
            {
                storer.ProcessPart();

                if (OnProgress != null)
                {
                    var e = new ProgressEventArgs();
                    e.Progress = storer.Progress;
                    OnProgress(null, e);
                }

            } while (storer.State == CdbMultiloggerStorerStateEnum.InProgress);

            if (storer.State == CdbMultiloggerStorerStateEnum.Done)
            {
                return storer.StoreResult;
            }
            else
            {
                throw new Exception(StrConst.FixExceptionStoringDataFailed + storer.ErrorMsg);
            }
        } // public static CdbStorerResult FullStore(Cdb cdb, RecordData data, MSXEntriesMultilogger file, EventHandler<ProgressEventArgs> OnProgress)


        private void StoreSource()
        {
            // Inserts the source row for this file and its time span, and captures its id in
            // dbIdSource, which every later insert needs.
            cdb.procInsertSource(SourceTypeEnum.MultiLogger, file.FileName, String.Empty, data.MinDateTime, data.MaxDateTime, out dbIdSource);
        }


        private void StoreDevs()
        {
            // The bool result counts the device as inserted or ignored.
            bool isInserted = cdb.procInsertMul(data.Devices[entityIdx].SerialNumber,
                data.Devices[entityIdx].Description, data.Devices[entityIdx].Kind, dbIdSource, false, null, null);

            StoreResult.Inc(CdbStorerResult.EntityEnum.Devs, isInserted);
        }


        private void StoreChans()
        {
            Channel chan = data.Channels[entityIdx];

            // Single throws unless exactly one device has the channel's DeviceId; that exception
            // ends the run in Error.
            Melvitia.RecordCodecs.Device dev = data.Devices.Single(d => d.Id == chan.DeviceId);

            int dbIdChan;
            int dbIdChanData;

            GenericDataTypeEnum dataType = ChannelTypeToDataTypeEnum(chan);

            bool isInserted = false;

            // NOTE: dataType is calculated from type of device channel

            switch (dataType)
            {
                case GenericDataTypeEnum.DataAnalog:
                    AnalogChannel anlgChan = (AnalogChannel)chan;

                    // Decimals are passed as a byte, so values outside 0–255 are rejected here
                    // instead of being wrapped by the cast.
                    if ((anlgChan.QuantityDecs < 0) || (anlgChan.QuantityDecs > 255))
                    {
                        throw new Exception(StrConst.FixExceptionDecsOutOfByte);
                    }

                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber,
                       dataType, chan.Description, anlgChan.QuantityName, anlgChan.QuantityUnit,
                       (byte)anlgChan.QuantityDecs, anlgChan.IsAverageValue, null, null, DataOriginEnum.MultilogDevice,
                       dbIdSource, out dbIdChan, out dbIdChanData);
                    break;

                case GenericDataTypeEnum.DataBinary:
                    BinaryChannel binChan = (BinaryChannel)chan;

                    // Binary channels pass SignalName in the quantity slot and their two state
                    // titles; unit, decimals and the average flag are fixed to empty, 0 and false.
                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber,
                       dataType, chan.Description, binChan.SignalName, String.Empty, 0, false, binChan.StateLTitle, binChan.StateHTitle,
                       DataOriginEnum.MultilogDevice, dbIdSource, out dbIdChan, out dbIdChanData);
                    break;

                case GenericDataTypeEnum.DataAlarm:
                    // Alarm channels pass only the description; every other descriptive field is
                    // empty or zero.
                    isInserted = cdb.procInsertMulChannel(dev.SerialNumber, chan.PhysicalNumber,
                       dataType, chan.Description, String.Empty, String.Empty, 0, false, String.Empty, String.Empty,
                       DataOriginEnum.MultilogDevice, dbIdSource, out dbIdChan, out dbIdChanData);
                    break;

                default:
                    throw new Exception(StrConst.FixExceptionChansUnknownDataType);
            }

            // This check runs after the database insert, so a duplicate id stops the run with that
            // channel already stored.
            if (virtChanSearchTable.ContainsKey(chan.Id))
            {
                throw new Exception(String.Format(StrConst.FmtExceptionCannotInsertSameKey, chan.Id));
            }

            virtChanSearchTable.Add(chan.Id, new Tuple<int, GenericDataTypeEnum, Channel>(dbIdChanData, dataType, chan));

            StoreResult.Inc(CdbStorerResult.EntityEnum.Chans, isInserted);
        } // private void StoreChans()


        /// <summary>
        /// Stores the sample at entityIdx with one procedure call, chosen by the channel's data
        /// type recorded in StoreChans. The sample's runtime type must match that type, otherwise
        /// the cast throws InvalidCastException and the run ends in Error.
        /// </summary>
        private void StoreData()
        {
            Sample smpl = data.Samples[entityIdx];

            Tuple<int, GenericDataTypeEnum, Channel> chanData = virtChanSearchTable[smpl.ChannelId];

            int dbIdChanData = chanData.Item1;

            GenericDataTypeEnum dataType = chanData.Item2;

            Channel chan = chanData.Item3;

            // NOTE: dataType is calculated from type of device channel

            bool isInserted = false;

            switch (dataType)
            {
                case GenericDataTypeEnum.DataAnalog:
                    // NOTE: For safe, because maybe not proper store method was called by mpf3 author (class Melvitia.Rcd)

                    if (!((AnalogChannel)chan).IsAverageValue)
                    {
                        // Non-average channels carry only a value, so min and max are sent as
                        // null.
                        AnalogSample analogSample = (AnalogSample)smpl;

                        isInserted = cdb.procInsertMulDataAnalog(dbIdChanData, smpl.DateTime, dbIdSource,
                            analogSample.Value, null, null,
                            smpl.Interrupt, analogSample.Alarm1State, analogSample.Alarm2State);
                    }
                    else
                    {
                        // Average channels also carry ValueMin and ValueMax.
                        AnalogAverageSample analogAvrgSample = (AnalogAverageSample)smpl;

                        isInserted = cdb.procInsertMulDataAnalog(dbIdChanData, smpl.DateTime, dbIdSource,
                            analogAvrgSample.Value,
                            analogAvrgSample.ValueMin,
                            analogAvrgSample.ValueMax,
                            smpl.Interrupt, analogAvrgSample.Alarm1State, analogAvrgSample.Alarm2State);
                    }

                    break;

                case GenericDataTypeEnum.DataBinary:
                    BinarySample binSample = (BinarySample)smpl;

                    isInserted = cdb.procInsertMulDataBinary(dbIdChanData, smpl.DateTime, dbIdSource,
                        binSample.State, smpl.Interrupt, binSample.Alarm1State, binSample.Alarm2State);

                    break;

                case GenericDataTypeEnum.DataAlarm:
                    AlarmSampleMultilogger alarmSample = (AlarmSampleMultilogger)smpl;

                    // Each 16-bit alarm-state word is split into two bytes, high byte first, by
                    // AlarmSampleAlarmsIntToCdbBytes, and the action enum is translated to its
                    // byte code.
                    isInserted = cdb.procInsertMulAlarm(dbIdChanData, alarmSample.DateTime, dbIdSource,
                        alarmSample.Interrupt,
                        AlarmSampleAlarmsIntToCdbBytes(alarmSample.Alarm1States),
                        AlarmSampleAlarmsIntToCdbBytes(alarmSample.Alarm2States),
                        AStateHelper.GetCdbMulAlarmFlagsFromAlarmSampleAsBytes(alarmSample),
                        AlarmSampleActionToByte(alarmSample.AlarmAction));

                    break;

                default:
                    throw new Exception(StrConst.FixExceptionDataUnknownDataType);
            }

            StoreResult.Inc(CdbStorerResult.EntityEnum.Data, isInserted);
        } // private void StoreData()


        /// <summary>
        /// Encodes the sample at entityIdx as one ASCII row ending in '\r' and appends it to the
        /// buffer for its data type. It then flushes any buffer that is full, or any non-empty
        /// buffer at the last sample. Each of the three buffers fills and flushes on its own, so
        /// analog, binary and alarm rows reach the database at different calls.
        /// </summary>
        private void StoreDataBatch()
        {
            Sample smpl = data.Samples[entityIdx];

            Tuple<int, GenericDataTypeEnum, Channel> chanData = virtChanSearchTable[smpl.ChannelId];

            int dbIdChanData = chanData.Item1;

            GenericDataTypeEnum dataType = chanData.Item2;

            Channel chan = chanData.Item3;

            byte[] encRow = null;

            int encRowLen = 0;

            switch (dataType)
            {
                case GenericDataTypeEnum.DataAnalog:
                    // NOTE: For safe, because maybe not proper store method was called by mpf3 author (class Melvitia.Rcd)

                    if (!((AnalogChannel)chan).IsAverageValue)
                    {
                        AnalogSample analogSample = (AnalogSample)smpl;

                        // Analog row fields are channel-data id; timestamp; value; min; max; flag
                        // byte. Non-average samples leave min and max empty, so id 12 with value
                        // 3.5 and only the interrupt set gives 12;time;3.5;;;1.
                        encRow = Encoding.ASCII.GetBytes(string.Format(StrConst.FmtStoreDataBatchAnalog + '\r',
                            dbIdChanData,
                            smpl.DateTime.ToString(StrConst.FixDTFormatISO8601),
                            DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(analogSample.Value)),
                            String.Empty,
                            String.Empty,
                            (EncInterruptAl1Al2(analogSample)).ToString()));

                        encRowLen = encRow.Length;

                        Array.Copy(encRow, 0, encAnlgRows, encAnlgCnt, encRowLen);
                        
                        encAnlgCnt += encRowLen;
                    }
                    else
                    {
                        AnalogAverageSample analogAvrgSample = (AnalogAverageSample)smpl;

                        // Average samples fill all three value fields, each through
                        // DoubleToDbStrConst, so an absent value leaves its field empty.
                        encRow = Encoding.ASCII.GetBytes(string.Format(StrConst.FmtStoreDataBatchAnalog + '\r',
                            dbIdChanData,
                            smpl.DateTime.ToString(StrConst.FixDTFormatISO8601),
                            DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(analogAvrgSample.Value)),
                            DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(analogAvrgSample.ValueMin)),
                            DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(analogAvrgSample.ValueMax)),
                            (EncInterruptAl1Al2(analogAvrgSample)).ToString()));

                        encRowLen = encRow.Length;

                        Array.Copy(encRow, 0, encAnlgRows, encAnlgCnt, encRowLen);

                        encAnlgCnt += encRowLen;
                    }

                    encAnlgSmplCnt++;

                    break;

                case GenericDataTypeEnum.DataBinary:
                    BinarySample binSample = (BinarySample)smpl;

                    // Binary row fields are channel-data id; timestamp; state as 0 or 1; flag
                    // byte.
                    encRow = Encoding.ASCII.GetBytes(string.Format(StrConst.FmtStoreDataBatchBinary + '\r',
                        dbIdChanData,
                        smpl.DateTime.ToString(StrConst.FixDTFormatISO8601),
                        binSample.State ? StrConst.FixBinaryState1 : StrConst.FixBinaryState0,
                        (EncInterruptAl1Al2(binSample)).ToString()));

                    encRowLen = encRow.Length;

                    Array.Copy(encRow, 0, encBinRows, encBinCnt, encRowLen);
                    
                    encBinCnt += encRowLen;
                    encBinSmplCnt++;

                    break;

                case GenericDataTypeEnum.DataAlarm:
                    AlarmSampleMultilogger alarmSample = (AlarmSampleMultilogger)smpl;

                    // Alarm row fields are channel-data id; timestamp; both alarm-state words as
                    // decimal numbers; alarm flags; action code; and interrupt as 0 or 1. Unlike
                    // analog and binary rows, the interrupt here is its own field rather than a
                    // bit in a flag byte.
                    encRow = Encoding.ASCII.GetBytes(string.Format(StrConst.FmtStoreDataBatchAlarm + '\r',
                        dbIdChanData,
                        smpl.DateTime.ToString(StrConst.FixDTFormatISO8601),
                        alarmSample.Alarm1States.ToString(),
                        alarmSample.Alarm2States.ToString(),
                        AStateHelper.GetCdbMulAlarmFlagsFromAlarmSampleAsInt(alarmSample).ToString(),
                        AlarmSampleActionToByte(alarmSample.AlarmAction).ToString(),
                        (smpl.Interrupt ? StrConst.FixInterruptState1 : StrConst.FixInterruptState0)));

                    encRowLen = encRow.Length;

                    Array.Copy(encRow, 0, encAlrmRows, encAlrmCnt, encRowLen);

                    encAlrmCnt += encRowLen;
                    encAlrmSmplCnt++;

                    break;

                default:
                    throw new Exception(StrConst.FixExceptionDataUnknownDataType);
            }

            // Flush when the buffer has reached 100000 bytes or this is the last sample; the
            // encAnlgCnt > 0 test skips an empty call, for example when the recording has no
            // analog samples.
            if (((encAnlgCnt >= BATCH_ENC_DATA_SIZE) || (entityIdx >= (samplesCnt - 1))) && (encAnlgCnt > 0))
            {
                // Only the used bytes are copied out, so the procedure receives exactly encAnlgCnt
                // bytes holding encAnlgSmplCnt rows.
                encRow = new byte[encAnlgCnt];
                Array.Copy(encAnlgRows, encRow, encAnlgCnt);

                int inserted;
                int ignored;

                cdb.procInsertMulDataAnalogBatch(dbIdSource, encAnlgSmplCnt, encRow, out inserted, out ignored);
                // The batch call reports totals, which are added to the sample counters.
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, inserted, ignored);

                // Resetting the count reuses the buffer from offset 0; stale bytes beyond it are
                // overwritten before they are read again.
                encAnlgCnt = 0;
                encAnlgSmplCnt = 0;
            }

            // Same flush rule for binary rows.
            if (((encBinCnt >= BATCH_ENC_DATA_SIZE) || (entityIdx >= (samplesCnt - 1))) && (encBinCnt > 0))
            {
                encRow = new byte[encBinCnt];
                Array.Copy(encBinRows, encRow, encBinCnt);

                int inserted;
                int ignored;

                cdb.procInsertMulDataBinaryBatch(dbIdSource, encBinSmplCnt, encRow, out inserted, out ignored);
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, inserted, ignored);

                encBinCnt = 0;
                encBinSmplCnt = 0;
            }

            // Same flush rule for alarm rows.
            if (((encAlrmCnt >= BATCH_ENC_DATA_SIZE) || (entityIdx >= (samplesCnt - 1))) && (encAlrmCnt > 0))
            {
                encRow = new byte[encAlrmCnt];
                Array.Copy(encAlrmRows, encRow, encAlrmCnt);

                int inserted;
                int ignored;

                cdb.procInsertMulAlarmBatch(dbIdSource, encAlrmSmplCnt, encRow, out inserted, out ignored);
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, inserted, ignored);

                encAlrmCnt = 0;
                encAlrmSmplCnt = 0;
            }
        } // private void StoreDataBatch()


        /// <summary>
        /// Maps the runtime channel subtype to its data type; any other subtype throws
        /// ArgumentException, which ProcessPart turns into Error.
        /// </summary>
        private static GenericDataTypeEnum ChannelTypeToDataTypeEnum(Channel chan)
        {
            if (chan is AnalogChannel)
            {
                return GenericDataTypeEnum.DataAnalog;
            }
            else if (chan is BinaryChannel)
            {
                return GenericDataTypeEnum.DataBinary;
            }
            else if (chan is AlarmChannel)
            {
                return GenericDataTypeEnum.DataAlarm;
            }
            else
            {
                throw new ArgumentException(StrConst.FixExceptionUnknownArgChannelType);
            }
        }


        /// <summary>
        /// Packs interrupt into bit 0, alarm 1 into bit 1 and alarm 2 into bit 2, and returns the
        /// decimal text; interrupt and alarm 2 set give 1 | 4 = "5".
        /// </summary>
        private static string EncInterruptAl1Al2(SampleWithAlarms smpl)
        {
            byte enc = 0;

            if (smpl.Interrupt) { enc = 0x01; }
            if (smpl.Alarm1State) { enc |= 0x02; }
            if (smpl.Alarm2State) { enc |= 0x04; }

            return enc.ToString();
        }


        /// <summary>
        /// Null gives an empty field. Otherwise the current-culture text is used with commas turned
        /// into periods, so a culture that writes 12,5 still yields 12.5.
        /// </summary>
        private static string DoubleToDbStrConst(double? value)
        {
            if (!value.HasValue)
            {
                return String.Empty;
            }

            string res = value.ToString();
            return res.Replace(',', '.');
        }


        /// <summary>
        /// Splits a 16-bit alarm word into two bytes, high byte first: bits 0–7 go to index 1, and
        /// bits 8–15, shifted down by 8, go to index 0. For example, 0x0102 gives {0x01, 0x02}.
        /// </summary>
        public static byte[] AlarmSampleAlarmsIntToCdbBytes(ushort alarmsInt)
        {
            byte[] alarmsBytes = new byte[2];

            for (int b = 0; b < 16; b++)
            {
                alarmsBytes[1 - (b / 8)] = (byte)(alarmsBytes[1 - (b / 8)] | ((alarmsInt & (1 << b)) >> ((b / 8) * 8)));
            }

            return alarmsBytes;
        }


        /// <summary>
        /// Translates the action through an explicit table, so the stored codes 0–5 do not depend
        /// on the enum's numeric values; any other value throws ArgumentException.
        /// </summary>
        public static byte AlarmSampleActionToByte(AlarmActionsMultilogger action)
        {
            switch (action)
            {
                case AlarmActionsMultilogger.NotDefined: return (byte)0x00;
                case AlarmActionsMultilogger.AdditionalTimer: return (byte)0x01;
                case AlarmActionsMultilogger.PPL: return (byte)0x02;
                case AlarmActionsMultilogger.DailyInventory: return (byte)0x03;
                case AlarmActionsMultilogger.WinterySwitchingOff: return (byte)0x04;
                case AlarmActionsMultilogger.UpdateMemory: return (byte)0x05;
                default:
                    throw new ArgumentException(StrConst.FixExceptionUnknownArgActionType);
            }
        }


    } // public class CdbMultiloggerDataStorer
}
