/*
 * Round-trips a Multilogger configuration through the EEPROM image codec. NewConfiguration fills
 * device, alarm, PIN, user, input, channel and Ethernet settings. Encode writes them into a zeroed
 * image of EEPROM_LENGTH bytes, and Decode reads them back into a fresh configuration. Another
 * test decodes only some sections from a shifted buffer, where untouched fields must keep their
 * defaults. A third corrupts single bytes and checks that the decode is refused, names the failing
 * section and reports through the builder's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Types;
using Xunit;

namespace Melvitia.Tests.Configuration
{
    public class ConfigurationBuilderTests
    {
        /// <summary>
        /// The two channel sections as one flag set, combined with InputSetting for the partial
        /// decode.
        /// </summary>
        private const EepromSectionsEnum CHANNELS = EepromSectionsEnum.NumericalChannels | EepromSectionsEnum.BooleanChannels;

        [Fact]
        public void EncodedConfigurationDecodesBackEqual()
        {
            ConfigurationMultiLogger conf = NewConfiguration();
            // Validate has to pass first, so a later mismatch points at the codec and not at an
            // invalid model.
            Assert.True(conf.Validate());
            byte[] image = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            new ConfigurationBuilderMultilogger().Encode(conf, image, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);

            var back = new ConfigurationMultiLogger();
            // The device clock and the PC clock are passed separately, seven seconds apart, so the
            // assertions can tell which value lands in TimeClock and which in
            // RelatedSystemTimeClock.
            DateTime device = new DateTime(2026, 5, 4, 3, 2, 1), pc = device.AddSeconds(7);
            Assert.True(new ConfigurationBuilderMultilogger().Decode(image, 0, back, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT, device, pc, false));

            Assert.Equal(device, back.TimeClock);
            Assert.Equal(pc, back.RelatedSystemTimeClock);
            Assert.False(back.LowVoltage);
            // The serial number is held as BCD. Bytes 0x12 0x34 0x56 0x78 carry two decimal digits
            // each, so ToBCDInt gives 12345678.
            Assert.Equal(12345678, back.SerialNumber.ToBCDInt());
            Assert.Equal(0x42, back.ConfNumber);
            Assert.Equal("Cold room 3", back.DeviceDescription);
            Assert.Equal(6, back.RecordInterval.DataValue);
            Assert.Equal(RecordModeEnum.avgMinMax, back.RecordMode);
            Assert.Equal(2, back.TimeZone.DataValue);
            Assert.Equal(new DateTime(2026, 6, 1, 8, 0, 0), back.DelayedStartTime);
            Assert.Equal("open", back.BinaryStateTrueDescriptionA);
            Assert.Equal(conf.BinaryStateTrueDescriptionB, back.BinaryStateTrueDescriptionB);     // the default texts, whole
            Assert.Equal(conf.BinaryStateFalseDescriptionB, back.BinaryStateFalseDescriptionB);
            Assert.Equal(1012.5f, back.AtmosphericPressure);
            Assert.True(back.GeneralAlarmForcedConfirmation);
            Assert.False(back.SystemAlarmAlarmOut);
            // Only the start of the restricted alarm time is checked; its end was set to 17 h in
            // NewConfiguration.
            Assert.Equal(TimeSpan.FromHours(7.5), back.AlarmTimeRestrictedTimeFrom);

            // channels, inputs and alarms
            Assert.True(back.IsSameChannelsSettings(conf));
            // Channels come back as numbers 1 and 3, not as positions, so a gap in the numbering
            // survives the image.
            Assert.Equal(new byte[] { 1, 3 }, back.Channels.Select(c => c.Number));
            // The data type is resolved through the inputs list. Channel 3 is bound to input 2,
            // the door input, and resolves to Binary.
            Assert.Equal(ChannelMultilogger.DataTypeEnum.Binary, back.Channels[1].GetDataType(back.Inputs));
            AlarmMultilogger alarm = back.Channels[0].Alarms[1];
            Assert.True(alarm.Enabled && alarm.ActivateAlarmOut && !alarm.LEDSignal);
            Assert.Equal(AlarmDirectionEnum.down, alarm.Direction);
            Assert.Equal(-18.5f, alarm.Limit);
            Assert.Equal(0.5f, alarm.Hysteresis);
            Assert.Equal(900, alarm.Delay);
            // Alarm 0 was never enabled and must stay off; only alarm 1 carries the settings
            // checked above.
            Assert.False(back.Channels[0].Alarms[0].Enabled);
            Assert.Equal(2.5f, back.Channels[0].UserCalibration.PointBTarget);

            // PINs and users
            Assert.Equal(1234, back.MenuPIN);
            Assert.Equal(4321, back.DeactPIN);
            Assert.True(back.DeactPINProtection);
            Assert.True(back.Security.Enabled);
            Assert.Equal("Anna", back.Security.Users.Single().Name);
            Assert.Equal(2468u, back.Security.Users[0].Pin);
            // ValidPINExists holds because the decoded user kept its PIN.
            Assert.True(back.Security.ValidPINExists());

            // Ethernet
            XPortMultilogger x = back.XPort;
            Assert.Equal("10.20.30.40", x.IPAddr);
            Assert.Equal("255.255.0.0", x.NetMask);
            Assert.False(x.IsDHCP);
            Assert.Equal("10.20.0.1", x.DNS);
            Assert.Equal(1200, x.MTUSize);
            Assert.False(x.ModbusEnabled);
            Assert.Equal("monitoring", x.SNMPReadCommunity);
            Assert.True(x.DataLink.Enabled);
            Assert.Equal("datalink.example.com", x.DataLink.Address);
            Assert.Equal(10005, x.DataLink.Port);
            Assert.Equal(60, x.DataLink.RecordDownloadInterval);
            Assert.Equal("smtp.example.org", x.Email.Address);
            Assert.Equal("logger@example.org", x.Email.From);
            Assert.True(x.Email.KeepAliveEnabled);
            Assert.Equal(7200, x.Email.KeepAliveRepetitionInterval);
            Assert.Equal("soap.example.org", x.Soap.Address);
            Assert.Equal("operator@example.org", x.Email.Recipients.Single().Address);
            Assert.Equal("Operator", x.Email.KeepAliveRecipients.SendOnBeginning.Single().Alias);
            // Alarm 1's beginning list holds the recipient added in NewConfiguration, matched by
            // address. Alarm 0 had none added, so its list must decode empty.
            Assert.Equal("operator@example.org", alarm.AlarmEmailSending.SendOnBeginning.Single().Address);
            Assert.Empty(back.Channels[0].Alarms[0].AlarmEmailSending.SendOnBeginning);
            // The decoded Ethernet block must also pass its own validation, not just match field
            // by field.
            Assert.True(x.Validate());
        }

        [Fact]
        public void SectionLimitedDecodeReadsOnlyItsPages()
        {
            ConfigurationMultiLogger conf = NewConfiguration();
            byte[] full = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            new ConfigurationBuilderMultilogger().Encode(conf, full, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);

            // what a read of the sections' pages brings, at an offset in a larger buffer
            BitArray pages = EepromSectionPagesHelper.GetPageFlags(CHANNELS | EepromSectionsEnum.InputSetting);
            byte[] read = new byte[16 + EepromSectionPagesHelper.EEPROM_LENGTH];
            for (int page = 0; page < EepromSectionPagesHelper.PAGES_COUNT; page++)
            {
                if (pages[page]) Array.Copy(full, page * 256, read, 16 + page * 256, 256);
            }
            // Channels and input settings together occupy five pages.
            Assert.Equal(5, pages.Cast<bool>().Count(p => p));

            var back = new ConfigurationMultiLogger();
            ConfigurationBuilderError error;
            // This overload takes a firmware value and reports failure through error, which stays
            // null on success. The first firmware byte is checked below.
            Assert.True(new ConfigurationBuilderMultilogger().Decode(read, 16, back, CHANNELS | EepromSectionsEnum.InputSetting, new FirmwareMelvitiaType(new byte[] { 2, 16 }), out error));
            Assert.Null(error);
            Assert.Equal(new[] { "T", "Door" }, back.Channels.Select(c => c.Description));
            Assert.Equal(-18.5f, back.Channels[0].Alarms[1].Limit);
            Assert.Equal(new[] { "Room", "Door" }, back.Inputs.Select(i => i.Description));
            Assert.Equal(2, back.Firmware.Data[0]);
            // the rest keeps its defaults
            Assert.Equal(0, back.MenuPIN);
            Assert.Equal("0.0.0.0", back.XPort.IPAddr);
            Assert.Equal(0, back.ConfNumber);
        }

        [Fact]
        public void ShortOrDamagedImageIsRefused()
        {
            var logged = new List<string>();
            // Each refused decode passes an event to this callback; the messages are counted at
            // the end.
            var builder = new ConfigurationBuilderMultilogger((s, e) => logged.Add(e.Message));
            ConfigurationBuilderError error;

            // A 1024-byte buffer is refused, and the error names the whole requested section set
            // rather than one section.
            Assert.False(builder.Decode(new byte[1024], 0, new ConfigurationMultiLogger(), EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT, null, out error));
            Assert.Equal(EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT, error.Section);

            byte[] image = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            builder.Encode(NewConfiguration(), image, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);
            // Writing 7 at the channel byte that ChannelAddress computes for page PAGE_CHANNELS
            // and index 3 makes the record decode fail on NumericalChannels.
            image[MultiloggerEepromLayout.ChannelAddress(EepromSectionPagesHelper.PAGE_CHANNELS, 3)] = 7;
            ConfigurationBuilderMultiloggerError recordError;
            // DecodeForRecord reads the image from offset 0 and returns a
            // ConfigurationBuilderMultiloggerError that names the failing section.
            Assert.False(builder.DecodeForRecord(image, new ConfigurationMultiLogger(), out recordError));
            Assert.Equal(EepromSectionsEnum.NumericalChannels, recordError.Section);

            // With 3 at that byte the channel section passes. The failure that follows is
            // therefore attributed to DeviceConfNumber, caused by 0xA1 at NCONF_ADDRESS.
            image[MultiloggerEepromLayout.ChannelAddress(EepromSectionPagesHelper.PAGE_CHANNELS, 3)] = 3;
            image[EepromSectionPagesHelper.NCONF_ADDRESS] = 0xA1;
            Assert.False(builder.DecodeForRecord(image, new ConfigurationMultiLogger(), out recordError));
            Assert.Equal(EepromSectionsEnum.DeviceConfNumber, recordError.Section);
            // Three refusals, each logged once through the callback.
            Assert.Equal(3, logged.Count);
        }

        /// <summary>
        /// Builds a configuration with a value in each area the round-trip test checks. Fields left
        /// unset, such as the B binary texts, check that defaults survive the image too.
        /// </summary>
        private static ConfigurationMultiLogger NewConfiguration()
        {
            var conf = new ConfigurationMultiLogger { ConfNumber = 0x42, DeviceDescription = "Cold room 3", Model = "M4010" };
            conf.SerialNumber.Data = new byte[] { 0x12, 0x34, 0x56, 0x78 };
            conf.RecordInterval.DataValue = 6;
            conf.RecordMode = RecordModeEnum.avgMinMax;
            conf.TimeZone.DataValue = 2;
            conf.DelayedStartTime = new DateTime(2026, 6, 1, 8, 0, 0);
            conf.BinaryStateTrueDescriptionA = "open";
            conf.BinaryStateFalseDescriptionA = "closed";
            conf.AtmosphericPressure = 1012.5f;
            conf.GeneralAlarmForcedConfirmation = true;
            conf.SystemAlarmAlarmOut = false;
            conf.AlarmTimeRestrictedTimeFrom = TimeSpan.FromHours(7.5);
            conf.AlarmTimeRestrictedTimeTo = TimeSpan.FromHours(17);
            conf.MenuPIN = 1234;
            conf.DeactPIN = 4321;
            conf.DeactPINProtection = true;
            conf.Security.Enabled = true;
            // The user gets a PIN so that Security holds a valid PIN, which the decoded copy must
            // keep.
            conf.Security.Users.Add(new User(conf) { Name = "Anna", Pin = 2468 });

            // Two inputs numbered 1 and 2. Channels refer to them by their Input number, not by
            // list position.
            var probe = new DeviceInput(conf) { Number = 1, Description = "Room" };
            probe.Input.DataValue = 16;
            probe.Probe.DataValue = 16;
            var door = new DeviceInput(conf) { Number = 2, Description = "Door" };
            door.Input.DataValue = 48;
            door.Probe.DataValue = 50;
            conf.Inputs.Add(probe);
            conf.Inputs.Add(door);
            // Channel 1, on input 1, carries the alarm, calibration and recipient settings.
            // Channel 3, on input 2, is only left with recording off.
            var temperature = new ChannelMultilogger(1, conf) { Input = 1, Description = "T", PhysicalUnit = "°C", Decimals = 1 };
            temperature.Alarms[1].Enabled = true;
            temperature.Alarms[1].ActivateAlarmOut = true;
            temperature.Alarms[1].LEDSignal = false;
            temperature.Alarms[1].Direction = AlarmDirectionEnum.down;
            temperature.Alarms[1].Limit = -18.5f;
            temperature.Alarms[1].Hysteresis = 0.5f;
            temperature.Alarms[1].Delay = 900;
            temperature.UserCalibration.PointBTarget = 2.5f;
            conf.Channels.Add(temperature);
            conf.Channels.Add(new ChannelMultilogger(3, conf) { Input = 2, Description = "Door", Recording = false });

            XPortMultilogger x = conf.XPort;
            x.IPAddr = "10.20.30.40";
            x.NetMask = "255.255.0.0";
            x.IsDHCP = false;
            x.DNS = "10.20.0.1";
            x.MTUSize = 1200;
            x.ModbusEnabled = false;
            x.SNMPReadCommunity = "monitoring";
            x.DataLink.Enabled = true;
            x.DataLink.Address = "datalink.example.com";
            x.DataLink.Port = 10005;
            x.DataLink.RecordDownloadInterval = 60;
            x.Email.Address = "smtp.example.org";
            x.Email.From = "logger@example.org";
            x.Email.KeepAliveEnabled = true;
            x.Email.KeepAliveRepetitionInterval = 7200;
            x.Soap.Address = "soap.example.org";
            // The recipient is added to the email recipient list. Results of CreateNewAndCopy on
            // it go into alarm 1's list and the keep-alive beginning list. The decoded lists are
            // matched by address and alias.
            var operatorRecipient = new MsgRecipient(conf, MsgSendingType.eml) { ID = 3, Alias = "Operator", Address = "operator@example.org" };
            x.Email.Recipients.Add(operatorRecipient);
            temperature.Alarms[1].AlarmEmailSending.SendOnBeginning.Add(operatorRecipient.CreateNewAndCopy());
            x.Email.KeepAliveRecipients.SendOnBeginning.Add(operatorRecipient.CreateNewAndCopy());
            return conf;
        }
    }
}
