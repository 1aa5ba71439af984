using RCS = Melvitia.RecordCodecs.RSLogger;
using RCC = Melvitia.RecordCodecs.Commeter;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Contains sample data for an interrupt sample residing on a given channel
    /// </summary>
    public class InterruptSampleRSLogger : Sample
    {
        /// <summary>
        /// Cause of the interrupt
        /// </summary>
        public string Cause { get; set; }
        /// <summary>
        /// Creates a new instance of the <see cref="InterruptSampleRSLogger"/> class to contain an interrupt sample's data
        /// </summary>
        /// <param name="sample">The communcation codec sample to create the wrapper off of</param>
        /// <param name="channelSettings">Optional channel this sample is on, if not supplied the sample will not have sorting or display options</param>
        public InterruptSampleRSLogger(RCS.InterruptSampleRSLogger sample, Channel channelSettings)
            : base(sample, channelSettings)
        {
            Cause = sample.Reason;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="InterruptSampleRSLogger"/> class to contain an interrupt sample's data
        /// </summary>
        /// <param name="sample">The communcation codec sample to create the wrapper off of</param>
        /// <param name="channelSettings">Optional channel this sample is on, if not supplied the sample will not have sorting or display options</param>
        public InterruptSampleRSLogger(RCC.InterruptSampleCommeter sample, Channel channelSettings)
            : base(sample, channelSettings)
        {
            Cause = sample.Reason;
        }

        /// <summary>
        /// Represents this sample as a string
        /// </summary>
        /// <returns>A string containing the sample cause.</returns>
        public override string ToString()
        {
            return Cause;
        }
    }
}
