/*
 * Keeps one tunnel session's online data flowing while the business thread runs. It stores current
 * measured values to the database, stores again after each configured interval, and pings in
 * between so the connection stays alive. The first store attempt signals waitOnCanTerminate, which
 * the owning Business waits for before terminating this thread. A store reads the values and
 * re-reads the configuration when NConf differs. It builds channels from the cached configuration,
 * writes them through a MultiloggerOnlineCdbStorer, and updates LastOnlineProcessedUtc in the
 * shared cache.
 */
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.DataLinkCommon;
using Melvitia.Exceptions;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.ServiceUtils;
using System;
using System.Collections.Generic;
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers.Multilogger;
using System.Text;
using System.Threading;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.DataLinkBusiness
{
    /// <summary>
    /// Periodically stores online values of the instrument to database and keeps connection alive.
    /// </summary>
    public class OnlineProcessor : BusinessBase
    {
        /// <summary>
        /// Seconds, as it is compared with TotalSeconds; both the keep-alive ping and the retry
        /// after a failed store use this period.
        /// </summary>
        private const int XPORT_KEEP_CONN_INTERVAL = 5;

        /// <summary>
        /// Public so the owning Business can wait on it; it starts unset and is set once, after the
        /// first store attempt.
        /// </summary>
        public ManualResetEvent waitOnCanTerminate = new ManualResetEvent(false);

        public OnlineProcessor(DeviceConnectedLetter letter, DeviceIdent ident, MultiloggerCache cache, MultiloggerPingResponseData pingResponseData)
            : base(letter, ident, cache, pingResponseData)
        {
        }

        /// <summary>
        /// Distinct text so this thread's name and log lines differ from the owning business
        /// thread.
        /// </summary>
        protected override string BusinessInfo
        {
            get
            {
                return string.Format("Business for tunnel (online processor) ({0})", letter.TunnelEndpointsInfo);
            }
        }

        /// <summary>
        /// Does one store, then polls every 50 ms until terminated, choosing each time between
        /// another store, a keep-alive ping or nothing.
        /// </summary>
        protected override void Execute()
        {
            System.Threading.Thread.CurrentThread.Name = BusinessInfo;

            BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Starting thread...", BusinessInfo));

            try
            {
                // Despite its name, this holds StoreOnlineValuesToCdb's result, which is true when
                // the store failed and false when it succeeded.
                bool dataSent = false;

                try
                {
                    dataSent = StoreOnlineValuesToCdb();
                }
                finally
                {
                    // In finally, so an exception from the first store still releases the owner
                    // waiting on this event.
                    waitOnCanTerminate.Set();
                }

                // Timestamp of the last store or ping; both paths below reset it.
                DateTime keepConnPingWasSent = DateTime.UtcNow;

                while (Terminated == false)
                {
                    Thread.Sleep(50);

                    bool mustSendData;

                    if (dataSent == true)
                    {
                        // After a failed store, a full store is retried every 5 seconds instead of
                        // pinging.
                        mustSendData = (DateTime.UtcNow - keepConnPingWasSent).TotalSeconds >= XPORT_KEEP_CONN_INTERVAL;
                    }
                    else
                    {
                        // After a success, LastOnlineProcessedUtc was set by that store, so Value
                        // is present. Example: Interval 60 stores at 0 s, pings at 5, 10 ... 55 s
                        // and stores again at 60 s.
                        mustSendData = (DateTime.UtcNow - cache.LastOnlineProcessedUtc.Value).TotalSeconds >= cache.DecodedConfig.XPort.DataLink.Interval;
                    }

                    if (mustSendData == true)
                    {
                        dataSent = StoreOnlineValuesToCdb();

                        keepConnPingWasSent = DateTime.UtcNow;
                    }
                    else if (dataSent == false)
                    {
                        // Keep-alive only between successful stores; its result is not used here.
                        if ((DateTime.UtcNow - keepConnPingWasSent).TotalSeconds >= XPORT_KEEP_CONN_INTERVAL)
                        {
                            KeepConnPing();
                            keepConnPingWasSent = DateTime.UtcNow;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the polling loop and the thread, so no further stores or
                // pings are sent.
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                    "{0}: Exception: {1}",
                    BusinessInfo,
                    new ExcExplorer(e).UserMessageWithAllMessages));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                    "{0}: Exception: {1}",
                    BusinessInfo,
                    new ExcExplorer(e).FullDebug));
            }
            finally
            {
                BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Ending thread...", BusinessInfo));
            }
        }

        /// <summary>
        /// Store online values to database.
        /// If configuration is obsolete, reads configuration again and stores new values.
        /// 
        /// </summary>
        /// <returns>true on failure, false when values were stored.</returns>
        private bool StoreOnlineValuesToCdb()
        {
            // Returns true on any failure (read failure, termination, configuration read failure
            // or an exception while building or storing) and false only after the database write
            // completed.
            OpResponseData responseData;

            if (ReadCurrentMeassuredValues(out responseData) == true)
            {
                return true;
            }

            // Taken after the read, so the record time follows the moment the values arrived.
            DateTime recordDateTimeUtc = DateTime.UtcNow;

            MultiloggerCurrentMeassuredDataDecoded data = new MultiloggerCurrentMeassuredDataDecoded(
                ((MultiloggerReadCurrentMeasuredDataResponseData)responseData).data, recordDateTimeUtc);


            // The displayed data names its configuration number; when it differs from the cache,
            // the configuration is re-read into the shared cache before any channel is built from
            // it.
            if (cache.NConf != data.ConfNumber)
            {

                if (ReadMultiloggerConfigAndStoreToCache(ident, cache) == true)
                {
                    return true;
                }
            }

            try
            {
                // Re-checked after the re-read, because the device may still report another
                // configuration; channels would otherwise be matched against the wrong layout.
                if (cache.NConf != data.ConfNumber)
                {
                    throw new Exception("NConf read from display doesn't equals to configuration NConf althought configration was re-readed.");
                }

                //Create device

                Device multiloggerDevice = CodecMultilogger.CreateDevice(cache.DecodedConfig);

                // Only measuring channels are included; binary ones come from inputs with binary
                // data type, and all others become analog channels.
                List<Channel> channelList = new List<Channel>();

                foreach (Melvitia.Configuration.Types.Multilogger.ChannelMultilogger channel in cache.DecodedConfig.Channels)
                {
                    if (channel.Measuring == true)
                    {
                        if (channel.GetDataType(cache.DecodedConfig.Inputs) == Configuration.Types.Multilogger.ChannelMultilogger.DataTypeEnum.Binary)
                        {
                            BinaryChannel binaryChannel;

                            // A false result means the channel could not be mapped, and the whole
                            // store fails.
                            if (CodecMultilogger.CreateBinaryChannel(cache.DecodedConfig, channel, out binaryChannel) == false)
                            {
                                throw new Exception("Corrupted device configuration: Binary channel is not binded to input 2 or 3.");
                            }

                            channelList.Add(binaryChannel);
                        }
                        else
                        {
                            // Analog channels get the avgMinMax flag from the record mode of the
                            // cached configuration.
                            channelList.Add(
                                CodecMultilogger.CreateAnalogChannel(
                                    cache.DecodedConfig.RecordMode == Configuration.Types.Multilogger.RecordModeEnum.avgMinMax,
                                    cache.DecodedConfig,
                                    channel));
                        }
                    }
                }

                // The listing is built only when debug logging is enabled, so the extra lookups
                // cost nothing otherwise.
                if (BusinessLog.Instance.CanAppend(LogTypeEnum.Debug) == true)
                {
                    StringBuilder builder = new StringBuilder();

                    builder.AppendLine(string.Format("{0} - {1}", multiloggerDevice.SerialNumber, multiloggerDevice.Description));

                    foreach (Channel channel in channelList)
                    {
                        // Measured data is looked up by the channel's physical number; the cast
                        // assumes the decoded data holds this type for every channel.
                        MultiloggerChannelCurrentMeassuredDataDecoded meassured = 
                            (MultiloggerChannelCurrentMeassuredDataDecoded)data.GetChannelByNumber(channel.PhysicalNumber);

                        if (channel is BinaryChannel && channel.DataType == DataTypeEnum.Binary)
                        {
                            builder.AppendLine(string.Format("#{0} {1} {2}/{3} value = {4}/{5}/{6}",
                                ((BinaryChannel)channel).PhysicalNumber,
                                ((BinaryChannel)channel).Description,
                                ((BinaryChannel)channel).StateHTitle,//when close, open
                                ((BinaryChannel)channel).StateLTitle,
                                meassured.Actual.Value,
                                meassured.Min.Value,
                                meassured.Max.Value));
                        }
                        else
                        {
                            // Any channel not matched as binary above is cast to AnalogChannel
                            // here.
                            builder.AppendLine(string.Format("#{0} {1} {2} {3} {4} value = {5}/{6}/{7}",
                                ((AnalogChannel)channel).PhysicalNumber,
                                ((AnalogChannel)channel).Description,
                                ((AnalogChannel)channel).QuantityName,
                                ((AnalogChannel)channel).QuantityUnit,
                                ((AnalogChannel)channel).QuantityDecs,
                                meassured.Actual.Value,
                                meassured.Min.Value,
                                meassured.Max.Value));
                        }
                    }

                    BusinessLog.Append(LogTypeEnum.Debug, builder.ToString());

                }

                BusinessLog.Append(LogTypeEnum.Debug, "OnlineStorer starting...");

                //storing to database

                using (MultiloggerOnlineCdbStorer storer = (MultiloggerOnlineCdbStorer)(new Cdb(DataLinkConfig.Instance.ConnPars)).CreateMultiloggerOnlineCdbStorer())
                {
                    // Each channel row is inserted first, then one device row; the storer is
                    // disposed when the block ends, including on an exception.
                    foreach (Channel channel in channelList)
                    {
                        MultiloggerChannelCurrentMeassuredDataDecoded meassured =
                            (MultiloggerChannelCurrentMeassuredDataDecoded)data.GetChannelByNumber(channel.PhysicalNumber);

                        if (channel is AnalogChannel)
                        {
                            AnalogChannel analog = (AnalogChannel)channel;

                            // Analog rows carry quantity data plus actual, min and max values,
                            // null state titles and false for the binary state; the type byte
                            // passed is 1.
                            storer.procInsertOnlineMulDataToTmp(
                                channel.PhysicalNumber,
                                (byte)1,
                                channel.Description,
                                analog.QuantityName,
                                analog.QuantityUnit,
                                analog.QuantityDecs,
                                null, null,
                                meassured.Actual,
                                meassured.Min,
                                meassured.Max,
                                false,
                                meassured.Alarm1,
                                meassured.Alarm2);
                        }
                        else if (channel is BinaryChannel)
                        {
                            BinaryChannel binaryChannel = (BinaryChannel)channel;

                            // The binary state comes from DeviceState bit (input - 2): input 2
                            // reads bit 0 and input 3 reads bit 1, so any other input is rejected
                            // first.
                            int i = ((Melvitia.Configuration.Types.Multilogger.ChannelMultilogger)binaryChannel.ConfigChannel).Input;

                            if (i != 2 && i != 3)
                            {
                                throw new Exception(
                                    string.Format("Bad multilogger configration detected. Binary channel assigned to input with number: {0} ", i));
                            }

                            // Binary rows pass type byte 2, the low and high state titles, zero
                            // decimals and Undef for all three float values.
                            storer.procInsertOnlineMulDataToTmp(
                                channel.PhysicalNumber,
                                (byte)2,
                                channel.Description,
                                binaryChannel.SignalName,
                                null,
                                (byte)0,
                                binaryChannel.StateLTitle,
                                binaryChannel.StateHTitle,
                                new FloatAndStateCommon(0, FloatStateEnum.Undef),
                                new FloatAndStateCommon(0, FloatStateEnum.Undef),
                                new FloatAndStateCommon(0, FloatStateEnum.Undef),
                                Numerics.GetBit(data.DeviceState, i - 2),
                                meassured.Alarm1,
                                meassured.Alarm2);
                        }
                        else
                        {
                            // Reached only by a channel that is neither analog nor binary.
                            throw new InvalidOperationException("Storing online data: Unknown channel type.");
                        }
                    }

                    // One device row per store, with the data link source text, record and device
                    // times, alarm bytes, state flags, the interval and the device IP.
                    storer.procInsertDataLinkMul(
                        DatalinkCdbSource,
                        recordDateTimeUtc,
                        data.DeviceTime,
                        multiloggerDevice.SerialNumber,
                        multiloggerDevice.Description,
                        multiloggerDevice.KindActual,
                        CdbMultiloggerDataStorer.AlarmSampleAlarmsIntToCdbBytes(data.Alarm1),
                        CdbMultiloggerDataStorer.AlarmSampleAlarmsIntToCdbBytes(data.Alarm2),
                        AStateHelper.Multilogger.GetCdbMulAlarmFlagsFromAstateIntAsBytes(data.DeviceState),
                        cache.DecodedConfig.XPort.DataLink.Interval,
                        DeviceIP);


                    BusinessLog.Append(LogTypeEnum.Debug, "OnlineStorer successfully finished.");
                }

                // Set only after every insert succeeded; the polling loop times the next store
                // from this value.
                cache.LastOnlineProcessedUtc = recordDateTimeUtc;

                return false;
            }
            catch (Exception e)
            {
                // The failure is logged and reported as true, so the loop retries after
                // XPORT_KEEP_CONN_INTERVAL seconds.
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                    "{0}: Processing online data failed: : {1}",
                    BusinessInfo,
                    e.Message));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                    "{0}: Processing online data failed" + Environment.NewLine + "{1}",
                    BusinessInfo,
                    new ExcExplorer(e).FullDebug));

                return true;
            }
        }

        /// <summary>
        /// Reads the current measured data; returns true on termination, cancellation or error, and
        /// logs errors only.
        /// </summary>
        private bool ReadCurrentMeassuredValues(out OpResponseData responseData)
        {
            Exception e;

            CommServiceOperationProcessorForServices.OperationProcessorResultEnum r = base.DoOperation(
                ident,
                MultiloggerOpTypesEnum.MULTILOGGER_OP_READ_CURRENT_MEASURED_DATA,
                null,
                out responseData,
                out e);

            if (Terminated == true)
            {
                return true;
            }

            if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Canceled)
            {
                return true;
            }
            else if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Error)
            {
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                  "{0}: Read current measured data failed:" + Environment.NewLine + "{1}",
                      BusinessInfo,
                        new ExcExplorer(e).UserMessageWithAllMessages));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                  "{0}: Read current measured data failed:" + Environment.NewLine + "{1}",
                        BusinessInfo,
                        new ExcExplorer(e).FullDebug));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends a ping to keep the tunnel connection alive. Like the other operations it returns
        /// true on termination, cancellation or error, and logs the error case.
        /// </summary>
        private bool KeepConnPing()
        {
            Exception e;
            OpResponseData responseData;

            CommServiceOperationProcessorForServices.OperationProcessorResultEnum r = base.DoOperation(
                ident,
                MultiloggerOpTypesEnum.MULTILOGGER_OP_PING,
                null,
                out responseData,
                out e);

            if (Terminated == true)
            {
                return true;
            }

            if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Canceled)
            {
                return true;
            }
            else if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Error)
            {
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                  "{0}: Keep connection ping failed:" + Environment.NewLine + "{1}",
                      BusinessInfo,
                        new ExcExplorer(e).UserMessageWithAllMessages));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                  "{0}: Keep connection ping failed:" + Environment.NewLine + "{1}",
                        BusinessInfo,
                        new ExcExplorer(e).FullDebug));

                return true;
            }

            return false;
        }

    }
}
