using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using Melvitia.Errors;
using AlarmChannelMultilogger = Melvitia.RecordCodecs.Multilogger.AlarmChannelMultilogger;
using AlarmSampleMultilogger = Melvitia.RecordCodecs.Multilogger.AlarmSampleMultilogger;
using RecordDataMultilogger = Melvitia.RecordCodecs.Multilogger.RecordDataMultilogger;

namespace Melvitia.RecordCodecs
{
	/// <summary>
	/// Dekóduje pole binárního záznamu a aktivní konfigurace včetně zaznamenaných hodnot 
	/// do objektu RecordData
	/// </summary>
	public class CodecMultilogger : Codec
	{
		// Definice zarážek struktur záznamu
		static private readonly ushort PART_MARK_HEAD_EXTEND =			// dolní polovina zarážky záhlaví využívaného (od FW +++ v3.00)
			BitConverter.ToUInt16(new byte[] { 0xE0, 0xFF }, 0);

		static private readonly ushort PART_MARK_HEAD_SIMPLE =			// dolní polovina zarážky záhlaví "prostého"
			BitConverter.ToUInt16(new byte[] { 0xE1, 0xFF }, 0);

		static private readonly ushort PART_MARK_BINARY_RECORD =		// dolní polovina zarážky binárního záznamu probíhající
			BitConverter.ToUInt16(new byte[] { 0xD0, 0xFF }, 0);

		static private readonly ushort PART_MARK_BINARY_STOP_KEYB =		// dolní polovina zarážky binárního záznamu ukončeného klávesnicí
			BitConverter.ToUInt16(new byte[] { 0xD1, 0xFF }, 0);

		static private readonly ushort PART_MARK_BINARY_STOP_COMP =		// dolní polovina zarážky binárního záznamu ukončeného počítačem
			BitConverter.ToUInt16(new byte[] { 0xD2, 0xFF }, 0);

		static private readonly ushort PART_MARK_ANALOG_RECORD =		// dolní polovina zarážky analogového záznamu
			BitConverter.ToUInt16(new byte[] { 0xC0, 0xFF }, 0);

		static private readonly ushort PART_MARK_ALARM_STOP_KEYB =		// dolní polovina zarážky poplachu odstavené klávesnicí
			BitConverter.ToUInt16(new byte[] { 0xB1, 0xFF }, 0);

		static private readonly ushort PART_MARK_ALARM_STOP_COMP =		// dolní polovina zarážky poplachu odstavené počítačem
			BitConverter.ToUInt16(new byte[] { 0xB2, 0xFF }, 0);

		static private readonly uint FULL_MARK_RECORD_END =				// úplná zarážka konce záznamu v paměti
			BitConverter.ToUInt32(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0);
		
		// Definice záhlaví stránky o velikostí SIZE_RECORD_PAGE (4096 byty) prostého i rozšířeného záznamu
		private const byte	ID_BYTE_EMPTY_PAGE	=	0;
		private const int	SIZE_RAW_CONFIG		= 65536;		// velikost binárního pole aktuální konfigurace loggeru včetně zaokrouhlení
		private const int	SIZE_RAW_INFO		= 512;			// velikost pole Info v bajtech
		private const int	SIZE_RECORD_PAGE	=	4096;		// vel.paměti stránky v B (4kB) pro jednoduchý i rozšířený záhlaví
		private const int	SIZE_HEAD_EXTEND	=	1296;		// vel.záhlaví stránky v B pro rozšířený záznam
		private const int	SIZE_HEAD_SIMPLE	=	24;			// vel.záhlaví stránky v B pro jednoduchý záznam
		private const int	SIZE_BINARY_RECORD	=	12;			// vel.paměti bin.záznamu
		private const int	SIZE_MUTE_RECORD	=	12;			// vel.paměti bin.znázorňující akci poplachu
		private const int	SIZE_FULL_MARK		=	4;			// velikost zarážky v bajtech
		private const int	SIZE_DATE_TIME		=	4;			// velikost záznamu času v bajtech
		private const int	SIZE_ANALOG_VALUE	=	4;			// vel.paměti min/aver/max hodnoty, anlg.záznam

		private const int	POS_HEAD_FULL_MARK	=	0;			// pozice v bajtech vrchní poloviny zarážky záhlaví (celý text = zarážka FFFFFFFF)
		private const int	POS_HEAD_PART_MARK	=	2;			// pozice v bajtech spodní poloviny zarážky záhlavíu "jednoduchého" i rozšířeného (FFE1), (FFE0)
		private const int	POS_HEAD_PAGE_NUMBER=	0;			// pozice 2B č.stránky (relativně v "selhaném" bloku) v B
		private const int	POS_HEAD_DATE_TIME	=	4;			// pozice 4B datumu a času první hodnoty v "selhaném" bloku
		private const int	POS_HEAD_ALARM1		=	8;			// pozice 2B bit.prům. stavových alarmů ALM1 "jednoduchého" i rozšířeného záznamu
		private const int	POS_HEAD_ALARM2		=	10;			// pozice 2B bit.prům. stavových alarmů ALM2 "jednoduchého" i rozšířeného záznamu
		private const int	POS_HEAD_STATUS_WORD=	12;			// pozice 2B bit.prům. stavového slova zobrazení v B "jednoduchého" i rozšířeného záznamu
		private const int	POS_HEAD_CONFIG_NUMBER=	14;			// pozice 1B čísla konfigurace, hexa-BCD=01..99
		private const int	POS_HEAD_INTERVAL	=	15;			// pozice 1B kódu intervalu záznamu pro analogový záznam "jednoduchého" i rozšířeného
		private const int	POS_HEAD_Z_CHANN	=	16;			// pozice 2B bit.pole analogóvých chann. zap.přes Z-Key  "jednoduchého" i rozšařeného záznamu (PAGE 2W)
		private const int	POS_HEAD_REC_MODE_2	=	18;			// pozice 1B modifiované polohy 2 gen.reg.-rež.záznamu popl.a průměr od FW+++2.00.
		
		// Pozice polí pouze ve stránkách rozšířeného záznamu
		private const int	POS_HEAD_GLOBAL_CONFIG= 16;			// pozice 256 B velikost pole konfigurace ze slov 24..183
		private const int	POS_HEAD_CHANNEL_CONFIG = 272;		// pozice 1024 B pole velikosti konfigurace vstupů ze slov 192..1727
		
