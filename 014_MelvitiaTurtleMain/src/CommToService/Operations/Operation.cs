using System;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.Turtle.Main.CommToService.Operations
{
	/// <summary>
	/// One operation of the communication service on a device, run by its ticket: started, polled until it is
	/// done (its progress reported), then its result (or its fault) is taken.
	/// </summary>
	public partial class Operation
	{
		/// <summary>Seconds the service keeps an operation whose client stopped asking for it</summary>
		public const uint CLIENT_TIMEOUT_SEC = 30;

		/// <summary>Interval of the polls [ms]</summary>
		private const int POLL_INTERVAL = 100;

		public class ProgressPercentEventArgs : EventArgs
		{
			public ProgressPercentEventArgs(double progressPercent)
			{
				this.ProgressPercent = progressPercent;
			}

			public double ProgressPercent { get; private set; }
		}

		public event EventHandler<ProgressPercentEventArgs> ProgressPercentEvent;

		private readonly Func<CommServiceClient> client;
		private volatile bool cancelRequested;

		/// <summary>An operation run through the given client</summary>
		public Operation(DeviceIdent device, OpType opType, OpRequestData requestData, Func<CommServiceClient> client)
		{
			this.Device = device;
			this.OpType = opType;
			this.RequestData = requestData;
			this.client = client;
		}

		public DeviceIdent Device { get; private set; }
		public OpType OpType { get; private set; }
		public OpRequestData RequestData { get; protected set; }

		public uint Ticket { get; private set; }
		public bool IsDone { get; private set; }
		public bool IsError { get; private set; }
		public bool IsCancel { get; private set; }
		public Exception Error { get; private set; }
		public OpResponseData ResultData { get; private set; }

		/// <summary>Starts the operation and waits until it is done, failed or cancelled</summary>
		public void Start()
		{
			try
			{
				Ticket = client().StartOp(Device, OpType, RequestData, CLIENT_TIMEOUT_SEC);
				double progress;
				while (!client().IsOpDone(Ticket, out progress))
				{
					if (cancelRequested)
					{
						client().CancelOp(Ticket);
						IsCancel = true;
						return;
					}
					EventHandler<ProgressPercentEventArgs> handler = ProgressPercentEvent;
					if (handler != null)
						handler(this, new ProgressPercentEventArgs(progress));
					Thread.Sleep(POLL_INTERVAL);
				}
				try
				{
					ResultData = client().GetOpResult(Ticket);
				}
				finally
				{
					// frees the device for the next operation; the edit mode's keeper stays for the write that takes its ticket
					if (ResultData == null || !(this is IStartEditingOperation))
						client().CancelOp(Ticket);
				}
				IsDone = true;
			}
			catch (Exception e)
			{
				Error = e;
				IsError = true;
			}
		}

		/// <summary>Keeps an operation that stays open after its result (an edit mode) alive until it is cancelled</summary>
		public void KeepAlive(Func<bool> whileTrue)
		{
			double progress;
			while (!cancelRequested && whileTrue())
			{
				client().IsOpDone(Ticket, out progress);
				Thread.Sleep(POLL_INTERVAL);
			}
		}

		public void Cancel()
		{
			cancelRequested = true;
			if (IsDone && Ticket != 0)
			{
				try { client().CancelOp(Ticket); }
				catch { }
				IsCancel = true;
			}
		}
	}
}
