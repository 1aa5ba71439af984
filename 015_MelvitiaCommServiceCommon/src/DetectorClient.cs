/*
 * Duplex WCF proxy for the detector service; callbacks go to the object passed to the constructor.
 * Calls forward to the channel and let exceptions through, except GetDeviceBySN.
 */
using System.ServiceModel;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.XPortInterfaceDataTypes;

namespace Melvitia.CommService.Common
{
	
    public class DetectorClient : DuplexClientBase<IDetectorService>, IDetectorService
    {
        // Through an InstanceContext: Mono builds the channel from the .config only on that path.
        public DetectorClient(object callbackInstance) : base(new InstanceContext(callbackInstance)) { }

        public void Subscribe()                              { Channel.Subscribe(); }
        public void Unsubscribe()                            { Channel.Unsubscribe(); }
        public void StartFindEthernetDevice(bool atOnce)     { Channel.StartFindEthernetDevice(atOnce); }

        public bool GetDeviceBySN(int serialNumber, out Command0x4EItem deviceItem)
        {
			// Any exception, such as an unreachable or faulted service, is reported as not found:
			// false with a null item.
			try { return Channel.GetDeviceBySN(serialNumber, out deviceItem); }
			catch { deviceItem = null; return false; }
        }
    }
}
