/*
 * Exercises the configuration types of three logger families with xUnit facts: each test builds a
 * configuration in memory, changes properties and checks validation results, comparisons between
 * two setups, channel defaults and remaining-record-time estimates. Multilogger cases share
 * NewMultilogger, which wires one input carrying a probe code to one channel. Several tests read a
 * validator or estimator again after a property change, so they assert that results follow the
 * current state rather than a first computation.
 */
using System;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.Types.ULogger;
using Xunit;

namespace Melvitia.Tests.Configuration
{
    public class ConfigurationTests
    {
        [Fact]
        public void EthernetValidationRejectsBadIpEmailAndLongText()
        {
            // A fresh configuration's XPort passes validation, so any later failure comes from the
            // three values set below.
            XPortMultilogger xport = new ConfigurationMultiLogger().XPort;
            Assert.True(xport.Validate());

            // Each value breaks a different rule: an octet above 255, a sender address without an
            // at sign, and a community string the validator rejects.
            xport.DNS = "10.0.0.256";
            xport.Email.From = "logger.example.com";
            xport.SNMPReadCommunity = "community-name-17";
            // Errors are keyed by property path, so the nested sender address appears under its
            // dotted name Email.From.
            Assert.False(xport.Validate());
            Assert.Contains("DNS", xport.ValidationError.ErrorList.Keys);
            Assert.Contains("Email.From", xport.ValidationError.ErrorList.Keys);
            Assert.Contains("SNMPReadCommunity", xport.ValidationError.ErrorList.Keys);

            // After all three values are corrected, Validate must also empty ErrorList, so errors
            // from the previous run do not linger.
            xport.DNS = "10.0.0.1";
            xport.SNMPReadCommunity = "public";
            xport.Email.From = "logger@example.com";
            Assert.True(xport.Validate());
            Assert.Empty(xport.ValidationError.ErrorList);
        }

        [Fact]
        public void EraseAndChannelComparisonFollowTheSetup()
        {
            // Both setups use the same probe and are flagged ConfSavedInRecord; with identical
            // settings no erase is needed and the channels compare equal.
            ConfigurationMultiLogger device = NewMultilogger(80), edited = NewMultilogger(80);
            device.ConfSavedInRecord = edited.ConfSavedInRecord = true;
            Assert.False(edited.IsNeedEraseRecord(device));
            Assert.True(edited.IsSameChannelsSettings(device));

            // Switching to cyclic writing alone is enough to require erasing the record; the
            // channel comparison is checked separately after a decimals change on the first
            // channel.
            edited.RecordWriteMethod = RecordWriteMethodEnum.cyclic;
            Assert.True(edited.IsNeedEraseRecord(device));
            edited.Channels[0].Decimals = 2;
            Assert.False(edited.IsSameChannelsSettings(device));
        }

        [Fact]
        public void ChannelDefaultsComeFromTheProbe()
        {
            ConfigurationMultiLogger conf = NewMultilogger(80);
            // The channel number passed here is 1, while the assertions read Channels[0], the
            // channel created with number 1.
            conf.SetDefaultValueChannel(1);
            Assert.Equal("CO2", conf.Channels[0].Description);
            Assert.Equal("ppm", conf.Channels[0].PhysicalUnit);
            Assert.Equal(0, conf.Channels[0].Decimals);

            // sea-level pressure in PSI (unit code 6)
            conf = NewMultilogger(64);
            // Channel type and pressure unit are set before SetDefaultValueChannel, because the
            // defaults it writes depend on them.
            conf.Channels[0].Type.DataValue = 1;
            conf.PressureUnit.DataValue = 6;
            conf.SetDefaultValueChannel(1);
            Assert.Equal("Psea", conf.Channels[0].Description);
            Assert.Equal("PSI", conf.Channels[0].PhysicalUnit);
            Assert.Equal(2, conf.Channels[0].Decimals);
        }

        [Fact]
        public void PinProtectionNeedsAUserWithPin()
        {
            // With security enabled and a user who has no PIN, a global-class validation error is
            // reported on DeviceConfPINProtection.
            var conf = new ConfigurationMultiLogger { DeviceConfPINProtection = true };
            conf.Security.Enabled = true;
            var user = new User(conf) { Name = "Operator" };
            conf.Security.Users.Add(user);
            Assert.NotNull(conf.GetValidationError("DeviceConfPINProtection", ValidationType.globalClassValidation));

            // Once the user has a PIN, the same query returns null, so the error is recomputed
            // from the users' current state.
            user.Pin = 4321;
            Assert.Null(conf.GetValidationError("DeviceConfPINProtection", ValidationType.globalClassValidation));
        }

        [Fact]
        public void UserRightsItemStartsFromItsDefaultsAndTracksChanges()
        {
            var conf = new ConfigurationMultiLogger();
            var item = new UserRightsItem(conf);
            // A new rights item takes its name from the localized NoneStr resource.
            Assert.Equal(Melvitia.Configuration.Types.Resources.StrLocal.NoneStr, item.Name);

            // Changing RightValue stamps TimeOfLastPropertyChanged on the configuration passed to
            // the item's constructor.
            item.RightValue = true;
            Assert.NotEqual(default(DateTime), conf.TimeOfLastPropertyChanged);
        }

