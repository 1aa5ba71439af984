using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations
{
	public partial class Operation
	{
		/// <summary>An operation run through the program's client of the communication service</summary>
		public Operation(DeviceIdent device, OpType opType, OpRequestData requestData)
			: this(device, opType, requestData, () => CommSerClientSingleton.Client)
		{
		}
	}

	/// <summary>The device's ping</summary>
	public class PingOperation : Operation
	{
		public PingOperation(DeviceViewModel vm)
			: base(vm.CommunicationIdent, OpType.Ping, new MultiloggerRequestData())
		{
		}
	}

	/// <summary>Operation that enters the device's edit mode</summary>
	public interface IStartEditingOperation
	{
	}

	public class StartEditingOperation : Operation, IStartEditingOperation
	{
		public StartEditingOperation(DeviceIdent device, OpRequestData requestData)
			: base(device, OpType.KeepEditConfFromPcMode, requestData)
		{
		}
	}
}
