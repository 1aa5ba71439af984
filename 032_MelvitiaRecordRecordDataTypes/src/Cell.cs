/*
 * Wraps decoded record samples as display cells for a data grid. Each constructor copies its
 * fields either from a Melvitia.RecordCodecs sample or from an existing cell of the same type, and
 * takes a channel-settings object. The base-constructor chain sets Interrupt and ChannelSettings
 * first, then the alarm flags, then the value fields. ToString turns a cell into grid text. The
 * analog and binary overrides cast ChannelSettings back to AnalogChannel or BinaryChannel to get
 * the decimals or the state titles, so a cell needs settings of its matching channel type.
 */
namespace Melvitia.Record.RecordDataTypes
{
	using System;
	using Melvitia.Record.RecordCodecs;
	using Melvitia.Record.RecordDataTypes.Resources;

	/// <summary>
	/// Root of the cell hierarchy. Its only data is the Interrupt flag, which the sample
	/// constructors copy from the decoded sample.
	/// </summary>
	public abstract class Cell
	{
		// Для каждой ячейки будет признак прерывания - разрыва, дырки,
		// ее будем проставлять при загрузке записей
		public bool Interrupt
		{
			get;
			set;
		}

		public Cell()
		{
			this.Interrupt = false;
		}

	}

	/// <summary>
	/// Ячейка времени
	/// </summary>
	public class DateTimeCell : Cell
	{
		public DateTime DateTime
		{
			get;
			set;
		}

		public DateTimeCell(DateTime dateTime)
		{
			this.DateTime = dateTime;
		}

		/// <summary>
		/// DateTime.ToString() uses the current thread culture, so the same cell can print
		/// differently on machines with other regional settings.
		/// </summary>
		public override string ToString()
		{
			return DateTime.ToString();
		}
    }

	/// <summary>
	/// Ячейка из значений сэмплов каждого канала
	/// </summary>
	public class Sample : Cell
	{
        /// <summary>
        /// Read by the ToString overrides of derived cells, which cast it to the concrete channel
        /// type they expect.
        /// </summary>
        public Channel ChannelSettings
        {
            get;
            set;
        }        

	    /// <summary>
	    /// Leaves ChannelSettings null. SampleWithAlarms() reaches this constructor through its
	    /// base() call.
	    /// </summary>
	    public Sample()
		{
        }

		/// <summary>
		/// Copies only the Interrupt flag from the decoded sample. The constructors of derived
		/// types copy the value fields.
		/// </summary>
		public Sample(Melvitia.RecordCodecs.Sample sample, Channel channelSettings)
		{
			this.Interrupt = sample.Interrupt;
		    this.ChannelSettings = channelSettings;
        }

		/// <summary>
		/// Copies the Interrupt flag from an existing cell but attaches the settings passed in, not
		/// the source cell's settings.
		/// </summary>
		public Sample(Sample sample, Channel channelSettings)
		{
			this.Interrupt = sample.Interrupt;
		    this.ChannelSettings = channelSettings;
        }
        
        /// <summary>
        /// Plain samples have no value to show, so they render as empty text. The value-carrying
        /// subclasses override this.
        /// </summary>
        public override string ToString()
		{
			return "";
		}
    }
    
    /// <summary>
    /// ячейка из значений сэмплов с состоянием Аварии для канала
    /// </summary>
    public class SampleWithAlarms : Sample
    {
        /// <summary>
        /// состояние аварии связанного с данным каналом аварийного канала
        /// </summary>
        public bool Alarm1State
        {
            get;
            set;
        }

        /// <summary>
        /// состояние аварии 2 
        /// </summary>
        public bool Alarm2State
        {
            get;
            set;
        }

        public SampleWithAlarms()
            :base()
        {
            this.Alarm1State = false;
            this.Alarm2State = false;
        }
        
        /// <summary>
        /// The base call has already copied Interrupt and the settings, so this constructor only
        /// adds the two alarm flags.
        /// </summary>
        public SampleWithAlarms(Melvitia.RecordCodecs.SampleWithAlarms sample, Channel channelSettings)
            :base(sample, channelSettings)
        {
            this.Alarm1State = sample.Alarm1State;
            this.Alarm2State = sample.Alarm2State;
        }

        public SampleWithAlarms(SampleWithAlarms sample, Channel channelSettings)
            : base(sample, channelSettings)
        {
            this.Alarm1State = sample.Alarm1State;
            this.Alarm2State = sample.Alarm2State;
        }
    }

