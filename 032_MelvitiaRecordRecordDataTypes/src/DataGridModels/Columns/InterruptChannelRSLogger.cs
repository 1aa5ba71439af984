using RCS = Melvitia.RecordCodecs.RSLogger;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Interrupt Channel data grid column model
    /// </summary>
    public class InterruptChannelRSLogger : Channel, ISpecialChannel
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="InterruptChannelRSLogger"/> class to contain interrupt data
        /// </summary>
        /// <param name="channel">The communication codec channel to base the new channel off of</param>
        public InterruptChannelRSLogger(RCS.InterruptChannelRSLogger channel)
            : base(channel)
        {
            
        }

        #endregion

        #region Overridden Members

        #endregion
 
    }
}
