/*
 * Runs one communication-service operation on its own thread and reports the outcome to the thread
 * that started it. Execute opens a client session with a bounded wait and starts the operation,
 * retrying while another operation holds the device. It then polls until the service reports done
 * or CancelOp is called, updating Progress, and finally fetches the response. Execute ends through
 * SignalEnd, which stores Result, raises Finished and sets the caller's wait handle, while Error
 * and ErrorSource describe failures. Progress, Finished and the cancel flag are shared with the
 * caller, each under its own lock.
 */
using System;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.ServiceUtils;
using Melvitia.Threading;

namespace Melvitia.CommServiceOperationProcessorForServices
{
	#region Operation processor.

	public class OperationProcessor : ThreadWrapper
	{
		#region Constructor.

		public OperationProcessor(DeviceIdent deviceIdent, OpType opType, OpRequestData requestData,
			ManualResetEvent finishedWaitHandle, string logInfo, LogAppendDelegate logAppendDelegate)
		{
			this.deviceIdent = deviceIdent;
			this.opType = opType;
			this.requestData = requestData;
			this.finishedWaitHandle = finishedWaitHandle;
			this.logInfo = logInfo;
			this.logAppendDelegate = logAppendDelegate;

			ticket = 0;
			responseData = null;
			finished = false;
			// Result reads Error until SignalEnd records the real outcome.
			Result = OperationProcessorResultEnum.Error;
			Error = null;
			ErrorSource = ErrorSourceEnum.Other;
			cancelOpNeeded = false;
		}

		#endregion

		#region Public properties
		
		public double Progress
		{
			get
			{
				lock (progressLock)
				{
					return progress;
				}
			}
			set
			{
				lock (progressLock)
				{
					progress = value;
				}
			}
		}

		public bool Finished
		{
			get
			{
				lock (finishedLocker)
				{
					return finished;
				}
			}
		}

		public OperationProcessorResultEnum Result { get; private set; }

		public Exception Error { get; private set; }

		public ErrorSourceEnum ErrorSource { get; private set; }
		
		public OpResponseData ResponseData
		{
			get
			{
				return responseData;
			}
		}

		private bool CancelOpNeeded
		{
			get
			{
				lock (cancelOpNeededLocker)
				{
					return cancelOpNeeded;
				}
			}
		}
		
		#endregion

		#region Public methods

		/// <summary>
		/// Only raises a flag, which Execute reads between start retries and between 50 ms polls.
		/// While it is still waiting for a busy device, the pending fault is rethrown and the
		/// result is Error; once polling, the result is Canceled.
		/// </summary>
		public void CancelOp()
		{
			lock (cancelOpNeededLocker)
			{
				cancelOpNeeded = true;
			}
		}

		#endregion

		#region ThreadWrapper