		// Pozice polí ve stránkách jednoduchého i rozšířeného záznamu
		private const int	POS_SHEAD_PAGE_TYPE	=	20;			// pozice 1B bit 0 LSB 0 = celá zkrácená bin.hodnota / 1 = jen 1.bit hodnoty(Zabiti poplachu) "jednoduchý" záznam
		private const int	POS_EHEAD_PAGE_TYPE	=	15;			// pozice 1B bit 0 LSB 0 = analogová stránka / 1 = binární "rozšířený" záznam

		// Definice pozic zarážky bin./anl. záznamu
		private const int	POS_DATA_FULL_MARK	=	0;			// pozice 4B plné zarážky bin.a anl.zázn. (-xxxFFFF), typ stránky příznakem v bit0 vyšší polovině zarážky
		private const int	POS_DATA_PART_MARK	=	2;			// pozice 2B spodní poloviny zarážky bin.a anl.zázn. (-FFxx)
		private const int	POS_DATA_STATUS_WORD=	0;			// pozice 2B bit.prům. stavového slova zobrazení v B v binárním záznamu
		private const int	POS_DATA_DATE_TIME	=	4;			// pozice 4B datumu a času v binárním a analogovém záznamu
		private const int	POS_ANALOG_VALUES	=	8;			// pozice min/aver/max hodnot v analogovém záznamu
		private const int	POS_BINARY_ALARM1	=	8;			// pozice 2B bit.prům. stavových alarmů ALM1 platný pro analogový záznam
		private const int	POS_BINARY_ALARM2	=	10;			// pozice 2B bit.prům. stavových alarmů ALM2 platný pro analogový záznam
		private const int	POS_MUTE_OLD_STATUS_WORD =	10;			// pozice 2B bit.prům. stavového slova zobrazení v B v záznamu poplachu

		// Ostatní definice pevných hodnot
		private const int ALARM_CHANNEL_PHYSICAL_NUMBER = 17;
		private const ushort SW_BIT_BINARY_INPUT_2 = 0x0001;
		private const ushort SW_BIT_BINARY_INPUT_3 = 0x0002;

		// Index za koncem aktuální stránky, mimo touto stránku nemá dekodér platnou informaci
		private int rawDataTail;

		// Uložené hodnoty u posledních informací u posledních dekodovaných záznamů
		private ushort lastAlarms1, lastAlarms2, lastStatusWord;

		// Poslední přidaná konfigurace
		private ConfigurationMultiLogger lastConfig;

		// Poslední přidané zařízení již bylo dekódováno
		private Device lastAddedDevice;

		// Poslední přidaný alarmový kanál již byl dekódován
		private AlarmChannelMultilogger lastAddedAlarmChannel;

		// Příznaky kanálů, které mají povolený alespoň jeden alarm
		private ushort lastEnableAlarmsFlags;

		// Informace o poslední přidaných binárních kanálech
		private int lastAddedBinaryChannelsCount, lastAddedBinaryChannelsIndex;
		private ushort lastAddedBinaryChannelsFlags;

		// Informace o posledních přidaných analogových kanálech
		private int lastAddedAnalogChannelsCount, lastAddedAnalogChannelsIndex;
		private ushort lastAddedAnalogChannelsFlags;

		// Informace o posledních přidaných analogových kanálech ze stránky rozšířené hlavičky
		private int lastPageAnalogChannelsCount;
		private ushort lastPageAnalogChannelsFlags;

		// flag povolení přerušení u posledních 16-ti analogových hodnot
		private ushort lastAnalogEnableInterruptFlags;

		// flag nutnosti přerušení u posledních 16-ti analogových hodnot
		private ushort lastAnalogForcedInterruptFlags;

		// Informace o posledních přidaných vzorcích analogových hodnot tedy 
		private int lastAddedAnalogSamplesCount, lastAddedAnalogSamplesIndex;
		private Dictionary<int, LastAddedSampleTime> lastAddedSampleTimes;
		private class LastAddedSampleTime
		{
			public DateTime RealTime { get; set; }
			public DateTime ValidTime { get; set; }
		};

		// Konstruktor dekodéru
		public CodecMultilogger() : this(null, null)
		{
		}

		// Konstruktor dekodéru dat záznamu a konfigurace, které dekóduje Decode()
		public CodecMultilogger(byte[] rawData, byte[] rawConfig) : base(rawData, rawConfig, null)
		{
			RecordData = new RecordDataMultilogger();
			lastAddedSampleTimes = new Dictionary<int, LastAddedSampleTime>();
			for (int i = 1; i <= ALARM_CHANNEL_PHYSICAL_NUMBER; i++) { lastAddedSampleTimes.Add(i, new LastAddedSampleTime { RealTime = DateTime.MinValue, ValidTime = DateTime.MinValue }); }
		}

		// Dekódování dat předaných konstruktoru
		public override bool Decode()
		{
			return Decode(rawData, rawConfig);
		}

		// Funkce vytvoří indexy záhlaví jednotlivých stránek v poli rawData.
		private void CreatePageIndexes()
		{
			// Odstraním staré indexy stránek
			pageIndexes.Clear();

			// Snížím počet záznamů o případnou nedokončenou stránku
			int i = 0;
			int n = rawData.Length % SIZE_RECORD_PAGE;
			if (n == 0) { n = rawData.Length; }
			else
			{
				n = rawData.Length - n;
				ErrorReports.Add(new ErrorReport(n, ErrorCodes.IncompletePage));
			}

			// Postupně zkontroluji všechny stránky jestli jsou prázné nebo jestli nemají špatnou zarážku
			for (i = 0; i < n; i += SIZE_RECORD_PAGE)
			{
				uint full = BitConverter.ToUInt32(rawData, i);
				if (rawData[i + POS_HEAD_PART_MARK] != ID_BYTE_EMPTY_PAGE && full != FULL_MARK_RECORD_END)
				{
					ushort part = BitConverter.ToUInt16(rawData, i + POS_HEAD_PART_MARK);
					if (part == PART_MARK_HEAD_SIMPLE || part == PART_MARK_HEAD_EXTEND) { pageIndexes.Add(i); }
					else { ErrorReports.Add(new ErrorReport(i, ErrorCodes.NoHeaderPage)); }
				}
				else { ErrorReports.Add(new ErrorReport(i, ErrorCodes.EmptyPage)); }
			}
			
			// Seřadím stránky podle čísel stránek
			pageIndexes.Sort(delegate(int x, int y)
			{
				int x1 = rawData[x] + rawData[x + 1] * 256;
				int y1 = rawData[y] + rawData[y + 1] * 256;
				return x1.CompareTo(y1);
			});
		}

