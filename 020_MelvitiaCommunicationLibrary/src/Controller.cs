/*
 * Runs request/response exchanges with a device over one physical link, chosen at construction
 * from the kind of connection identity given. GeneralCommand first checks that the device uses the
 * same interface. It then takes the cached protocol for the device's protocol type, loads that
 * protocol's per-request configuration, sets the link parameters and opens the link if needed. It
 * then loops through send, the after-send hook, receive and the checks. DevCommException failures
 * are retried within the protocol's attempt limits, with an optional link reset and waits, while
 * any other exception ends the command. All protocols share the single comm object, which Dispose
 * closes and releases.
 */
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Melvitia.CommunicationLibrary
{
    public class Controller : IDisposable
    {
        /// <summary>
        /// Compares the interface part of connection identities; GeneralCommand uses it to refuse
        /// devices reached through another interface.
        /// </summary>
        private DeviceIdentification.IntfEqualityComparer intfEqC;
        /// <summary>
        /// Identity the controller was built with; it decides which comm subclass is made and which
        /// physical layer each request's configuration is looked up for.
        /// </summary>
        private readonly DeviceIdentification.ConnectionIdent origIntfConnIdent;
        /// <summary>
        /// The single link shared by every protocol created in GetProtocol.
        /// </summary>
        private PhysicalLayer.Communication comm;
        /// <summary>
        /// Cache of protocol objects, at most one per protocol type, filled on first use by
        /// GetProtocol.
        /// </summary>
        private Dictionary<CommunicationLibraryCommon.Protocols.ProtocolTypesEnum, Protocols.Protocol> protocols;
        private Configurations.CommunicationConf configuration;

        /// <summary>
        /// Both arguments are required. The concrete type of connIdent picks the physical layer,
        /// and that layer's timeouts come from configuration.PhysicalLayerTimeouts under the
        /// matching key. The type checks run in order, so the first match wins. An identity of any
        /// other type throws NotImplementedException, so a new connection kind needs its own branch
        /// here.
        /// </summary>
        public Controller(DeviceIdentification.ConnectionIdent connIdent, Configurations.CommunicationConf configuration)
        {
            if (connIdent == null)
            {
                throw new ArgumentNullException("Constructor (CommunicationControl) parameter is null.");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("Parameter configuration is null");
            }

            this.origIntfConnIdent = connIdent;
            this.configuration = configuration;

            //Create Communication object based on value of parameter connIdent
            if (origIntfConnIdent is DeviceIdentification.ConnectionIdentFtdid2xx)
            {
                this.comm = new PhysicalLayer.CommunicationFTDID2xx(configuration.PhysicalLayerTimeouts[CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.Ftdid]);
            }
            else if (origIntfConnIdent is DeviceIdentification.ConnectionIdentSerialPort)
            {
                this.comm = new PhysicalLayer.CommunicationSerialPort(configuration.PhysicalLayerTimeouts[CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.SerialPort]);
            }
            else if (origIntfConnIdent is DeviceIdentification.ConnectionIdentTCPIP)
            {
                this.comm = new PhysicalLayer.CommunicationTCPIP(configuration.PhysicalLayerTimeouts[CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.TCPIP]);
            }
            else if (origIntfConnIdent is DeviceIdentification.ConnectionIdentUDP)
            {
                this.comm = new PhysicalLayer.CommunicationUDP(configuration.PhysicalLayerTimeouts[CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.UDP]);
            }
            else if (origIntfConnIdent is DeviceIdentification.ConnectionIdentUsbHid)
            {
                this.comm = new PhysicalLayer.CommunicationUsbHid(configuration.PhysicalLayerTimeouts[CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.UsbHID]);
            }
            else
            {
                throw new NotImplementedException("The parameter of constructor (CommunicationControl) has an unknown connection identification.");
            }

            intfEqC = new DeviceIdentification.IntfEqualityComparer();

            protocols = new Dictionary<CommunicationLibraryCommon.Protocols.ProtocolTypesEnum, Protocols.Protocol>();
        }

        public void Open()
        {
            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Controller.Open: Before...");
            // Debug entries bracket the call, so a hang or failure inside comm.Open shows in the
            // log as a Before with no After.
            this.comm.Open();
            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Controller.Open: After...");
        }


        public void Close()
        {
            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Controller.Close: Before...");
            
            this.comm.Close();

            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Controller.Close: After...");
        }


        public bool IsOpen()
        {
            return (this.comm.IsOpen());
        }

        /// <summary>
        /// On success, the response object passed in has been filled by the protocol's Receive. On
        /// failure a DevCommException leaves the method: either the original one once retrying
        /// stops, or a wrapper with error Unspecified for any other exception. devIdent, request
        /// and response must be non-null, because their members are read before any check.
        /// </summary>
        public void GeneralCommand(DeviceIdentification.DeviceIdent devIdent, Protocols.Request request, Protocols.Response response)
        {
            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Info, new StringBuilder().AppendLine("Controller.GeneralCommand Start").AppendLine("DeviceIdent").AppendTextWithIndent(devIdent.ToString()).AppendLine("Request").AppendTextWithIndent(request.ToDebugString()).AppendLine("Response").AppendTextWithIndent(response.ToDebugString()).ToString());

            // The device must be reached through the interface this controller was built for,
            // since comm was created for that interface alone.
            if (!this.intfEqC.Equals(this.origIntfConnIdent, devIdent.ConnIdent))
            {
                throw new InvalidOperationException("Call of GeneralCommand() forced to use different interface then the one with which Controller was created.");
            }

            // The protocol object is reused across calls, but its Configuration is replaced below
            // for each request, so settings chosen by protocol type, physical layer and request
            // apply per call. Link parameters are set from devIdent before the link is opened.
            Protocols.Protocol protocol = GetProtocol(devIdent.ProtocolType);

            //setting actual protocol configuration
            protocol.Configuration = configuration.GetProtocolConfiguration(devIdent.ProtocolType, this.origIntfConnIdent.PhysicalLayer, request);

            //setting communication parameters
            comm.SetCommunicationParam(devIdent.ConnIdent);

            //if Communication is not opened, open it
            if (!this.IsOpen())
            {
                // Opened only when closed, so repeated commands reuse an already open link.
                Open();
            }


            // Zero-based count of failed attempts so far; log messages show it plus one.
            int numberOfAttempt = 0;
            bool commandDone = false;

            // Holds one text block per failed attempt. Each new error logs the whole list newest
            // first, so the last error entry for a command carries its full history.
            List<string> exceptionLogList = new List<string>();
            while (!commandDone)
            {
                try
                {
                    CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, new StringBuilder().AppendLine(string.Format("Controller.GeneralCommand Attempt {0} from {1} Before send command:", numberOfAttempt + 1, protocol.Configuration.NumOfAttempts)).AppendLine("DeviceIdent").AppendTextWithIndent(devIdent.ToString()).AppendLine("Request").AppendTextWithIndent(request.ToDebugString()).AppendLine("Response").AppendTextWithIndent(response.ToDebugString()).ToString());


                    // Reset starts from attempt number ResetCommFromAttempt, counted from one.
                    // With a value of 2, the first attempt sends without a reset and every later
                    // attempt resets first; a value of 1 or less resets before every attempt.
                    if ((numberOfAttempt + 1) >= protocol.Configuration.ResetCommFromAttempt)
                    {
                        //reset communication before send of request
                        protocol.ResetCommunication();
                    }


                    //send general request
                    protocol.Send(request);

                    // Protocol hook between send and receive; the base version does nothing.
                    protocol.AfterSendHandler(request, response);

                    //acceptation of general response
                    protocol.Receive(response);

                    CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, new StringBuilder().AppendLine(string.Format("Controller.GeneralCommand Attempt {0} from {1} After receive command:", numberOfAttempt + 1, protocol.Configuration.NumOfAttempts)).AppendLine("DeviceIdent").AppendTextWithIndent(devIdent.ToString()).AppendLine("Request").AppendTextWithIndent(request.ToDebugString()).AppendLine("Response").AppendTextWithIndent(response.ToDebugString()).ToString());


                    //do check of DeviceResponsedError
                    protocol.CheckDeviceResponsedError(response);

                    //do check if it is the response we expected 
                    protocol.CheckIfResponseExpected(response);

                    // Reaching this point means neither check threw, so the response is accepted
                    // and the loop ends.
                    CommunicationLog.Append(ServiceUtils.LogTypeEnum.Info, new StringBuilder().AppendLine(string.Format("Controller.GeneralCommand Attempt {0} from {1} Command successfully done:", numberOfAttempt + 1, protocol.Configuration.NumOfAttempts)).AppendLine("DeviceIdent").AppendTextWithIndent(devIdent.ToString()).AppendLine("Request").AppendTextWithIndent(request.ToDebugString()).AppendLine("Response").AppendTextWithIndent(response.ToDebugString()).ToString());


                    commandDone = true; //we don't need to do next repetitive attempt
                }
                catch (DevCommException localEx)
                {
                    // Entries are built only when CanAppend accepts Error entries, which avoids
                    // the formatting cost otherwise; the attempt still counts either way.
                    if (CommunicationLog.Instance.CanAppend(ServiceUtils.LogTypeEnum.Error))
                    {
                        exceptionLogList.Add(new StringBuilder()
                            .AppendLine(string.Format("Controller.GeneralCommand Attempt {0} from {1} Error occured:", numberOfAttempt + 1, protocol.Configuration.NumOfAttempts))
                            .AppendLine("DeviceIdent")
                            .AppendTextWithIndent(devIdent.ToString())
                            .AppendLine("Request")
                            .AppendTextWithIndent(request.ToDebugString())
                            .AppendLine("Response")
                            .AppendTextWithIndent(response.ToDebugString())
                            .AppendLine("Exception info:")
                            .AppendTextWithIndent((new Exceptions.ExcExplorer(localEx)).FullDebug)
                            .ToString());

                        // Walks the list backwards so the newest error comes first.
                        StringBuilder sb = new StringBuilder();
                        //generate output
                        for (int i = exceptionLogList.Count - 1; i >= 0; i--)
                        {
                            sb.AppendLine(exceptionLogList[i]);
                        }
                        CommunicationLog.Append(ServiceUtils.LogTypeEnum.Error, sb.ToString());
                    }



                    //DeviceAnswerHandler problem handling - start

                    if (localEx.Error == DevCommErrorEnum.DeviceRespondedError && protocol.CanRepeatAfterDeviceRespondedError(response, localEx) == false)
                    {
                        // A device error the protocol does not allow to repeat ends the command at
                        // once. The base Protocol always answers no, so only protocols that
                        // override CanRepeatAfterDeviceRespondedError retry such errors. The call
                        // runs only for that error type, because && stops early, so the method's
                        // own argument check never fires here.
                        throw;
                    }

                    //response was not as expected
                    if (localEx.Error == DevCommErrorEnum.UnexpectedResponse && response.RepeatAttemptIfUnexpectedResponseDetected == false)
                    {
                        // An unexpected response is retried only when the response object asks for
                        // it; the Response default is false.
                        throw;
                    }


                    //DeviceAnswerHandler problem handling - end

                    ++numberOfAttempt;

                    // numberOfAttempt now counts failures. With NumOfAttempts = 3, failures one
                    // and two lead to another try and the third rethrows; a value of 0 or 1 allows
                    // a single attempt.
                    if (numberOfAttempt >= protocol.Configuration.NumOfAttempts)
                    {
                        throw;
                    }

                    // Device error replies use their own wait, and every other retried error uses
                    // the general one. Waits are in milliseconds, as passed to Thread.Sleep, and
                    // zero or less means the next attempt starts immediately.
                    int waitBeforeNextAttempt = protocol.Configuration.WaitBeforeNextAttempt;

                    if (localEx.Error == DevCommErrorEnum.DeviceRespondedError)
                    {
                        waitBeforeNextAttempt = protocol.Configuration.WaitBeforeNextAttemptIfDeviceRespondedError;
                    }

                    //wait before next attempt
                    if (waitBeforeNextAttempt > 0)
                    {
                        Thread.Sleep(waitBeforeNextAttempt);
                    }


                }
                catch (Exception localException)
                {
                    // Exceptions other than DevCommException are never retried. Catch clauses do
                    // not catch throws from sibling clauses, so rethrows from the block above
                    // never land here.
                    if (CommunicationLog.Instance.CanAppend(ServiceUtils.LogTypeEnum.Error))
                    {
                        exceptionLogList.Add(new StringBuilder()
                            .AppendLine(string.Format("Controller.GeneralCommand Attempt {0} from {1} Error occured:", numberOfAttempt + 1, protocol.Configuration.NumOfAttempts))
                            .AppendLine("Unknown exception catched. Repeating attempts stopped.")
                            .AppendLine("DeviceIdent")
                            .AppendTextWithIndent(devIdent.ToString())
                            .AppendLine("Request")
                            .AppendTextWithIndent(request.ToDebugString())
                            .AppendLine("Response")
                            .AppendTextWithIndent(response.ToDebugString())
                            .AppendLine("Exception info:")
                            .AppendTextWithIndent((new Exceptions.ExcExplorer(localException)).FullDebug)
                            .ToString());

                        StringBuilder sb = new StringBuilder();
                        //generate output
                        for (int i = exceptionLogList.Count - 1; i >= 0; i--)
                        {
                            sb.AppendLine(exceptionLogList[i]);
                        }
                        CommunicationLog.Append(ServiceUtils.LogTypeEnum.Error, sb.ToString());
                    }

                    //everything else (x) other DevCommErrorEnum type is required, it breaks atomicity when we have to break connection, when it is already broken
                    throw DevCommException.Create(localException, DevCommErrorEnum.Unspecified);
                }
            }
        }

        /// <summary>
        /// Closes the link first if it is open, then releases it; the cached protocols are not
        /// touched.
        /// </summary>
        public void Dispose()
        {
            if (comm.IsOpen())
            {
                comm.Close();
            }
            
            comm.Dispose();
        }
        
        /// <summary>
        /// Returns the cached protocol for the type, or creates one bound to the shared comm and
        /// stores it. The configuration given at creation is looked up with the default physical
        /// layer value; GeneralCommand replaces it before each use. Unknown types throw
        /// NotImplementedException and nothing is cached for them.
        /// </summary>
        private Protocols.Protocol GetProtocol(CommunicationLibraryCommon.Protocols.ProtocolTypesEnum protocolType)
        {
            if (protocols.ContainsKey(protocolType))
            {
                return protocols[protocolType];
            }
            else
            {
                Protocols.Protocol protocol = null;

                switch (protocolType)
                {
                    //return MultiloggerProtocol + default configuration for protocol
                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.Multilogger:
                        protocol = new Protocols.BeltevoProtocols.MultiloggerProtocol.MultiloggerProtocol(comm, configuration.GetMultiloggerProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum), Protocols.BeltevoProtocols.MultiloggerProtocol.MultiloggerProtocolCmdGroupEnum.Standard));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.RSLogger:
                        protocol = new Protocols.RSLoggerProtocol.RSLoggerProtocol(comm, configuration.GetRSLoggerProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.Commeter:
                        protocol = new Protocols.CommeterProtocol.CommeterProtocol(comm, configuration.GetCommeterProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;
                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.XPortFlash:
                        protocol = new Protocols.XportFlashProtocol.XPortFlashProtocol(comm, configuration.GetXPortFlashProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.ULogger:
                        protocol = new Protocols.BeltevoProtocols.ULoggerProtocol.ULoggerProtocol(comm, configuration.GetULoggerProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.MspBootloader:
                        protocol = new Protocols.MspBootloaderProtocol.MspBootloaderProtocol(comm, configuration.GetMspBootloaderProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.SgxSensor:
                        protocol = new Protocols.BeltevoProtocols.SgxSensorProtocol.SgxSensorProtocol(comm, configuration.GetSgxSensorProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.LoraSensor:
                        protocol = new Protocols.BeltevoProtocols.LoraSensorProtocol.LoraSensorProtocol(comm, configuration.GetSgxSensorProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.FlashMonitor:
                        protocol = new Protocols.FlashMonitorProtocol.FlashMonitorProtocol(comm, configuration.GetFlashMonitorProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    case CommunicationLibraryCommon.Protocols.ProtocolTypesEnum.WebSensor2:
                        protocol = new Protocols.BeltevoProtocols.WebSensor2Protocol.WebSensor2Protocol(comm, configuration.GetWebSensor2ProtocolConfiguration(default(CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum)));
                        break;

                    default:
                        throw new NotImplementedException($"GetProtocol() is not implemented for parameter { nameof(protocolType) } value ({ protocolType }).");
                }

                protocols.Add(protocolType, protocol);
                return protocol;
            }
        }

        /// <summary>
        /// Text form of the interface the controller was created with.
        /// </summary>
        public string ConnIntfToString()
        {
            return origIntfConnIdent.IntfToString();
        }
    }
}
