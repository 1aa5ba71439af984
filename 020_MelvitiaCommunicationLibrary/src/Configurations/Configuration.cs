using System;
using System.Collections.Generic;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol;
using Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols;

namespace Melvitia.CommunicationLibrary.Configurations {
    /// <summary>
    /// Holds all default configurations (timeouts, attempts count) of the tranceport layer + all protocols
    /// </summary>
    public class Configuration {
        
        /// <summary>Singleton</summary>
        private static volatile Configuration instance;
        private static object oLock = new object();

        /// <summary>Singleton getter</summary>
        public static Configuration Instance {
            get {
                if (instance == null) {
                    lock (oLock) {
                        if (instance == null) {
                            instance = new Configuration();
                        }
                    }
                }
                return instance;
            }
        }

        #region Physical layers configs

        private static readonly Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> physicalLayerTimeouts = new Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> {
            { PhysicalLayerEnum.MelvitiaSim,         new PhysicalLayerTimeouts { OpenCommMaxAttempts = 2, OpenCommWaitBeforeNextAttempt = 1000, WaitBeforeClose = 1000, ConnectTimeout = 0    }},
            { PhysicalLayerEnum.MelvitiaRs232,       new PhysicalLayerTimeouts { OpenCommMaxAttempts = 2, OpenCommWaitBeforeNextAttempt = 0,    WaitBeforeClose = 0   , ConnectTimeout = 2000 }},
            { PhysicalLayerEnum.Emulator,         new PhysicalLayerTimeouts { OpenCommMaxAttempts = 1, OpenCommWaitBeforeNextAttempt = 0,    WaitBeforeClose = 0   , ConnectTimeout = 0    }},
            { PhysicalLayerEnum.USBSerialAdapter, new PhysicalLayerTimeouts { OpenCommMaxAttempts = 4, OpenCommWaitBeforeNextAttempt = 1500, WaitBeforeClose = 1000, ConnectTimeout = 0    }},
        };

        #endregion

        #region Protocols configs

        private readonly Dictionary<Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>, MultiloggerProtocolConfiguration> multiloggerProtocolConfigurations = 
            new Dictionary<Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>, MultiloggerProtocolConfiguration> {
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaUsb, MultiloggerProtocolCmdGroupEnum.Standard), 
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaUsb, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaUsb, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaUsb, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaSim, MultiloggerProtocolCmdGroupEnum.Standard), 
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaSim, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaSim, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaSim, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.USBSerialAdapter, MultiloggerProtocolCmdGroupEnum.Standard), 
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.USBSerialAdapter, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.USBSerialAdapter, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.USBSerialAdapter, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaRs232, MultiloggerProtocolCmdGroupEnum.Standard), 
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaRs232, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaRs232, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.MelvitiaRs232, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new MultiloggerProtocolConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
        };

        private readonly Dictionary<PhysicalLayerEnum, RSLoggerProtocolConfiguration> rsLoggerProtocolConfigurations = new Dictionary<PhysicalLayerEnum, RSLoggerProtocolConfiguration> {
            {PhysicalLayerEnum.MelvitiaUsb, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.MelvitiaSim, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.USBSerialAdapter, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.MelvitiaRs232, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 3, NumOfAttempts = 3, WaitBeforeNextAttempt = 400, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 400, ChartToCharTimeout = 200, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
        };

        private readonly Dictionary<PhysicalLayerEnum, XPortFlashProtocolConfiguration> xPortFlashProtocolConfiguration = new Dictionary<PhysicalLayerEnum, XPortFlashProtocolConfiguration> {
            {PhysicalLayerEnum.MelvitiaUsb, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 } },
            {PhysicalLayerEnum.Emulator, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 }},
        };

        #endregion

        // Properties
        public Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> PhysicalLayerTimeouts {
            get { return physicalLayerTimeouts; }
        }

        private Configuration() {
            // Singleton constructor
        }

        public ProtocolConfigration GetProtocolConfiguration(ProtocolTypesEnum protocolType, PhysicalLayerEnum physicalLayer, Request request) {
            if (request == null)
                throw new ArgumentNullException();

            switch (protocolType) {
                case ProtocolTypesEnum.MultiloggerProtocol:
                    if (!(request is MultiloggerProtocolRequest))
                        throw new InvalidOperationException("When protocol is multilogger, then request must be of type MultiloggerProtocolRequest");

                    return GetMultiloggerProtocolConfiguration(physicalLayer, ((MultiloggerProtocolRequest)request).CmdGroup);
                case ProtocolTypesEnum.RSLoggerProtocol:
                    if (!(request is RSLoggerProtocolRequest))
                        throw new InvalidOperationException("When protocol is RSLogger, then request must be of type RSLoggerProtocolRequest");

                    return GetRSLoggerProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.XportFlashProtocol:
                    if (!(request is XPortFlashProtocolRequest))
                        throw new InvalidOperationException("When protocol is XPortFlashProtocol, then request must be of type XPortFlashProtocolRequest");

                    return GetXPortFlashProtocolConfiguration(physicalLayer);
                default:
                    throw new NotImplementedException(string.Format("GetProtocolConfiguration() is not implemented for parameter protocolType value ({0}).", protocolType));
            }
        }

        public ProtocolConfigration GetMultiloggerProtocolConfiguration(PhysicalLayerEnum physicalLayer, MultiloggerProtocolCmdGroupEnum cmdGroup) {
            return this.multiloggerProtocolConfigurations[new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(physicalLayer, cmdGroup)];
        }

        public ProtocolConfigration GetRSLoggerProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            return this.rsLoggerProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetXPortFlashProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            return this.xPortFlashProtocolConfiguration[physicalLayer];
        }
    }
}
