using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Melvitia.MSXUtils;
using Melvitia.ObtaZa;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.ObtaZaStorers.Common;



namespace Melvitia.ObtaZaStorers
{
    public abstract class CdbDataStorer
    {
        protected Cdb cdb;
        protected RecordData data;
        private MSXDevType devType;
        private string sourceName;

        protected CdbStorerDoStateEnum doState;
        protected int dbIdSource;
        /// <summary>
        /// Index of current Channel or Sample in it's List.
        /// </summary>
        protected int entityIdx;


        protected byte[] encAnlgRows;
        /// <summary>
        /// - Expected batch size to insert into DB is 100000 bytes.
        /// - When sample is readed from the x file is encoded into batch and added to encAnlgRows at index encAnlgCnt.
        /// - Batch array must be big enough to handle next sample when encAnlgCnt is near 100000 and to store it completly (safe size).
        /// - Safe size is computed for worst case: ~128B DateTime value (bad case) + 50B float value o 10B flasg (worst case).
        /// </summary>
        protected byte[] encBinRows;
        /// <summary>
        /// - Expected batch size to insert into DB is 100000 bytes.
        /// - When sample is readed from the x file is encoded into batch and added to encAnlgRows at index encAnlgCnt.
        /// - Batch array must be big enough to handle next sample when encAnlgCnt is near 100000 and to store it completly (safe size).
        /// - Safe size is computed for worst case: ~128B DateTime value (bad case) + 50B float value o 10B flasg (worst case).
        /// </summary>
        protected byte[] encAlrmRows;
        /// <summary>
        /// - Expected batch size to insert into DB is 100000 bytes.
        /// - When sample is readed from the x file is encoded into batch and added to encAnlgRows at index encAnlgCnt.
        /// - Batch array must be big enough to handle next sample when encAnlgCnt is near 100000 and to store it completly (safe size).
        /// - Safe size is computed for worst case: ~128B DateTime value (bad case) + 50B float value o 10B flasg (worst case).
        /// </summary>
        protected int encAnlgCnt;
        /// <summary>
        /// - Expected batch size to insert into DB is 100000 bytes.
        /// - When sample is readed from the x file is encoded into batch and added to encAnlgRows at index encAnlgCnt.
        /// - Batch array must be big enough to handle next sample when encAnlgCnt is near 100000 and to store it completly (safe size).
        /// - Safe size is computed for worst case: ~128B DateTime value (bad case) + 50B float value o 10B flasg (worst case).
        /// </summary>
        protected int encBinCnt;
        /// <summary>
        /// - Expected batch size to insert into DB is 100000 bytes.
        /// - When sample is readed from the x file is encoded into batch and added to encAnlgRows at index encAnlgCnt.
        /// - Batch array must be big enough to handle next sample when encAnlgCnt is near 100000 and to store it completly (safe size).
        /// - Safe size is computed for worst case: ~128B DateTime value (bad case) + 50B float value o 10B flasg (worst case).
        /// </summary>
        protected int encAlrmCnt;

        protected int encAnlgSmplCnt;
        protected int encBinSmplCnt;
        protected int encAlrmSmplCnt;

        /// <summary>
        /// Search table of virtual channels by MSXUtils.Channel.wID. As MSXUtils.Channel is in MSXUtils and comunication directly with database,
        /// we build a search table with each MSXUtils.Channel.ID, DatabaseID of a virtual channel and it's type.
        /// </summary>
        protected Dictionary<int, Tuple<Int32, GenericDataTypeEnum, Melvitia.RecordCodecs.Channel>> virtChanSearchTable;

        protected int samplesCnt;

        #region Constants
        protected const double DEVICES_PROGRESS_RANGE = 10.0;
        protected const double CHANNELS_PROGRESS_RANGE = 20.0;
        protected const double SAMPLES_PROGRESS_RANGE = 70.0;

        protected const int BATCH_ENC_DATA_SIZE = 100000;
        protected const int BATCH_ENC_DATA_SAFE_TAIL_SIZE = 150;
        protected const int BATCH_PART_SMPLS_CNT = 100;
        #endregion Constants

        #region Properties
        /// <summary>
        /// Gives an information about instance's state. Must be implement as part of the problem solution.
        /// </summary>
        public CdbStorerStateEnum State { get; protected set; }
        /// <summary>
        /// Gives an information about currently processed part. Must be implement as part of the problem solution.
        /// </summary>
        public byte Progress { get; protected set; }
        /// <summary>
        /// Entety store summary.
        /// </summary>
        public CdbStorerResult StoreResult { get; protected set; }
        /// <summary>
        /// Error message if State == CdbStorerStateEnum.Error.
        /// </summary>
        public string ErrorMsg { get; protected set; }
        #endregion Properties


