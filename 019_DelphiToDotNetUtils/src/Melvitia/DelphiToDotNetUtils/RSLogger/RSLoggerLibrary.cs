/*
 * Wraps the RS logger's native DLL to turn a raw configuration block and a recorded data block
 * into typed configuration, channel, sample and interrupt lists, and to encode edited settings
 * back into a block. The native library keeps state between calls: a Decode call loads data, and
 * the indexed Get calls then read it item by item, so each decode must come before its Get calls.
 * OpenRecord runs the record path: it brackets the work with the native init and finalize calls,
 * decodes the configuration through GetConfiguration, then decodes the record, then copies every
 * item out in GetDecodedRecord. Failures are added to ErrorReports instead of being thrown. A
 * static lock is taken in the constructor and released in Dispose, so only one instance can exist
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using Melvitia.Types;
using Melvitia.Errors;

namespace Melvitia.DelphiToDotNetUtils.RSLogger
{
    /// <summary>
    /// Channel slot count: GetConfiguration, GetDecodedRecord and SetConfiguration each loop
    /// exactly this many times.
    /// </summary>
    public static class RSLoggerLibraryConsts
    {
        public const int MAX_CHANNELS_COUNT = 6;
    }

    public class RSLoggerLibrary : IDisposable
    {
        const string libraryPath = "RSLoggerCodingUtils.dll";

        #region Library functions
        /// <summary>
        /// DecodeConfiguration loads a block into native state and fills the top-level structure,
        /// and GetChannelConfiguration then reads one channel of that state by index.
        /// SetChannelConfiguration and EncodeConfiguration do the reverse: they stage each channel,
        /// then write the whole block into aData.
        /// </summary>
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void DecodeConfiguration(Int32 aFirmware, byte[] aData, ref LibConfiguration aConf);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetChannelConfiguration(ref LibChannelConfiguration aChanConf, Int32 aChanIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void SetChannelConfiguration(LibChannelConfiguration aChanConf, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void EncodeConfiguration(LibConfiguration aConf, Int32 aFirmware, byte[] aData);

        /// <summary>
        /// DecodeRecord parses a record against its configuration block and puts the item counts in
        /// aRecParams. The Get functions below take only an index, so they read what the last
        /// DecodeRecord left in native state, and valid indices run from zero to the matching count
        /// minus one.
        /// </summary>
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void DecodeRecord(byte[] aRecData, Int32 aRecDataLen, byte[] aConf, Int32 aFWVer, double downloadTime, ref LibRecordParameters aRecParams);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetAnalogSample(ref LibAnalogSample aSample, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetBinarSample(ref LibBinarSample aSample, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetAnalogInterrupt(ref LibAnalogInterrupt aInterrupt, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetBinarInterrupt(ref LibBinarInterrupt aInterrupt, Int32 aIndex);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void GetRecordChannelConfiguration(ref LibChannelConfiguration aChanConf, Int32 aChanIndex);
        /// <summary>
        /// This and SetRecordCompQuan only change how the next DecodeRecord converts values, which
        /// is why OpenRecord calls them before it.
        /// </summary>
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void SetRecordTempUnit([MarshalAs(UnmanagedType.Bool)]Boolean aFahrenheit);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void SetRecordCompQuan(Int32 aHumidityQuantity);
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void InitializeRecordDataObjects();
        [DllImport(libraryPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void FinalizeRecordDataObjects();
        #endregion

        #region Attributes

        public byte[] rawConfig { get; set; }

        public byte[] rawData { get; set; }

        public LibConfiguration Configuration { get; set; }

        /// <summary>
        /// Holds one entry per channel slot after a successful GetConfiguration, and
        /// SetConfiguration indexes MAX_CHANNELS_COUNT entries from it.
        /// </summary>
        public List<LibChannelConfiguration> ChannelsConfiguration { get; set; }

        public List<LibChannelConfiguration> RecordChannelsConfiguration { get; set; }

        public List<LibAnalogSample> AnalogSamples { get; set; }

        public List<LibBinarSample> BinarSamples { get; set; }

        public List<LibAnalogInterrupt> AnalogInterrupts { get; set; }

        public List<LibBinarInterrupt> BinarInterrupts { get; set; }

        /// <summary>
        /// Nothing in this class clears this list, so reports build up over the instance's
        /// lifetime.
        /// </summary>
        public List<ErrorReport> ErrorReports { get; set; }

        public Boolean RecordTempUnit { get; set; }

        public Int32 RecordCompQuan { get; set; }
        #endregion
        #region Constructor & destructor
        /// <summary>
        /// Shared by all instances. A constructor on another thread blocks until the current
        /// instance is disposed, while the owning thread can enter again because Monitor is
        /// reentrant.
        /// </summary>
        private static object oLocker = new object();       
        
        public RSLoggerLibrary()
        {
            // The lock is not released here. Dispose must run on this same thread, because
            // Monitor.Exit needs the thread that owns the lock.
            Monitor.Enter(oLocker);


            Configuration = new LibConfiguration();
            Configuration.Initialize();

            ChannelsConfiguration = new List<LibChannelConfiguration>();
            RecordChannelsConfiguration = new List<LibChannelConfiguration>();

            AnalogSamples = new List<LibAnalogSample>();
            BinarSamples = new List<LibBinarSample>();
            AnalogInterrupts = new List<LibAnalogInterrupt>();
            BinarInterrupts = new List<LibBinarInterrupt>();

            ErrorReports = new List<ErrorReport>();

            RecordTempUnit = false;
            RecordCompQuan = 0;
        }

        #endregion

        /// <summary>
        /// Copies what the last DecodeRecord produced into the managed lists, using the counts in
        /// recPar as loop bounds; a count of zero leaves the matching list empty. Any exception
        /// adds RSLib_GetDecodedRecordError and returns false, and lists refilled before the failure
        /// keep their new content.
        /// </summary>
        private bool GetDecodedRecord(LibRecordParameters recPar)
        {
            try
            {
                LibChannelConfiguration _config = new LibChannelConfiguration();
                _config.Initialize();
                RecordChannelsConfiguration.Clear();
                // Channel settings are read for all MAX_CHANNELS_COUNT slots, not for a count
                // taken from recPar.
                for (int i = 0; i < RSLoggerLibraryConsts.MAX_CHANNELS_COUNT; ++i)
                {
                    GetRecordChannelConfiguration(ref _config, i);
                    RecordChannelsConfiguration.Add(_config);
                }

                LibAnalogSample _an_sample = new LibAnalogSample();
                AnalogSamples.Clear();
                for (int i = 0; i < recPar.analogSamplesCount; ++i)
                {
                    GetAnalogSample(ref _an_sample, i);
                    AnalogSamples.Add(_an_sample);
                }

                LibBinarSample _bin_sample = new LibBinarSample();
                BinarSamples.Clear();
                for (int i = 0; i < recPar.binarSamplesCount; ++i)
                {
                    GetBinarSample(ref _bin_sample, i);
                    BinarSamples.Add(_bin_sample);
                }

                LibAnalogInterrupt _an_interrupt = new LibAnalogInterrupt();
                AnalogInterrupts.Clear();
                for (int i = 0; i < recPar.analogInterruptsCount; ++i)
                {
                    GetAnalogInterrupt(ref _an_interrupt, i);
                    // A NaN begin time is stored as 0.0, so AnalogInterrupts never holds NaN
                    // there; the binary loop below does the same.
                    if (Double.IsNaN(_an_interrupt.BeginTime))
                        _an_interrupt.BeginTime = 0.0;
                    AnalogInterrupts.Add(_an_interrupt);
                }

                LibBinarInterrupt _bin_interrupt = new LibBinarInterrupt();
                BinarInterrupts.Clear();
                for (int i = 0; i < recPar.binarInterruptsCount; ++i)
                {
                    GetBinarInterrupt(ref _bin_interrupt, i);
                    if (Double.IsNaN(_bin_interrupt.BeginTime))
                        _bin_interrupt.BeginTime = 0.0;
                    BinarInterrupts.Add(_bin_interrupt);
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_GetDecodedRecordError));
                return false;
            }
        }

        /// <summary>
        /// Null input adds RawConfigNull, and any length other than exactly 512 bytes adds
        /// RawConfigInvalidLenght. Both cases return with both properties unchanged, and any
        /// native exception adds RSLib_DecodeConfigurationError. Results are reported only through
        /// ErrorReports.
        /// </summary>
        public void GetConfiguration(byte[] rawConfig, Int32 fw)
        {
            if (rawConfig == null)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigNull));
                return;
            }

            if (rawConfig.Length != 512)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigInvalidLenght));
                return;
            }            
            
            try
            {
                //1. configuration
                LibConfiguration config = new LibConfiguration();
                config.Initialize();
                // This decode loads the native state that the channel reads below depend on, so it
                // must come first.
                DecodeConfiguration(fw, rawConfig, ref config);
                Configuration = config;

                //2. channels configuration
                LibChannelConfiguration chanConfig = new LibChannelConfiguration();
                chanConfig.Initialize();
                // If a channel read throws, the list can be left holding fewer than
                // MAX_CHANNELS_COUNT entries.
                ChannelsConfiguration.Clear();
                for (int j = 0; j < RSLoggerLibraryConsts.MAX_CHANNELS_COUNT; j++)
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
        /// Returns true only when every step succeeds. fw is passed to both decoders, and
        /// downloadTime goes to native code as an OLE Automation date, a double that counts days.
        /// </summary>
        public bool OpenRecord(byte[] rawData, byte[] rawConfig, Int32 fw, DateTime downloadTime)
        {
            InitializeRecordDataObjects();
            int reportsBefore = ErrorReports.Count;
            try
            {
                //1. GET DATA FROM CONFIGURATION FILE

                //In case error on Configuration get...             
                GetConfiguration(rawConfig, fw);

                // Only this call's reports count; those left from earlier calls stay in the list.
                if (ErrorReports.Count > reportsBefore)
                    return false;

                // 2. GET DATA FROM RECORD FILE
                if (rawData == null)
                {
                    ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawDataNull));
                    return false;
                }

                LibRecordParameters recPar = new LibRecordParameters();
                try
                {
                    // Both settings must reach native code before DecodeRecord, which applies them
                    // during conversion.
                    SetRecordTempUnit(RecordTempUnit);
                    SetRecordCompQuan(RecordCompQuan);

                    Double dtDownloadTime = downloadTime.ToOADate();

                    DecodeRecord(rawData, rawData.Length, rawConfig, fw, dtDownloadTime, ref recPar);
                }
                catch (Exception ex)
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
        /// Stages the MAX_CHANNELS_COUNT channel entries, then EncodeConfiguration fills the
        /// caller's array; the ref itself is never reassigned. Any exception, including one from a
        /// list with too few entries, adds RSLib_EncodeConfigurationError.
        /// </summary>
        public void SetConfiguration(ref byte[] rawConfigData)
        {
            try
            {
                for (int i = 0; i < RSLoggerLibraryConsts.MAX_CHANNELS_COUNT; i++)
                {
                    Int32 chanIndex = i;
                    // For this DeviceType only, the first three entries are remapped: entry 0 goes
                    // to slot 2, entry 1 to slot 0 and entry 2 to slot 1, while entries 3 to 5
                    // keep their own index.
                    if (Configuration.DeviceType == 528)
                    {
                        switch (i)
                        {
                            case 0:
                                chanIndex = 2;
                                break;
                            case 1:
                                chanIndex = 0;
                                break;
                            case 2:
                                chanIndex = 1;
                                break;
                        }
                    }
                    
                    SetChannelConfiguration(ChannelsConfiguration[i], chanIndex);
                }

                // The firmware comes from Configuration, so the block is encoded for whatever
                // firmware value it holds at this point.
                EncodeConfiguration(Configuration, Configuration.Firmware, rawConfigData);
            }
            catch (Exception ex)
            {
                ErrorReports.Add(new ErrorReport(0, ErrorCodes.RSLib_EncodeConfigurationError));
            }
        }

        #region IDisposable Members

        ~RSLoggerLibrary()
        {
            Dispose(false);
        }

        private Boolean disposed = false;
        /// <summary>
        /// The disposed flag makes repeated calls do nothing, so the monitor is exited at most once
        /// per instance.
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
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
