using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommServiceOperationProcessorForServices;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.DataLinkCommon;
using Melvitia.Exceptions;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.ServiceUtils;
using Melvitia.Types;
using System;
using System.Net;

namespace Melvitia.DataLinkBusiness
{
    /// <summary>
    /// Abstract base class holding their common methods.
    /// </summary>
    public abstract class BusinessBase : CommServiceOperationProcessorForServices.ThreadWithDataRecordProcessing
    {
        protected DeviceIdent ident;
        protected MultiloggerCache cache;
        protected MultiloggerPingResponseData pingResponse;
        protected DeviceConnectedLetter letter;

        /// <summary>
        /// Creates business.
        /// </summary>
        /// <param name="letter">Letter which is processing.</param>
        /// <param name="ident">Identification of the instrument with which is business going to connect. Can be null. 
        /// Such business first detect instrument himself.</param>
        /// <param name="cache">Configuration of instrument. Can be null. 
        /// Such business reads configuration and the cache himself.</param>
        /// <param name="pingResponseData">Ping response data. Can be null.</param>
        public BusinessBase(DeviceConnectedLetter letter, DeviceIdent ident, MultiloggerCache cache, MultiloggerPingResponseData pingResponseData)
        {
            this.letter = letter;
            this.ident = ident;
            this.cache = cache;
            this.pingResponse = pingResponseData;
        }

        protected virtual string BusinessInfo
        {
            get
            {
                return string.Format("Business for tunnel ({0})", letter.TunnelEndpointsInfo);
            }
        }

        protected string DatalinkCdbSource
        {
            get
            {
                return string.Format("DataLink on {0}:{1}", letter.DeviceServerEndpoint.Address, letter.DeviceServerEndpoint.Port);
            }
        }

        /// <summary>
        /// End point of server which is handling opposite end point of tunnel.
        /// Opposite end point is connected with measured instrument.
        /// </summary>
        protected IPEndPoint ProgramServerEndpoint
        {
            get
            {
                return letter.ProgramServerEndpoint;
            }
        }

        /// <summary>
        /// Measured instrument
        /// </summary>
        protected string DeviceIP
        {
            get
            {
                return letter.DeviceEndpoint.Address.ToString();
            }
        }

        /// <summary>
        /// Read instrument configuration.
        /// </summary>
        /// <param name="ident"></param>
        /// <param name="responseData"></param>
        /// <returns>false if can continue processing. True on error or when thread is ending.</returns>
        protected bool ReadMultiloggerConfig(DeviceIdent ident, out OpResponseData responseData)
        {
            Exception e;

            CommServiceOperationProcessorForServices.OperationProcessorResultEnum r = base.DoOperation(
                ident,
                MultiloggerOpTypesEnum.MULTILOGGER_OP_READ_CONF,
                new MultiloggerReadConfRequestData() { PagesMask = DataLinkConsts.CFG_PAGES_MASK },
                out responseData,
                out e);

            if (this.Terminated == true)
            {
                return true;
            }
            else if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Canceled)
            {
                return true;
            }
            else if (r == CommServiceOperationProcessorForServices.OperationProcessorResultEnum.Error)
            {

                //could not receive configuration yet! It must be before storer puts some online data.
                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                  "{0}: Read configuration failed:" + Environment.NewLine +
                  "{1}",
                      BusinessInfo,
                        new ExcExplorer(e).UserMessageWithAllMessages));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                  "{0}: Read configuration failed:" + Environment.NewLine +
                  "{1}",
                        BusinessInfo,
                        new ExcExplorer(e).FullDebug));

                return true;
            }

            return false;
        }

        protected bool ReadMultiloggerConfigAndStoreToCache(DeviceIdent ident, MultiloggerCache cache)
        {
            OpResponseData readConfResponseData;

            if (ReadMultiloggerConfig(ident, out readConfResponseData) == true)
            {
                //either error or terminated
                return true;
            }

            try
            {
                cache.SetConfig(
                    (MultiloggerReadConfResponseData)readConfResponseData);

                BusinessLog.Append(LogTypeEnum.Info, string.Format(
                    "{0}: Multilogger cache created: NConf = {1}",
                    BusinessInfo,
                    cache.NConf));

                return false;
            }
            catch (Exception e)
            {

                BusinessLog.Append(LogTypeEnum.Error, string.Format(
                    "{0}: Decoding multilogger configuration failed: {1}",
                    BusinessInfo,
                    e.Message));

                BusinessLog.Append(LogTypeEnum.DEBUG_BIN, string.Format(
                    "{0}: Decoding multilogger configuration failed:" + Environment.NewLine + "{1}",
                    BusinessInfo,
                    new ExcExplorer(e).FullDebug));

                return true;
            }
        }

        protected override string LogInfo
        {
            get
            {
                return BusinessInfo;
            }
        }

        protected override LogAppendDelegate LogAppendDelegate
        {
            get
            {
                return BusinessLog.Append;
            }
        }

        protected override CommunicationLibrary.DeviceIdentification.DeviceIdent DevIdent
        {
            get
            {
                return this.ident;
            }
        }

        protected override IPingResponseData PingResponse
        {
            get
            {
                return this.pingResponse;
            }
        }
    }
}
