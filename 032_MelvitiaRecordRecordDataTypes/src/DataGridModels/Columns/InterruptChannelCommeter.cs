using RCS = Melvitia.RecordCodecs.Commeter;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Interrupt Channel data grid column model
    /// </summary>
    public class InterruptChannelCommeter : Channel, ISpecialChannel
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="InterruptChannelCommeter"/> class to contain interrupt data
        /// </summary>
        /// <param name="channel">The communication codec channel to base the new channel off of</param>
        public InterruptChannelCommeter(RCS.InterruptChannelCommeter channel)
            : base(channel)
        {
            
        }

        #endregion

        #region Overridden Members

        #endregion
 
    }
}
