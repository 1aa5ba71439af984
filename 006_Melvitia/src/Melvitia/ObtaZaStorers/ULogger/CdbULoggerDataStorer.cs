/*
 * Stores the samples of one decoded ULogger file in the database, as the ULogger variant of
 * CdbDataStorer. The base class's ProcessPart calls StoreDev once per device, StoreChan once per
 * supported channel, and then StoreData or StoreDataBatch once per sample. The shared field
 * entityIdx tells each call which item to take, and the base fills dbIdSource before any of these
 * calls run. Batch mode builds ASCII rows in three buffers owned by the base class, one each for
 * analog, binary and alarm data. Each buffer is sent to its own batch procedure when it fills up
 * or when the last stored sample is reached.
 */
using Melvitia.ObtaZa;
using Melvitia.MSXUtils;
using Melvitia.Types;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.ObtaZaStorers.Common;
using System;
using System.Text;



namespace Melvitia.ObtaZaStorers.ULogger
{
    public class CdbULoggerDataStorer : CdbDataStorer
    {
        /// <summary>
        /// Create always passes true for useBatchStore, so samples then go through StoreDataBatch
        /// unless the caller builds the storer directly with false.
        /// </summary>
        public CdbULoggerDataStorer(Cdb cdb, bool useBatchStore, RecordCodecs.RecordData data, MSXDevType devType, string sourceName)
            : base(cdb, useBatchStore, data, devType, sourceName)
        { }

        /// <summary>
        /// Inserts the device at entityIdx, which the base class's DoDevs step sets. It links the
        /// device to the source row through dbIdSource.
        /// </summary>
        protected override void StoreDev()
        {
            RecordCodecs.Device dev = data.Devices[entityIdx];

            // The file holds no battery or power-save state, so those arguments are null and the
            // refresh flag is false.
            bool sucess = cdb.procInsertULogger(((int?)dev.SerialNumber),
                    dev.Description,
                    ((int?)dev.KindActual),
                    ((int?)dbIdSource),
                    false, //RefreshBatteryLevelSoon
                    null, //BatteryLevel
                    null, //BatteryVoltage
                    null, //PowerSaveMode
                    null //PowerSaveEndInSec
                    );
            // Counts a success or a failure but does not stop on failure; only an exception moves
            // the storer to the Error state.
            StoreResult.Inc(CdbStorerResult.EntityEnum.Devs, sucess);               
        }

