using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using Melvitia.Types;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Trida obsahuje data potrebna pro linearni prepocet podle obecneho vzorce
	/// </summary>
	[Serializable]
	[XmlRoot("Recalculation")]
	public class Recalculation : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
	{
		/// <summary>
		/// Nemenit - jmena property v tehle classe je pouzivano jako key v do modelu (do hash tabulky) -> pri prejmenovani je nutne upravit i metodu GetValidationError
		/// </summary>
		private const string ENABLED = "Enabled";
		/// <summary>
		/// These keys must match the property names. The switch in GetValidationError and
		/// IDataErrorInfo lookups rely on them.
		/// </summary>
		private const string KOEFICIENT_A = "KoeficientA";
		private const string KOEFICIENT_B = "KoeficientB";
		private const string KOEFICIENT_C = "KoeficientC";
		private const string CHANNEL_X = "ChannelX";
		private const string CHANNEL_Y = "ChannelY";

		/// <summary>
		/// Určuje, zda bude pro daný kanál používán přepočet.
		/// </summary>
		public bool Enabled
		{
			get { return boolMembers[ENABLED]; }
			set { Setter(ENABLED, value); }
		}
		/// <summary>
		/// Koeficient A
		/// </summary>
		public float KoeficientA
		{
			get { return floatMembers[KOEFICIENT_A]; }
			set { Setter(KOEFICIENT_A, value); }
		}
		/// <summary>
		/// Koeficient B
		/// </summary>
		public float KoeficientB
		{
			get { return floatMembers[KOEFICIENT_B]; }
			set { Setter(KOEFICIENT_B, value); }
		}
		/// <summary>
		/// Koeficient C
		/// </summary>
		public float KoeficientC
		{
			get { return floatMembers[KOEFICIENT_C]; }
			set { Setter(KOEFICIENT_C, value); }
		}
		/// <summary>
		/// Cislo kanalu prvni promenne ze vstupu
		/// </summary>
		public byte ChannelX
		{
			get { return byteMembers[CHANNEL_X]; }
			set { Setter(CHANNEL_X, value); }
		}
		/// <summary>
		/// Cislo kanalu druhe promenne ze vstupu
		/// </summary>
		public byte ChannelY
		{
			get { return byteMembers[CHANNEL_Y]; }
			set { Setter(CHANNEL_Y, value); }
		}
		/// <summary>
		/// Vzorec: Formula = A*X + B*Y + C
		/// </summary>
		public byte Formula
		{
			// "Formula" is used as a key literal with no constant, so a rename must change both
			// strings.
			get { return byteMembers["Formula"]; }
			set { Setter("Formula", value); }
		}

		/// <summary>
		/// Definice objektu bez rozliseni typu ML4 a UL
		/// </summary>
		public Recalculation(Configuration parentConfiguration)
			: base(parentConfiguration)
		{
			boolMembers.Add(ENABLED, false);
			// A=1, B=1, C=0 with X=Y=channel 0 are the starting values of A*X + B*Y + C.
			floatMembers.Add(KOEFICIENT_A, 1);
			floatMembers.Add(KOEFICIENT_B, 1);
			floatMembers.Add(KOEFICIENT_C, 0);
			byteMembers.Add(CHANNEL_X, 0);
			byteMembers.Add(CHANNEL_Y, 0);
			byteMembers.Add("Formula", 0);

			this.ValidationError = new ValidationError();
		}
		
		#region IDataErrorInfo
		[XmlIgnore]
		public string Error
		{
			get { return null; }
		}
		[XmlIgnore]
		public string this[string propertyName]
		{
			get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
		}
		#endregion

		#region ValidationRules
		[XmlIgnore]
		public ValidationError ValidationError { get; set; }

		/// <summary>
		/// Only the channel choices are checked; the coefficients have no rules.
		/// </summary>
		private readonly string[] validatedProperties = new string[]
		{
			CHANNEL_X,
			CHANNEL_Y
		};

		/// <summary>
		/// Zvaliduje dceřinné třídy
		/// </summary>
		public virtual bool Validate()
		{
			this.ValidationError.ErrorList.Clear();

			return ConfigurationValidation.IsValid(this.validatedProperties, GetValidationError, ValidationError); 
		}

		/// <summary>
		/// Provede validaci pro danou property
		/// </summary>
		public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
		{
			string error = null;
			switch (aPropertyName)
			{
				case CHANNEL_X:
					{
						error = CheckAssignedChannels(ChannelX);
						break;
					}
				case CHANNEL_Y:
					{
						error = CheckAssignedChannels(ChannelY);
						break;
					}
				case KOEFICIENT_A:
					{
						break;
					}
				case KOEFICIENT_B:
					{
						break;
					}
				case KOEFICIENT_C:
					{
						break;
					}
			}

			return error;
		}

		/// <summary>
		/// omezi moznost zvolit neomereny kanal (aby se nezvolilo dopocitavani neomerenych kanalu)
		/// </summary>
		/// <param name="channelIdx">index vstupniho kanalu</param>
		private string CheckAssignedChannels(byte channelIdx)
		{
			// The check runs only for a ULogger configuration. Any other parent always passes.
			if (parentConfiguration is Melvitia.Configuration.Types.ULogger.ConfigurationULogger)
			{
				ConfigurationULogger pc = (Melvitia.Configuration.Types.ULogger.ConfigurationULogger)parentConfiguration;
				// First() throws unless some channel of the parent owns this exact Recalculation
				// instance.
				ChannelULogger thischannel = pc.Channels.First(ch => ch.Recalculation == this);
				// Referenced channels are only checked while this channel measures and has
				// recalculation enabled.
				if (thischannel.Measuring && thischannel.Recalculation.Enabled)
				{
					foreach (var ch in pc.Channels)
					{
						// channelIdx is zero-based and Number is one-based, so index 0 refers to
						// channel 1. The message shows both numbers one-based.
						if (ch.Number - 1 == channelIdx)
						{
							if (!ch.Measuring)
								return string.Format(Melvitia.Configuration.Types.Resources.StrLocal.CalcValid_AssignChNotMeasure, thischannel.Number, channelIdx + 1);
						}
					}
				}
			}
			return null;
		}
		#endregion
	}
}
