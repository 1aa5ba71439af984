/*
 * Holds a from/to date range and a flag saying whether that range is applied. Unlike
 * ChannelFilterModel, its setters raise no change notification.
 */
using System;

using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Record.RecordDataTypes.Models
{
    public class DateTimeFilterModel : ModelBase
    {
        public DateTime From
        {
            get;
            set;
        }

        public DateTime To
        {
            get;
            set;
        }

        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// The default range spans every representable DateTime and starts inactive.
        /// </summary>
        public DateTimeFilterModel()
        {
            From = DateTime.MinValue;
            To = DateTime.MaxValue;
            IsActive = false;
        }

        public DateTimeFilterModel(DateTime aFrom, DateTime aTo, bool aIsActive)
        {
            From = aFrom;
            To = aTo;
            IsActive = aIsActive;
        }
    }
}