        /// <summary>
        /// Returns whether the channel insert succeeded and passes back the virtual channel's
        /// database id through DbIdVirtCh. The base class keys that id by chan.Id so that later
        /// samples can find it.
        /// </summary>
        protected override bool StoreChan(RecordCodecs.Channel chan, RecordCodecs.Device dev, GenericDataTypeEnum dataType, ref int DbIdVirtCh)
        {
            bool sucess=false;
            int retChanDataID = -1;

            switch (dataType)
            {
                case GenericDataTypeEnum.Real:
                    {
                        // Real channels must be AnalogChannel. A channel of any other class throws
                        // InvalidCastException, which ProcessPart catches and turns into the Error
                        // state.
                        RecordCodecs.AnalogChannel anlgChan = (RecordCodecs.AnalogChannel)chan;

                        // Guards the (byte?) cast below, which would otherwise wrap without an
                        // error: for example, 300 would be stored as 44.
                        if (anlgChan.QuantityDecs > Byte.MaxValue || anlgChan.QuantityDecs < Byte.MinValue)
                        {
                            throw new Exception("DldbULoggerDataStorer.StoreChans: anlgChan.QuantityDecs out of byte range"); 
                        }
                        
                        // The ULogger procedure takes the device serial number and the channel's
                        // physical number. The second out value, retChanDataID, is not used after
                        // the call.
                        sucess = cdb.procInsertULoggerChannel(
                            ((int?)dev.SerialNumber),
                            ((int?)chan.PhysicalNumber),
                            dataType,
                            chan.Description,
                            anlgChan.QuantityName,
                            anlgChan.QuantityUnit,
                            ((byte?)anlgChan.QuantityDecs),
                            ((bool?)anlgChan.IsAverage),
                            null, //AlarmName
                            null, //AlarmState 
                            DataOriginEnum.Recorded, // DataOriginEnum
                            ((int?)dbIdSource),
                            out DbIdVirtCh,
                            out retChanDataID);
                        break;
                    }
                case GenericDataTypeEnum.Integer:
                    {
                        RecordCodecs.BinaryChannel binChan = (RecordCodecs.BinaryChannel)chan;
                        
                        // For binary channels, the signal name goes in the quantity-name position,
                        // and the low and high state titles go in the two alarm name/state
                        // positions. Unit, decimals and averaging are fixed to empty, 0 and false.
                        sucess = cdb.procInsertULoggerChannel(
                            ((int?)dev.SerialNumber),
                            ((int?)chan.PhysicalNumber),
                            dataType,
                            chan.Description,
                            binChan.SignalName,
                            string.Empty, //QuantityUnit
                            ((byte?)0), // QuantityDecs
                            ((bool?)false), // IsAverage
                            binChan.StateLTitle,
                            binChan.StateHTitle,
                            DataOriginEnum.Recorded, // DataOriginEnum
                            ((int?)dbIdSource),
                            out DbIdVirtCh,
                            out retChanDataID);
                        break;
                    }
                case GenericDataTypeEnum.File:
                    {
                        // File-typed channels all get the fixed description "Alarm channel" and
                        // empty text fields; their samples are later handled as ULogger alarm
                        // samples.
                        sucess = cdb.procInsertULoggerChannel(
                            ((int?)dev.SerialNumber),
                            ((int?)chan.PhysicalNumber),
                            dataType,
                            "Alarm channel",
                            string.Empty, // QuantityName
                            string.Empty, // QuantityUnit
                            ((byte?)0), // QuantityDecs
                            ((bool?)false), // IsAverage
                            String.Empty, // AlarmName
                            String.Empty, // AlarmState
                            DataOriginEnum.Recorded, // DataOriginEnum
                            ((int?)dbIdSource),
                            out DbIdVirtCh,
                            out retChanDataID);
                        break;
                        
                    }
                // Any other GenericDataTypeEnum value throws a plain Exception. Unlike
                // NotSupportedException, the base class does not swallow this, so the whole store
                // ends in the Error state.
                default:
                    {
                        throw new Exception("DldbULoggerDataStorer.StoreChans: Unknown DataTypeEnum");
                    }
            }
            return sucess;
        }
        
