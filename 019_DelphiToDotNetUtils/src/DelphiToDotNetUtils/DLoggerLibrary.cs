/*
 * Wraps the D logger's native DLL to turn a raw configuration block and a record block into typed
 * configuration, channel, analog sample and analog interrupt lists, and to encode edited settings
 * back. The native library holds state between calls, so each Decode call must come before the
 * indexed Get calls that read its results. OpenRecord brackets the work with the native init and
 * finalize calls, runs GetConfiguration, decodes the record and copies the results out in
 * GetDecodedRecord. Errors are added to ErrorReports instead of being thrown, and a static lock
 * held from construction until Dispose allows one instance at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using Melvitia.Types;
using Melvitia.Errors;

namespace DelphiToDotNetUtils
{
    public static class CommeterDLibraryConsts
    {
        /// <summary>
        /// GetConfiguration reads exactly this many channel slots.
        /// </summary>
        public const int MAX_CHANNELS_COUNT = 6;
    }

    public class CommeterDLibrary : IDisposable
    {
        const string libraryPath = "DLoggerCodingUtils.dll";

        #region Library functions
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void DecodeConfiguration(Int32 aFirmware, byte[] aData, ref LibDConfiguration aConf);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetChannelConfiguration(ref LibDChannelConfiguration aChanConf, Int32 aChanIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void SetChannelConfiguration(LibDChannelConfiguration aChanConf, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void EncodeConfiguration(LibDConfiguration aConf, Int32 aFirmware, byte[] aData);

        /// <summary>
        /// The Get functions below take only an index and read what the last DecodeRecord left in
        /// native state, within the counts it reported.
        /// </summary>
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void DecodeRecord(byte[] aRecData, Int32 aRecDataLen, byte[] aConf, Int32 aFWVer, double downloadTime, ref LibDRecordParameters aRecParams);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetAnalogSample(ref LibDAnalogSample aSample, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetBinarSample(ref LibDBinarSample aSample, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetAnalogInterrupt(ref LibDAnalogInterrupt aInterrupt, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetBinarInterrupt(ref LibDBinarInterrupt aInterrupt, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void InitializeRecordDataObjects();
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void FinalizeRecordDataObjects();
        #endregion

        #region Attributes
        public LibDConfiguration Configuration { get; set; }

        public List<LibDChannelConfiguration> ChannelsConfiguration { get; set; }

        public List<LibDAnalogSample> AnalogSamples { get; set; }

        public List<LibDBinarSample> BinarSamples { get; set; }

        public List<LibDAnalogInterrupt> AnalogInterrupts { get; set; }

        public List<LibDBinarInterrupt> BinarInterrupts { get; set; }

        /// <summary>
        /// Nothing in this class clears this list, so reports from every call build up here.
        /// </summary>
        public List<ErrorReport> ErrorReports { get; set; }

        #endregion
        #region Constructor & destructor
        /// <summary>
        /// Held from the constructor until Dispose, so a second instance on another thread blocks
        /// in its constructor. Dispose must run on the constructing thread, because Monitor.Exit
        /// needs the owner.
        /// </summary>
        private static object oLocker = new object();
        public CommeterDLibrary()
        {
            Monitor.Enter(oLocker);

            Configuration = new LibDConfiguration();
            Configuration.Initialize();

            ChannelsConfiguration = new List<LibDChannelConfiguration>();

            AnalogSamples = new List<LibDAnalogSample>();
            BinarSamples = new List<LibDBinarSample>();
            AnalogInterrupts = new List<LibDAnalogInterrupt>();
            BinarInterrupts = new List<LibDBinarInterrupt>();

            ErrorReports = new List<ErrorReport>();
        }

        #endregion

        /// <summary>
        /// Uses the counts in recPar as loop bounds and fills only the analog lists. Any exception
        /// adds RSLib_GetDecodedRecordError and returns false, leaving lists that were already
        /// refilled as they are.
        /// </summary>
        private bool GetDecodedRecord(LibDRecordParameters recPar)
        {
            try
            {
                LibDAnalogSample _an_sample = new LibDAnalogSample();
                AnalogSamples.Clear();
                for (int i = 0; i < recPar.analogSamplesCount; ++i)
                {
                    GetAnalogSample(ref _an_sample, i);
                    AnalogSamples.Add(_an_sample);
                }

                // Binary samples are not read from native code; the list is only emptied so
                // nothing from an earlier record stays in it. BinarInterrupts below is handled the
                // same way.
                BinarSamples.Clear();

                LibDAnalogInterrupt _an_interrupt = new LibDAnalogInterrupt();
                AnalogInterrupts.Clear();
                for (int i = 0; i < recPar.analogInterruptsCount; ++i)
                {
                    GetAnalogInterrupt(ref _an_interrupt, i);
                    // A NaN begin time is stored as 0.0, so AnalogInterrupts never holds NaN
                    // there.
                    if (Double.IsNaN(_an_interrupt.BeginTime))
                        _an_interrupt.BeginTime = 0.0;
                    AnalogInterrupts.Add(_an_interrupt);
                }

                BinarInterrupts.Clear();

                return true;
            }
            catch (Exception ex)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_GetDecodedRecordError));
                return false;
            }
        }

        /// <summary>
        /// Null input adds RawConfigNull, and a length other than exactly 256 bytes adds
        /// RawConfigInvalidLenght; both return with Configuration and ChannelsConfiguration
        /// unchanged. A native exception adds RSLib_DecodeConfigurationError, possibly after
        /// ChannelsConfiguration has been partly refilled.
        /// </summary>
        public void GetConfiguration(byte[] rawConfig)
        {
            if (rawConfig == null)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigNull));
                return;
            }

            if (rawConfig.Length != 256)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigInvalidLenght));
                return;
            }            
            
            try
            {
                //1. configuration
                LibDConfiguration config = new LibDConfiguration();
                config.Initialize();
                // Firmware is always passed as 0, and this decode must run before the channel
                // reads below, which depend on its native state.
                DecodeConfiguration(0, rawConfig, ref config);
                Configuration = config;

                //2. channels configuration
                LibDChannelConfiguration chanConfig = new LibDChannelConfiguration();
                chanConfig.Initialize();
                ChannelsConfiguration.Clear();
                for (int j = 0; j < CommeterDLibraryConsts.MAX_CHANNELS_COUNT; j++)
                {
                    GetChannelConfiguration(ref chanConfig, j);
                    ChannelsConfiguration.Add(chanConfig);
                }
            }
            catch
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_DecodeConfigurationError));
            }
        }

        /// <summary>
        /// Returns true only when the configuration, the record decode and the copy-out all
        /// succeed. FinalizeRecordDataObjects runs in the finally block on every exit path.
        /// </summary>
        public bool OpenRecord(byte[] rawData, byte[] rawConfig)
        {
            InitializeRecordDataObjects();
            try
            {
                //1. GET DATA FROM CONFIGURATION FILE

                //In case error on Configuration get...             
                GetConfiguration(rawConfig);

                // The whole list is tested, so a report left from any earlier call also makes this
                // return false.
                if (ErrorReports.Count > 0)
                    return false;

                // 2. GET DATA FROM RECORD FILE
                if (rawData == null)
                {
                    ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawDataNull));
                    return false;
                }

                LibDRecordParameters recPar = new LibDRecordParameters();
                try
                {
                    // A fixed download time and firmware 0 are passed, so the record decode never
                    // depends on caller time or firmware.
                    Double dtDownloadTime = new DateTime(1900, 1, 1).ToOADate();
                    DecodeRecord(rawData, rawData.Length, rawConfig, 0, dtDownloadTime, ref recPar);
                }
                catch (Exception)
                {
                    ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_DecodeRecordError));
                    return false;
                }
                return GetDecodedRecord(recPar);
            }
            finally
            {
                FinalizeRecordDataObjects();
            }
        }

        /// <summary>
        /// Stages each entry of ChannelsConfiguration at its own index, then EncodeConfiguration
        /// fills the caller's array. Unlike GetConfiguration, the loop runs over the list's actual
        /// count, so an empty list stages nothing. Any exception adds RSLib_EncodeConfigurationError.
        /// </summary>
        public void SetConfiguration(ref byte[] rawConfigData)
        {
            try
            {
                for (int i = 0; i < ChannelsConfiguration.Count; i++)
                {
                    SetChannelConfiguration(ChannelsConfiguration[i], i);
                }

                // The firmware comes from Configuration, not from the 0 used when decoding.
                EncodeConfiguration(Configuration, Configuration.Firmware, rawConfigData);
            }
            catch (Exception ex)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_EncodeConfigurationError));
            }
        }


        #region IDisposable Members

        ~CommeterDLibrary()
        {
            Dispose(false);
        }

        private Boolean disposed = false;
        /// <summary>
        /// The disposed flag makes repeated calls do nothing, so the monitor is exited at most
        /// once.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (disposed) return;

            // The finalizer thread does not own the lock, and Monitor.Exit there would throw.
            if (disposing) Monitor.Exit(oLocker);

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