	/// <summary>
	/// Ячейка из значений сэмплов аналогового канала
	/// </summary>
	public class AnalogSample : SampleWithAlarms
	{
        /// <summary>
        /// Значение
        /// </summary>
        public Melvitia.Types.FloatAndState Value
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor takes AnalogChannel so that the cast in ToString finds the decimals it
        /// needs.
        /// </summary>
        public AnalogSample(Melvitia.RecordCodecs.AnalogSample sample, AnalogChannel channelSettings):base(sample, channelSettings)
		{
            this.Value = sample.Value;
		}

        public AnalogSample(AnalogSample sample, AnalogChannel channelSettings)
            : base(sample, channelSettings)
        {
            this.Value = sample.Value;
        }

        public override string ToString()
        {
            // The number of decimals comes from the channel's QuantityDecs. This cast requires the
            // settings to be an AnalogChannel.
            string format = EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString((this.ChannelSettings as AnalogChannel).QuantityDecs);

            // This DataError-with-57 case must be tested before the general DataError case below.
            // If the order were swapped, the cell would show the model error text followed by 57
            // instead of the not-available text.
            if ((this.Value.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError) && (this.Value.Value == 57f))
            {
                return StrLocal.FixRecDtaTypesValueNA;
            }
            else
            {
                if (this.Value.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError)
                {
                    // The float is cast to UInt32 and appended after a space, so DataError with
                    // Value 12.0 gives the model error text plus " 12". Any fractional part is
                    // truncated.
                    return StrLocal.FixRecDtaTypesModelError + " " + (UInt32)this.Value.Value;
                }
                else
                {
				    // Alignment 6 right-aligns the value by padding it with spaces to at least six
				    // characters. Longer values are not cut.
				    return string.Format("{0,6:" + format + "}", this.Value.Value);
                }
            }
            
            
        }
	}

    /// <summary>
    /// Ячейка из значений усредненных показаний аналогового канала
    /// </summary>
    public class AnalogAverageSample : AnalogSample
    {
        /// <summary>
        /// Минимальное значение
        /// </summary>
        public Melvitia.Types.FloatAndState ValueMin { get; set; }


        /// <summary>
        /// Максимальное значение
        /// </summary>
        public Melvitia.Types.FloatAndState ValueMax { get; set; }

        /// <summary>
        /// The base chain has already copied Interrupt, settings, alarms and Value, so only the
        /// minimum and maximum remain.
        /// </summary>
        public AnalogAverageSample(Melvitia.RecordCodecs.AnalogAverageSample sample, AnalogChannel channelSettings)
            : base(sample, channelSettings)
        {
            this.ValueMin = sample.ValueMin;
            this.ValueMax = sample.ValueMax;
        }

        public AnalogAverageSample(AnalogAverageSample sample, AnalogChannel channelSettings):base(sample, channelSettings)
        {
            this.ValueMin = sample.ValueMin;
            this.ValueMax = sample.ValueMax;
        }


        /// <summary>
        /// Produces "&lt;value&gt; (&lt;min&gt; | &lt;max&gt;)". Each of the three parts follows
        /// the same rule as AnalogSample.ToString: the not-available text, model error plus an
        /// integer, or a width-6 number with the channel's decimals.
        /// </summary>
        public override string ToString()
        {
            string strOut = "";

            string format = EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString((this.ChannelSettings as AnalogChannel).QuantityDecs);
            Melvitia.Types.FloatAndState data = this.Value;
            if ((data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError) && (this.Value.Value == 57f))
            {
                strOut = StrLocal.FixRecDtaTypesValueNA;
            }
            else
            {
                if (data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError)
                {
                    strOut = StrLocal.FixRecDtaTypesModelError + " " + (UInt32)data.Value;
                }
                else
                {
                    strOut = string.Format("{0,6:" + format + "}", data.Value);
                }
            }

            strOut += " (";
            // The same local variable is reused for each part, so the branches below are the same
            // check applied in turn to Value, ValueMin and ValueMax.
            data = this.ValueMin;
            if ((data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError) && (data.Value == 57f))
            {
                strOut += StrLocal.FixRecDtaTypesValueNA;
            }
            else
            {
                if (data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError)
                {
                    strOut += StrLocal.FixRecDtaTypesModelError + " " + (UInt32)data.Value;
                }
                else
                {
                    strOut += string.Format("{0,6:" + format + "}", data.Value);
                }
            }

            strOut += " | ";
            data = this.ValueMax;
            if ((data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError) && (data.Value == 57f))
            {
                strOut += StrLocal.FixRecDtaTypesValueNA;
            }
            else
            {
                if (data.State == EvdaVan.ConvertUtils.FloatStateEnum.DataError)
                {
                    strOut += StrLocal.FixRecDtaTypesModelError + " " + (UInt32)data.Value;
                }
                else
                {
                    strOut += string.Format("{0,6:" + format + "}", data.Value);
                }
            }
            strOut += ")";
            return strOut;
        }

    }


