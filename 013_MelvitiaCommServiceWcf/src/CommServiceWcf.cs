/*
 * Implements the WCF calls that clients use to start device operations, poll their progress, fetch
 * their results and cancel them, plus two direct queries for serial ports and USB devices. Every
 * operation call goes to the shared Operations singleton, which issues a uint ticket. The client
 * then polls IsOpDone with that ticket and calls GetOpResult once the operation reports done, or
 * calls CancelOp to drop it. Any exception raised inside a call is turned into a WCF fault by
 * ExcHelper.ExceptionToFault. A FaultException that is already built is rethrown unchanged, so it
 * is not wrapped a second time.
 */
namespace Melvitia.CommService.Wcf
{
    using Melvitia.CommunicationLibrary.DeviceIdentification;
    using Melvitia.CommunicationLibraryCommon.ExternalLibrary;
    using Melvitia.CommService.Common;
    using Melvitia.CommService.Logic;
    using Melvitia.Exceptions;
    using Melvitia.ServiceUtils;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.ServiceModel;
    using System.Text;

    public class CommServiceWcf : ICommServiceWcf        
    {
        public CommServiceWcf()
        {
            // Every construction calls Start on the ManagerThread singleton before this object can
            // queue any operation.
            ManagerThread.Instance.Start();
        }

