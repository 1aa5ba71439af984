/*
 * Holds one shared set of default communication settings: retry counts, waits and timeouts for
 * each physical layer, and for each device protocol on each layer. The single instance is created
 * lazily behind a double-checked lock. Its field initializers fill every table once, at that
 * moment. Callers pass GetProtocolConfiguration a protocol type, a layer and the outgoing request;
 * it checks the request type where the protocol needs that and hands off to one of the
 * per-protocol getters, each a plain dictionary lookup. The getters return the stored objects
 * themselves, so every caller asking for the same key shares one configuration instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class CommunicationConf {
        
        /// <summary>Singleton</summary>
        private static volatile CommunicationConf instance;
        /// <summary>
        /// Lock object used only by the Instance getter while the single instance is created. It is
        /// static, so all threads contend on the same object.
        /// </summary>
        private static object oLock = new object();

        /// <summary>Singleton getter</summary>
        public static CommunicationConf Instance {
            get {
                // First check, without locking. Once the instance exists, every later call returns
                // it without taking the lock.
                if (instance == null) {
                    // Threads that found no instance queue up here, so only one of them at a time
                    // can reach the constructor.
                    lock (oLock) {
                        // Second check, inside the lock. A thread that waited while another
                        // created the instance now sees it and does not build a second one, which
                        // would also rebuild every table below.
                        if (instance == null) {
                            // The field is volatile, so a thread reading it outside the lock sees
                            // the reference only after it is written. Construction runs every
                            // instance field initializer in this class, so all protocol tables
                            // exist from this point on.
                            instance = new CommunicationConf();
                        }
                    }
                }
                // After the first call, every call returns this same object.
                return instance;
            }
        }

        #region Physical layers configs

        /// <summary>
        /// Transport settings per layer: how many times opening the link is tried, the pause
        /// between those tries, the pause before closing, and the connect timeout. The five layers
        /// are listed by hand, so a PhysicalLayerEnum value with no entry here makes the dictionary
        /// indexer throw KeyNotFoundException. Being static, the table is built with the type
        /// rather than with the singleton. Example: SerialPort allows 2 open attempts with 0
        /// between them, while UsbHID allows 4 with 1500 between them.
        /// </summary>
        private static readonly Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> physicalLayerTimeouts = new Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> {
            { PhysicalLayerEnum.TCPIP,         new PhysicalLayerTimeouts { OpenCommMaxAttempts = 2, OpenCommWaitBeforeNextAttempt = 1000, WaitBeforeClose = 1000, ConnectTimeout = 3000 }},
            { PhysicalLayerEnum.SerialPort,       new PhysicalLayerTimeouts { OpenCommMaxAttempts = 2, OpenCommWaitBeforeNextAttempt = 0,    WaitBeforeClose = 0   , ConnectTimeout = 2000 }},
            { PhysicalLayerEnum.UDP,         new PhysicalLayerTimeouts { OpenCommMaxAttempts = 1, OpenCommWaitBeforeNextAttempt = 0,    WaitBeforeClose = 0   , ConnectTimeout = 0    }},
            { PhysicalLayerEnum.Ftdid, new PhysicalLayerTimeouts { OpenCommMaxAttempts = 4, OpenCommWaitBeforeNextAttempt = 1500, WaitBeforeClose = 1000, ConnectTimeout = 0    }},
            { PhysicalLayerEnum.UsbHID,           new PhysicalLayerTimeouts { OpenCommMaxAttempts = 4, OpenCommWaitBeforeNextAttempt = 1500, WaitBeforeClose = 1000, ConnectTimeout = 0    }},
        };

        #endregion

        #region Protocols configs

        /// <summary>
        /// Multilogger settings keyed by layer and command group together. Tuple compares its items
        /// by value, so a freshly built tuple in the lookup finds the matching entry. The 30
        /// entries cover five layers times six groups, and each group has the same values on every
        /// layer. StandardWriteCO2 waits 4000 for a frame and makes only 1 attempt. EraseDataMemory
        /// makes 4 attempts with 200 between them, QuickEraseWholeDataMemory waits 2500 over 3
        /// attempts, and the other groups use 2000 over 3 attempts. A new layer or group needs an
        /// entry for every pair.
        /// </summary>
        private readonly Dictionary<Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>, BeltevoProtocolWithPNConfiguration> multiloggerProtocolConfigurations = 
            new Dictionary<Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>, BeltevoProtocolWithPNConfiguration> {
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.Standard), 
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.Standard), 
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.Standard), 
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.Standard), 
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.Standard),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.StandardWriteCO2),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 4000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 1, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.EraseDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 4, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.QuickEraseWholeDataMemory),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2500, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },


            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UsbHID, MultiloggerProtocolCmdGroupEnum.CmdGroup3),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.TCPIP, MultiloggerProtocolCmdGroupEnum.CmdGroup3),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.Ftdid, MultiloggerProtocolCmdGroupEnum.CmdGroup3),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.SerialPort, MultiloggerProtocolCmdGroupEnum.CmdGroup3),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.NodePingCmdGroup),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
            { new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(PhysicalLayerEnum.UDP, MultiloggerProtocolCmdGroupEnum.CmdGroup3),
                new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 } },
        };

        /// <summary>
        /// RSLogger settings per layer, listed by hand, so a layer missing from this list throws on
        /// lookup. Four layers share one set of values. SerialPort alone uses longer character
        /// timeouts (400 first and 200 between, instead of 100 and 50), waits 400 between attempts,
        /// and has 3 attempts with ResetCommFromAttempt 3. Every layer allows 18000 before the
        /// first character of an erase's second response.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, RSLoggerProtocolConfiguration> rsLoggerProtocolConfigurations = new Dictionary<PhysicalLayerEnum, RSLoggerProtocolConfiguration> {
            {PhysicalLayerEnum.UsbHID, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.TCPIP, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.Ftdid, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.SerialPort, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 3, NumOfAttempts = 3, WaitBeforeNextAttempt = 400, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 400, ChartToCharTimeout = 200, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
            {PhysicalLayerEnum.UDP, 
                new RSLoggerProtocolConfiguration { ResetCommFromAttempt = 7, NumOfAttempts = 6, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 100, ChartToCharTimeout = 50, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 50 }},
        };

        /// <summary>
        /// XPortFlash settings, identical on all five listed layers: one attempt, 3000 until the
        /// first character and 50 between characters. As with the other hand-written tables, a
        /// layer not listed here has no entry.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, XPortFlashProtocolConfiguration> xPortFlashProtocolConfiguration = new Dictionary<PhysicalLayerEnum, XPortFlashProtocolConfiguration> {
            {PhysicalLayerEnum.UsbHID, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 } },
            {PhysicalLayerEnum.UDP, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 }},
            {PhysicalLayerEnum.TCPIP, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 }},
            {PhysicalLayerEnum.SerialPort, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 }},
            {PhysicalLayerEnum.Ftdid, 
                new XPortFlashProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 }},
        };

        /// <summary>
        /// Commeter settings built by ForAllPhysicalLayers, so every defined PhysicalLayerEnum
        /// value gets an entry, including values added to the enum later. Each layer gets its own
        /// object from a separate call of the lambda.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, CommeterProtocolConfiguration> commeterProtocolConfigurations = ForAllPhysicalLayers(() =>
            new CommeterProtocolConfiguration { NumOfAttempts = 3, WaitBeforeNextAttempt = 200, WaitBeforeNextAttemptIfDeviceRespondedError = 0, FirstCharToCharTimeout = 400, ChartToCharTimeout = 200, EraseDataMem2ndResponseFirstCharToCharTimeout = 18000, EraseDataMem2ndResponseChartToCharTimeout = 200 });

        /// <summary>
        /// Uses the same frame-based values as the Multilogger Standard group, but keyed by layer
        /// only, so no command group plays a part.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, BeltevoProtocolWithPNConfiguration> uLoggerProtocolConfigurations = ForAllPhysicalLayers(() =>
            new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 });

        /// <summary>
        /// GetProtocolConfiguration sends both SgxSensor and LoraSensor to this table, so a change
        /// here affects both protocols.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, BeltevoProtocolWithPNConfiguration> sgxSensorProtocolConfigurations = ForAllPhysicalLayers(() =>
            new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 });

        /// <summary>
        /// Same values as the ULogger and SgxSensor tables, but each table holds its own objects,
        /// so changing an entry in one leaves the others as they are.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, BeltevoProtocolWithPNConfiguration> webSensor2ProtocolConfigurations = ForAllPhysicalLayers(() =>
            new BeltevoProtocolWithPNConfiguration { TimeoutFrameDetect = 2000, FrameDetectMaxIllegalChars = 30, TimeoutCharToChar = 400, NumOfIgnoredUnexpectedResponses = 5, NumOfAttempts = 3, WaitBeforeNextAttempt = 100, WaitBeforeNextAttemptIfDeviceRespondedError = 50 });

        /// <summary>
        /// Bootloader settings: one attempt on every layer, with 3000 for the first character and
        /// 50 between characters.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, MspBootloaderProtocolConfiguration> mspBootloaderProtocolConfigurations = ForAllPhysicalLayers(() =>
            new MspBootloaderProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 });

        /// <summary>
        /// Same values as the MspBootloader table, held in separate objects of a different
        /// configuration type.
        /// </summary>
        private readonly Dictionary<PhysicalLayerEnum, FlashMonitorProtocolConfiguration> flashMonitorProtocolConfigurations = ForAllPhysicalLayers(() =>
            new FlashMonitorProtocolConfiguration { FirstCharToCharTimeout = 3000, ChartToCharTimeout = 50, NumOfAttempts = 1 });

        /// <summary>
        /// Builds a table with one entry for each defined PhysicalLayerEnum value, calling create
        /// once per value so no two layers share an object. Being static, it can be called from the
        /// instance field initializers above.
        /// </summary>
        private static Dictionary<PhysicalLayerEnum, T> ForAllPhysicalLayers<T>(Func<T> create) {
            // Enum.GetValues returns every defined value. ToDictionary throws ArgumentException on
            // a duplicate key, which would happen if two enum names shared one underlying value.
            // Example: if the enum defines exactly the five layers used above, create runs five
            // times and the table has five entries.
            return Enum.GetValues(typeof(PhysicalLayerEnum)).Cast<PhysicalLayerEnum>().ToDictionary(pl => pl, pl => create());
        }

        #endregion

        // Properties
        public Dictionary<PhysicalLayerEnum, PhysicalLayerTimeouts> PhysicalLayerTimeouts {
            // Hands out the static dictionary itself, not a copy, so an entry a caller changes or
            // replaces is seen by every other user of the singleton.
            get { return physicalLayerTimeouts; }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain an object. The field initializers run
        /// before this empty body.
        /// </summary>
        private CommunicationConf() {
            // Singleton constructor
        }

        /// <summary>
        /// Chooses the settings for a protocol on a layer. Multilogger, RSLogger and XPortFlash
        /// first check that the request has the matching type; the other protocols ignore the
        /// request beyond the null check. Only the Multilogger path reads data from the request:
        /// its command group, which forms the second half of the lookup key.
        /// </summary>
        public ProtocolConfigration GetProtocolConfiguration(ProtocolTypesEnum protocolType, PhysicalLayerEnum physicalLayer, Request request) {
            // Checked before the switch, so a null request fails even for protocols that never
            // look at it. The exception is thrown without a parameter name or message.
            if (request == null)
                throw new ArgumentNullException();

            switch (protocolType) {
                case ProtocolTypesEnum.Multilogger:
                    // The type check protects the cast below, so a mismatched request gives
                    // InvalidOperationException with an explanatory message rather than
                    // InvalidCastException.
                    if (!(request is MultiloggerProtocolRequest))
                        throw new InvalidOperationException("When protocol is multilogger, then request must be of type MultiloggerProtocolRequest");

                    // Example: a MultiloggerProtocolRequest with CmdGroup EraseDataMemory on TCPIP
                    // returns the entry with 4 attempts and 200 between them.
                    return GetMultiloggerProtocolConfiguration(physicalLayer, ((MultiloggerProtocolRequest)request).CmdGroup);
                case ProtocolTypesEnum.RSLogger:
                    // Only the request type is checked here; the returned settings depend on the
                    // layer alone.
                    if (!(request is RSLoggerProtocolRequest))
                        throw new InvalidOperationException("When protocol is RSLogger, then request must be of type RSLoggerProtocolRequest");

                    return GetRSLoggerProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.XPortFlash:
                    // Same check as above. Nothing else is read from the request, and the layer
                    // alone picks the entry.
                    if (!(request is XPortFlashProtocolRequest))
                        throw new InvalidOperationException("When protocol is XPortFlashProtocol, then request must be of type XPortFlashProtocolRequest");

                    return GetXPortFlashProtocolConfiguration(physicalLayer);
                // From this case on, the request is not inspected, so any non-null request type is
                // accepted.
                case ProtocolTypesEnum.Commeter:
                    return GetCommeterProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.ULogger:
                    return GetULoggerProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.MspBootloader:
                    return GetMspBootloaderProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.SgxSensor:
                // LoraSensor falls through to the SgxSensor case and shares its table.
                case ProtocolTypesEnum.LoraSensor:
                    return GetSgxSensorProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.FlashMonitor:
                    return GetFlashMonitorProtocolConfiguration(physicalLayer);
                case ProtocolTypesEnum.WebSensor2:
                    return GetWebSensor2ProtocolConfiguration(physicalLayer);
                // Any protocol value not listed above ends up here, including one added to
                // ProtocolTypesEnum later. The message includes that value.
                default:
                    throw new NotImplementedException(string.Format("GetProtocolConfiguration() is not implemented for parameter protocolType value ({0}).", protocolType));
            }
        }

        public ProtocolConfigration GetMultiloggerProtocolConfiguration(PhysicalLayerEnum physicalLayer, MultiloggerProtocolCmdGroupEnum cmdGroup) {
            // A freshly built tuple matches the stored key by value. A pair missing from the table
            // throws KeyNotFoundException rather than returning null.
            return this.multiloggerProtocolConfigurations[new Tuple<PhysicalLayerEnum, MultiloggerProtocolCmdGroupEnum>(physicalLayer, cmdGroup)];
        }

        public ProtocolConfigration GetRSLoggerProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Only the five hand-listed layers resolve; any other layer throws
            // KeyNotFoundException.
            return this.rsLoggerProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetXPortFlashProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Returns the stored object, so any change a caller makes to it also applies to every
            // later caller.
            return this.xPortFlashProtocolConfiguration[physicalLayer];
        }

        public ProtocolConfigration GetCommeterProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Resolves for every defined layer, since ForAllPhysicalLayers built the table.
            return this.commeterProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetULoggerProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Resolves for every defined layer; the settings are the same whatever the layer.
            return this.uLoggerProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetMspBootloaderProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Resolves for every defined layer, with one attempt on each.
            return this.mspBootloaderProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetSgxSensorProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Serves both SgxSensor and LoraSensor, as routed by GetProtocolConfiguration.
            return this.sgxSensorProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetFlashMonitorProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Resolves for every defined layer, with the same values as the bootloader table.
            return this.flashMonitorProtocolConfigurations[physicalLayer];
        }

        public ProtocolConfigration GetWebSensor2ProtocolConfiguration(PhysicalLayerEnum physicalLayer) {
            // Resolves for every defined layer; each entry is a separate object.
            return this.webSensor2ProtocolConfigurations[physicalLayer];
        }
    }
}
