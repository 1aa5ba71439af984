/*
 * Declares a session-bound duplex contract. A client subscribes, then gets one-way callbacks when
 * USB devices are plugged or unplugged and when Ethernet search results arrive. It can also look a
 * device up by serial number.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.XPortInterfaceDataTypes;

namespace Melvitia.CommService.Common
{
	/// <summary>
	/// Duplex: a subscribed client hears of plugged and unplugged USB devices and of Ethernet
	/// search results through its IDetectorCallback.
	/// </summary>
	[ServiceContract(ConfigurationName = "Melvitia.CommService.Common.IDetectorService, Melvitia.CommService.Common",
	                 SessionMode = SessionMode.Required, CallbackContract = typeof(IDetectorCallback))]
	public interface IDetectorService
	{
		[OperationContract]
		void Subscribe();

		[OperationContract]
		void Unsubscribe();

		[OperationContract]
		void StartFindEthernetDevice(bool atOnce);

		[OperationContract]
		bool GetDeviceBySN(int serialNumber, out Command0x4EItem deviceItem);
	}

	public interface IDetectorCallback
	{
		/// <summary>
		/// Being one-way, these callbacks do not make the service wait for the client to handle
		/// them.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void DevicePlugged(DeviceIdent deviceIdent);

		[OperationContract(IsOneWay = true)]
		void DeviceUnplugged(DeviceIdent deviceIdent);

		/// <summary>
		/// Results may come in several calls; isLastResult marks the final batch.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void EthernetSearchResult(List<XPortInterfaceItem> deviceItemList, bool isLastResult);
	}
}
