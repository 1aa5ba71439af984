/*
 * Generic WCF proxy base that creates its channel lazily and recreates it after it is closed. A
 * derived class supplies the binding and endpoint address from ParameterLessCtorInit, which the
 * constructor calls and then validates. The Channel getter builds one factory and one channel on
 * first use, under a lock. CloseChannel drops the channel so the next access opens a fresh one,
 * and Dispose closes both.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Melvitia.CommService.Common
{
	public abstract class ServiceProxyBase<T> : IDisposable where T : class
	{
		private IChannelFactory<T> channelFactory;
		private T channel;
		protected string serviceEndpointUri;
        protected Binding binding;

		private bool disposed;
        private readonly object sync = new object();

        protected ServiceProxyBase()
		{
			// This virtual call runs before the derived constructor body, so an override can rely
			// on field initializers but not on values set in that body.
			ParameterLessCtorInit();  // supposed to set serviceEndpointUri and binding
			if (binding == null)
				throw new ArgumentNullException("binding");
			if (serviceEndpointUri == null)
				throw new ArgumentNullException("serviceEndpointUri");
			if (serviceEndpointUri == string.Empty)
				throw new ArgumentException("serviceEndpointUri not entered");			
        }
		
		protected virtual void ParameterLessCtorInit()
		{
			
		}

        ~ServiceProxyBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposeManaged)
        {
            if (disposed) return;

            if (disposeManaged)
            {
                lock (sync)
                {
                    CloseChannel();

                    if (channelFactory != null)
                         ((IDisposable)channelFactory).Dispose();
                    channel = null;
                    channelFactory = null;
                }
            }

            disposed = true;
        }

        protected T Channel
        {
            get
            {
                Initialise();
                return channel;
            }
        }

        protected void CloseChannel()
        {
            if (channel != null)
            {
                // A faulted WCF channel can only be aborted, because Close on it would throw; the
                // field is then cleared either way.
                if (((ICommunicationObject)channel).State == CommunicationState.Faulted)
                {
                    ((ICommunicationObject)channel).Abort();
                }
                else
                {
                    ((ICommunicationObject)channel).Close();
                }
                channel = null;
            }
        }

        void Initialise()
        {
            lock (sync)
            {
                if (channel != null)
                    return;

                // The factory survives CloseChannel and is reused for every later channel.
                if (channelFactory == null)
                    channelFactory = new ChannelFactory<T>(binding);
                channel = channelFactory.CreateChannel(new EndpointAddress(serviceEndpointUri));
            }
        }

        /// <summary>
        /// Reads and writes the SendTimeout of the binding object held in the protected binding
        /// field.
        /// </summary>
        public TimeSpan SendTimeout
        {
            get { return binding.SendTimeout; }
            set { binding.SendTimeout = value; }
        }
	}
}
