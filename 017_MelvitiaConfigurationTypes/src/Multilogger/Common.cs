/*
 * Holds XML-serializable flag sets: EthernetAlarmSendingOption stores two three-entry bool arrays
 * for the rise and expiration cases, and ChannelsAlarmOptions owns two of these options built with
 * their default flags.
 */
using System;
using System.Xml.Serialization;
using Melvitia.Types;

namespace Melvitia.Configuration.Types.Multilogger
{
	[Serializable()]
	[XmlRoot("AlarmSendingOption")]
	public class EthernetAlarmSendingOption : OnConfigurationModelBase
	{
		[XmlArrayItem("SendToRecipient")]
		public bool[] SendOnRise { get; set; }

		[XmlArrayItem("SendToRecipient")]
		public bool[] SendOnExpiration { get; set; }

		public EthernetAlarmSendingOption(Configuration parentConfiguration) : base(parentConfiguration)
		{
			SendOnRise = new bool[3] { true, true, true };
			// Left as allocated, so all three expiration flags start false, while all three rise
			// flags above start true.
			SendOnExpiration = new bool[3];
		}

		public EthernetAlarmSendingOption(Configuration parentConfiguration, bool initValueOnRise, bool initValueOnExpiration) : base(parentConfiguration)
		{
			SendOnRise = new bool[3] { initValueOnRise, initValueOnRise, initValueOnRise };
			SendOnExpiration = new bool[3] { initValueOnExpiration, initValueOnExpiration, initValueOnExpiration };
		}
	}

	[Serializable()]
	[XmlRoot("ChannelsAlarmOptions")]
	public class ChannelsAlarmOptions : OnConfigurationModelBase
	{
		/// <summary>
		/// [XmlElement] writes each option as a repeated Alarm element with no wrapping array
		/// element.
		/// </summary>
		[XmlElement]
		public EthernetAlarmSendingOption[] Alarm { get; set; }

		public ChannelsAlarmOptions(Configuration parentConfiguration) : base(parentConfiguration)
		{
			Alarm = new EthernetAlarmSendingOption[2];
			for (int i = 0; i < 2; i++)
				Alarm[i] = new EthernetAlarmSendingOption(parentConfiguration);
		}
	}
}