        protected abstract void StoreDev();
        protected abstract bool StoreChan(RecordCodecs.Channel chan, RecordCodecs.Device dev, GenericDataTypeEnum dataType, ref int DbIdVirtCh);
        protected abstract void StoreData(RecordCodecs.Sample smpl, RecordCodecs.Channel chan, int DbIdVirtCh, GenericDataTypeEnum dataType);
        protected abstract void StoreDataBatch(RecordCodecs.Sample smpl, RecordCodecs.Channel chan, int DbIdVirtCh, GenericDataTypeEnum dataType);

        /// <summary>
        /// Batch methods currently used in constructor of CdbDataStorer.
        /// </summary>
        protected bool useBatchStore = true;

        /// <summary>
        /// Creates an instance of the class an sets the most basic parameters.
        /// </summary>
        /// <param name="cdb">An open database connection.</param>
        /// <param name="data">Data to save.</param>
        /// <param name="devType">Device type of the data to save.</param>
        /// <param name="sourceName">File name where data are readed from.</param>
        public CdbDataStorer(Cdb cdb, bool useBatchStore, RecordData data, MSXDevType devType, string sourceName)
        {
            if (cdb == null)
            {
                throw new ArgumentNullException("cdb");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (sourceName == null)
            {
                throw new ArgumentNullException("sourceName");
            }

            this.cdb = cdb;
            this.useBatchStore = useBatchStore;
            this.data = data;
            this.devType = devType;
            this.sourceName = sourceName;

            State = CdbStorerStateEnum.NoData;
            StoreResult = new CdbStorerResult();

            virtChanSearchTable = new Dictionary<int, Tuple<Int32, GenericDataTypeEnum, Melvitia.RecordCodecs.Channel>>();

            encAnlgRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];
            encBinRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];
            encAlrmRows = new byte[BATCH_ENC_DATA_SIZE + BATCH_ENC_DATA_SAFE_TAIL_SIZE];

        }

        /// <summary>
        /// Create an instance of the class for specified device type.
        /// </summary>
        public static CdbDataStorer Create(Cdb cdb, RecordData data, MSXDevType devType, string sourceName)
        {
            switch (devType)
            {
                case MSXDevType.Multilogger:
                    return new ObtaZaStorers.Multilogger.CdbMultiloggerDataStorer(cdb, true, data, devType, sourceName);
                case MSXDevType.RSLogger:
                    return new ObtaZaStorers.RSLogger.CdbRSLoggerDataStorer(cdb, true, data, devType, sourceName);
                case MSXDevType.ULogger:
                    return new ObtaZaStorers.ULogger.CdbULoggerDataStorer(cdb, true, data, devType, sourceName);
                default: throw new NotImplementedException(string.Format("CdbStorer.FullStore() not implemented for MsxEntries.DevType: {0}", devType));
            }
        }

        public static CdbStorerResult FullStore(Cdb cdb, RecordData data, MSXDevType devType, string sourceName, EventHandler<ProgressEventArgs> OnProgress)
        {
            CdbDataStorer storer = CdbDataStorer.Create(cdb, data, devType, sourceName);
            storer.Init();

            do
            {
                storer.ProcessPart();
                if (OnProgress != null)
                {
                    OnProgress(null, new ProgressEventArgs() { Progress = storer.Progress });
                }
            } while (storer.State == CdbStorerStateEnum.InProgress);

            if (storer.State != CdbStorerStateEnum.Done)
            {
                throw new Exception("Storing data to database failed: " + storer.ErrorMsg);
            }

            return storer.StoreResult;
        }

        public void Init()
        {
            State = CdbStorerStateEnum.InicDone; //NOTE: implement inits no matter if data exists or not, so final State is at least CdbStorerStateEnum.InicDone
            StoreResult.Clear();
            virtChanSearchTable.Clear();
            Progress = 0;
            ErrorMsg = string.Empty;

            dbIdSource = 0;
            encAnlgCnt = 0;
            encBinCnt = 0;
            encAlrmCnt = 0;

            encAnlgSmplCnt = 0;
            encBinSmplCnt = 0;
            encAlrmSmplCnt = 0;

            // the batches are written out at the last sample that is stored: skipped samples after it would leave them unwritten
            samplesCnt = data.Samples.FindLastIndex(smpl => !(smpl is ModemSampleULogger)) + 1;
        }

