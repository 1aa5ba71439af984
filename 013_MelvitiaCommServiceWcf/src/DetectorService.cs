/*
 * Watches WMI for USB devices being attached or removed and passes each recognised device to every
 * subscribed WCF client through its callback channel. It also starts Ethernet searches whose
 * results go to the same clients. One instance serves all clients, while WMI events and the search
 * thread reach it from other threads, so the set of subscriber channels is only touched under
 * callbackChannelsLock. A client must call Subscribe on its duplex channel before it gets any
 * notification, and a channel whose callback throws is dropped from the set. Detection starts in
 * the constructor and stops on Dispose.
 */
namespace Melvitia.CommService.Wcf
{
    using Melvitia.CommunicationLibrary;
    using Melvitia.CommunicationLibrary.DeviceIdentification;
    using Melvitia.CommunicationLibraryCommon.ExternalLibrary;
    using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
    using Melvitia.CommService.Common;
    using Melvitia.Exceptions;
    using Melvitia.ServiceUtils;
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.ServiceModel;

    /// <summary>
    /// InstanceContextMode.Single keeps one object, and so one subscriber set and one pair of
    /// watchers, for all clients. ConcurrencyMode.Single makes WCF run only one client call at a
    /// time on it. With UseSynchronizationContext false, those calls are not marshalled onto a
    /// captured context.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    public class DetectorService : IDetectorService, IDisposable
    {
        #region CLASS DetectorService

        #region Constructor/Destructor

        /// <summary>
        /// Třída pro detekci USB zařízení dodávající notifikace svým klientům. 
        /// </summary>
        public DetectorService()
        {
            // The lock and the set are created before Start, so an event that arrives as soon as
            // the watchers run finds them ready.
            this.callbackChannelsLock = new object();
            this.callbackChannels = new HashSet<IDetectorCallback>();

            // Each searcher has its own in-progress flag; StartFindEthernetDevice uses only
            // ethernetSearcher.
            this.ethernetSearcher = new EthernetSearcher(this);
            this.ethernetSearcherAtOnce = new EthernetSearcher(this);
            this.Start();
        }

        ~DetectorService()
        {
            this.Dispose(false);
        }
        #endregion Constructor/Destructor

        #region Dispose
        /// <summary>
        /// The disposed flag makes repeated calls do nothing. With disposing false, as from the
        /// finalizer, the watchers are not touched, because other managed objects may already have
        /// been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
                this.Stop();

            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion Dispose

        #region DEVICE DETECTION
        private enum WhatWasDetectedEnum { DevicePlugged, DeviceUnplugged };
        
        private bool disposed;

        /// <summary>
        /// watcher reports USB arrivals and delwatcher reports removals; both are created in Start
        /// and stopped and disposed in Stop.
        /// </summary>
        private ManagementEventWatcher watcher;
        private ManagementEventWatcher delwatcher;

        /// <summary>
        /// Guards callbackChannels, which is read by WMI event threads and the Ethernet search
        /// thread and changed by Subscribe, Unsubscribe and failed callbacks.
        /// </summary>
        private object callbackChannelsLock;
        private HashSet<IDetectorCallback> callbackChannels;

        #region METHOD Start
        private void Start()
        {
            try
            {
                // Inserted
                WqlEventQuery query = new WqlEventQuery();
                // WMI checks once a second (WithinInterval) for new Win32_USBControllerDevice
                // instances, the objects that link a USB controller to an attached device, so a
                // plug-in can be reported up to about a second late.
                query.EventClassName = "__InstanceCreationEvent";
                query.WithinInterval = new TimeSpan(0, 0, 1);
                query.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                if (this.watcher == null)
                {
                    this.watcher = new ManagementEventWatcher();
                }
                this.watcher.EventArrived += new EventArrivedEventHandler(this.USBDeviceInserted);
                this.watcher.Query = query;
                this.watcher.Start();

                // Removed
                WqlEventQuery delquery = new WqlEventQuery();
                // The same query for deleted instances signals that a device was removed.
                delquery.EventClassName = "__InstanceDeletionEvent";
                delquery.WithinInterval = new TimeSpan(0, 0, 1);
                delquery.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                if (this.delwatcher == null)
                {
                    this.delwatcher = new ManagementEventWatcher();
                }
                this.delwatcher.EventArrived += new EventArrivedEventHandler(this.USBDeviceDeleted);
                this.delwatcher.Query = delquery;
                this.delwatcher.Start();
            }
            catch (Exception ex)
            { 
                // A failure is written to the Windows event log and not rethrown, so the service
                // is still created but sends no USB notifications.
                System.Diagnostics.EventLog log = EventLogHelper.CreateEventLogForSource("Communication Service for measuring devices and dataloggers - Service");

                log.WriteEntry("Starting the USB device detector ended in an error:" + Environment.NewLine + " " + new ExcExplorer(ex).FullDebug);
                log.Dispose();
            }
        }
        #endregion

        #region METHOD Stop
        /// <summary>
        /// Zastaveni na dozadu zakazane funkce detekuce pripojenych device.
        /// Tim stopneme i asynchronni vlakno ktere pripojena device hleda
        /// v okamziku kdy dane USB Device uklada do seznamu Identifikatoru
        /// </summary>
        private void Stop()
        {
            // The null checks cover a Start that failed before a watcher was created.
            if (watcher != null)
            {
                this.watcher.Stop();
                this.watcher.Dispose();
            }
            if (delwatcher != null)
            {
                this.delwatcher.Stop();
                this.delwatcher.Dispose();
            }
        }
        #endregion

        #region DecodeEventArrived
        /// <summary>
        /// Zjištění device u události připojení USB device
        /// </summary>
        /// <param name="e">Událost připojení USB device</param>
        /// <returns>Identifikátor připojeného device</returns>
        private DeviceIdent DecodeEventArrivedArgs(EventArrivedEventArgs e)
        {
            // TargetInstance is the created or deleted Win32_USBControllerDevice; its Dependent
            // property is a WMI object path that contains DeviceID= followed by the quoted ID.
            ManagementBaseObject mbo = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            bool hasIdent = false;
            string dependent = "";
            // Splitting on DeviceID= gives exactly two parts only when that text occurs once.
            // Substring then drops the first and last characters, which are the quotes: a tail of
            // ABC in quotes, five characters long, gives Substring(1, 3) = ABC.
            string[] identis = ((string)mbo.Properties["Dependent"].Value).Split(new string[] { "DeviceID=" }, StringSplitOptions.None);
            if (identis.Length == 2)
            {
                dependent = identis[1].Substring(1, identis[1].Length - 2);
                hasIdent = true;
            }

            // Vyhodnocení identifikátorů
            if (!hasIdent)
            {
                return null;
            }

            // The device ID is tried first as an FTDI device and then as a HID logger checked
            // against the current enumeration; null from both means a device this service does not
            // report.
            DeviceIdent devIdent = FtdiD2xxSerialNumberHelper.CreateDeviceIdentFromWin32UsbHubDeviceId(dependent);
            if (devIdent == null)
            {
                devIdent = UsbHIDHelper.CreateULoggerDeviceIdentFromWin32UsbHubDeviceIdWithEnumerateCheck(dependent);                
            }
            return devIdent;
        }
        #endregion

        /// <summary>
        /// Runs on a WMI event thread. Every callback is made while the lock is held, so Subscribe
        /// and Unsubscribe wait until all clients have been notified.
        /// </summary>
        private void CallBackToClients(EventArrivedEventArgs e, DetectorService.WhatWasDetectedEnum detected)
        {
            // Vyhodnocení jaký device se připojil/odpojil
            DeviceIdent devIdent = this.DecodeEventArrivedArgs(e);
            // An unrecognised device reaches no client.
            if (devIdent == null)
                return;

            // Kopie listu callback channels pro případ, že některý z callbacků selže
            List<IDetectorCallback> callbackChannelsCopy = new List<IDetectorCallback>();

            // Vyslání informace
            lock (this.callbackChannelsLock)
            {
                foreach (var callbackChan in this.callbackChannels)
                {
                    try
                    {
                        switch (detected)
                        {
                            case DetectorService.WhatWasDetectedEnum.DevicePlugged:
                                callbackChan.DevicePlugged(devIdent);
                                break;
                            case DetectorService.WhatWasDetectedEnum.DeviceUnplugged:
                                callbackChan.DeviceUnplugged(devIdent);
                                break;
                            default:
                                // Caught by the ArgumentException handler below, which keeps the
                                // channel, unlike channels whose call failed in another way.
                                throw new ArgumentException("DetectorService.CallBackToClients: Unknown WhatWasDetectedEnum state.");
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch
                    {
                        try
                        {
                            // Nakopírování call backu, u kterého možná selhalo volání
                            callbackChannelsCopy.Add(callbackChan);
                        }
                        catch
                        {
                            // NEŘEŠIT !!!
                        }
                    }
                }

                // Pokud selhal callback, pak jej odebrat
                foreach (var cb in callbackChannelsCopy)
                {
                    // Removal waits until the loop has ended, because changing a HashSet while
                    // enumerating it makes the enumerator throw.
                    this.callbackChannels.Remove(cb);
                }
            }           
        }

        #region EVENT USBDeviceInserted
        /// <summary>
        /// Detekce zasunutí device
        /// </summary>
        /// <param name="sender">Třída detektoru event</param>
        /// <param name="e">Připojené USB device</param>
        private void USBDeviceInserted(object sender, EventArrivedEventArgs e)
        {
            this.CallBackToClients(e, DetectorService.WhatWasDetectedEnum.DevicePlugged);
        }
        #endregion

        #region EVENT USBDeviceDeleted
        /// <summary>
        /// Detekce odpojení device
        /// </summary>
        /// <param name="sender">Třída detektoru event</param>
        /// <param name="e">Odpojené USB device</param>
        private void USBDeviceDeleted(object sender, EventArrivedEventArgs e)
        {
            this.CallBackToClients(e, DetectorService.WhatWasDetectedEnum.DeviceUnplugged);
        }
        #endregion

        public void Subscribe()
        {
            // The channel comes from the calling client's duplex session; a client that subscribes
            // twice is stored once and so gets each notification once.
            IDetectorCallback subscriberChannel = OperationContext.Current.GetCallbackChannel<IDetectorCallback>();
            lock (this.callbackChannelsLock)
            {
                if (!this.callbackChannels.Contains(subscriberChannel))
                {
                    this.callbackChannels.Add(subscriberChannel);
                }
            }
        }

        public void Unsubscribe()
        {
            IDetectorCallback subscriberChannel = OperationContext.Current.GetCallbackChannel<IDetectorCallback>();
            lock (this.callbackChannelsLock)
            {
                // Unsubscribing a channel that is not in the set does nothing.
                if (this.callbackChannels.Contains(subscriberChannel))
                {
                    this.callbackChannels.Remove(subscriberChannel);
                }
            }
        }

  
        #endregion DEVICE DETECTION

        #region ETHENERT DETECTION
        private EthernetSearcher ethernetSearcher;
        private EthernetSearcher ethernetSearcherAtOnce;
        /// <summary>
        /// Shared with EthernetSearchThread, so a serial-number lookup and a network search never
        /// run at the same time.
        /// </summary>
        public object FindDeviceLocker = new object();

        public void StartFindEthernetDevice(bool atOnce)
        {
            // While a search is already running this call is ignored; clients receive results only
            // through EthernetSearchResult callbacks.
            ethernetSearcher.Start(atOnce);
        }

        /// <summary>
        /// Called from the search thread with the same rules as CallBackToClients: callbacks run
        /// under the lock and failed channels are removed after the loop. The list passed on holds
        /// every device found so far.
        /// </summary>
        public void CallBackToClientEthernetSearchResult(List<Melvitia.XPortInterfaceDataTypes.XPortInterfaceItem> deviceItemList, bool isLastResult)
        {
            // Kopie listu callback channels pro případ, že některý z callbacků selže
            List<IDetectorCallback> callbackChannelsCopy = new List<IDetectorCallback>();

            lock (this.callbackChannelsLock)
            {
                foreach (var callbackChan in this.callbackChannels)
                {
                    try
                    {
                        callbackChan.EthernetSearchResult(deviceItemList, isLastResult);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch
                    {
                        try
                        {
                            // Nakopírování call backu, u kterého možná selhalo volání
                            callbackChannelsCopy.Add(callbackChan);
                        }
                        catch
                        {
                            // NEŘEŠIT !!!
                        }
                    }
                }

                // Pokud selhal callback, pak jej odebrat
                foreach (var cb in callbackChannelsCopy)
                {
                    this.callbackChannels.Remove(cb);
                }
            }       
        }

        public bool GetDeviceBySN(int serialNumber, out Melvitia.XPortInterfaceDataTypes.Command0x4EItem deviceItem)
        {
            deviceItem = null;
            try
            {
                Melvitia.XPortInterface.Commands.Command0x4E FindDeviceRqCom = new Melvitia.XPortInterface.Commands.Command0x4E(500);

                // Waits for any running Ethernet search to release the lock before querying.
                lock (FindDeviceLocker)
                    if (FindDeviceRqCom.GetDeviceBySN(serialNumber, out deviceItem))
                        return true;
            }
            catch { }
            // Every exception is swallowed, so false means either that no device was found for
            // that serial number or that the query failed.
            return false;

        }
        #endregion ETHENERT DETECTION
    #endregion CLASS DetectorService

    }
}