		// Vytvoří nové interní proměnné od nové konfigurace
		private void CreateNewConfig()
		{
			lastConfig = new ConfigurationMultiLogger();
			ConfigurationBuilderMultilogger cbm = new ConfigurationBuilderMultilogger();
			ConfigurationBuilderMultiloggerError cbme;
			cbm.DecodeForRecord(rawConfig, lastConfig, out cbme);
		}

		// Vrací id posledně přidaného přístroje, nebo 0 pokud žádný zatím není přidán
		private int GetLastDeviceId()
		{
			int c = RecordData.Devices.Count;
			if (c <= 0) { return 0; }
			return RecordData.Devices[c - 1].Id;
		}

		// Vrací id posledně přidaného kanálu, nebo 0 pokud žádný zatím není přidán
		private int GetLastChannelId()
		{
			int c = RecordData.Channels.Count;
			if (c <= 0) { return 0; }
			return RecordData.Channels[c - 1].Id;
		}

		// Updatuje flag povolených statistik pro poplachy
		private void UpdateEnableAlarmsFlags()
		{
			lastEnableAlarmsFlags = 0;
			foreach (ChannelMultilogger ch in lastConfig.Channels)
			{
				ushort bit = (ushort)(1 << ch.Number - 1);
				foreach (AlarmMultilogger a in ch.Alarms)
				{
					if (a.Enabled) { lastEnableAlarmsFlags |= bit; }
				}
			}
		}

		// Vytvoří objekt přístroje od konfigurace
		public static Device CreateDevice(ConfigurationMultiLogger config)
		{
			return new Device()
			{
				ConfigNumber = config.ConfNumber,
				SerialNumber = config.SerialNumber.ToBCDInt(),
				Kind = config.Kind,
				ModelName = config.Model,
				Description = config.DeviceDescription
			};
		}

		// Přidá nový přístroj do záznamu
		private void AddNewDevice()
		{
			lastAddedDevice = CreateDevice(lastConfig);
			lastAddedDevice.Id = GetLastDeviceId() + 1;
			RecordData.Devices.Add(lastAddedDevice);
		}

		// Přidá nový alarmový kanál do záznamu
		private void AddNewAlarmChannel()
		{
			lastAddedAlarmChannel = new AlarmChannelMultilogger();
			lastAddedAlarmChannel.Id = GetLastChannelId() + 1;
			lastAddedAlarmChannel.DeviceId = GetLastDeviceId();
			lastAddedAlarmChannel.PhysicalNumber = ALARM_CHANNEL_PHYSICAL_NUMBER;
			lastAddedAlarmChannel.Description = Resources.StrLocal.FixRecordCodecsAlarmChannel;
			RecordData.Channels.Add(lastAddedAlarmChannel);
		}

		// Vrací true pokud je vytvoření binárního kanálu možné / pokud není binární vrací false
		public static bool CreateBinaryChannel(ConfigurationMultiLogger config, ChannelMultilogger configChannel, out BinaryChannel channel)
		{
			DeviceInput input = config.Inputs.Find((_input) => _input.Number == configChannel.Input);
			if (input == null) { throw new InvalidOperationException("CodecMultilogger.CreateBinaryChannel: Corrupted integrity of configuration"); }
			if (!input.IsProbeBinary) { throw new InvalidOperationException("CodecMultilogger.CreateBinaryChannel: Channel must be binary."); }

			channel = new BinaryChannel();
			channel.PhysicalNumber = configChannel.Number;
			channel.ConfigChannel = configChannel;
			channel.Description = input.Description;
			channel.SignalName = configChannel.Description;
			if (input.Number == 2)
			{
				channel.StateLTitle = config.BinaryStateFalseDescriptionA;
				channel.StateHTitle = config.BinaryStateTrueDescriptionA;
			}
			else if (input.Number == 3)
			{
				channel.StateLTitle = config.BinaryStateFalseDescriptionB;
				channel.StateHTitle = config.BinaryStateTrueDescriptionB;
			}
			else { return false; }
			return true;
		}

		// Vrací analogový kanál
		public static AnalogChannel CreateAnalogChannel(bool analogAverage, ConfigurationMultiLogger config, ChannelMultilogger configChannel)
		{
			ChannelMultilogger.DataTypeEnum dataType = configChannel.GetDataType(config.Inputs);
			if (dataType != ChannelMultilogger.DataTypeEnum.Analog && dataType != ChannelMultilogger.DataTypeEnum.Unknown) { throw new InvalidOperationException("CodecMultilogger.CreateAnalogChannel: Channel must be analog (or unknown)."); }

			AnalogChannel analogChannel = new AnalogChannel();
			analogChannel.PhysicalNumber = configChannel.Number;
			analogChannel.ConfigChannel = configChannel;
			DeviceInput input = config.Inputs.Find((_input) => _input.Number == configChannel.Input);
			if (input != null) { analogChannel.Description = input.Description; }
			else { analogChannel.Description = Resources.StrLocal.FixRecordCodecsChannelNoInput; }
			analogChannel.QuantityName = configChannel.Description;
			analogChannel.QuantityUnit = configChannel.PhysicalUnit;
			analogChannel.QuantityDecs = configChannel.Decimals;
			analogChannel.IsAverageValue = analogAverage;
			return analogChannel;
		}

