/*
 * Runs one device operation synchronously for a worker thread by starting an OperationProcessor on
 * its own thread and waiting for it. DoOperation waits in 50 ms slices on the processor's wait
 * handle until it finishes or this thread is terminated. It then maps the outcome to the result
 * enum, returning the response on success or the error and its source otherwise.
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

	public enum OperationProcessorResultEnum
	{
		Success, Error, Canceled
	}

	public abstract class ThreadWithDoOperation : ThreadWrapper
	{
		#region Protected abstract

		protected abstract string LogInfo { get; }

		protected abstract LogAppendDelegate LogAppendDelegate { get; }

		#endregion

		#region Protected methods

		protected OperationProcessorResultEnum DoOperation(DeviceIdent ident,
			OpType opType, OpRequestData requestData, out OpResponseData responseData,
			out Exception error, out OperationProcessor.ErrorSourceEnum errorSource,
            SecureCommCredentials secureCommCredentials = null)
		{
			// Credentials are attached only for a ULogger. With no request data, a new ULogger
			// request carrying them is created; an existing ULogger request has them set; any
			// other request type is passed on unchanged.
			if ((secureCommCredentials != null) && (ident.DevType == Types.DevType.ULogger))
			{
				if (requestData == null)
				{
					requestData = new Melvitia.CommService.Common.OperationThreads.ULogger.ULoggerRequestData
					{
						SecureCommCredentials = secureCommCredentials
					};
				}
				else if (requestData is Melvitia.CommService.Common.OperationThreads.ULogger.ULoggerRequestData)
				{
					(requestData as Melvitia.CommService.Common.OperationThreads.ULogger.ULoggerRequestData).SecureCommCredentials = secureCommCredentials;
				}
			}

			error = null;
			errorSource = OperationProcessor.ErrorSourceEnum.Other;
			using (ManualResetEvent waitHandle = new ManualResetEvent(false))
			{
				OperationProcessor operationProcessor = new OperationProcessor(ident, opType, requestData,
					waitHandle, LogInfo, LogAppendDelegate);
				operationProcessor.Start();

				try
				{
					while (!Terminated && !operationProcessor.Finished)
					{
						waitHandle.WaitOne(50);
					}

					// Termination wins even if the processor has just finished: the processor is
					// asked to cancel and the result is Canceled with no response.
					if (Terminated)
					{
						operationProcessor.CancelOp();
						responseData = null;
						return OperationProcessorResultEnum.Canceled;
					}	// if (Terminated)

					if (operationProcessor.Result != OperationProcessorResultEnum.Success)
					{
						responseData = null;
						error = operationProcessor.Error;
						errorSource = operationProcessor.ErrorSource;
						return OperationProcessorResultEnum.Error;
					}	// if result != OperationProcessorResult.Success

					responseData = operationProcessor.ResponseData;
					return OperationProcessorResultEnum.Success;
				} // try
				finally
				{
					// Join is called inside the using block, before the wait handle is disposed,
					// on every return path including cancellation.
					operationProcessor.Join();
				}	// try finally
			}	// using (ManualResetEvent waitHandle = new ManualResetEvent(false))

		}	// DoOperation

		protected OperationProcessorResultEnum DoOperation(DeviceIdent ident,  OpType opType, 
			OpRequestData requestData, out OpResponseData responseData,	out Exception error,
            SecureCommCredentials secureCommCredentials = null)
		{
			OperationProcessor.ErrorSourceEnum errorSource;
			// For callers that do not need the error source, which is discarded.
			return DoOperation(ident, opType, requestData, out responseData, out error, out errorSource, secureCommCredentials);
		}	// DoOperation
		
		#endregion

	}	// ThreadWithDoOperation

	#endregion

}	// Melvitia.CommServiceOperationProcessorForServices
