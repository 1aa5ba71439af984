/*
 * An enum that pairs each configuration section with a decode or encode failure.
 */
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.Builder.SgxSensor {
	/// <summary>
	/// The members take the default values 0, 1 and 2, in the order they are declared.
	/// </summary>
	public enum ConfigurationBuilderULoggerErrorEnum {
		globalSectionUnexpectedDecodeError,
		channelsSectionUnexpectedDecodeError,
		channelsSectionUnexpectedEncodeError,
	}	
}