        /// <summary>
        /// Completes one part of MSX data load and save.
        /// Because saving MSX data can be SlowProcess, than MSX data loader implementation is divided into parts, to
        /// avoid freeze of user interface (UI).
        /// This function returns when smallest possible part of MSX data is loaded, so in UI is displayed an information about data load progress 
        /// after it's return.
        /// </summary>
        public void ProcessPart()
        {
            if (State != CdbStorerStateEnum.InicDone && State != CdbStorerStateEnum.InProgress)
            {
                throw new Exception("DldbMultiloggerDataStorer.ProcessPart: Incorrect call. Storer must be in InicDone or InProgress state.");
            }

            if (State == CdbStorerStateEnum.InicDone)
            {
                State = CdbStorerStateEnum.InProgress;
                doState = CdbStorerDoStateEnum.DoSource;
            }

            try
            {
                switch (doState)
                {
                    case CdbStorerDoStateEnum.DoSource:
                        {
                            StoreSource();
                            doState = CdbStorerDoStateEnum.PreDevs;
                            break;
                        }

                    case CdbStorerDoStateEnum.PreDevs:
                        {
                            entityIdx = 0;
                            doState = CdbStorerDoStateEnum.DoDevs;
                            break;
                        }

                    case CdbStorerDoStateEnum.DoDevs:
                        {
                            if (entityIdx < data.Devices.Count)
                            {
                                StoreDev();
                                Progress = (byte)Math.Round(((entityIdx + 1) * 1.0 / data.Devices.Count) * DEVICES_PROGRESS_RANGE);

                                entityIdx++;
                            }
                            else
                            {
                                doState = CdbStorerDoStateEnum.PreChans;
                            }
                            break;
                        }

                    case CdbStorerDoStateEnum.PreChans:
                        {
                            entityIdx = 0;
                            doState = CdbStorerDoStateEnum.DoChans;
                            break;
                        }

                    case CdbStorerDoStateEnum.DoChans:
                        {
                            if (entityIdx < data.Channels.Count)
                            {
                                StoreChan();
                                Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + ((entityIdx + 1) * 1.0 / data.Channels.Count) * CHANNELS_PROGRESS_RANGE);

                                entityIdx++;
                            }
                            else
                            {
                                doState = CdbStorerDoStateEnum.PreSamples;
                            }
                            break;
                        }

                    case CdbStorerDoStateEnum.PreSamples:
                        {
                            entityIdx = 0;
                            doState = CdbStorerDoStateEnum.DoSamples;
                            break;
                        }

                    case CdbStorerDoStateEnum.DoSamples:
                        {
                            if (useBatchStore)
                            {
                                for (int i = 0; entityIdx < data.Samples.Count && i < BATCH_PART_SMPLS_CNT; i++)
                                {
                                    StoreDataBatch();
                                    entityIdx++;
                                }

                                if (entityIdx < data.Samples.Count)
                                {
                                    Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE + ((entityIdx + 1) * 1.0 / data.Samples.Count) * SAMPLES_PROGRESS_RANGE);
                                }
                                else
                                {
                                    Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE + SAMPLES_PROGRESS_RANGE);
                                    State = CdbStorerStateEnum.Done;
                                }
                            }
                            else
                            {
                                if (entityIdx < data.Samples.Count)
                                {
                                    StoreData();
                                    Progress = (byte)Math.Round(DEVICES_PROGRESS_RANGE + CHANNELS_PROGRESS_RANGE + ((entityIdx + 1) * 1.0 / data.Samples.Count) * SAMPLES_PROGRESS_RANGE);

                                    entityIdx++;
                                }
                                else
                                {
                                    State = CdbStorerStateEnum.Done;
                                }
                            }
                            break;
                        }
                    default:
                        {
                            throw new Exception("DldbMultiloggerDataStorer.ProcessPart: Unknown doState");
                        }
                }// switch(doState)
            }
            catch (Exception e)
            {
                State = CdbStorerStateEnum.Error;
                ErrorMsg = e.Message;
            }
        }

        /// <summary>
        /// Converts MSXDevType to SourceTypeEnum.
        /// </summary>
        private SourceTypeEnum MSXDevTypeToSourceType(MSXDevType msxDevType)
        {
            switch (msxDevType)
            {
                case MSXDevType.Multilogger: return SourceTypeEnum.MultiloggerFile;
                case MSXDevType.RSLogger: return SourceTypeEnum.RSLoggerFile;
                case MSXDevType.ULogger: return SourceTypeEnum.ULoggerFile;
                default: throw new NotImplementedException(string.Format("CdbDataStorer.MSXDevTypeToSourceType({0})", msxDevType));
            }
        }

        protected void StoreSource()
        {
             cdb.procInsertSource(
                 MSXDevTypeToSourceType(devType),
                 sourceName, string.Empty, GetDtInSQLRange(data.MinDateTime), GetDtInSQLRange(data.MaxDateTime),
                 out dbIdSource);
        }

        protected void StoreChan()
        {
            RecordCodecs.Channel chan = data.Channels[entityIdx];
            RecordCodecs.Device dev = data.Devices.Single(d => d.Id == chan.DeviceId);

            try
            {
                GenericDataTypeEnum dataType = ChannelTypeToDataTypeEnum(chan);
                int virtChanDbId = -1;

                bool sucess = StoreChan(chan, dev, dataType, ref virtChanDbId);

                if (virtChanSearchTable.ContainsKey(chan.Id))
                {
                    throw new Exception(string.Format("DldbMultiloggerDataStorer.StoreChans: can not insert into virtChanSearchTable, because it already contains key {0}", chan.Id));
                }

                virtChanSearchTable.Add(chan.Id, new Tuple<int, GenericDataTypeEnum, RecordCodecs.Channel>(virtChanDbId, dataType, chan));

                StoreResult.Inc(CdbStorerResult.EntityEnum.Chans, sucess);

            }
            catch (NotSupportedException)
            {
                // just not supported channel types catched
            }
        }

        private void StoreDataPreparer(out RecordCodecs.Sample smpl, out RecordCodecs.Channel chan, out int DbIdVirtCh, out GenericDataTypeEnum dataType)
        {
            smpl = data.Samples[entityIdx];

            if (smpl is ModemSampleULogger)
            {
                throw new NotSupportedException();
            }

            Tuple<int, GenericDataTypeEnum, Melvitia.RecordCodecs.Channel> searchTableResultTuple = null;

            try
            {
                searchTableResultTuple = virtChanSearchTable[smpl.ChannelId];
            }
            catch
            {
                throw new Exception(string.Format("Channel not found in \"virtChanSearchTable\" by smpl.ChannelId {0}. smpl.DateTime is {1}.", smpl.ChannelId, smpl.DateTime));
            }

            DbIdVirtCh = searchTableResultTuple.Item1;
            dataType = searchTableResultTuple.Item2;
            chan = searchTableResultTuple.Item3;

            if (smpl.DataType != chan.DataType)
            {
                throw new Exception(string.Format("Channel and Sample DataType mismatch. smpl.ChannelId is {0}. smpl.DateTime is {1}.", smpl.ChannelId, smpl.DateTime));
            }
        }
        private void StoreData()
        {
            try
            {
                RecordCodecs.Sample smpl;
                RecordCodecs.Channel chan;
                int DbIdVirtCh;
                GenericDataTypeEnum dataType;

                StoreDataPreparer(out smpl, out chan, out DbIdVirtCh, out dataType);

                StoreData(smpl, chan, DbIdVirtCh, dataType);
            }
            catch(NotSupportedException)
            {
                // Just not supported sample types catched
            }
        }

        private void StoreDataBatch()
        {
            try
            {
                RecordCodecs.Sample smpl;
                RecordCodecs.Channel chan;
                int DbIdVirtCh;
                GenericDataTypeEnum dataType;

                StoreDataPreparer(out smpl, out chan, out DbIdVirtCh, out dataType);

                StoreDataBatch(smpl, chan, DbIdVirtCh, dataType);
                return;
            }
            catch (NotSupportedException)
            {
                // Just not supported sample types catched
            }
        }
        
        protected static string DoubleToDbStrConst(double? value)
        {
            return (value != null) ? value.ToString().Replace(',', '.') : string.Empty;
        }

        private static GenericDataTypeEnum ChannelTypeToDataTypeEnum(RecordCodecs.Channel chan)
        {
            switch (chan.DataType)
            {
                case RecordCodecs.DataTypeEnum.Analog: return GenericDataTypeEnum.Real;
                case RecordCodecs.DataTypeEnum.Binary: return GenericDataTypeEnum.Integer;
                case RecordCodecs.DataTypeEnum.File: return GenericDataTypeEnum.File;
                case RecordCodecs.DataTypeEnum.Alarm: return GenericDataTypeEnum.Alarm;
                case RecordCodecs.DataTypeEnum.String: throw new NotSupportedException();
                default:
                    {
                        throw new ArgumentException("Unknown type of argument chan");
                    }
            }
        }

        private DateTime? GetDtInSQLRange(DateTime dt)
        {
            if (dt >= new DateTime(1753, 1, 01) && dt <= new DateTime(9999, 1, 1))
            {
                return dt;
            }

            return null;
        }

        protected static string EncInterruptAl1Al2(Melvitia.RecordCodecs.Sample smpl)
        {
            byte encVal1 = 0;

            if (smpl.Interrupt)
            {
                encVal1 = 0x01;
            }
            if (smpl.Alarm1State)
            {
                encVal1 |= 0x02;
            }
            if (smpl.Alarm2State)
            {
                encVal1 |= 0x04;
            }

            return encVal1.ToString();
        }

        #region Internal classes
        public class ProgressEventArgs : EventArgs
        {
            public int Progress
            {
                get;
                set;
            }
        }
        #endregion Internal classes
    }
}
