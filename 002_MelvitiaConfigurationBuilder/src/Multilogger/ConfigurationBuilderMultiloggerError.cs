/*
 * A failure of the Multilogger configuration builder.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.Configuration.Builder.Multilogger
{
	/// <summary>
	/// Adds no members: the section and message pass unchanged to ConfigurationBuilderError, so
	/// callers can tell Multilogger failures apart by type alone.
	/// </summary>
	public class ConfigurationBuilderMultiloggerError : ConfigurationBuilderError
	{
		public ConfigurationBuilderMultiloggerError(EepromSectionsEnum section, string message)
			: base(section, message)
		{
		}
	}
}
