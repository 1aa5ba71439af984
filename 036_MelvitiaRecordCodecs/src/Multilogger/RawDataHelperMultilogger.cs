/*
 * Sets the byte layout of the multichannel meter's records on top of the base raw-data helper:
 * field offsets and sizes in the extended and simple headers and in binary records, plus the
 * 16-bit mark values that tell record types apart. Only the members assigned in the constructor
 * change, and all other areas keep what the base constructor set.
 */
using Melvitia.RecordCodecs;

namespace Melvitia.RecordCodecs.Multilogger
{
    /// <summary>
    /// Класс для работы с сырыми потоками данных для измерителя многоканального
    /// </summary>
    public class RawDataHelperMultilogger : RawDataHelperNewSeries
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public RawDataHelperMultilogger() : base()
        {
            // Тип записи "Заголовок расширенный"
            this.HeadExtend.Alarm1StatesArea.Offset = 8;
            // Alarm 1 states fill bytes 8–9, so Alarm 2 starts at 10 and fills 10–11; the A state
            // then starts at 12.
            this.HeadExtend.Alarm1StatesArea.Size = 2;
            this.HeadExtend.Alarm2StatesArea.Offset = 10;
			this.HeadExtend.Alarm2StatesArea.Size = 2;
            this.HeadExtend.AStateArea.Offset = 12;
            this.HeadExtend.ConfigNumberArea.Offset = 14;
            // In the simple header, bytes 15–19 hold interval, channel order, record mode and time
            // zone, which pushes its page description to 20 instead of 15.
            this.HeadExtend.PageDescriptionArea.Offset = 15;
            // Marks the extended header; the simple header uses the different value 0xFFE1, so a
            // reader can tell the two apart.
            this.HeadExtend.MarkPart.Value = 0xFFE0;

            // Тип записи "Заголовок упрощенный"
            this.HeadSimple.Alarm1StatesArea.Offset = 8;
            this.HeadSimple.Alarm1StatesArea.Size = 2;
            this.HeadSimple.Alarm2StatesArea.Offset = 10;
            this.HeadSimple.Alarm2StatesArea.Size = 2;
            this.HeadSimple.AStateArea.Offset = 12; 
            this.HeadSimple.ConfigNumberArea.Offset = 14;
            this.HeadSimple.IntervalArea.Offset = 15;
            this.HeadSimple.ChannelsOrderArea.Offset = 16;
            // Channel order takes two bytes, 16–17, so record mode follows at 18.
            this.HeadSimple.ChannelsOrderArea.Size = 2;
            this.HeadSimple.RecordModeArea.Offset = 18;
            this.HeadSimple.TimeZoneArea.Offset = 19;
            this.HeadSimple.PageDescriptionArea.Offset = 20;
            this.HeadSimple.MarkPart.Value = 0xFFE1;

            // Тип записи "Запись бинарная"
            this.RecordBinary.Alarm1StatesArea.Offset = 8;
            this.RecordBinary.Alarm1StatesArea.Size = 2;
            this.RecordBinary.Alarm2StatesArea.Offset = 10;
            this.RecordBinary.Alarm2StatesArea.Size = 2;
            // Binary records have four marks, one per record end named by the fields: state
            // change, or a stop from the device, computer or firmware.
            this.RecordBinary.MarkPartOnChange.Value = 0xFFD0;
            this.RecordBinary.MarkPartOnStopFromDevice.Value = 0xFFD1;
            this.RecordBinary.MarkPartOnStopFromComputer.Value = 0xFFD2;
            this.RecordBinary.MarkPartOnStopFromFirmware.Value = 0xFFD3;

            // Тип записи "Запись аналоговая"
            this.RecordAnalog.MarkPart.Value = 0xFFC0;

            // Тип записи "Тревога снята"
            this.RecordMute.MarkPartOnMuteFromDevice.Value = 0xFFB1;
            // Mute records get one mark per mute source; their areas keep the base layout.
            this.RecordMute.MarkPartOnMuteFromComputer.Value = 0xFFB2; 
        }
    }
}
