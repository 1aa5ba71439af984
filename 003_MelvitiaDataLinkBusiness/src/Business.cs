/*
 * Serves one instrument session that arrives through a tunnel. It asks who connected, and for a
 * multilogger it locks the per-serial-number cache and refreshes the configuration when needed. It
 * then runs an OnlineProcessor thread beside an optional RecordProcessor history download. Both
 * threads share this thread's letter, ident, cache and ping response. The online processor must
 * finish its first store before it can be stopped. The cache lock is released and the device
 * connection is closed through the business manager on every exit path.
 */
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers.Multilogger;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommServiceOperationProcessorForServices;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.DataLinkCommon;
using Melvitia.Exceptions;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.ServiceUtils;
using Melvitia.Threading;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;


namespace Melvitia.DataLinkBusiness
{
    /// <summary>
    /// Business thread serving one instrument connected through the tunnel.
    /// </summary>
    public class Business : BusinessBase
    {
        /// <summary>
        /// Owner of the device connections; Execute's finally block uses it to close this tunnel's
        /// connection.
        /// </summary>
        private BusinessManager businessManager;

        /// <summary>
        /// Starts with no cache and no ping response, because both come from the device later in
        /// Execute. The ident built here only carries the program server endpoint.
        /// </summary>
        public Business(BusinessManager businessManager, DeviceConnectedLetter letter)
            : base(letter, CreateIdent(letter.ProgramServerEndpoint), null, null)
        {
            this.businessManager = businessManager;
        }

        /// <summary>
        /// Create multilogger identification.
        /// </summary>
        /// <param name="programServerEndpoint">End pont of server which is handling opposite end point of tunnel. Opposite end point is connected with measured instrument.</param>
        /// <returns></returns>
        private static DeviceIdent CreateIdent(IPEndPoint programServerEndpoint)
        {

            // Serial number -1 is what the ident holds before the device answers;
            // MultiloggerExecute replaces the whole ident once the ping response gives the real
            // serial number.
            MultiLoggerIdent ident = new MultiLoggerIdent()
            {
                ConnIdent = new ConnectionIdentTCPIP()
                {
                    Address = programServerEndpoint.Address.ToString(),
                    Port = programServerEndpoint.Port
                },
                ProtocolType = ProtocolTypesEnum.Multilogger,
                SerialNumber = -1
            };

            return ident;
        }


        /// <summary>
        /// Runs on the business thread. Its finally block closes the device connection through the
        /// business manager after every outcome: an early return, success, a logged exception or an
        /// unsupported device type.
        /// </summary>
        protected override void Execute()
        {
            System.Threading.Thread.CurrentThread.Name = BusinessInfo;

            BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Starting thread...", BusinessInfo));

            try
            {
                // WhoConnected returns true when processing must stop (terminated, canceled or
                // failed); otherwise responseData holds the device's answer.
                OpResponseData responseData;

                //who connected to me?
                if (WhoConnected(out responseData) == true)
                {
                    //ops
                    return;
                }

                // The "as" cast leaves pingResponse null for any other response type, and that
                // case only reaches the error log in the else branch below.
                pingResponse = responseData as MultiloggerPingResponseData;

                if (responseData is MultiloggerPingResponseData)
                {
                    MultiloggerExecute();
                }
                else
                {
                    BusinessLog.Append(LogTypeEnum.Error, string.Format(
                        "{0}: Handler for type ({1}) not implemented.",
                        BusinessInfo,
                        responseData.GetType().Name));
                }
            }
            catch (Exception e)
            {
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
                //end device connection if broken
                businessManager.CloseDeviceConnectionByProgramServerEndPoint(ProgramServerEndpoint);

                BusinessLog.Append(LogTypeEnum.Debug, string.Format("{0}: Ending thread...", BusinessInfo));
            }
        }

        /// <summary>
        /// Flow: identify the device, lock its cache, re-read the configuration if the cache is new
        /// or its NConf differs from the ping, start online processing, run the history download if
        /// allowed, then stop the online thread and unlock.
        /// </summary>
        private void MultiloggerExecute()
        {
            //strange limitation: hopefully can not happen
            if (pingResponse.CustID != 0
                && pingResponse.CustID != 255)
            {
                // Only logged; processing goes on for any CustID value.
                BusinessLog.Append(LogTypeEnum.FALSE_ALARM, "Unsupported device detected.");
            }

            BusinessLog.Append(LogTypeEnum.Info, string.Format("{0}: Multilogger detected. SN = {1}",
                    BusinessInfo,
                    pingResponse.SerialNumber));

            // Replaces the constructor's ident so the real serial number is used for every later
            // operation and for unlocking the cache.
            this.ident = new MultiLoggerIdent()
                    {
                        SerialNumber = pingResponse.SerialNumber,
                        ProtocolType = ProtocolTypesEnum.Multilogger,
                        ConnIdent = new ConnectionIdentTCPIP()
                        {
                            Address = ProgramServerEndpoint.Address.ToString(),
                            Port = ProgramServerEndpoint.Port
                        }
                    };

            // Returns null when another business thread holds this serial number's cache, so two
            // sessions for one device never process it at the same time.
            cache = CacheTables.Instance.GetMultiloggerCacheAndLockItForProcessing(pingResponse.SerialNumber);

            if (cache == null)
            {
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                    "{0}: Can not get cached information for multilogger SN({1}). An other business thread has it locked.",
                    BusinessInfo,
                    pingResponse.SerialNumber));

                // No lock was taken, so this return comes before the try whose finally unlocks.
                return;//without killing device!
            }

