using System;
using System.Collections.Generic;
using System.ServiceModel;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;

namespace Melvitia.CommService.Common
{
	/// <summary>
	/// Device operations by ticket, and the serial ports and USB devices of the service's machine.
	/// Every operation gives its errors to the client as a fault with a CommServiceFaultDetail.
	/// The configuration name is the assembly-qualified type name: Mono resolves a configured
	/// contract by that name, and otherwise searches the types of every loaded assembly, which fails
	/// once an assembly whose references are missing here (WPF) is loaded.
	/// </summary>
	[ServiceContract(ConfigurationName = "Melvitia.CommService.Common.ICommServiceWcf, Melvitia.CommService.Common")]
	public interface ICommServiceWcf
	{
		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		string[] GetSerialPort();

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		List<DeviceIdent> GetUSBDevices();

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		uint StartOp(DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec);

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		bool StartOpForMultiClientOps(DeviceIdent dev, OpType opType, OpRequestData requestData, uint clientTimeoutSec,
		                              out uint ticket, out OpResponseData opResponseData);

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		bool IsOpDone(uint ticket, out double progressPercent);

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		OpResponseData GetOpResult(uint ticket);

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		void CancelOp(uint ticket);

		[OperationContract]
		DateTime Now();

		[OperationContract]
		[FaultContract(typeof(CommServiceFaultDetail))]
		string GetOpTableDebugString();
	}
}
