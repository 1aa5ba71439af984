using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Канал прибора-регистратора RSLogger
    /// </summary>
    public abstract class ChannelCommeter: Channel
    {
        #region Construct
        /// <summary>
        /// Конструктор
        /// </summary>
        protected ChannelCommeter(): base()
        {

        }
        #endregion

       
    }
}