    /// <summary>
    /// Ячейка из значения типового состояния
    /// </summary>
    public class BinarySample : SampleWithAlarms
    {
        /// <summary>
        /// Значение, состояние
        /// </summary>
        public bool  State
        {
            get;
            set;
        }

        public BinarySample(Melvitia.RecordCodecs.BinarySample sample, BinaryChannel channelSettings):base(sample, channelSettings)
		{
            this.State = sample.State;
		}

        public BinarySample(BinarySample sample, BinaryChannel channelSettings)
            : base(sample, channelSettings)
        {
            this.State = sample.State;
        }

        /// <summary>
        /// False shows the channel's StateLTitle and true shows StateHTitle. The cast requires
        /// BinaryChannel settings.
        /// </summary>
        public override string ToString()
        {
            BinaryChannel channelSettings = this.ChannelSettings as BinaryChannel;
            if (this.State == false)
            {
                return channelSettings.StateLTitle;
            }
            else
            {
                return channelSettings.StateHTitle;
            }
            
        }
	}

    /// <summary>
    /// Holds the status flags of an alarm record. It derives from Sample, not SampleWithAlarms, so
    /// it has no Alarm1State or Alarm2State.
    /// </summary>
    public class AlarmSample : Sample
    {
        // Потеря внешнего питания
        public bool ExternalPowerLost
        {
            get;
            set;
        }

        // Ошибка измерения
        public bool MeasurementError
        {
            get;
            set;
        }

        // Ошибка конфигурации
        public bool ConfigurationError
        {
            get;
            set;
        }

        // Ошибка самотестирования
        public bool SelfTestError
        {
            get;
            set;
        }

        // Индикатор ошибок RTC
        public bool RTCError
        {
            get;
            set;
        }

        // Переполнение памяти
        public bool MemoryLimitReached
        {
            get;
            set;
        }

        // Сигнализация аварии
        public bool AlarmOutputActive
        {
            get;
            set;
        }

        // Аудиосигнал
        public bool AudioAlarmActive
        {
            get;
            set;
        }

        // Сигнал готовности регистратора
        public bool EnableSignalActive
        {
            get;
            set;
        }

        // Ошибки системы
        public bool SystemError
        {
            // True if any of the four fault flags is set. RTCError, MemoryLimitReached and the
            // output and signal flags do not count, so RTCError alone gives false.
            get
            {
                return (
                    this.ExternalPowerLost
                    ||
                    this.MeasurementError
                    ||
                    this.ConfigurationError
                    ||
                    this.SelfTestError
                );                        
            }
        }

        // Требования к действиям
        public string ActionText
        {
            get;
            set;
        }

        /// <summary>
        /// Copies each flag one to one from the multilogger alarm sample. The codec's RtcError
        /// fills RTCError.
        /// </summary>
        public AlarmSample(Melvitia.RecordCodecs.AlarmSampleMultilogger sample, AlarmChannel channelSettings):base(sample, channelSettings)
		{
            // Потеря внешнего питания
            this.ExternalPowerLost = sample.ExternalPowerLost;

            // Ошибка измерения
            this.MeasurementError = sample.MeasurementError;

            // Ошибка конфигурации
            this.ConfigurationError = sample.ConfigurationError;

            // Ошибка самотестирования
            this.SelfTestError = sample.SelfTestError;

            // Индикатор ошибок RTC
            this.RTCError = sample.RtcError;

            // Переполнение памяти
            this.MemoryLimitReached = sample.MemoryLimitReached;

            // Сигнализация аварии
            this.AlarmOutputActive = sample.AlarmOutputActive;

            // Аудиосигнал
            this.AudioAlarmActive = sample.AudioAlarmActive;
            
            // Сигнал готовности регистратора
            this.EnableSignalActive = sample.EnableSignalActive;

            // ActionText is built from the codec's AlarmAction value by ConvertData and is not
            // read from the sample as text.
            this.ActionText = ConvertData.ConvertAlarmActionsMultiloggerToString(sample.AlarmAction);
        }        
	}

}