        [Fact]
        public void ULoggerBinaryLabelsKeepOnForTrue()
        {
            var conf = new ConfigurationULogger();
            conf.Channels.Add(new ChannelULogger(1, conf) { Type = ChannelTypeEnum.binar1, BinarDescriptionOn = "Open", BinarDescriptionOff = "Closed" });
            // The On label is returned as the true description and the Off label as the false one.
            Assert.True(conf.GetChannelBinaryDescription(1, out string trueDesc, out string falseDesc));
            Assert.Equal("Open", trueDesc);
            Assert.Equal("Closed", falseDesc);
        }

        [Fact]
        public void RemainingRecordTimeIsEstimatedFromMemoryAndInterval()
        {
            var conf = new ConfigurationULogger();
            conf.Channels.Add(new ChannelULogger(1, conf));
            conf.Channels.Add(new ChannelULogger(2, conf));
            // 450000 bytes / 3 (avg, min, max) / 2 channels = 75000 records of 10 s = 8 d 16 h 20 min
            conf.RecordMode = RecordModeEnum.avgMinMax;

            // 75000 records times 10 s is 750000 s; 8 days use 691200 s, which leaves 58800 s,
            // that is 16 h (57600 s) and 20 min (1200 s). Years and months stay zero.
            var estimate = conf.ApproximateRemainingRecordTimeHelper;
            Assert.True(estimate.IsValid);
            Assert.Equal(new[] { 0, 0, 8, 16, 20 }, new[] { estimate.YearsCount, estimate.MonthsCount, estimate.DaysCount, estimate.HoursCount, estimate.MinutesCount });

            // The same helper object is queried after RecordType changes, and alarm-only recording
            // yields no valid estimate.
            conf.RecordType = RecordTypeULoggerEnum.onAlarmOnly;
            Assert.False(estimate.IsValid);
        }

        [Fact]
        public void IpAddressWithAnOverlongPartIsReportedNotThrown()
        {
            XPortMultilogger xport = new ConfigurationMultiLogger().XPort;
            // An eleven-digit octet must end up as a DNS entry in ErrorList with Validate
            // returning false, not as an exception.
            xport.DNS = "10.0.0.12345678901";
            Assert.False(xport.Validate());
            Assert.Contains("DNS", xport.ValidationError.ErrorList.Keys);
        }

        [Fact]
        public void ChannelIsValidAgainOnceItsErrorIsFixed()
        {
            ChannelMultilogger channel = NewMultilogger(80).Channels[0];
            // A unit other than ppm fails; restoring ppm makes Validate return true again, so
            // stale errors are not kept.
            channel.PhysicalUnit = "degrees";
            Assert.False(channel.Validate());

            channel.PhysicalUnit = "ppm";
            Assert.True(channel.Validate());
        }

        [Fact]
        public void ConfigurationWithoutMenuPinValidatesUnlessProtected()
        {
            // With the alarm end time set to 17 h the configuration validates; turning on
            // DeviceConfPINProtection with no user makes it fail.
            var conf = new ConfigurationMultiLogger { AlarmTimeRestrictedTimeTo = TimeSpan.FromHours(17) };
            Assert.True(conf.Validate());

            conf.DeviceConfPINProtection = true;
            Assert.False(conf.Validate());
        }

        [Fact]
        public void RsLoggerRemainingTimeAtDailyIntervalOnExtendedMemory()
        {
            var conf = new ConfigurationRSLogger();
            // The extended memory size is set before the channel is added and its recording is
            // switched on, and both feed the estimate checked below.
            conf.ApproximateRemainingRecordTimeHelper.MemorySize = ApproximateRemainingRecordTimeHelperRSLogger.MEMORY_SIZE_EXTENDED;
            conf.Channels.Add(new ChannelRSLogger(conf) { InputType = InputTypeEnum.pt1000 });
            conf.Channels[0].Recording = true;
            // (65024 - 16) / 2 = 32504 records, one a day: 88 years, 11 months and 27 days
            conf.RecordInterval = 86400;

            var estimate = conf.ApproximateRemainingRecordTimeHelper;
            Assert.True(estimate.IsValid);
            Assert.Equal(new[] { 88, 11, 27 }, new[] { estimate.YearsCount, estimate.MonthsCount, estimate.DaysCount });
        }

        /// <summary>
        /// Builds one input numbered 0 with the given probe code and one channel numbered 1 bound
        /// to it through Input = 0; callers rely on Channels[0] being that channel.
        /// </summary>
        private static ConfigurationMultiLogger NewMultilogger(byte probe)
        {
            var conf = new ConfigurationMultiLogger();
            var input = new DeviceInput(conf) { Number = 0 };
            input.Probe.DataValue = probe;
            conf.Inputs.Add(input);
            conf.Channels.Add(new ChannelMultilogger(1, conf) { Input = 0 });
            return conf;
        }
    }
}