        /// <summary>
        /// Inserts a single sample with one procedure call; this is used when useBatchStore is
        /// false. The base class has already checked that the sample's DataType matches the
        /// channel's.
        /// </summary>
        protected override void StoreData(RecordCodecs.Sample smpl, RecordCodecs.Channel chan, int DbIdVirtCh, GenericDataTypeEnum dataType)
        {
            bool sucess=false;

            switch (dataType)
            {
                case GenericDataTypeEnum.Real:
                    {
                        RecordCodecs.AnalogChannel anlgChan = (RecordCodecs.AnalogChannel)chan;

                        // The channel decides the sample class: averaging channels carry
                        // AnalogAverageSample with min and max values, and the others carry
                        // AnalogSample.
                        if (!anlgChan.IsAverage)
                        {
                            RecordCodecs.AnalogSample anlgSmpl = (RecordCodecs.AnalogSample)smpl;

                            // A plain analog sample has no min or max, so both are sent as null.
                            sucess = cdb.procInsertULoggerDataAnalog(
                                (int?)DbIdVirtCh, //@DBIDCHNLDATATVAL
                                (DateTime?)smpl.DateTime, //@EVNTVAL
                                (int?)dbIdSource, //@DBIDFILESRC
                                (FloatAndState)anlgSmpl.Value, //@CHNLDATAVAL
                                (FloatAndState)null, //@CHNLDATAVALMIN
                                (FloatAndState)null, //@CHNLDATAVALMAX
                                smpl.Interrupt, //@FILEDATAINTR
                                anlgSmpl.Alarm1State, //@FILEDATAALRM1STATE
                                anlgSmpl.Alarm2State //@FILEDATAALRM2STATE
                                );
                        }
                        else
                        {
                            RecordCodecs.AnalogAverageSample avgSmpl = (RecordCodecs.AnalogAverageSample)smpl;

                            sucess = cdb.procInsertULoggerDataAnalog(
                                (int?)DbIdVirtCh, //@DBIDCHNLDATATVAL
                                (DateTime?)smpl.DateTime, //@EVNTVAL
                                (int?)dbIdSource, //@DBIDFILESRC
                                (FloatAndState)avgSmpl.Value, //@CHNLDATAVAL
                                (FloatAndState)avgSmpl.ValueMin, //@CHNLDATAVALMIN
                                (FloatAndState)avgSmpl.ValueMax, //@CHNLDATAVALMAX
                                smpl.Interrupt, //@FILEDATAINTR
                                avgSmpl.Alarm1State, //@FILEDATAALRM1STATE
                                avgSmpl.Alarm2State //@FILEDATAALRM2STATE
                                );
                        }
                        break;
                    }
                case GenericDataTypeEnum.Integer:
                    {

                        RecordCodecs.BinarySample binSmpl = (RecordCodecs.BinarySample)smpl;

                        sucess = cdb.procInsertULoggerDataBinary(
                            (int?)DbIdVirtCh, //@DBIDCHNLDATATVAL
                            (DateTime?)smpl.DateTime,
                            (int?)dbIdSource,
                            (bool?)binSmpl.State,
                            smpl.Interrupt, // Interrupt
                            binSmpl.Alarm1State, //@FILEDATAALRM1STATE
                            binSmpl.Alarm2State //@FILEDATAALRM2STATE
                        );

                        break;
                    }
                case GenericDataTypeEnum.File:
                    {
                        // Samples on File-typed channels must be AlarmSampleULogger, or the cast
                        // throws and the storer moves to the Error state.
                        RecordCodecs.ULogger.AlarmSampleULogger alarmSmpl = (RecordCodecs.ULogger.AlarmSampleULogger)smpl;

                        // Each alarm state is truncated to one byte and wrapped in a
                        // single-element array. The action is mapped through
                        // AlarmSampleActionToByte, so it uses the same codes as the batch rows.
                        sucess = cdb.procInsertULoggerAlarm(
                            (int?)DbIdVirtCh, //@DBIDCHNLDATATVAL
                            (DateTime?)smpl.DateTime,
                            (int?)dbIdSource,
                            smpl.Interrupt, // Interrupt
                            new byte[]{ (byte)alarmSmpl.Alarm1States }, //Alarm1State
                            new byte[]{ (byte)alarmSmpl.Alarm2States }, //Alarm2State
                            BeltevoProtoAStateHelper.ULogger.GetCdbAlarmFlagsFromAlarmSampleAsBytes(alarmSmpl), // AlarmFlags
                            CdbULoggerDataStorer.AlarmSampleActionToByte(alarmSmpl.AlarmAction) //Action
                            );

                        break;
                    }
                default:
                    {
                        throw new Exception("DldbULoggerDataStorer.StoreData: Unknown DataTypeEnum");
                    }
            }

            // Counts one data row per call, even when the insert reports failure.
            StoreResult.Inc(CdbStorerResult.EntityEnum.Data, sucess);
        }

