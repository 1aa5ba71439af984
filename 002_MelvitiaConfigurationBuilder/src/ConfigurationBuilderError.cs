/*
 * What went wrong when a configuration image was decoded or encoded, and in which section.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.Configuration.Builder
{
	public class ConfigurationBuilderError
	{
		/// <summary>
		/// The section being worked on (all the requested ones when the image is too short).
		/// </summary>
		public EepromSectionsEnum Section { get; private set; }
		public string Message { get; private set; }

		public ConfigurationBuilderError(EepromSectionsEnum section, string message)
		{
			Section = section;
			Message = message;
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}", Section, Message);
		}
	}
}