        public uint StartOp(DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec)
        {
            uint ticket;
            OpResponseData opResponseData;
            Exception operationExc;
            // The message is built only when the log accepts this log type, so the string work is
            // skipped otherwise; a null requestData is logged as NULL and never dereferenced.
            if (OperationLog.Instance.CanAppend(LogTypeEnum.CommSvcStartOpVerbose))
            {
                StringBuilder msg = new StringBuilder();
                msg.Append("StartOp = ").AppendLine(opType.ToString());
                msg.Append("Device ident = ").AppendLine(dev.DeviceTypeInfo);
                msg.Append("Serial number = ").AppendLine(dev.SerialNumberInfo);
                msg.Append("Connection Info = ").AppendLine(dev.ConnectionInfo);
                msg.Append("Request data = ");
                if (requestData == null)
                {
                    msg.AppendLine("NULL");
                }
                else
                {
                    msg.AppendLine();
                    msg.AppendLine(requestData.ToString());
                }
                OperationLog.Append(LogTypeEnum.CommSvcStartOpVerbose, msg.ToString());
            }                
            
            try
            {
                // AddOp returning false means this call created a new operation, and the client
                // must poll with the ticket. True means AddOp already holds a result or error for
                // it, which only StartOpForMultiClientOps handles, so that case is refused here.
                if (!Operations.Instance.AddOp(dev, opType, requestData, clientTimeoutSec, out ticket, out opResponseData, out operationExc))
                {
                    // The format arguments are ordered opType, device, ticket, so {2} is the
                    // ticket and {1} the device.
                    OperationLog.Append(LogTypeEnum.Info, string.Format("StartOp: {0}; Ticket: {2} Devident: {1}", opType.ToString(), dev.ToString(), ticket));
                    return ticket;
                }
                else
                {
                    // This exception is caught by the handler just below and converted to a fault
                    // like any other.
                    throw new OperationException("Advice: For multi-client operations call StartOpForMultiClientOps instead of StartOp", OperationErrorEnum.NOT_SUPPORTED);
                }
            }
            catch(Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        /// <summary>
        /// Returns false with a fresh ticket when this call started the operation, so the client
        /// then polls IsOpDone and GetOpResult. Returns true when AddOp reports an already finished
        /// shared operation; opResponseData then carries the result and no polling is needed. If
        /// that finished operation failed, its exception reaches the client as a fault instead.
        /// </summary>
        public bool StartOpForMultiClientOps(Melvitia.CommunicationLibrary.DeviceIdentification.DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec, out uint ticket, out OpResponseData opResponseData)
        {
            Exception operationExc;
            if (OperationLog.Instance.CanAppend(LogTypeEnum.CommSvcStartOpVerbose))
            {
                StringBuilder msg = new StringBuilder();
                msg.Append("StartOpForMultiClientOps = ").AppendLine(opType.ToString());
                msg.Append("Device ident = ").AppendLine(dev.DeviceTypeInfo);
                msg.Append("Serial number = ").AppendLine(dev.SerialNumberInfo);
                msg.Append("Connection Info = ").AppendLine(dev.ConnectionInfo);
                msg.Append("Request data = ");
                if (requestData == null)
                {
                    msg.AppendLine("NULL");
                }
                else
                {
                    msg.AppendLine();
                    msg.AppendLine(requestData.ToString());
                }
                OperationLog.Append(LogTypeEnum.CommSvcStartOpVerbose, msg.ToString());
            }                

            try
            {
                bool isFirstClient = !Operations.Instance.AddOp(dev, opType, requestData, clientTimeoutSec, out ticket, out opResponseData, out operationExc);
                if (isFirstClient)
                {
                    OperationLog.Append(LogTypeEnum.Info, string.Format("StartOpForMultiClientOps: {0}; Ticket: {2} Devident: {1}", opType.ToString(), dev.ToString(), ticket));
                    return false;
                }
                else
                {
                    if (operationExc != null)
                    {
                        OperationLog.Append(LogTypeEnum.Info, string.Format("StartOpForMultiClientOps: {0}; ERROR: {2}; Devident: {1}", opType.ToString(), dev.ToString(), operationExc.ToString()));
                        throw ExcHelper.ExceptionToFault(operationExc);
                    }
                    OperationLog.Append(LogTypeEnum.Info, string.Format("StartOpForMultiClientOps: {0}; HOTOVO; Devident: {1}", opType.ToString(), dev.ToString()));
                    return true;
                }
            }
            catch (FaultException)
            {
                // Passes on the fault made from operationExc as it is; the general handler below
                // would otherwise convert it a second time.
                throw;
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        public bool IsOpDone(uint ticket, out double progressPercent)
        {
            try
            {
                // The done flag and progressPercent come straight from Operations, and any
                // exception it raises becomes a fault.
                return Operations.Instance.IsOpDone(ticket, out progressPercent);
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        public OpResponseData GetOpResult(uint ticket)
        {
            OpResponseData responseData = null;
            try
            {
                Exception opExc;
                // A false result means the operation ended with an error; that error comes back in
                // opExc and is sent to the client as a fault.
                if (Operations.Instance.GetOpResult(ticket, out responseData, out opExc))
                {
                    return responseData;
                }
                else
                {
                    throw ExcHelper.ExceptionToFault(opExc);
                }
            }
            catch (FaultException)
            {
                // Same rule as in StartOpForMultiClientOps: the fault made from opExc is passed
                // through unchanged.
                throw;
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        public void CancelOp(uint ticket)
        {
            try
            {
                // Cancels through CancelClient by ticket; Operations decides what happens to the
                // operation itself.
                Operations.Instance.CancelClient(ticket);
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        /// <summary>
        /// Vrátí aktuální čas.
        /// Umožňuje kalibraci lokálních hodin u klientské aplikace
        /// </summary>
        public DateTime Now()
        {
            return DateTime.Now;
        }

        public string GetOpTableDebugString()
        {
            try
            {
                return Operations.Instance.GetOpTableDebugString();
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        public string[] GetSerialPort()
        {
            OperationLog.Append(LogTypeEnum.CommSvcStartOpVerbose, "GetSerialPort() ..neni operace");

            try
            {
                string[] availPorts = SerialPort.GetPortNames();
             
                Stack<string> availFreeCommports = new Stack<string>();

                foreach ( var port in availPorts)
                {
                    // A port is free when it opens; one that another program holds (or a dead one) refuses.
                    using (SerialPort serialPort = new SerialPort(port))
                    {
                        try
                        {
                            serialPort.Open();
                            serialPort.Close();
                            availFreeCommports.Push(port);
                        }
                        catch (Exception) { }
                    }
                }

                // Stack.ToArray returns items in pop order, so the names come back reversed
                // relative to GetPortNames; with no ports the result is an empty array.
                return availFreeCommports.ToArray();
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }

        /// <summary>
        /// Vyhledá USB zařízení (USBLogger, MSP-430-Bootloader)
        /// </summary>
        public List<Melvitia.CommunicationLibrary.DeviceIdentification.DeviceIdent> GetUSBDevices()
        {
            OperationLog.Append(LogTypeEnum.CommSvcStartOpVerbose, "GetUSBDevices() ..neni operace");

            try
            {
                List<Melvitia.CommunicationLibrary.DeviceIdentification.DeviceIdent> result = new List<Melvitia.CommunicationLibrary.DeviceIdentification.DeviceIdent>();

                // ULogger (S bufrem i bez bufru)
                try
                {
                    // The D2XX driver is asked for the device count first, and the node array is
                    // sized to that count before GetDeviceList fills it; with zero devices the
                    // loop below does nothing.
                    Melvitia.CommunicationLibraryCommon.ExternalLibrary.FTDI fTDI = new Melvitia.CommunicationLibraryCommon.ExternalLibrary.FTDI();
                    uint deviceNum = 0;
                    fTDI.GetNumberOfDevices(ref deviceNum);
                    FTDI.FT_DEVICE_INFO_NODE[] nodes = new FTDI.FT_DEVICE_INFO_NODE[deviceNum];
                    fTDI.GetDeviceList(nodes);

                    foreach (var node in nodes)
                    {
                        // Nodes whose serial number the helper cannot turn into a DeviceIdent give
                        // null and are left out of the result.
                        DeviceIdent devIdent = Melvitia.CommunicationLibraryCommon.PhysicalLayer.FtdiD2xxSerialNumberHelper.CreateDeviceIdentFromD2xxSerialNumber(node.SerialNumber);
                        if (devIdent != null)
                        {
                            result.Add(devIdent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A missing or unloadable D2XX library is logged and swallowed so that the HID
                    // searches below still run; any other error goes to the outer handler and the
                    // whole call fails with a fault.
                    if ((ex is DllNotFoundException) || (ex is Melvitia.CommunicationLibraryCommon.ExternalLibrary.FTDI.DllLoadFTD2xxException))
                    {
                        Melvitia.CommunicationLibrary.CommunicationLog.Append(Melvitia.ServiceUtils.LogTypeEnum.Error, new ExcExplorer(ex).UserMessage);
                        Melvitia.CommunicationLibrary.CommunicationLog.Append(Melvitia.ServiceUtils.LogTypeEnum.Debug, new ExcExplorer(ex).FullDebug);
                    }
                    else
                        throw;
                }

                // Enumerates HID devices by a vendor ID and a list of product IDs; each match
                // becomes a logger DeviceIdent built from its HID serial number string.
                var loggerDevs = HidLibrary.HidDevices.Enumerate(0xA600, new int[] { 0xE700 });
                foreach (var dev in loggerDevs)
                {
                    result.Add(Melvitia.CommunicationLibraryCommon.PhysicalLayer.UsbHIDHelper.CreateULoggerDeviceIdentFromHidSn(dev.DeviceSerialNumberAsStr));
                }

                // MSP430 bootloader
                var mspDevs = HidLibrary.HidDevices.Enumerate(0x2047, new int[] { 0x0200 });
                foreach (var dev in mspDevs)
                {
                    // The bootloader ident is made without any data from dev, so each matching
                    // device adds an entry of the same form.
                    result.Add(Melvitia.CommunicationLibraryCommon.PhysicalLayer.UsbHIDHelper.CreateMspBootloaderDeviceIdent());
                }

                return result;
            }
            catch (Exception ex)
            {
                throw ExcHelper.ExceptionToFault(ex);
            }
        }
    }
}