		// Přidá nové binární kanály
		private void AddNewBinaryChannels()
		{
			lastAddedBinaryChannelsFlags = 0;
			lastAddedBinaryChannelsCount = 0;
			lastAddedBinaryChannelsIndex = RecordData.Channels.Count;

			foreach (ChannelMultilogger chml in lastConfig.Channels)
			{
				if (chml.Recording && chml.GetDataType(lastConfig.Inputs) == ChannelMultilogger.DataTypeEnum.Binary)
				{
					BinaryChannel ch;
					if (!CreateBinaryChannel(lastConfig, chml, out ch)) { ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.InvalidInput)); continue; }
					ch.Id = GetLastChannelId() + 1;
					ch.DeviceId = GetLastDeviceId();
					RecordData.Channels.Add(ch);
					ushort bit = (ushort)(1 << chml.Number - 1);
					lastAddedBinaryChannelsFlags |= bit;
					lastAddedBinaryChannelsCount += 1;
				}
			}
		}

		// Přidá nové analogové kanály
		private void AddNewAnalogChannels(bool analogAverage)
		{
			ushort ztestFlags = lastAddedAnalogChannelsFlags;

			lastAddedAnalogChannelsFlags = 0;
			lastAddedAnalogChannelsCount = 0;
			lastAddedAnalogChannelsIndex = RecordData.Channels.Count;

			foreach (ChannelMultilogger chml in lastConfig.Channels)
			{
				if (chml.Recording)
				{
					ChannelMultilogger.DataTypeEnum dataType = chml.GetDataType(lastConfig.Inputs);
					if (dataType == ChannelMultilogger.DataTypeEnum.Analog || dataType == ChannelMultilogger.DataTypeEnum.Unknown)
					{
						AnalogChannel ch = CreateAnalogChannel(analogAverage, lastConfig, chml);
						ch.Id = GetLastChannelId() + 1;
						ch.DeviceId = GetLastDeviceId();
						RecordData.Channels.Add(ch);
						ushort bit = (ushort)(1 << chml.Number - 1);
						lastAddedAnalogChannelsFlags |= bit;
						lastAddedAnalogChannelsCount += 1;
					}
				}
			}

			// Jestliže došlo v nové stránce rozšířeného záznamu k rozšíření počtu kanálů analogového záznamu, použiju dodatečně k tomu přerušení
			lastAnalogForcedInterruptFlags |= (ushort)(~ztestFlags & lastAddedAnalogChannelsFlags);
		}

		// Dekóduje hlavičku prostého záznamu
		private void DecodeSimpleHead(bool pageFirst, out DateTime dateTime, out int intervalSeconds, out bool analogAverage, out bool fixedRecord)
		{
			dateTime = DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + POS_DATA_DATE_TIME);
			ushort alarms1 = (ushort)(rawData[rawDataIndex + POS_HEAD_ALARM1] + 256 * rawData[rawDataIndex + POS_HEAD_ALARM1 + 1]);
			ushort alarms2 = (ushort)(rawData[rawDataIndex + POS_HEAD_ALARM2] + 256 * rawData[rawDataIndex + POS_HEAD_ALARM2 + 1]);
			ushort statusWord = (ushort)(rawData[rawDataIndex + POS_HEAD_STATUS_WORD] + 256 * rawData[rawDataIndex + POS_HEAD_STATUS_WORD + 1]);
			bool terminated = (rawData[rawDataIndex + POS_SHEAD_PAGE_TYPE] & 0x01) == 0;
			intervalSeconds  = (new RecordInterval(rawData[rawDataIndex + POS_HEAD_INTERVAL], null)).ToSeconds();
			analogAverage = (rawData[rawDataIndex + POS_HEAD_REC_MODE_2] & 0b100111) == 0b100000;
			fixedRecord = (rawData[rawDataIndex + POS_HEAD_REC_MODE_2] & 0b000111) == 0;
			lastPageAnalogChannelsFlags = (ushort)(rawData[rawDataIndex + POS_HEAD_Z_CHANN] + 256 * rawData[rawDataIndex + POS_HEAD_Z_CHANN + 1]);
			lastPageAnalogChannelsCount = CountBits(lastPageAnalogChannelsFlags);

			if (pageFirst)
			{
				CreateNewConfig();
				AddNewDevice();
				AddNewAlarmChannel();
				AddNewBinaryChannels();
				AddNewAnalogChannels(analogAverage);
				UpdateEnableAlarmsFlags();
			}

			if (lastPageAnalogChannelsFlags != lastAddedAnalogChannelsFlags) { ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.ConflictingZChann)); }

			// Jestliže má stránka terminate bit (teda bit ukazující konec jednoduchého záznamu)...
			if (pageFirst || terminated || lastRecordTerminated)
			{
				lastRecordTerminated = false;

				/* dekoduji hlavičku záznamu jako poplach s NEEs = RecOn  */
				DecodeAlarmSample(false, dateTime, AlarmActions.RecOn, alarms1, alarms1, alarms2, alarms2, statusWord,statusWord);

				// Dekoduji stavy stavových bitů v aktuální stavovým slově jako binární vzorky, ten wordStates je ctyří bitý to ale potřebuji jenom 2 z nich.
				DecodeBinarySamples(false, true, dateTime, alarms1, alarms1, alarms2, alarms2, statusWord, statusWord);
			}

			lastAlarms1 = alarms1;
			lastAlarms2 = alarms2;
			lastStatusWord = statusWord;
			rawDataIndex += SIZE_HEAD_SIMPLE;
		}

		// Dekóduje hlavičku rozšířeného záznamu
		private void DecodeExtendedHead(bool pageFirst, out DateTime dateTime, out int intervalSeconds, out bool analogAverage, out bool fixedRecord)
		{
			byte configNumber = rawData[rawDataIndex + POS_HEAD_CONFIG_NUMBER];
			bool noInfo = pageFirst || lastAddedDevice.ConfigNumber != configNumber;
			if (noInfo)
			{
				rawConfig[255] = configNumber;
				Array.Copy(rawData, rawDataIndex + POS_HEAD_GLOBAL_CONFIG, rawConfig, 256, 256);	// globální část konfigurace
				Array.Copy(rawData,	rawDataIndex + POS_HEAD_CHANNEL_CONFIG, rawConfig, 512, 1024);		// konfigurace samotných kanálů
				CreateNewConfig();
			}

			dateTime = DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + POS_HEAD_DATE_TIME);
			ushort alarms1 = (ushort)(rawData[rawDataIndex + POS_HEAD_ALARM1] + 256 * rawData[rawDataIndex + POS_HEAD_ALARM1 + 1]);
			ushort alarms2 = (ushort)(rawData[rawDataIndex + POS_HEAD_ALARM2] + 256 * rawData[rawDataIndex + POS_HEAD_ALARM2 + 1]);
			ushort statusWord = (ushort)(rawData[rawDataIndex + POS_HEAD_STATUS_WORD] + 256 * rawData[rawDataIndex + POS_HEAD_STATUS_WORD + 1]);
			bool terminated = (rawData[rawDataIndex + POS_HEAD_INTERVAL] & 0x01) == 0;
			intervalSeconds = lastConfig.RecordInterval.ToSeconds();
			analogAverage = lastConfig.RecordMode == RecordModeEnum.avgMinMax;
			fixedRecord = lastConfig.RecordType == RecordTypeEnum.common;

			if (noInfo)
			{
				AddNewDevice();
				AddNewAlarmChannel();
				AddNewBinaryChannels();
				AddNewAnalogChannels(analogAverage);
				lastPageAnalogChannelsFlags = lastAddedAnalogChannelsFlags;
				lastPageAnalogChannelsCount = lastAddedAnalogChannelsCount;
				UpdateEnableAlarmsFlags();
			}

			// Jestliže stránka začíná novou konfigurací nebo má stránka terminate bit (teda bit ukazující konec jednoduchého záznamu)...
			if (noInfo || terminated || lastRecordTerminated)
			{
				lastRecordTerminated = false;

				/* dekoduji hlavičku záznamu jako poplach s NEEs = RecOn  */
				DecodeAlarmSample(false, dateTime, AlarmActions.RecOn, alarms1, alarms1, alarms2, alarms2, statusWord, statusWord);

				// Dekoduji stavy stavových bitů v aktuální stavovým slově jako binární vzorky, ten wordStates je ctyří bitý to ale potřebuji jenom 2 z nich.
				DecodeBinarySamples(false, true, dateTime, alarms1, alarms1, alarms2, alarms2, statusWord, statusWord);
			}

			lastAlarms1 = alarms1;
			lastAlarms2 = alarms2;
			lastStatusWord = statusWord;
			rawDataIndex += SIZE_HEAD_EXTEND;
		}

		// Zajistí daný čas
		private bool FixDateTimeForNewSample(int channelNumber, ref DateTime dateTime)
		{
			LastAddedSampleTime lastTimes = lastAddedSampleTimes[channelNumber];
			if (dateTime.Equals(lastTimes.ValidTime))
			{
				// Pokud je posun času již 900 ms a více, vzorek se stejným časem už nezapíšu
				if ((lastTimes.RealTime - lastTimes.ValidTime).Milliseconds >= 900)
				{
					ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.TooManySameTimes));
					return false;
				}
				lastTimes.RealTime = lastTimes.RealTime.AddMilliseconds(100);
				dateTime = lastTimes.RealTime;
				return true;
			}
			lastTimes.RealTime = dateTime;
			lastTimes.ValidTime = dateTime;
			return true;
		}

		// Dekoduje vzorek alarmu
		private void DecodeAlarmSample(bool onChangeOnly, DateTime dateTime, AlarmActions alarmAction, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldStatusWord, ushort newStatusWord)
		{
			bool write = true;
			if (onChangeOnly)
			{
				// Odstraním z nových i starých hodnot alarmů nesledované statistiky
				oldAlarms1 &= lastEnableAlarmsFlags;
				newAlarms1 &= lastEnableAlarmsFlags;
				oldAlarms2 &= lastEnableAlarmsFlags;
				newAlarms2 &= lastEnableAlarmsFlags;

				// write = true pokud je mezi starými a novými alarmy rozdíl
				write = oldAlarms1 != newAlarms1 || oldAlarms2 != newAlarms2 || !AStateHelper.CompareTwoAStatesForRecord(oldStatusWord, newStatusWord);
			}

			if (write)
			{
				write = FixDateTimeForNewSample(ALARM_CHANNEL_PHYSICAL_NUMBER, ref dateTime);
				if (write)
				{
					AlarmSampleMultilogger s = new AlarmSampleMultilogger();
					s.ChannelId = lastAddedAlarmChannel.Id;
					s.Interrupt = false;
					s.DateTime = dateTime;
					AStateHelper.FillAlarmSampleMultiloggerFromAState(newStatusWord, s);
					s.Alarm1States = newAlarms1;
					s.Alarm2States = newAlarms2;
					s.AlarmAction = alarmAction;
					RecordData.Samples.Add(s);
				}
			}
		}

		// Dekoduje binární vzorky
		private void DecodeBinarySamples(bool onChangeOnly, bool interrupt, DateTime dateTime, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldStatusWord, ushort newStatusWord)
		{
			int ix = lastAddedBinaryChannelsIndex;
			int ex = ix + lastAddedBinaryChannelsCount;
			while (ix < ex)
			{
				Channel ch = RecordData.Channels[ix++];
				ChannelMultilogger chml = lastConfig.Channels.FirstOrDefault((ChannelMultilogger _ch) => _ch.Number == ch.PhysicalNumber);
				if (chml != null && (chml.Input == 2 || chml.Input == 3))
				{
					ushort bit = (ushort)(1 << ch.PhysicalNumber - 1);
					bool p = (lastEnableAlarmsFlags & bit) != 0;
					bool oldAlarm1 = p && (oldAlarms1 & bit) != 0;
					bool newAlarm1 = p && (newAlarms1 & bit) != 0;
					bool oldAlarm2 = p && (oldAlarms2 & bit) != 0;
					bool newAlarm2 = p && (newAlarms2 & bit) != 0;
					ushort bb = chml.Input == 2 ? SW_BIT_BINARY_INPUT_2 : SW_BIT_BINARY_INPUT_3;
					bool oldState = (oldStatusWord & bb) != 0;
					bool newState = (newStatusWord & bb) != 0;

					bool write = onChangeOnly ? oldAlarm1 != newAlarm1 || oldAlarm2 != newAlarm2 || oldState != newState : true;
					if (write)
					{
						write = FixDateTimeForNewSample(chml.Number, ref dateTime);
						if (write)
						{
							// Vzorek bity i podpisem binárních chann. předáme keji konkretizqovaném vzorku
							BinarySample sample = new BinarySample();
							sample.ChannelId = ch.Id;
							sample.Interrupt = interrupt;
							sample.DateTime = dateTime;
							sample.Alarm1State = newAlarm1;
							sample.Alarm2State = newAlarm2;
							sample.State = newState;
							RecordData.Samples.Add(sample);
						}
					}
				}
			}
		}

		// Dekoduje vzorky analogových hodnot
		private void DecodeAnalogSamples(bool analogAverage, ref DateTime dateTime, int intervalSeconds)
		{
			int valueSize = analogAverage ? SIZE_ANALOG_VALUE * 3 : SIZE_ANALOG_VALUE;
			int analogChannelsAreaSize = rawDataTail - valueSize * lastPageAnalogChannelsCount;
			if (rawDataIndex > analogChannelsAreaSize)
			{
				ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutAnalogValues));
				rawDataIndex = rawDataTail;
				return;
			}

			// Příznaky zda má dojít k signalizaci přerušení nebo zda se daný kanál do aktuální stránky zapínal teprve
			ushort zflags = lastPageAnalogChannelsFlags;

			// Uložím si předchozí intexy pro hledání předchozího datu pro daný kanál pro zajištění Interrupt = True v prvním záznamu
			int lastAddedSamplesCount = lastAddedAnalogSamplesCount;
			int lastAddedSamplesIndex = lastAddedAnalogSamplesIndex;
			lastAddedAnalogSamplesCount = 0;
			lastAddedAnalogSamplesIndex = RecordData.Samples.Count;

			// Projedu jednotlivé kanály
			int channelNumber = 1;
			while (zflags != 0)
			{
				ushort bit = (ushort)(1 << channelNumber - 1);
				if ((zflags & bit) != 0)
				{
					int ch = RecordData.Channels.FindIndex(lastAddedAnalogChannelsIndex, lastAddedAnalogChannelsCount, (Channel _ch) => _ch.PhysicalNumber == channelNumber);
					if (ch < 0) { rawDataIndex += valueSize; }
					else
					{
						bool interrupt;
						if ((lastAnalogEnableInterruptFlags & bit) == 0) { interrupt = false; }
						else if ((lastAnalogForcedInterruptFlags & bit) != 0) { interrupt = true; }
						else
						{
							int chId = RecordData.Channels[ch].Id;
							int sp = RecordData.Samples.FindIndex(lastAddedSamplesIndex, lastAddedSamplesCount, (Sample s) => s.ChannelId == chId);
							if (sp < 0) { interrupt = true; }
							else
							{
								TimeSpan tsp = dateTime - RecordData.Samples[sp].DateTime;
								interrupt = tsp.TotalSeconds != intervalSeconds;
							}
						}

						bool p = (lastEnableAlarmsFlags & bit) != 0;
						bool alarm1 = p && (lastAlarms1 & bit) != 0;
						bool alarm2 = p && (lastAlarms2 & bit) != 0;
						AnalogSample al = analogAverage ? new AnalogAverageSample() : new AnalogSample();
						al.ChannelId = RecordData.Channels[ch].Id;
						al.Interrupt = interrupt;
						al.DateTime = dateTime;
						al.Alarm1State = alarm1;
						al.Alarm2State = alarm2;
						al.Value = new FloatAndState(rawData, rawDataIndex);
						rawDataIndex += SIZE_ANALOG_VALUE;
						if (al is AnalogAverageSample)
						{
							AnalogAverageSample ala = al as AnalogAverageSample;
							ala.ValueMin = new FloatAndState(rawData, rawDataIndex);
							rawDataIndex += SIZE_ANALOG_VALUE;
							ala.ValueMax = new FloatAndState(rawData, rawDataIndex);
							rawDataIndex += SIZE_ANALOG_VALUE;
						}
						RecordData.Samples.Add(al);
						lastAddedAnalogSamplesCount += 1;

						// Povolím přerušení pro další hodnoty tohoto kanálu
						lastAnalogEnableInterruptFlags |= bit;
						// Vrátím zpět použití forced-flag aby se v příští stránce znovu posílaly vzorky kanálu se signalizací přerušení
						lastAnalogForcedInterruptFlags &= (ushort)(~bit);
					}
				}
				channelNumber++;
				zflags &= (ushort)(~bit);
			}
			dateTime = dateTime.AddSeconds(intervalSeconds);
		}

		// Opraví hodnoty 1. a 2. alarmu u posledních přidaných analogových vzorků (potřeba aby se i tyto vzorky zapsaly i v případě změnny alarmů)
		private void FixLastAnalogSamplesAlarms(DateTime dateTime, ushort alarms1, ushort alarms2)
		{
			int ix = lastAddedAnalogSamplesIndex;
			int ex = ix + lastAddedAnalogSamplesCount;
			while (ix < ex)
			{
				SampleWithAlarms s = RecordData.Samples[ix++] as SampleWithAlarms;
				if (s.DateTime.Equals(dateTime))
				{
					int chId = s.ChannelId;
					int j = RecordData.Channels.FindIndex(lastAddedAnalogChannelsIndex, lastAddedAnalogChannelsCount, (Channel ch) => ch.Id == chId);
					if (j >= 0) {
						int channelNumber = RecordData.Channels[j].PhysicalNumber;
						ushort bit = (ushort)(1 << channelNumber - 1);
						bool p = (lastEnableAlarmsFlags & bit) != 0;
						bool alarm1 = p && (alarms1 & bit) != 0;
						bool alarm2 = p && (alarms2 & bit) != 0;
						s.Alarm1State = alarm1;
						s.Alarm2State = alarm2;
					}
				}
			}
		}

		// Dekóduje binární záznam
		private void DecodeBinaryRecord(ref DateTime dateTime, AlarmActions action)
		{
			if (rawDataIndex > rawDataTail - SIZE_BINARY_RECORD)
			{
				ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutBinaryRecord));
				rawDataIndex = rawDataTail;
				return;
			}

			// U poplachů které mají charakter ukončení záznamu je nutné povolit force flags vzorku analogových kanálů aby hodnoty zapsali přerušení
			if (action == AlarmActions.RecOffFromDevice || action == AlarmActions.RecOffFromComputer)
			{
				lastRecordTerminated = true;

				// Povolím přerušení analogových kanálů coby ukončilo binární záznam
				int ix = lastAddedAnalogChannelsIndex;
				int ex = ix + lastAddedAnalogChannelsCount;
				while (ix < ex)
				{
					Channel ch = RecordData.Channels[ix++];
					ushort bit = (ushort)(1 << ch.PhysicalNumber - 1);
					lastAnalogForcedInterruptFlags |= bit;
				}
			}

			dateTime = DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + POS_DATA_DATE_TIME);
			ushort alarms1 = (ushort)(rawData[rawDataIndex + POS_BINARY_ALARM1] + 256 * rawData[rawDataIndex + POS_BINARY_ALARM1 + 1]);
			ushort alarms2 = (ushort)(rawData[rawDataIndex + POS_BINARY_ALARM2] + 256 * rawData[rawDataIndex + POS_BINARY_ALARM2 + 1]);
			ushort statusWord = (ushort)(rawData[rawDataIndex + POS_DATA_STATUS_WORD] + (rawData[rawDataIndex + POS_DATA_STATUS_WORD + 1] << 8));

			// Nejprve dekoduji záznam jako poplach s danou akcí
			DecodeAlarmSample(action == AlarmActions.None, dateTime, action, lastAlarms1, alarms1, lastAlarms2, alarms2, lastStatusWord, statusWord);

			// Dekoduji stavy stavových bitů v aktuálním stavovým slově jako binární vzorky, ten wordStates je ctyří bitý to ale potřebuji jenom 2 z nich.
			DecodeBinarySamples(true, false, dateTime, lastAlarms1, alarms1, lastAlarms2, alarms2, lastStatusWord, statusWord);

			// Opravím hodnoty 1. a 2. alarmu u posledních analogových vzorků se stejným časem
			FixLastAnalogSamplesAlarms(dateTime, alarms1, alarms2);

			lastAlarms1 = alarms1;
			lastAlarms2 = alarms2;
			lastStatusWord = statusWord;
			rawDataIndex += SIZE_BINARY_RECORD;
		}

		// Dekóduje analogový záznam
		private void DecodeAnalogRecord(ref DateTime dateTime)
		{
			if (rawDataIndex > rawDataTail - 2 * SIZE_DATE_TIME)
			{
				ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutAnalogRecord));
				rawDataIndex = rawDataTail;
				return;
			}
			dateTime = DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + POS_DATA_DATE_TIME);
			rawDataIndex += 2 * SIZE_DATE_TIME;
		}

		// Dekoduje záznam mutace (off-mute) alarmu
		private void DecodeMuteRecord(ref DateTime dateTime, AlarmActions action)
		{
			if (rawDataIndex > rawDataTail - SIZE_MUTE_RECORD)
			{
				ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.CutMuteRecord));
				rawDataIndex = rawDataTail;
				return;
			}
			dateTime = DateTimeUtils.BytesToDateTime(rawData, rawDataIndex + POS_DATA_DATE_TIME);
			ushort oldStatusWord = (ushort)(rawData[rawDataIndex + POS_MUTE_OLD_STATUS_WORD] + 256 * rawData[rawDataIndex + POS_MUTE_OLD_STATUS_WORD + 1]);
			ushort statusWord = (ushort)(rawData[rawDataIndex + POS_DATA_STATUS_WORD] + 256 * rawData[rawDataIndex + POS_DATA_STATUS_WORD + 1]);

			// Dekoduji hlavičku záznamu jako poplach s parametrem: MUTE = poplach shozen nebo NEEs = poplach zvednut
			DecodeAlarmSample(false, dateTime, action, lastAlarms1, lastAlarms1, lastAlarms2, lastAlarms2, oldStatusWord, statusWord);

			lastStatusWord = statusWord;
			rawDataIndex += SIZE_MUTE_RECORD;
		}

		// funkce dekóduje stránku záznamu
		private void DecodePage(int pageNumber, bool pageFirst)
		{
			// Zjistím index stránky a normálně rozeším dekódování od jejího podle typu podle druhé poloviny první zarážky v záhlaví.
			rawDataIndex = pageIndexes[pageNumber];
			rawDataTail = rawDataIndex + SIZE_RECORD_PAGE;

			DateTime dateTime; int intervalSeconds; bool analogAverage; bool fixedRecord;
			ushort part = BitConverter.ToUInt16(rawData, rawDataIndex + POS_HEAD_PART_MARK);
			if (part == PART_MARK_HEAD_SIMPLE) { DecodeSimpleHead(pageFirst, out dateTime, out intervalSeconds, out analogAverage, out fixedRecord); }
			else { DecodeExtendedHead(pageFirst, out dateTime, out intervalSeconds, out analogAverage, out fixedRecord); }

			// Pokud jsou v aktuálním jednominutovém záznamu povoleny analogové kanály, pak je nutné zkusit zprvu dekódovat
			// tyto umístěné těsně za hlavičkou. Přitom je nutné ještě kontrolovat zda je toto dekódování potřeba (v dohledné době
			// (cca 20 let při vzorkovacím intervalu 10 minut) se může stát že se dva jednominutové záznamy ocitnou ve stejně
			// stránce a tato situace by pak mohla nastat) kontrolou jestli první platná zarážka těsně za hlavičkou nezačíná zarážkou
			// binárního záznamu.
			bool tryDecodeAnalogSamples = lastPageAnalogChannelsCount > 0;

			// Dekóduji jednotlivé zarážky záznamu dokud přeskakuji neplatné zárážky, které nezačínají normálním typem zarážky.
			// Na konci tohoho cyklu nemusím posouvat index o velikost zarážky, to totiž uděláme v případě plného dekódování
			// dané zarážky jednotlivou funkcí.
			do
			{
				ushort part2 = BitConverter.ToUInt16(rawData, rawDataIndex + POS_DATA_PART_MARK);
				uint full = BitConverter.ToUInt32(rawData, rawDataIndex + POS_DATA_FULL_MARK);
				if (full == FULL_MARK_RECORD_END) { rawDataIndex = rawDataTail; }
				else if (lastRecordTerminated) { ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.EndOfPageExpected)); rawDataIndex = rawDataTail; }
				else if (part2 == PART_MARK_BINARY_RECORD)
				{
					tryDecodeAnalogSamples = false;
					DecodeBinaryRecord(ref dateTime, AlarmActions.None);
				}
				else if (part2 == PART_MARK_BINARY_STOP_KEYB)
				{
					tryDecodeAnalogSamples = false;
					DecodeBinaryRecord(ref dateTime, AlarmActions.RecOffFromDevice);
				}
				else if (part2 == PART_MARK_BINARY_STOP_COMP)
				{
					tryDecodeAnalogSamples = false;
					DecodeBinaryRecord(ref dateTime, AlarmActions.RecOffFromComputer);
				}
				else if (part2 == PART_MARK_ANALOG_RECORD)
				{
					tryDecodeAnalogSamples = lastPageAnalogChannelsCount > 0;
					DecodeAnalogRecord(ref dateTime);
				}
				else if (part2 == PART_MARK_ALARM_STOP_KEYB)
				{
					tryDecodeAnalogSamples = false;
					DecodeMuteRecord(ref dateTime, AlarmActions.MuteFromDevice);
				}
				else if (part2 == PART_MARK_ALARM_STOP_COMP)
				{
					tryDecodeAnalogSamples = false;
					DecodeMuteRecord(ref dateTime, AlarmActions.MuteFromComputer);
				}
				else if (tryDecodeAnalogSamples)
				{
					DecodeAnalogSamples(analogAverage, ref dateTime, intervalSeconds);
				}
				else
				{
					ErrorReports.Add(new ErrorReport(rawDataIndex, ErrorCodes.InvalidMark));
					rawDataIndex += SIZE_FULL_MARK;
				}
			} while (rawDataIndex < rawDataTail);

		}

		// Dekodování přijatého záznamu
		public bool Decode(byte[] rawData, byte[] rawConfig, byte[] rawInfoData)
		{
			// Taková maličkost pro vzpomínkové Info data. Zkusím dekodovat data záznamu
			bool ret = Decode(rawData, rawConfig);

			// Zjistím jestli jsem dostal data, když ne vrátím chybu
			if (rawInfoData == null) { ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawInfoDataNull)); return false; }
			if (rawInfoData.Length != SIZE_RAW_INFO) { ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawInfoDataInvalidLenght)); return false; }

			// Jestliže jsem info obdržel smysluplé, dekóduji ho a uložím do RecordData
			DeviceInfo info = new DeviceInfo();
			info.Firmware = new byte[2];
			Array.Copy(rawInfoData, 0, info.Firmware, 0, 2);
			info.FirmwareX = new byte[4];
			Array.Copy(rawInfoData, 2, info.FirmwareX, 0, 4);
			info.SCom = rawInfoData[6];
			info.NConf = rawInfoData[7];
			info.SetupAct = rawInfoData[8];
			info.Slf300mV = rawInfoData[9];
			info.SlfBat = rawInfoData[10];
			info.IntTem = new FloatAndState(rawInfoData, 11);
			info.AState = new byte[2];
			Array.Copy(rawInfoData, 15, info.AState, 0, 2);
			info.RamOccP = rawInfoData[17];
			info.DeviceTime = DateTimeUtils.BytesToDateTime(rawInfoData, 18);
			info.Alarm1 = BitConverter.ToUInt16(rawInfoData, 22);
			info.Alarm2 = BitConverter.ToUInt16(rawInfoData, 24);
			info.MValueTS = new FloatAndState(rawInfoData, 26);
			info.Aux0 = rawInfoData[30];
			info.Aux1 = rawInfoData[31];
			info.Values = new DisplayValue[16];
			for (byte g = 0; g < 16; g++) { info.Values[g] = new DisplayValue(rawInfoData, 32 + g * SIZE_HEAD_SIMPLE); }
			info.StartPCRecTime = DateTimeUtils.BytesToDateTime(rawInfoData, 416);
			info.EndPCRecTime =  DateTimeUtils.BytesToDateTime(rawInfoData, 420);
			RecordData.DeviceInfo = info;

			return ret;
		}

		// Dekódování úplného rawData
		public bool Decode(byte[] rawData, byte[] rawConfig)
		{
			// Nejprve zkontroluji zda jsou dané rawData neprázdné a nedekóduji je pokud jsou prázdné
			if (rawData == null) { ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawDataNull)); return false; }
			if (rawConfig == null) { ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigNull)); return false; }
			if (rawConfig.Length != SIZE_RAW_CONFIG) { ErrorReports.Add(new ErrorReport(0, ErrorCodes.RawConfigInvalidLenght)); return false; }

			// Pokud je vše v pořádku, přiřadím rawData
			this.rawData = rawData;

			// Zkopíruji konfiguraci
			this.rawConfig = (byte[])rawConfig.Clone();

			// Vymažu chyby
			ErrorReports.Clear();

			// Vytvořím indexy záhlaví
			CreatePageIndexes();

			// Vymažu záznamy RecordData
			RecordData.Clear();
			
			lastAlarms1 = 0;
			lastAlarms2 = 0;
			lastStatusWord = 0;
			lastRecordTerminated = false;

			lastAddedBinaryChannelsCount = 0;
			lastAddedBinaryChannelsIndex = 0;
			lastAddedBinaryChannelsFlags = 0;

			lastAddedAnalogChannelsCount = 0;
			lastAddedAnalogChannelsIndex = 0;
			lastAddedAnalogChannelsFlags = 0;
			lastAnalogEnableInterruptFlags = 0xFFFF;
			lastAnalogForcedInterruptFlags = 0;
			lastAddedAnalogSamplesCount = 0;
			lastAddedAnalogSamplesIndex = 0;
			foreach (LastAddedSampleTime t in lastAddedSampleTimes.Values)
			{
				t.RealTime = DateTime.MinValue;
				t.ValidTime = DateTime.MinValue;
			}

			// Projdu jednotlivé stránky v paměti a zajistím jejich dekoder
			if (pageIndexes.Count > 0) { DecodePage(0, true); }
			for (int i = 1; i < pageIndexes.Count; i++) { DecodePage(i, false); }

			// Nakonec projdeme vzorky a doplním do RecordData do položek MinDateTime a MaxDateTime minimální a maximální datum.
			foreach (Sample s in RecordData.Samples)
			{
				if (s.DateTime < RecordData.MinDateTime) { RecordData.MinDateTime = s.DateTime; }
				if (s.DateTime > RecordData.MaxDateTime) { RecordData.MaxDateTime = s.DateTime; }
			}

			return ErrorReports.Count == 0;
		}

	}
}
