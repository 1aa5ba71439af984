using Melvitia.RecordCodecs.Multilogger;
using Melvitia.RecordCodecs.ULogger;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Alarm Channel data grid column model
    /// </summary>
    public class AlarmChannel : Channel, ISpecialChannel
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="AlarmChannel"/> class to contain alarm data
        /// </summary>
        /// <param name="channel">The communication codec channel to base the new channel off of</param>
        public AlarmChannel(AlarmChannelMultilogger channel)
            : base(channel)
        {
            
        }
        /// <summary>
        /// Creates a new instance of the <see cref="AlarmChannel"/> class to contain alarm data
        /// </summary>
        /// <param name="channel">The communication codec channel to base the new channel off of</param>
        public AlarmChannel(AlarmChannelULogger channel)
            : base(channel)
        {
            
        }

        #endregion

        #region Overridden Members

        #endregion
    }
}