        /// <summary>
        /// Encodes one sample as an ASCII row, appends it to the buffer for its type, then checks
        /// all three buffers for a flush. Each row must fit in the 150-byte tail beyond
        /// BATCH_ENC_DATA_SIZE, because a buffer may hold up to 99999 bytes before the append.
        /// </summary>
        protected override void StoreDataBatch(RecordCodecs.Sample smpl, RecordCodecs.Channel chan, int DbIdVirtCh, GenericDataTypeEnum dataType)
        {
            byte[] encRow;
            int newRowSize;
            int retAddedRowsCnt;
            int retUpdatedRowsCnt;

            switch (dataType)
            {
                case GenericDataTypeEnum.Real:
                    {
                        RecordCodecs.AnalogChannel anlgChan = (RecordCodecs.AnalogChannel)chan;

                        if (!anlgChan.IsAverage)
                        {
                            RecordCodecs.AnalogSample anlgSmpl = (RecordCodecs.AnalogSample)smpl;                
                            // Fields are separated by semicolons and the row ends with \r. For
                            // example, id 42, value 12.5, with interrupt and alarm 1 set, gives
                            // "42;<time>;12.5;;;3\r". The two empty fields are the min and max,
                            // and 3 is 0x01|0x02 from EncInterruptAl1Al2.
                            encRow = Encoding.ASCII.GetBytes(
                                string.Format("{0};{1};{2};{3};{4};{5}\r",
                                DbIdVirtCh,
                                smpl.DateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(anlgSmpl.Value)),
                                string.Empty, //MinValue
                                string.Empty, //MinMaxValue
                                EncInterruptAl1Al2(anlgSmpl)
                                ));
                        }
                        else
                        {
                            RecordCodecs.AnalogAverageSample avgSmpl = (RecordCodecs.AnalogAverageSample)smpl;
                            // Average rows fill all six fields. DoubleToDbStrConst turns a comma
                            // decimal into a dot and turns a null value into an empty field.
                            encRow = Encoding.ASCII.GetBytes(
                                string.Format("{0};{1};{2};{3};{4};{5}\r",
                                DbIdVirtCh,
                                smpl.DateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                                DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(avgSmpl.Value)),
                                DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(avgSmpl.ValueMin)),
                                DoubleToDbStrConst(Cdb.FloatAndStateToDBDouble(avgSmpl.ValueMax)),
                                EncInterruptAl1Al2(avgSmpl)
                            ));
                        }

                        // Appends at the buffer's current length and counts the sample; the sample
                        // count is passed to the batch procedure with the bytes.
                        newRowSize = encRow.Length;
                        Array.Copy(encRow, 0, encAnlgRows, encAnlgCnt, newRowSize);
                        encAnlgCnt += newRowSize;
                        encAnlgSmplCnt++;

                        break;
                    }