            try
            {
                // This check sits inside the try so the cache lock is released even on an early
                // return.
                if (Terminated == true)
                {
                    return;
                }

                // A new cache has no configuration yet, and a changed NConf means the stored
                // configuration is out of date. In either case the online and record processors
                // need a fresh DecodedConfig, so a failed read ends the session here.
                if (cache.JustCreated == true)
                {
                    if (ReadMultiloggerConfigAndStoreToCache(ident, cache) == true)
                    {
                        return;
                    }
                }
                else if (cache.NConf != pingResponse.NConf)
                {
                    //configuration has changed since last time
                    if (ReadMultiloggerConfigAndStoreToCache(ident, cache) == true)
                    {
                        return;
                    }
                }

                // Runs on its own thread and shares this cache and ident; it is started only after
                // the configuration is current.
                OnlineProcessor onlineProcessor = new OnlineProcessor(letter, ident, cache, pingResponse);
                onlineProcessor.Start();

                try
                {
                    // History download needs RecordDownloadEnabled. From firmware
                    // DataLinkConsts.FW_VER_XPORT_FROM_BATTERY onward, it also needs the device
                    // states to show no critical battery error.
                    bool canRunHistory = cache.DecodedConfig.XPort.DataLink.RecordDownloadEnabled;

                    if (canRunHistory == true 
                        && FwHelper.CompareFw(pingResponse.FW, DataLinkConsts.FW_VER_XPORT_FROM_BATTERY) >= 0)
                    {
                        //can reach battery state

                        OpResponseData responseData;

                        if (ReadCurrentDevStates(out responseData) == true)
                        {
                            return;
                        }

                        // Decodes the state word from offset 0 of the raw device state data so
                        // that the ERR_BATT_CRIT bit can be tested.
                        var aState = AStateHelper.ByteArrayToAState(((MultiloggerReadCurrentDevStatesResponseData)responseData).Data, 0);

                        bool o = AStateHelper.Multilogger.GetAStateBit(aState, AStateBitsMultiloggerEnum.ERR_BATT_CRIT);

                        if (o == true)
                        {
                            canRunHistory = false;
                        }

                    }


                    if (canRunHistory == true)
                    {
                        if (cache.LastHistoryProcessedUtc != null)
                        {
                            // Elapsed seconds are compared against minutes times 60 minus 9.
                            // Example: RecordDownloadInterval 15 gives 891 s, so a download 893 s
                            // after the last one runs. A null LastHistoryProcessedUtc leaves the
                            // download allowed.
                            canRunHistory = (DateTime.UtcNow - cache.LastHistoryProcessedUtc.Value).TotalSeconds 
                                >= cache.DecodedConfig.XPort.DataLink.RecordDownloadInterval*60-9; //multiplied by 60 as interval is in minutes.
                        }
                    }

                    if (canRunHistory == true)
                    {
                        // Shares the letter, ident, cache and ping response with the online
                        // processor running beside it.
                        RecordProcessor recordProcessor = new RecordProcessor(letter, ident, cache, pingResponse);
                        recordProcessor.Start();

                        // Polls every 50 ms, so termination of this thread is noticed while the
                        // download runs.
                        while (Terminated == false && recordProcessor.IsAlive() == true)
                        {
                            Thread.Sleep(50);
                        }

                        if (Terminated == true && recordProcessor.IsAlive() == true)
                        {
                            // Only forced to stop when this thread was terminated; a download that
                            // ends by itself leaves the loop with the processor already finished.
                            recordProcessor.Terminate();
                            recordProcessor.Join();
                        }
                    }
                }
                finally
                {
                    // Blocks until the online processor has finished its first store attempt, so
                    // every session makes at least one online store before the online thread is
                    // terminated. Without history this point is reached right after the start.
                    onlineProcessor.waitOnCanTerminate.WaitOne();  //nemelo by zastavit
                    onlineProcessor.Terminate();
                    onlineProcessor.Join();
                }
            }
            finally
            {
                // ident was set from the ping's serial number above, so this unlocks the same
                // entry that was locked.
                CacheTables.Instance.UnlockForProcessing(ident.SerialNumber.Value);
            }
        }

        /// <summary>
        /// Sends the who-connected operation with the constructor's ident and reports true when the
        /// caller must stop. That covers termination, cancellation and errors; only errors from
        /// ErrorSourceEnum.Other are logged.
        /// </summary>
        private bool WhoConnected(out OpResponseData responseData)
        {
            Exception e;

            OperationProcessor.ErrorSourceEnum errSource;

            CommServiceOperationProcessorForServices.OperationProcessorResultEnum r = base.DoOperation(
                ident,
                MultiloggerOpTypesEnum.MULTILOGGER_OP_WHO_CONNECTED,
                null,
                out responseData,
                out e,
                out errSource);

            if (Terminated == true)
            {
                return true;
            }

            // A canceled operation is left to the business manager.
            if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Canceled)
            {
                //business manager will end device connection


                return true;
            }
            else if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Error)
            {
                //nobody was with me during ping command but I was with someone


                if (errSource == OperationProcessor.ErrorSourceEnum.Other)
                {
                    // An Other error source means the peer answered, but not as expected for this
                    // operation.
                    BusinessLog.Append(LogTypeEnum.Warning, string.Format(
                        "{0}: Opposite communication endpoint does not responded correctly. Unknown client call this service.",
                         BusinessInfo));
                }
                else
                {
                    //communication problem
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the current device states for the battery check; returns true when the caller must
        /// stop, and logs failures.
        /// </summary>
        private bool ReadCurrentDevStates(out OpResponseData responseData)
        {
            Exception e;

            CommServiceOperationProcessorForServices.OperationProcessorResultEnum r = base.DoOperation(
                ident,
                MultiloggerOpTypesEnum.MULTILOGGER_OP_READ_CURRENT_DEV_STATES,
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
                // The Exception e out parameter gives the message for the error log and the full
                // debug dump that follows.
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
    }
}
