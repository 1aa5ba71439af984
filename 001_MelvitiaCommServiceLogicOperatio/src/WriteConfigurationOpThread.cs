/*
 * Writes a multilogger's configuration pages while the device is held in PC setup-act keeping
 * mode, and can first read measured data and set the RTC. Body checks the setup state, then starts
 * or refreshes keeping. After each communication restart it checks that NConf still equals the
 * value in the ancestor keep-edit response. Pages chosen by PagesMask are sent in 64-byte blocks,
 * followed by a setup-act command and a closing command chosen by DeleteMeasuredDataRequested.
 * Helper calls return true to mean stop, failures go to SetOpFailed, and success is reported only
 * when the operation was not failed and not terminated.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommService.Logic.OperationThreads.Multilogger
{
    public class WriteConfigurationOpThread : MultiloggerSetupActKeeperOpThread
    {
        public WriteConfigurationOpThread(uint operationId, CmdsTable cmdsTable, DeviceIdent device) 
            : base(operationId, cmdsTable, device)
        {
        }

        /// <summary>
        /// Typed view of the base requestData; the cast throws if it holds any other type.
        /// </summary>
        private MultiloggerWriteConfRequestData RequestData
        {
            get
            {
                return (MultiloggerWriteConfRequestData)requestData;
            }
        }

        protected override System.Type GetOpRequestDataType()
        {
            return typeof(Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerWriteConfRequestData);
        }

        protected override void Body()
        {
            // Only NoneInProgress or PCSetupActive let the write go on; any other setup state is
            // turned into the matching operation error.
            if (LastStartCommResponseData.WhatSetupActSays != SetupActEnum.PCSetupActive &&
                LastStartCommResponseData.WhatSetupActSays != SetupActEnum.NoneInProgress)
            {//incorrect setup_act returned
                throw DevCommException.Create(
                    MultiloggerPingResponseData.SetupActEnumToOperationErrorEnum(LastStartCommResponseData.WhatSetupActSays));
            }
            // Keeping is started only when no setup act runs; if the PC setup act is already
            // active it is refreshed instead. These early returns come before the try, so its
            // cleanup does not run.
            if (LastStartCommResponseData.WhatSetupActSays != SetupActEnum.PCSetupActive)
            {
                if (StartSetupActKeeping(SetupActEnum.PCSetupActive))
                    return;
            }
            else
            {
                if (RefreshSetupActKeeping())
                    return;
            }
            MultiloggerReadDataMemoryResponseData readDataMemoryResponseData = null;
            // setupActNeedsCancel is true from cancelling PC keeping until PC keeping is
            // restarted, and while it is true the outer finally skips its cancel; opDone also
            // suppresses that cancel after a full run.
            bool setupActNeedsCancel = false;
            bool opDone = false;
            bool setOpToDoneDefError = false;
            try
            {
                //restart communication
                if (StartComm(false))
                    return;

                // NConf must still equal the value from the ancestor keep-edit response. The cast
                // requires AncestorResponseData to be a
                // MultiloggerKeepEditConfFromPcModeResponseData, and either a mismatch or a failed
                // cast ends in the catch below.
                if (LastStartCommResponseData.NConf != ((MultiloggerKeepEditConfFromPcModeResponseData)this.RequestData.AncestorResponseData).NConf)
                    throw DevCommException.Create(DevCommErrorEnum.NConfChangedDuringKeepingMode);

                if (RequestData.ReadMeasuredDataRequested)
                {//read measured data requested
                    setupActNeedsCancel = true;
                    // PC keeping is dropped so the device can be switched to record-read keeping
                    // for the memory read.
                    CancelSetupActKeeping();

                    //restart communication
                    if (StartComm())
                        return;
                    if (LastStartCommResponseData.NConf != ((MultiloggerKeepEditConfFromPcModeResponseData)this.RequestData.AncestorResponseData).NConf)
                        throw DevCommException.Create(DevCommErrorEnum.NConfChangedDuringKeepingMode);

                    StartSetupActKeeping(SetupActEnum.RecordReadActive);
                    try
                    {
                        // Fills readDataMemoryResponseData and reports progress over the first
                        // half of the range. A true result ends the body, and the finally still
                        // cancels record-read keeping.
                        if (ReadDataMemoryOpThread.ReadDataMemory(
                            GetLastStartCommResponseData,
                            GetTerminated,
                            WaitUntilCmdDoneWithSetErrorToOperation,
                            CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                            CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                            RefreshSetupActKeeping,
                            SetOpProgressRatio,
                            new Melvitia.CommService.Logic.OperationThreads.Common.ProgressBounds(0, 0.5),
                            false,//do not use data memory cache
                            out readDataMemoryResponseData
                            ))
                            return;
                    }
                    finally
                    {
                        CancelSetupActKeeping();
                    }

                    //restart communication
                    if (StartComm())
                        return;

                    // PC keeping is restored before writing, so from here on the outer finally may
                    // cancel it again.
                    StartSetupActKeeping(SetupActEnum.PCSetupActive);
                    setupActNeedsCancel = false;

                    //restart communication
                    if (StartComm(false))
                        return;
                    if (LastStartCommResponseData.NConf != ((MultiloggerKeepEditConfFromPcModeResponseData)RequestData.AncestorResponseData).NConf)
                        throw DevCommException.Create(DevCommErrorEnum.NConfChangedDuringKeepingMode);
                }//read measured data requested

                if (RequestData.WriteToRTCRequested)
                {
                    // setOpToDone is false so the helper leaves finishing the operation to this
                    // body; a failed verification throws into the catch below.
                    if (WriteToRtcOpThd.WriteToRtc(RequestData.WriteToRtcData,
                            WaitUntilCmdDoneWithSetErrorToOperation,
                            CreateCmdExpectedSameCmdCodeAndSubAddressInResponse,
                            CreateCmdForOkResponse,
                            false))
                        return;
                }


                Melvitia.CommService.Logic.OperationThreads.Common.ProgressBounds progressBounds =
                    new Melvitia.CommService.Logic.OperationThreads.Common.ProgressBounds();
                // When data was read, page writes report progress in the upper half, after the
                // read's range of 0 to 0.5.
                if (RequestData.ReadMeasuredDataRequested)
                    progressBounds = new Melvitia.CommService.Logic.OperationThreads.Common.ProgressBounds(0.5, 1);



                //get count of pages to write
                int countOfPagesToWrite = 0;
                foreach (bool pavetToWrite in this.RequestData.PagesMask)
                {
                    if (pavetToWrite)
                        countOfPagesToWrite++;
                }
                // Page 0 is never written, so it is removed from the count used for progress.
                // Example: mask bits set at 0, 1 and 5 give 3, then 2, so each written page adds
                // 0.5 to the ratio.
                if (this.RequestData.PagesMask[0])
                    countOfPagesToWrite--;


                int pagesDone = 0;
                
                // All 256 mask entries are visited, so PagesMask needs at least 256 entries;
                // keeping is refreshed on every pass, skipped pages included.
                int pageIndex = 0;//page # 0 is not written
                //write pages in RequestData.PagesMask
                do
                {
                    if (RefreshSetupActKeeping()) return;

                    
                    byte[] buffer = new byte[64];
                    if (this.RequestData.PagesMask[pageIndex] && pageIndex != 0)
                    {//page index to write is enabled
                        for (int i = 0; i < 4; i++)
                        {//write blocks of the page
                            //prepare data to write
                            Array.Copy(RequestData.ConfData, pageIndex * 256 + i * 64, buffer, 0, 64);


                            //send command
                            Command cmd = CreateCmdForOkResponse(
                                20,
                                new byte[] 
                                {
                                    0x81, // always 0x81
                                    0x00, // always 0
                                    (byte)pageIndex, // page address
                                    (byte)(i * 64) // data address: #blockOfPage * 64
                                },
                                buffer);
                            // A true result ends the body; the finally blocks below still run.
                            if (WaitUntilCmdDoneWithSetErrorToOperation(cmd, false))
                                return;
                        }
                        pagesDone++;
                        if (SetOpProgressRatio(progressBounds.TransformRatioToBounds((double)pagesDone / countOfPagesToWrite)))
                            return;
                    }
                    pageIndex++;
                } while (pageIndex < 256);
                
                 
                // Sent once after all pages and before the closing command; a true result stops
                // here.
                if (SetSetupAct(2, false))
                    return;

                //delete measured data if requested
                Command cmdForOkResponse;
                // Exactly one closing command is sent, and which one depends only on
                // DeleteMeasuredDataRequested.
                if (this.RequestData.DeleteMeasuredDataRequested)
                {//delete measured data
                    cmdForOkResponse = CreateCmdForOkResponse(26);
                }
                else
                {
                    cmdForOkResponse = CreateCmdForOkResponse(6);
                }
                if (WaitUntilCmdDoneWithSetErrorToOperation(cmdForOkResponse, false))
                    return;

                opDone = true;
            }
            catch (System.Exception ex)
            {
                // Any exception, including failed setup or NConf checks, failed casts and RTC
                // verification errors, is recorded on the operation instead of leaving Body.
                SetOpFailed(ex, false);
            }
            finally
            {
                // Errors from cancelling are recorded as well, and SetOpToDoneIfOpInFailedState
                // runs whatever happens.
                try
                {
                    //do not cancel when in measured data reading state
                    if (!(setupActNeedsCancel || opDone))
                        CancelSetupActKeeping();
                }
                catch (System.Exception ex)
                {
                    SetOpFailed(ex, false);
                }
                finally
                {
                    SetOpToDoneIfOpInFailedState(out setOpToDoneDefError);
                }
            }

            // Success is reported only when the operation was not marked failed and no termination
            // was requested.
            if (setOpToDoneDefError || Terminated)
                return;

            //fill configuration response
            MultiloggerWriteConfResponseData responseData = new MultiloggerWriteConfResponseData(readDataMemoryResponseData);
            // readDataMemoryResponseData stays null when reading measured data was not requested.
            SetOpSuccDone(responseData);
        }


        protected override string GetThreadName()
        {
            return "WriteConfiguration";
        }


    }
}