		protected override void Execute()
		{
			try
			{
				string LogId = string.Format("OperationProcessor: {0}  Operation: {1}, DeviceIdentification: {2}",
					logInfo.Trim() != string.Empty ? logInfo + ", " : string.Empty,
					opType.ToString(), deviceIdent.ToString());
				Thread.CurrentThread.Name = LogId;

				bool done = false;
				CommServiceClient newClient;
				lock (clientCreationLock)   // under Mono the first reading of the client configuration fails on several threads at once
					newClient = new CommServiceClient();
				using (CommServiceClient client = newClient)
				{
					try
					{
						// Mono's net.tcp listener now and then misses a new connection until the next one comes, while the
						// session waits without a timeout: a session not open in time fails the operation (its caller retries)
						System.Threading.Tasks.Task open = System.Threading.Tasks.Task.Run(new Action(client.Open));
						// Open runs on a pool task so the wait can be bounded by OPEN_TIMEOUT_MS
						// (10 s). On timeout the channel is aborted and the TimeoutException
						// reaches the general catch below, giving Error with ErrorSource Other.
						if (!((IAsyncResult)open).AsyncWaitHandle.WaitOne(OPEN_TIMEOUT_MS))
						{
							client.Abort();
							throw new TimeoutException("The communication service did not open the session in time.");
						}
						// GetResult rethrows the open's own exception, not an AggregateException,
						// so an unreachable service still reaches the EndpointNotFoundException
						// handler.
						open.GetAwaiter().GetResult();	// a failed open, as the first call would have met it
						// Another operation of this service holds the device: wait for its turn, as for a free interface.
						while (true)
							try
							{
								// True means the service finished at once and filled responseData;
								// otherwise ticket names the running operation for the polling
								// below. A busy-device fault is retried every 50 ms unless
								// cancellation was requested; any other fault leaves through the
								// catches below.
								done = client.StartOpForMultiClientOps(deviceIdent, opType, requestData, 30, out ticket, out responseData);
								break;
							}
							catch (System.ServiceModel.FaultException<Exceptions.CommServiceFaultDetail> ex) when (!CancelOpNeeded
								&& (ex.Detail as Exceptions.OperationExcDetail)?.Error == Exceptions.OperationErrorEnum.OpInProgressWithNotAllowedConcurency)
							{
								Thread.Sleep(50);
							}
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						string ErrorStr = 
							"{0}: Starting operation failed. Most probably Communication Service is not running or is not accessible:"
							+ Environment.NewLine + "{1}";

						logAppendDelegate(LogTypeEnum.ErrorToUser, string.Format(ErrorStr, LogId, ex.Message));
						logAppendDelegate(LogTypeEnum.Debug, string.Format(ErrorStr, LogId, new Exceptions.ExcExplorer(ex).FullDebug));

						Error = ex;
						// Only this failure is marked CommServiceInaccesible; the general catch
						// leaves ErrorSource as Other.
						ErrorSource = ErrorSourceEnum.CommServiceInaccesible;
						SignalEnd(OperationProcessorResultEnum.Error);
						return;
					}
					catch (Exception ex)
					{
						string ErrorStr = "{0}: Starting operation failed:"
							+ Environment.NewLine + "{1}";

						logAppendDelegate(LogTypeEnum.Debug, string.Format(ErrorStr, LogId, new Exceptions.ExcExplorer(ex).FullDebug));
						Error = ex;
						SignalEnd(OperationProcessorResultEnum.Error);
						return;
					}	// try

					// An operation finished by the start call needs no polling and no ticket
					// cancel, so it returns before the try/finally below.
					if (done)
					{
						SignalEnd(OperationProcessorResultEnum.Success);
						return;
					}	// done

					try
					{
						try
						{
							while ((CancelOpNeeded == false) && (client.IsOpDone(ticket, out progress) == false))
							{
								Progress = progress;
								Thread.Sleep(50);
							}
						}
						catch (Exception ex)
						{
							logAppendDelegate(LogTypeEnum.Debug, string.Format(
								"{0}: Checking \"is done\" failed:" + Environment.NewLine + "{1}", LogId, new Exceptions.ExcExplorer(ex).FullDebug));
							Error = ex;
							SignalEnd(OperationProcessorResultEnum.Error);
							return;
						}

						// Checked again because the loop may have ended on the flag rather than on
						// done; the result is then Canceled and GetOpResult is skipped.
						if (CancelOpNeeded)
						{
							SignalEnd(OperationProcessorResultEnum.Canceled);
							return;
						}	// if (CancelOpNeeded)


						try
						{
							responseData = client.GetOpResult(ticket);
						}
						catch (Exception ex)
						{
							logAppendDelegate(LogTypeEnum.Debug, string.Format(
								"{0}: getting result failed:" + Environment.NewLine + "{1}", LogId, new Exceptions.ExcExplorer(ex).FullDebug));
							Error = ex;
							SignalEnd(OperationProcessorResultEnum.Error);
							return;
						}	// try
						
						SignalEnd(OperationProcessorResultEnum.Success);
					}
					finally
					{
						try
						{
							// Runs on every exit from the block above, success included, so the
							// service is asked to cancel the ticket each time. A failure here is
							// only logged and leaves Result unchanged.
							client.CancelOp(ticket);
						}
						catch (Exception ex)
						{
							logAppendDelegate(LogTypeEnum.Debug, string.Format(
								"{0}: Canceling failed:" + Environment.NewLine + "{1}", LogId, new Exceptions.ExcExplorer(ex).FullDebug));
						}	// try catch
					}	// try finally
				}	// using (CommServiceClient client = new CommServiceClient())
			}
			catch (Exception ex)
			{
				// Exceptions arriving after SignalEnd, such as from disposing the client at the
				// end of the using block, are only logged, so the recorded result stands.
				if (Finished)
				{
					logAppendDelegate(LogTypeEnum.Debug, string.Format(
						"{0}: Closing client failed:" + Environment.NewLine + "{1}", logInfo, new Exceptions.ExcExplorer(ex).FullDebug));
					return;
				}
				// Anything else, for example a failure while constructing the client, is reported
				// as a WCF configuration error.
				string ErrorStr = "{0}: WCF error. Most probably communication with CommService is not confiugured:"
					+ Environment.NewLine + "{1}";
				logAppendDelegate(LogTypeEnum.ErrorToUser, string.Format(ErrorStr, logInfo, ex.Message));
				logAppendDelegate(LogTypeEnum.Debug, string.Format(ErrorStr, logInfo, new Exceptions.ExcExplorer(ex).FullDebug));
				Error = ex;
				ErrorSource = ErrorSourceEnum.WcfConfiguration;
				SignalEnd(OperationProcessorResultEnum.Error);
			}	// try catch
		}	// Execute()
		#endregion

		#region Private data members
		
		private DeviceIdent deviceIdent;
		private OpType opType;
		private OpRequestData requestData;
		private ManualResetEvent finishedWaitHandle;
		private LogAppendDelegate logAppendDelegate;
		private string logInfo;
		private UInt32 ticket;
		private object progressLock = new object();
		private double progress;
		private bool finished;
		private object finishedLocker = new object();
		private OpResponseData responseData;
		private bool cancelOpNeeded;
		private object cancelOpNeededLocker = new object();
		private static readonly object clientCreationLock = new object();
		private const int OPEN_TIMEOUT_MS = 10000;

		#endregion

		#region Private methods

		/// <summary>
		/// Result is written before the finished flag and the wait handle, so a caller woken by
		/// either reads the final result.
		/// </summary>
		private void SignalEnd(OperationProcessorResultEnum result)
		{
			Result = result;
			lock (finishedLocker)
			{
				finished = true;
			}
			finishedWaitHandle.Set();				
		}
		
		#endregion

		#region Enumerators

		public enum ErrorSourceEnum
		{
			WcfConfiguration, CommServiceInaccesible, Other
		}

		#endregion

	}	// OperationProcessor
	
	#endregion

}	// Melvitia.CommServiceOperationProcessorForServices
