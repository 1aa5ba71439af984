using System;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
	public class ProccesCompletedEventArg : EventArgs
	{
		public ProccesCompletedEventArg(OpResponseData responseData)
		{
			this.ResponseData = responseData;
		}

		public OpResponseData ResponseData { get; private set; }
	}

	public class ProccesStoppedEventArg : EventArgs
	{
		public ProccesStoppedEventArg(bool stoppedByError, Exception error)
		{
			this.StoppedByError = stoppedByError;
			this.Error = error;
		}

		public bool StoppedByError { get; private set; }
		public Exception Error { get; private set; }
	}

	public class ProcessStartEditModeCompletedEventArgs : EventArgs
	{
		public ProcessStartEditModeCompletedEventArgs(bool newConf, OpResponseData responseData)
		{
			this.NewConf = newConf;
			this.ResponseData = responseData;
		}

		/// <summary>The device holds another configuration than the one the program shows</summary>
		public bool NewConf { get; private set; }

		/// <summary>The configuration read on entering the edit mode</summary>
		public OpResponseData ResponseData { get; private set; }
	}

	public interface IPingProcess { }

	public interface IProcessWithReadConfiguratioOp { }

	public interface IProgressPercentProcess
	{
		event EventHandler<Operation.ProgressPercentEventArgs> ProgressPercentEvent;
	}

	public interface IWriteConfigurationProcess
	{
		/// <summary>The measured data were read before the configuration was written</summary>
		bool DownloadedRecord { get; }
	}

	public interface IConfigurationWithEditModeProcess
	{
		bool WantToWriteConf { get; }
		bool IsEditMode { get; }
		event EventHandler<ProcessStartEditModeCompletedEventArgs> StartEditedEvent;
	}

	public interface IDisplayProcess
	{
		event EventHandler NewDisplayDataEvent;
		/// <summary>A custom display takes the data too</summary>
		bool ExistCustom { get; }
	}

	/// <summary>
	/// A job of a device: one or more operations of the communication service run one after another on a
	/// thread of its own, registered with CommWithSerManager. It ends completed (with the last response)
	/// or stopped (by Stop or by an operation's error).
	/// </summary>
	public abstract class Process
	{
		public delegate void ProccesCompletedEventHandler(object source, ProccesCompletedEventArg e);
		public delegate void ProccesStoppedEventHandler(object source, ProccesStoppedEventArg e);

		public event ProccesCompletedEventHandler CompletedEvent;
		public event ProccesStoppedEventHandler StoppedEvent;

		private Thread thread;
		private volatile bool isAlive;
		private volatile bool isStopping;

		protected Process(DeviceViewModel deviceVM)
		{
			this.DeviceVM = deviceVM;
		}

		public DeviceViewModel DeviceVM { get; private set; }

		public bool IsAlive { get { return isAlive; } }

		public bool IsStopping { get { return isStopping; } }

		public bool StopByError { get; private set; }

		public Operation ActualOperation { get; private set; }

		public void Start()
		{
			isAlive = true;
			if (CommWithSerManager.Instance.AddProcess(this) == 0)
			{
				isAlive = false;
				return;
			}
			thread = new Thread(Work) { Name = GetType().Name, IsBackground = true };
			thread.Start();
		}

		public virtual void Stop()
		{
			isStopping = true;
			Operation op = ActualOperation;
			if (op != null)
				op.Cancel();
		}

		public void LoggingProcessState(string text)
		{
			LoggingCommProgram.SaveTextToFile(string.Format("{0} (alive: {1}, stopping: {2}, ticket: {3}) {4}", GetType().Name, IsAlive, IsStopping,
				ActualOperation != null ? ActualOperation.Ticket : 0, text));
		}

		/// <summary>Runs the operations of the job; returns the arguments of its completion</summary>
		protected abstract ProccesCompletedEventArg Run();

		/// <summary>Runs one operation; throws its error, and OperationCanceledException when the process was stopped</summary>
		protected OpResponseData RunOperation(Operation operation)
		{
			ActualOperation = operation;
			if (isStopping)
				throw new OperationCanceledException();
			var progressProcess = this as IProgressPercentProcess;
			if (progressProcess != null)
				operation.ProgressPercentEvent += (s, e) => OnProgressPercent(e);
			operation.Start();
			if (operation.IsError)
				throw operation.Error;
			if (operation.IsCancel || isStopping)
				throw new OperationCanceledException();
			return operation.ResultData;
		}

		protected virtual void OnProgressPercent(Operation.ProgressPercentEventArgs e)
		{
		}

		protected OpResponseData RunOperation(OpType opType, OpRequestData requestData)
		{
			return RunOperation(new Operation(DeviceVM.CommunicationIdent, opType, requestData));
		}

		private void Work()
		{
			ProccesCompletedEventArg completed = null;
			Exception error = null;
			try
			{
				completed = Run();
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception e)
			{
				error = e;
				StopByError = true;
				if (e is CommunicationException && !(e is FaultException))
					CommSerClientSingleton.IsConnected = false;   // the service dropped: CommWithSerManager connects again
			}
			isAlive = false;
			LoggingProcessState(error != null ? "error: " + error.Message : completed != null ? "completed" : "stopped");

			if (completed != null && !isStopping)
			{
				ProccesCompletedEventHandler handler = CompletedEvent;
				if (handler != null)
					handler(this, completed);
			}
			else
			{
				isStopping = true;
				ProccesStoppedEventHandler handler = StoppedEvent;
				if (handler != null)
					handler(this, new ProccesStoppedEventArg(StopByError, error));
			}
		}
	}
}