                case GenericDataTypeEnum.Integer:
                    {
                        RecordCodecs.BinarySample binSmpl = (RecordCodecs.BinarySample)smpl;
                        
                        // A binary row has four fields: a high state is written as "1" and a low
                        // state as "0", followed by the combined interrupt and alarm bits. For
                        // example, "7;<time>;1;2\r" is a high state with only alarm 1 set.
                        encRow = Encoding.ASCII.GetBytes(string.Format("{0};{1};{2};{3}\r",
                            DbIdVirtCh, //@DBIDCHNLDATATVAL
                            smpl.DateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff"), //EVNTVAL
                            (binSmpl.State ? "1" : "0"), // CHNLDATAVAL
                            EncInterruptAl1Al2(binSmpl)
                        ));

                        newRowSize = encRow.Length;
                        Array.Copy(encRow, 0, encBinRows, encBinCnt, newRowSize);
                        encBinCnt += newRowSize;
                        encBinSmplCnt++;

                        break;
                    }
                case GenericDataTypeEnum.File:
                    {
                        RecordCodecs.ULogger.AlarmSampleULogger alarmSmpl = (RecordCodecs.ULogger.AlarmSampleULogger)smpl;

                        // Alarm rows use their own field order, with the interrupt flag last as
                        // "1"/"0" rather than in the combined bit value that the analog and binary
                        // rows use.
                        encRow = Encoding.ASCII.GetBytes(string.Format("{0};{1};{2};{3};{4};{5};{6}\r",
                            DbIdVirtCh, //@DBIDCHNLDATATVAL
                            smpl.DateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff"), //EVNTVAL
                            alarmSmpl.Alarm1States, // Alarm1States
                            alarmSmpl.Alarm2States, // Alarm2States
                            BeltevoProtoAStateHelper.ULogger.GetCdbAlarmFlagsFromAlarmSampleAsInt(alarmSmpl), //Flags
                            CdbULoggerDataStorer.AlarmSampleActionToByte(alarmSmpl.AlarmAction), // Action
                            (smpl.Interrupt ? "1" : "0") // Interrupt
                            ));

                        newRowSize = encRow.Length;
                        Array.Copy(encRow, 0, encAlrmRows, encAlrmCnt, newRowSize);
                        encAlrmCnt += newRowSize;
                        encAlrmSmplCnt++;

                        break;
                    }
                default:
                    {
                        throw new Exception("DldbMultiloggerDataStorer.StoreData: Unknown DataTypeEnum");
                    }
            }


            // Flushes when the buffer reaches 100000 bytes, or at the last stored sample.
            // samplesCnt is one past the last sample that is not ModemSampleULogger, so no rows
            // are left behind when trailing modem samples are skipped. At that point, every
            // non-empty buffer is flushed in the same call.
            if (encAnlgCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt-1 && encAnlgCnt > 0))
            {
                // Copies exactly the used bytes, so the procedure gets no stale data from the
                // buffer's tail.
                encRow = new byte[encAnlgCnt];
                Array.Copy(encAnlgRows, encRow, encAnlgCnt);

                cdb.procInsertULoggerDataAnalogBatch(
                    ((int?)dbIdSource),
                    ((int?)encAnlgSmplCnt),
                    encRow,
                    out retAddedRowsCnt,
                    out retUpdatedRowsCnt
                    );

                // Batch inserts report added and updated rows separately, unlike the single-row
                // path's one success flag.
                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, retAddedRowsCnt, retUpdatedRowsCnt);

                // Resetting both counters starts the next batch at the front of the same reused
                // buffer.
                encAnlgCnt = 0;
                encAnlgSmplCnt = 0;
            }

            // Same flush rule as for analog rows, applied to the binary buffer and its own batch
            // procedure.
            if (encBinCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encBinCnt > 0))
            {
                encRow = new byte[encBinCnt];
                Array.Copy(encBinRows, encRow, encBinCnt);

                cdb.procInsertULoggerDataBinaryBatch(
                    ((int?)dbIdSource),
                    ((int?)encBinSmplCnt),
                    encRow,
                    out retAddedRowsCnt,
                    out retUpdatedRowsCnt
                    );

                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, retAddedRowsCnt, retUpdatedRowsCnt);

                encBinCnt = 0;
                encBinSmplCnt = 0;
            }

            // Same flush rule, applied to the alarm buffer.
            if (encAlrmCnt >= BATCH_ENC_DATA_SIZE || (entityIdx >= samplesCnt - 1 && encAlrmCnt > 0))
            {
                encRow = new byte[encAlrmCnt];
                Array.Copy(encAlrmRows, encRow, encAlrmCnt);

                cdb.procInsertULoggerAlarmBatch(
                    ((int?)dbIdSource),
                    ((int?)encAlrmSmplCnt),
                    encRow,
                    out retAddedRowsCnt,
                    out retUpdatedRowsCnt
                    );

                StoreResult.Inc(CdbStorerResult.EntityEnum.Data, retAddedRowsCnt, retUpdatedRowsCnt);

                encAlrmCnt = 0;
                encAlrmSmplCnt = 0;
            }
            
        }

        /// <summary>
        /// Maps each of the seven listed AlarmActions values to a fixed code from 0 to 6 for the
        /// database. Any other value throws ArgumentException, which ends the store in the Error
        /// state.
        /// </summary>
        public static byte AlarmSampleActionToByte(RecordCodecs.AlarmActions action)
        {
            if (object.Equals(action, RecordCodecs.AlarmActions.None))
            {
                return 0;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.RecOn))
            {
                return 1;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.MuteFromDevice))
            {
                return 2;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.MuteFromComputer))
            {
                return 3;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.RecOffFromDevice))
            {
                return 4;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.RecOffFromComputer))
            {
                return 5;
            }
            if (object.Equals(action, RecordCodecs.AlarmActions.RecOffFromFirmware))
            {
                return 6;
            }

            throw new ArgumentException("Unknown type of argument action");
        }
    }
}
