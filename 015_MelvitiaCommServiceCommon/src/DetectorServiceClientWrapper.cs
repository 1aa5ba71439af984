/*
 * Keeps a duplex subscription to the detector service alive and turns its callbacks into .NET
 * events. The constructor builds a proxy whose callback object points back at the wrapper and
 * subscribes once. A 5-second timer then repeats the subscription. Every attempt raises
 * DetectorServiceAccessibilityStateChanged with its outcome, and a failed timed attempt replaces
 * the proxy. Plug, unplug and Ethernet search callbacks are re-raised as Plugged, Unplugged and
 * EthernetSearchResultArived. Dispose stops the timer, then unsubscribes and closes the channel if
 * it is still open.
 */
using System;
using System.ServiceModel;  // NetTcpBinding
using System.Collections.Generic;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.XPortInterfaceDataTypes;

namespace Melvitia.CommService.Common
{
	#region Event Argument Classes
	
	public class PlugUnplugEventArgs : EventArgs
	{
		public DeviceIdent DeviceIdent { get; private set; }
		public PlugUnplugEventArgs(DeviceIdent deviceIdent)
		{
			DeviceIdent = deviceIdent;
		}
	}

	
    public class DetectorServiceAccessibilityStateChangedEventArgs : EventArgs
    {
        public bool IsAccessible { get; private set; }
        public string InAccessibleExceptionMessage { get; private set; }
        public DetectorServiceAccessibilityStateChangedEventArgs(bool isAccessible, string InAccessibleExceptionMessage)
        {
            IsAccessible = isAccessible;
            this.InAccessibleExceptionMessage = InAccessibleExceptionMessage;
        }
    }

	
    public class EthernetSearchResultEventArgs : EventArgs
    {
        public List<XPortInterfaceItem> DeviceItemList { get; private set; }
        public bool IsLastResult                       { get; private set; }
        public EthernetSearchResultEventArgs(List<XPortInterfaceItem> deviceItemList, bool isLastResult)
        {
            DeviceItemList = deviceItemList;
            IsLastResult   = isLastResult;
        }
    }

	#endregion
	
	/// <summary>
	/// Wraps WCF communication with AnnounceSvc.
	/// </summary>
	public class DetectorServiceClientWrapper : IDisposable
	{
		#region Proxy and Callback Side Classes
		
