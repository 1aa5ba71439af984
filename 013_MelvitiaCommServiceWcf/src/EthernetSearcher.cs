/*
 * Runs an Ethernet device search on a background thread and reports the devices it finds to the
 * clients of a DetectorService. EthernetSearcher allows only one search at a time: Start sets
 * InProgress, and the thread clears it in its finally block. With atOnce false the thread reports
 * after each device found and again at the end; with atOnce true it reports only once, at the end.
 */
namespace Melvitia.CommService.Wcf
{
    using Melvitia.Threading;
    using Melvitia.XPortInterface;
    using Melvitia.XPortInterfaceDataTypes;
    using System;
    using System.Collections.Generic;

    public class EthernetSearcher
    {
        private DetectorService detectorService;

        // Proměnné používané pro práci s Thready
        private bool inProgress;
        private object inProgressLocker = new object();

        private EthernetSearchThread searchThd;

        public EthernetSearcher(DetectorService detectorService)
        {
            this.detectorService = detectorService;
        }

        public bool InProgress
        {
            get
            {
                lock (inProgressLocker)
                {
                    return inProgress;
                }
            }
            set
            {
                lock (inProgressLocker)
                {
                    inProgress = value;
                }
            }
        }

        public void Start(bool atOnce)
        {
            // The check and the set happen under one lock, so two simultaneous Start calls cannot
            // both launch a thread; the lock taken again by the InProgress property is on the same
            // object and is reentrant.
            lock (inProgressLocker)
                if (InProgress)
                {
                    return;                
                }
                else
                    InProgress = true;

            searchThd = new EthernetSearchThread(detectorService, this, atOnce);
            // A background thread does not keep the process alive when the service stops.
            searchThd.IsBackground = true;
            searchThd.Start();
        }
    }

    public class EthernetSearchThread : ThreadWrapper
    {
        private DetectorService detectorService;
        private EthernetSearcher searcher;
        private bool atOnce;

        private List<Melvitia.XPortInterfaceDataTypes.XPortInterfaceItem> deviceItemList;
        private object deviceItemListLocker = new object();

        public EthernetSearchThread(DetectorService detectorService, EthernetSearcher searcher, bool atOnce)
        {
            this.detectorService = detectorService;
            this.searcher = searcher;
            this.atOnce = atOnce;

            deviceItemList = new List<Melvitia.XPortInterfaceDataTypes.XPortInterfaceItem>();
        }

        protected override void Execute()
        {
            try
            {
                FindDevice findDeviceRqCom = new Melvitia.XPortInterface.FindDevice(500);
                findDeviceRqCom.NewDeviceEvent += new EventHandler(HandleNewDeviceEvent);

                // Found devices arrive through HandleNewDeviceEvent; FindDeviceLocker is held for
                // the whole search, so GetDeviceBySN waits meanwhile.
                lock (detectorService.FindDeviceLocker)
                    findDeviceRqCom.StartFindDevice();

                // After a completed search the final report always carries isLastResult true, even
                // when nothing was found, so clients know the search ended.
                lock (deviceItemListLocker)
                    detectorService.CallBackToClientEthernetSearchResult(deviceItemList, true);
            }
            catch (Exception ex)
            {
                Melvitia.CommunicationLibrary.CommunicationLog.Append(Melvitia.ServiceUtils.LogTypeEnum.Error, "Ethernet search failed: " + new Melvitia.Exceptions.ExcExplorer(ex).FullDebug);
                lock (deviceItemListLocker)
                    detectorService.CallBackToClientEthernetSearchResult(deviceItemList, true);
            }
            finally
            {
                // Errors are logged, and the flag is always cleared so the next Start can run.
                searcher.InProgress = false;
            }
        }

        private void HandleNewDeviceEvent(object sender, EventArgs e)
        {
            Melvitia.XPortInterfaceDataTypes.XPortInterfaceItem item = (e as Melvitia.XPortInterfaceDataTypes.NewFindDeviceEventArgs).FindDeviceItem;

            lock (deviceItemListLocker)
                deviceItemList.Add(item);

            // With atOnce false, clients get the whole list after every new device: after the
            // third device they receive all three items with isLastResult false.
            if (this.atOnce == false)
            {
                lock (deviceItemListLocker)
                    detectorService.CallBackToClientEthernetSearchResult(deviceItemList, false);
            }      
        }
    }
}
