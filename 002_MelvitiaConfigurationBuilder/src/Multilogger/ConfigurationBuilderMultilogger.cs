/*
 * Decodes a multilogger configuration memory image into a ConfigurationMultiLogger and encodes one
 * back into an image, one section at a time. Both directions split the requested flags into single
 * sections with SingleSections. Each section is handled by MultiloggerEepromLayout's field tables,
 * plus list code for inputs, channels, users, e-mail recipients and sendings. Decoding checks the
 * image length, stops at the first section that throws and reports it as an error, also to the
 * optional log handler; encoding throws instead. ChannelCompute and the EMail alarm sendings
 * decode onto the channels conf already holds, so channels must be decoded first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;
using Pages = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol.EepromSectionPagesHelper;
using Layout = Melvitia.Configuration.Builder.Multilogger.MultiloggerEepromLayout;

namespace Melvitia.Configuration.Builder.Multilogger
{
    /// <summary>
    /// Fills a ConfigurationMultiLogger from the device's configuration memory image (64 KiB, as read
    /// page by page) and writes the image from it, section by section (MultiloggerEepromLayout).
    /// </summary>
    public class ConfigurationBuilderMultilogger
    {
        /// <summary>
        /// What decoding a record needs (CodecMultilogger): the device, the global part, inputs and channels.
        /// </summary>
        public const EepromSectionsEnum RECORD_SECTIONS =
            EepromSectionsEnum.SerialNumber | EepromSectionsEnum.DeviceConfNumber | EepromSectionsEnum.ProductionModelCode |
            EepromSectionsEnum.TimeSettings | EepromSectionsEnum.Sensor | EepromSectionsEnum.InputSetting |
            EepromSectionsEnum.DigitalBinaryInputSetting | EepromSectionsEnum.NumericalChannels |
            EepromSectionsEnum.BooleanChannels | EepromSectionsEnum.DeviceDescription;

        /// <summary>
        /// Optional; when null, errors are only returned, never logged.
        /// </summary>
        private readonly LogMessageEventHandler logMessage;

        public ConfigurationBuilderMultilogger()
            : this(null)
        {
        }

        public ConfigurationBuilderMultilogger(LogMessageEventHandler logMessage)
        {
            this.logMessage = logMessage;
        }

        /// <summary>
        /// Decodes the sections of the image from idx into conf and gives it the device's firmware.
        /// </summary>
        public bool Decode(byte[] raw, int idx, ConfigurationMultiLogger conf, EepromSectionsEnum sections, FirmwareMelvitiaType firmware, out ConfigurationBuilderError error)
        {
            // Firmware is set even when decoding failed, so conf may end up partly filled but
            // carrying the firmware.
            ConfigurationBuilderMultiloggerError err;
            bool ok = DecodeSections(raw, idx, conf, sections, out err);
            // A null firmware leaves conf.Firmware as it was.
            if (firmware != null)
            {
                conf.Firmware = firmware;
            }
            error = err;
            return ok;
        }

        /// <summary>
        /// Decodes the sections of the image from idx into conf, with the device clock read together with
        /// the configuration, the communication service's time of that reading and the low-voltage flag.
        /// </summary>
        public bool Decode(byte[] raw, int idx, ConfigurationMultiLogger conf, EepromSectionsEnum sections, DateTime dtDevice, DateTime dtCommService, bool lowVoltageDetect)
        {
            // The decoding error is dropped here; the caller learns only the bool.
            ConfigurationBuilderMultiloggerError err;
            bool ok = DecodeSections(raw, idx, conf, sections, out err);
            // The time and the low-voltage flag are set whether or not decoding succeeded.
            conf.SetTime(dtDevice, dtCommService, false);
            conf.LowVoltage = lowVoltageDetect;
            return ok;
        }

        /// <summary>
        /// Decodes what a record's samples need (RECORD_SECTIONS) from a whole image.
        /// </summary>
        public bool DecodeForRecord(byte[] raw, ConfigurationMultiLogger conf, out ConfigurationBuilderMultiloggerError error)
        {
            // The image is read from its first byte. Example: an image shorter than
            // RECORD_SECTIONS need fails with an error and leaves conf untouched.
            return DecodeSections(raw, 0, conf, RECORD_SECTIONS, out error);
        }

        /// <summary>
        /// Writes the sections of conf (a ConfigurationMultiLogger) into the image from idx; bytes of other
        /// sections stay.
        /// </summary>
        public void Encode(Types.Configuration configuration, byte[] data, int idx, EepromSectionsEnum sections)
        {
            // A configuration of another type throws InvalidCastException before anything is
            // written.
            ConfigurationMultiLogger conf = (ConfigurationMultiLogger)configuration;
            // The length is checked once, up front, so a short image throws before any section is
            // written.
            if (data.Length - idx < Pages.GetNeededLength(sections))
            {
                throw new ArgumentException(string.Format("The image from {0} is shorter than the sections {1} need.", idx, sections));
            }
            foreach (EepromSectionsEnum section in SingleSections(sections))
            {
                EncodeSection(conf, data, idx, section);
            }
        }

        /// <summary>
        /// The yield order is Enum.GetValues order, ascending by value.
        /// </summary>
        private static IEnumerable<EepromSectionsEnum> SingleSections(EepromSectionsEnum sections)
        {
            foreach (EepromSectionsEnum section in Enum.GetValues(typeof(EepromSectionsEnum)))
            {
                // The composite value is skipped, as is any value sharing no bit with sections.
                // BooleanChannels is dropped when NumericalChannels is also requested, because one
                // case handles both. Example: NumericalChannels | BooleanChannels yields only
                // NumericalChannels.
                if (section == EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT || (sections & section) == 0) continue;
                // numerical and boolean channels share their slots
                if (section == EepromSectionsEnum.BooleanChannels && (sections & EepromSectionsEnum.NumericalChannels) != 0) continue;
                yield return section;
            }
        }

        /// <summary>
        /// error stays null on success.
        /// </summary>
        private bool DecodeSections(byte[] raw, int idx, ConfigurationMultiLogger conf, EepromSectionsEnum sections, out ConfigurationBuilderMultiloggerError error)
        {
            error = null;
            int needed = Pages.GetNeededLength(sections);
            // A null image, negative idx or too-short image fails with an error naming every
            // requested section; the reported length is raw.Length - idx, or 0 for a null image.
            if (raw == null || idx < 0 || raw.Length - idx < needed)
            {
                error = new ConfigurationBuilderMultiloggerError(sections, string.Format(
                    "The image holds {0} bytes from {1}, the sections need {2}.", raw == null ? 0 : raw.Length - idx, idx, needed));
                Log(error, null);
                return false;
            }
            // Sections decoded before a failing one stay written into conf, so a false result can
            // leave conf partly updated.
            foreach (EepromSectionsEnum section in SingleSections(sections))
            {
                try
                {
                    DecodeSection(raw, idx, conf, section);
                }
                catch (Exception ex)
                {
                    // The exception's message becomes the error, tagged with the section that
                    // threw.
                    error = new ConfigurationBuilderMultiloggerError(section, ex.Message);
                    Log(error, ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only decoding failures reach here, logged as errors together with the exception, if any.
        /// </summary>
        private void Log(ConfigurationBuilderError error, Exception ex)
        {
            if (logMessage != null)
            {
                logMessage(this, new LogMessageEventArgs(LogTypeEnum.Error, "Multilogger configuration decoding failed: " + error, ex));
            }
        }

        /// <summary>
        /// The scalar fields in the ConfFields table are written first, then any list data of the
        /// section. A section with neither writes nothing.
        /// </summary>
        private static void EncodeSection(ConfigurationMultiLogger conf, byte[] data, int idx, EepromSectionsEnum section)
        {
            EepromField<ConfigurationMultiLogger>[] fields;
            // Sections absent from ConfFields simply have no scalar fields.
            if (Layout.ConfFields.TryGetValue(section, out fields))
            {
                foreach (var field in fields) field.Encode(conf, data, idx);
            }
            switch (section)
            {
                case EepromSectionsEnum.InputSetting:
                    {
                        // A count byte is followed by entries at a fixed stride: entry i starts at
                        // at + 1 + i * INPUT_LENGTH.
                        int at = idx + Layout.INPUTS_COUNT_ADDRESS;
                        // The count must fit its slots; more inputs throw before this section is
                        // written.
                        if (conf.Inputs.Count > Layout.INPUTS_MAX) throw new ArgumentException("More inputs than " + Layout.INPUTS_MAX);
                        data[at] = (byte)conf.Inputs.Count;
                        // All INPUTS_MAX slots are zeroed first, so slots past the count hold
                        // zeros.
                        Array.Clear(data, at + 1, Layout.INPUTS_MAX * Layout.INPUT_LENGTH);
                        for (int i = 0; i < conf.Inputs.Count; i++)
                        {
                            foreach (var field in Layout.InputFields) field.Encode(conf.Inputs[i], data, at + 1 + i * Layout.INPUT_LENGTH);
                        }
                        break;
                    }
                case EepromSectionsEnum.NumericalChannels:
                case EepromSectionsEnum.BooleanChannels:
                case EepromSectionsEnum.ChannelCompute:
                    {
                        // Each channel goes to the slot of its number (1 to CHANNELS_COUNT), not
                        // its list position. Numerical and boolean channels fill the channels
                        // page; ChannelCompute fills only the compute fields on its own page.
                        bool compute = section == EepromSectionsEnum.ChannelCompute;
                        int page = compute ? Pages.PAGE_CHANNEL_COMPUTE : Pages.PAGE_CHANNELS;
                        // Zeroing from slot 1 leaves channels missing from conf as zero slots,
                        // which decoding skips.
                        Array.Clear(data, idx + Layout.ChannelAddress(page, 1), Pages.CHANNELS_COUNT * Pages.CHANNEL_LENGTH);
                        foreach (ChannelMultilogger channel in conf.Channels)
                        {
                            // A number outside 1 to CHANNELS_COUNT throws, possibly after earlier
                            // channels were written.
                            if (channel.Number < 1 || channel.Number > Pages.CHANNELS_COUNT) throw new ArgumentException("No channel slot for channel " + channel.Number);
                            int slot = idx + Layout.ChannelAddress(page, channel.Number);
                            foreach (var field in compute ? Layout.ComputeFields : Layout.ChannelFields) field.Encode(channel, data, slot);
                            if (compute) continue;
                            // Each alarm field is written for both alarms, at their fixed offsets
                            // inside the channel slot.
                            foreach (var field in Layout.AlarmFields)
                            {
                                field.Encode(channel.Alarms[0], data, slot + Layout.ALARM_1_OFFSET);
                                field.Encode(channel.Alarms[1], data, slot + Layout.ALARM_2_OFFSET);
                            }
                        }
                        break;
                    }
                case EepromSectionsEnum.NVParameters:
                    {
                        // The user count sits at USERS_ADDRESS + 1 and the entries start at + 2;
                        // the byte at USERS_ADDRESS is not written here.
                        int at = idx + Layout.USERS_ADDRESS;
                        List<User> users = conf.Security.Users;
                        if (users.Count > Layout.USERS_MAX) throw new ArgumentException("More users than " + Layout.USERS_MAX);
                        // The cast is safe because the count was checked against USERS_MAX.
                        data[at + 1] = (byte)users.Count;
                        Array.Clear(data, at + 2, Layout.USERS_MAX * Layout.USER_LENGTH);
                        for (int i = 0; i < users.Count; i++)
                        {
                            foreach (var field in Layout.UserFields) field.Encode(users[i], data, at + 2 + i * Layout.USER_LENGTH);
                        }
                        break;
                    }
                case EepromSectionsEnum.XPort:
                    // The XPort fields start at the first byte of the XPort page, PAGE_XPORT *
                    // PAGE_LENGTH from idx.
                    foreach (var field in Layout.XPortFields) field.Encode(conf.XPort, data, idx + Pages.PAGE_XPORT * Pages.PAGE_LENGTH);
                    break;
                case EepromSectionsEnum.EMail:
                    {
                        // E-mail settings, the recipient list, the fixed sendings from
                        // Layout.EmailSendings, and then two alarm sendings per channel.
                        EmailMultilogger email = conf.XPort.Email;
                        foreach (var field in Layout.EmailFields) field.Encode(email, data, idx + Layout.EMAIL_ADDRESS);
                        int at = idx + Layout.RECIPIENTS_COUNT_ADDRESS;
                        if (email.Recipients.Count > Layout.RECIPIENTS_MAX) throw new ArgumentException("More e-mail recipients than " + Layout.RECIPIENTS_MAX);
                        data[at] = (byte)email.Recipients.Count;
                        Array.Clear(data, at + 1, Layout.RECIPIENTS_MAX * Layout.RECIPIENT_LENGTH);
                        for (int i = 0; i < email.Recipients.Count; i++)
                        {
                            foreach (var field in Layout.RecipientFields) field.Encode(email.Recipients[i], data, at + 1 + i * Layout.RECIPIENT_LENGTH);
                        }
                        // Sendings are stored back to back, SENDING_LENGTH apart, in the order
                        // EmailSendings returns them.
                        MsgSending[] sendings = Layout.EmailSendings(email);
                        for (int i = 0; i < sendings.Length; i++)
                        {
                            EncodeSending(sendings[i], data, idx + Layout.SENDINGS_ADDRESS + i * Layout.SENDING_LENGTH);
                        }
                        // The whole alarm-sending area for every channel is zeroed, so channels
                        // missing from conf leave zero sendings.
                        Array.Clear(data, idx + Layout.ALARM_SENDINGS_ADDRESS, Pages.CHANNELS_COUNT * 2 * Layout.SENDING_LENGTH);
                        foreach (ChannelMultilogger channel in conf.Channels)
                        {
                            if (channel.Number < 1 || channel.Number > Pages.CHANNELS_COUNT) throw new ArgumentException("No channel slot for channel " + channel.Number);
                            for (int alarm = 0; alarm < 2; alarm++)
                            {
                                EncodeSending(channel.Alarms[alarm].AlarmEmailSending, data, idx + Layout.AlarmSendingAddress(channel.Number, alarm));
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Mirrors EncodeSection; list sections replace conf's lists with new ones instead of
        /// merging.
        /// </summary>
        private static void DecodeSection(byte[] raw, int idx, ConfigurationMultiLogger conf, EepromSectionsEnum section)
        {
            EepromField<ConfigurationMultiLogger>[] fields;
            if (Layout.ConfFields.TryGetValue(section, out fields))
            {
                foreach (var field in fields) field.Decode(conf, raw, idx);
            }
            switch (section)
            {
                case EepromSectionsEnum.InputSetting:
                    {
                        int at = idx + Layout.INPUTS_COUNT_ADDRESS;
                        // A count byte above the slot count means a bad image and throws
                        // FormatException.
                        if (raw[at] > Layout.INPUTS_MAX) throw new FormatException(string.Format("{0} inputs", raw[at]));
                        var inputs = new List<DeviceInput>();
                        for (int i = 0; i < raw[at]; i++)
                        {
                            var input = new DeviceInput(conf);
                            foreach (var field in Layout.InputFields) field.Decode(input, raw, at + 1 + i * Layout.INPUT_LENGTH);
                            inputs.Add(input);
                        }
                        // Inputs are replaced only after all of them have decoded.
                        conf.Inputs = inputs;
                        break;
                    }
                case EepromSectionsEnum.NumericalChannels:
                case EepromSectionsEnum.BooleanChannels:
                    {
                        // Only slots that hold a channel are kept, in slot order.
                        var channels = new ObservableCollection<ChannelMultilogger>();
                        for (byte number = 1; number <= Pages.CHANNELS_COUNT; number++)
                        {
                            int slot = idx + Layout.ChannelAddress(Pages.PAGE_CHANNELS, number);
                            // A first byte of 0 marks an empty slot.
                            if (raw[slot] == 0) continue;
                            // A non-empty slot must hold its own number. Example: slot 3 holding 5
                            // throws.
                            if (raw[slot] != number) throw new FormatException(string.Format("Channel slot {0} holds channel {1}", number, raw[slot]));
                            var channel = new ChannelMultilogger(conf);
                            foreach (var field in Layout.ChannelFields) field.Decode(channel, raw, slot);
                            foreach (var field in Layout.AlarmFields)
                            {
                                field.Decode(channel.Alarms[0], raw, slot + Layout.ALARM_1_OFFSET);
                                field.Decode(channel.Alarms[1], raw, slot + Layout.ALARM_2_OFFSET);
                            }
                            channels.Add(channel);
                        }
                        // This is a new collection, so compute data decoded onto the previous
                        // channels is lost; ChannelCompute must be decoded after this.
                        conf.Channels = channels;
                        break;
                    }
                case EepromSectionsEnum.ChannelCompute:
                    // The compute page is read only for the channels conf already holds.
                    foreach (ChannelMultilogger channel in conf.Channels)
                    {
                        // Numbers without a slot are skipped here, where encoding would throw.
                        if (channel.Number < 1 || channel.Number > Pages.CHANNELS_COUNT) continue;
                        foreach (var field in Layout.ComputeFields) field.Decode(channel, raw, idx + Layout.ChannelAddress(Pages.PAGE_CHANNEL_COMPUTE, channel.Number));
                    }
                    break;
                case EepromSectionsEnum.NVParameters:
                    {
                        int at = idx + Layout.USERS_ADDRESS;
                        // The count byte is at + 1 and entries start at + 2, as in encoding.
                        if (raw[at + 1] > Layout.USERS_MAX) throw new FormatException(string.Format("{0} users", raw[at + 1]));
                        var users = new List<User>();
                        for (int i = 0; i < raw[at + 1]; i++)
                        {
                            var user = new User(conf);
                            foreach (var field in Layout.UserFields) field.Decode(user, raw, at + 2 + i * Layout.USER_LENGTH);
                            users.Add(user);
                        }
                        conf.Security.Users = users;
                        break;
                    }
                case EepromSectionsEnum.XPort:
                    foreach (var field in Layout.XPortFields) field.Decode(conf.XPort, raw, idx + Pages.PAGE_XPORT * Pages.PAGE_LENGTH);
                    break;
                case EepromSectionsEnum.EMail:
                    {
                        // Recipients are replaced before the sendings are read, so recipient IDs
                        // resolve against this image's list.
                        EmailMultilogger email = conf.XPort.Email;
                        foreach (var field in Layout.EmailFields) field.Decode(email, raw, idx + Layout.EMAIL_ADDRESS);
                        int at = idx + Layout.RECIPIENTS_COUNT_ADDRESS;
                        if (raw[at] > Layout.RECIPIENTS_MAX) throw new FormatException(string.Format("{0} e-mail recipients", raw[at]));
                        var recipients = new ObservableCollection<MsgRecipient>();
                        for (int i = 0; i < raw[at]; i++)
                        {
                            var recipient = new MsgRecipient(conf);
                            foreach (var field in Layout.RecipientFields) field.Decode(recipient, raw, at + 1 + i * Layout.RECIPIENT_LENGTH);
                            recipients.Add(recipient);
                        }
                        // Sendings are decoded into the existing MsgSending objects that
                        // EmailSendings returns.
                        email.Recipients = recipients;
                        MsgSending[] sendings = Layout.EmailSendings(email);
                        for (int i = 0; i < sendings.Length; i++)
                        {
                            DecodeSending(sendings[i], conf, raw, idx + Layout.SENDINGS_ADDRESS + i * Layout.SENDING_LENGTH);
                        }
                        // Alarm sendings are read only for the channels already in conf.
                        foreach (ChannelMultilogger channel in conf.Channels)
                        {
                            if (channel.Number < 1 || channel.Number > Pages.CHANNELS_COUNT) continue;
                            for (int alarm = 0; alarm < 2; alarm++)
                            {
                                DecodeSending(channel.Alarms[alarm].AlarmEmailSending, conf, raw, idx + Layout.AlarmSendingAddress(channel.Number, alarm));
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// A sending's values and the IDs of the recipients it goes to (the e-mail recipients list holds them).
        /// </summary>
        private static void EncodeSending(MsgSending sending, byte[] data, int at)
        {
            // Both recipient lists sit at fixed offsets inside the sending, after its fields.
            foreach (var field in Layout.SendingFields) field.Encode(sending, data, at);
            EncodeRecipientIds(sending.SendOnBeginning, data, at + Layout.SENDING_ON_BEGINNING_OFFSET);
            EncodeRecipientIds(sending.SendOnExpiration, data, at + Layout.SENDING_ON_EXPIRATION_OFFSET);
        }

        /// <summary>
        /// The count byte is followed by up to SENDING_RECIPIENTS_MAX IDs, with unused bytes
        /// zeroed. Example: recipients with IDs 4 and 7 give 2, 4, 7, 0, ….
        /// </summary>
        private static void EncodeRecipientIds(ObservableCollection<MsgRecipient> recipients, byte[] data, int at)
        {
            if (recipients.Count > Layout.SENDING_RECIPIENTS_MAX) throw new ArgumentException("A sending to more recipients than " + Layout.SENDING_RECIPIENTS_MAX);
            data[at] = (byte)recipients.Count;
            Array.Clear(data, at + 1, Layout.SENDING_RECIPIENTS_MAX);
            // Only the recipients' IDs are stored; their details live in the e-mail recipients
            // list.
            for (int i = 0; i < recipients.Count; i++) data[at + 1 + i] = recipients[i].ID;
        }

        /// <summary>
        /// Fields are read first, then the two recipient-ID lists.
        /// </summary>
        private static void DecodeSending(MsgSending sending, ConfigurationMultiLogger conf, byte[] raw, int at)
        {
            foreach (var field in Layout.SendingFields) field.Decode(sending, raw, at);
            sending.SendOnBeginning = DecodeRecipientIds(conf, raw, at + Layout.SENDING_ON_BEGINNING_OFFSET);
            sending.SendOnExpiration = DecodeRecipientIds(conf, raw, at + Layout.SENDING_ON_EXPIRATION_OFFSET);
        }

        /// <summary>
        /// Each stored ID is looked up among conf's e-mail recipients.
        /// </summary>
        private static ObservableCollection<MsgRecipient> DecodeRecipientIds(ConfigurationMultiLogger conf, byte[] raw, int at)
        {
            if (raw[at] > Layout.SENDING_RECIPIENTS_MAX) throw new FormatException(string.Format("A sending to {0} recipients", raw[at]));
            var recipients = new ObservableCollection<MsgRecipient>();
            for (int i = 0; i < raw[at]; i++)
            {
                byte id = raw[at + 1 + i];
                MsgRecipient known = null;
                // The loop does not stop at a match, so with duplicate IDs the last one wins.
                foreach (MsgRecipient recipient in conf.XPort.Email.Recipients)
                {
                    if (recipient.ID == id) known = recipient;
                }
                // A known recipient is copied, not shared; an unknown ID gets a bare recipient
                // carrying only the ID. Example: IDs 2 and 9 with only 2 known give a copy of
                // recipient 2 and a new recipient with ID 9.
                recipients.Add(known != null ? known.CreateNewAndCopy() : new MsgRecipient(conf) { ID = id });
            }
            return recipients;
        }
    }
}