		/// <summary>
		/// Callbacks are not marshalled to the caller's synchronization context and may run
		/// concurrently, so handlers must tolerate any thread and overlapping calls.
		/// </summary>
		[CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        class DetectorCallback : IDetectorCallback
        {
            private DetectorServiceClientWrapper detectorWrapper;
            public DetectorCallback(DetectorServiceClientWrapper detectorWrapper)
            {
                this.detectorWrapper = detectorWrapper;
            }
            
            public void DevicePlugged(DeviceIdent deviceIdent)
            {
                // Exceptions thrown by subscribers are swallowed so they never travel back into
                // the WCF callback dispatch; the other two callbacks do the same.
                try { if (detectorWrapper.Plugged != null) detectorWrapper.Plugged(this, new PlugUnplugEventArgs(deviceIdent)); }
                catch { }
            }
            public void DeviceUnplugged(DeviceIdent deviceIdent)
            {
                try { if (detectorWrapper.Unplugged != null) detectorWrapper.Unplugged(this, new PlugUnplugEventArgs(deviceIdent)); }
                catch { }
            }

            public void EthernetSearchResult(List<XPortInterfaceItem> deviceItemList, bool isLastResult)
            {
                try { if (detectorWrapper.EthernetSearchResultArived != null) detectorWrapper.EthernetSearchResultArived(this, new EthernetSearchResultEventArgs(deviceItemList, isLastResult));  }
                catch { }
            }
        }

		#endregion
		
		// The event can be raised on WCF threads
		public event EventHandler<PlugUnplugEventArgs>  Plugged;
		public event EventHandler<PlugUnplugEventArgs>  Unplugged;
		public event EventHandler<EthernetSearchResultEventArgs> EthernetSearchResultArived;

		
        #region DetectorServiceAccessibilityStateChanged Event

        public event EventHandler<DetectorServiceAccessibilityStateChangedEventArgs> DetectorServiceAccessibilityStateChanged
        {
            // The outcome of this subscribe is raised to every handler already attached, not only
            // the new one, and a failure here does not replace the proxy.
            add     { detectorServiceAccessibilityStateChanged += value; PerformSubscribe(false); }  // to detect the AnnounceSvc connection state ASAP, we perform subscription synchronously in the event addition only; also this prevents a possible ExecutionEngineException in case a subscription is performed right at the moment of DetectorServiceAccessibilityStateChanged availability
            remove  { detectorServiceAccessibilityStateChanged -= value; }
        }
        
        private event EventHandler<DetectorServiceAccessibilityStateChangedEventArgs> detectorServiceAccessibilityStateChanged;
				
		/// <summary>
		/// Raised after every subscribe attempt, not only when accessibility changes; the message
		/// is empty on success.
		/// </summary>
		void OnDetectorServiceAccessibilityStateChanged(bool isAccessible, string InAccessibleExceptionMessage)
		{
            if (detectorServiceAccessibilityStateChanged != null) detectorServiceAccessibilityStateChanged(this, new DetectorServiceAccessibilityStateChangedEventArgs(isAccessible, InAccessibleExceptionMessage));
		}

        #endregion

        #region Construction and Disposal
        
        /// <summary>
        /// The timer handler checks this so that a tick already queued before disposal does
        /// nothing.
        /// </summary>
        private bool disposed;
        
        private DetectorClient detectorClientProxy;
        private System.Timers.Timer keepSubscribedTimer;

		public DetectorServiceClientWrapper()
		{
			RecreateProxy();
			keepSubscribedTimer = new System.Timers.Timer(5 * 1000);  // 5 sec
            keepSubscribedTimer.Elapsed += new System.Timers.ElapsedEventHandler(HandleKeepSubscribedTimerElapsed);			
			// The first attempt runs synchronously before the timer starts; no handler can be
			// attached yet, so a failure here only leads to a fresh proxy.
			HandleKeepSubscribedTimerElapsed(null, null);
			keepSubscribedTimer.Enabled = true;
		}
		
        ~DetectorServiceClientWrapper()
        {
            Dispose(false);
        }

		/// <summary>
		/// The finalizer path touches neither timer nor proxy and only marks the object disposed;
		/// cleanup happens only through Dispose().
		/// </summary>
		void Dispose(bool disposeManaged)
		{
			if (disposed) return;

			if (disposeManaged)
			{
				if (keepSubscribedTimer != null)
				{
					keepSubscribedTimer.Enabled = false;
					keepSubscribedTimer.Dispose();
				}
				
				if (detectorClientProxy != null && detectorClientProxy.InnerDuplexChannel.State == CommunicationState.Opened)
					try { detectorClientProxy.Unsubscribe(); } catch { }
				
				// The state is checked again because a failed Unsubscribe may leave the channel
				// faulted; if the close fails, Abort is the fallback.
				if (detectorClientProxy != null && detectorClientProxy.InnerDuplexChannel.State == CommunicationState.Opened)
					try { ((ICommunicationObject)detectorClientProxy).Close(TimeSpan.FromSeconds(1)); } catch { detectorClientProxy.Abort(); }  // Mono: a plain Close of a duplex channel blocks 60 s				
			}
			
			disposed = true;
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void RecreateProxy()
		{
			// The old proxy is aborted rather than closed, and errors from Abort are ignored.
			if (detectorClientProxy != null)
				try { detectorClientProxy.Abort(); } catch { }
			// Cleared first so that, if the DetectorClient constructor throws, the field stays
			// null. A later subscribe then fails, is caught, and tries to recreate the proxy
			// again.
			detectorClientProxy = null;
			IDetectorCallback callback = new DetectorCallback(this);			
			detectorClientProxy = new DetectorClient(callback);  // this is known to throw an exception when the Melvitia.Engineering.Services.AnnounceSvc Windows service is either still starting or stopped or not even present/registered
		}
		#endregion

		#region Keep Subscribed Stuff
		
		void HandleKeepSubscribedTimerElapsed(object source, System.Timers.ElapsedEventArgs e)
		{
			if (disposed) return;
			// The timer is disabled while a subscribe runs, so a slow call cannot overlap the next
			// tick. The finally block re-enables it unless Dispose ran meanwhile.
			keepSubscribedTimer.Enabled = false;
			try { PerformSubscribe(true); }
			finally { if (!disposed) keepSubscribedTimer.Enabled = true; }
		}
		
		/// <summary>
		/// recreateProxyAfterFailure is true for timer ticks and false for the event adder, so only
		/// the periodic path replaces the proxy.
		/// </summary>
		void PerformSubscribe(bool recreateProxyAfterFailure)
		{
			try
			{	
				detectorClientProxy.Subscribe();
				OnDetectorServiceAccessibilityStateChanged(true, string.Empty);
			}
			catch (Exception e)
			{
				OnDetectorServiceAccessibilityStateChanged(false, e.Message);
				// The new proxy is not subscribed here; the next tick, 5 seconds later, tries it.
				if (recreateProxyAfterFailure) RecreateProxy();
			}
		}
		
		#endregion

		/// <summary>
		/// Uses whatever proxy is current, which the timer thread may replace at any tick; channel
		/// failures propagate to the caller.
		/// </summary>
		public void StartEthernetSearcher(bool atOnce)
        {
            detectorClientProxy.StartFindEthernetDevice(atOnce);
        }

        public bool GetDeviceBySN(int serialNumber, out Command0x4EItem deviceItem)
        {
            // DetectorClient turns channel failures into false with a null item.
            return detectorClientProxy.GetDeviceBySN(serialNumber, out deviceItem);
        }
	}
}
