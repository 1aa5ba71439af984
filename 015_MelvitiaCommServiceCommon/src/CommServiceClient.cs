/*
 * Client-side WCF proxy for the communication service. Each member forwards its arguments
 * unchanged to the matching operation on the ClientBase channel and returns that result, so any
 * fault or timeout from the service reaches the caller. StartOp and StartOpForMultiClientOps hand
 * out a uint ticket, and IsOpDone, GetOpResult and CancelOp take such a ticket to refer to the
 * same operation on the service.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.CommService.Common.OperationThreads.WebSensor2;

namespace Melvitia.CommService.Common
{
	public class CommServiceClient : ClientBase<ICommServiceWcf>, ICommServiceWcf
	{
		/// <summary>
		/// The parameterless ClientBase constructor takes its endpoint and binding from the
		/// application configuration file.
		/// </summary>
		public CommServiceClient()
		{
			
		}

		public string[] GetSerialPort()
		{
			return Channel.GetSerialPort();
		}
		
		public List<DeviceIdent> GetUSBDevices()
		{
			return Channel.GetUSBDevices();
		}

		public uint StartOp(DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec)
		{
			return Channel.StartOp(dev, opType, requestData, clientTimeoutSec);
		}

		public bool StartOpForMultiClientOps(DeviceIdent dev, OpType opType, OpRequestData requestData,
                                             uint clientTimeoutSec,
                                             out uint ticket, out OpResponseData opResponseData)
		{
			return Channel.StartOpForMultiClientOps(dev, opType, requestData, clientTimeoutSec, out ticket, out opResponseData);  
		}
		
		
		public bool IsOpDone(uint ticket, out double progressPercent)
		{
			return Channel.IsOpDone(ticket, out progressPercent);
		}

		public OpResponseData GetOpResult(uint ticket)
		{
			return Channel.GetOpResult(ticket);
		}

		public void CancelOp(uint ticket)
		{
			Channel.CancelOp(ticket);
		}

		public DateTime Now()
		{
			return Channel.Now();	
		}
		
		public string GetOpTableDebugString()
		{
			return Channel.GetOpTableDebugString();
		}
	}
}
