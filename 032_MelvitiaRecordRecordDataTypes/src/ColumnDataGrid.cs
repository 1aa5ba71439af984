/*
 * Describes the columns of the record grid. ColumnDataGrid carries a property name, DateTimeColumn
 * stands for the time column, and Channel and its subclasses describe measured channels, copying
 * their fields from codec channel objects. ToString gives each column's header text. Channel also
 * keeps a list of merged channel ids and a list of time ranges, which its Is... methods search.
 */
namespace Melvitia.Record.RecordDataTypes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using EvdaVan;
    using EvdaVan.ConvertUtils;
    using Melvitia.Record.RecordDataTypes.Resources;

    public class ColumnDataGrid
    {
        /// <summary>
        /// Protected so that derived constructors such as DateTimeColumn can set it directly.
        /// </summary>
        protected string propertyNameColumn;
        
        public string PropertyNameColumn
        {
            get { 
                return this.propertyNameColumn;
            }
            set
            {
                this.propertyNameColumn = value;
            }
        }
    }

    public class DateTimeColumn : ColumnDataGrid
    {
        public DateTimeColumn()
        {
            this.propertyNameColumn = @"Date";
        }
        
        public override string ToString() {        
            return StrLocal.FixRecDtaTypesModelDateTime;
        }
    }

    public class Channel: ColumnDataGrid
    {
        public int PhysicalNumber
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
        
        /// <summary>
        /// There is no setter, so callers change merged ids by changing the list returned from
        /// MergeChannels.
        /// </summary>
        private List<int> mergeChannels = new List<int>();
        public List<int> MergeChannels
        {
            get
            {
                return this.mergeChannels;
            }
        }

        /// <summary>
        /// Only AddDateTimeRange adds to this list, and only the two range queries below read it.
        /// </summary>
        private List<Melvitia.Types.DateTimeRange> mergeDateTimeRanges = new List<Melvitia.Types.DateTimeRange>();
        public bool IsMargeChannels
        {
            get
            {
                // Needs at least two ids: one id gives false, and two give true.
                return this.mergeChannels.Count>1;
            }
        }
        
        public Channel(Melvitia.RecordCodecs.Channel channel)
        {
            this.PhysicalNumber = channel.PhysicalNumber;
            this.Description = channel.Description;
        }

        /// <summary>
        /// Linear search of the merged ids. An empty list gives false.
        /// </summary>
        public bool IsInMergeChannels(int idChannel)
        {
            return this.mergeChannels.Exists(
                delegate(int ch)
                {
                    return ch == idChannel;
                }
            );
        }

        public void AddDateTimeRange(Melvitia.Types.DateTimeRange aDateTimeRange)
        {
            this.mergeDateTimeRanges.Add(aDateTimeRange);            
        }

        /// <summary>
        /// Returns true at the first stored range that contains the time. With no ranges it returns
        /// false.
        /// </summary>
        public bool IsInDateTimeRanges(DateTime aDateTime)
        {
            foreach (Melvitia.Types.DateTimeRange dtRange in this.mergeDateTimeRanges)
            {
                if (dtRange.IsInRange(aDateTime))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Counts a match if either range IsInRange the other. Both directions are tested because
        /// the check is not symmetric. With no stored ranges it returns false.
        /// </summary>
        public bool IsIntersectionRange(Melvitia.Types.DateTimeRange aDateTimeRange)
        {
            foreach (Melvitia.Types.DateTimeRange dtRange in this.mergeDateTimeRanges)
            {
                if (dtRange.IsInRange(aDateTimeRange) || aDateTimeRange.IsInRange(dtRange))
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return this.Description;
        }

    }

    public class AnalogChannel: Channel
    {
        public string QuantityName
        {
            get;
            set;
        }

        public string QuantityUnit
        {
            get;
            set;
        }

        // точность представления данных в объекте
        public byte QuantityDecs
        {
            get;
            set;
        }

        public bool IsAverageValue
        {
            get;
            set;
        }        

        public AnalogChannel(Melvitia.RecordCodecs.AnalogChannel channel):base(channel)
        {
            this.QuantityName = channel.QuantityName;
            this.QuantityUnit = channel.QuantityUnit;
            this.QuantityDecs = channel.QuantityDecs;
            this.IsAverageValue = channel.IsAverageValue;
        }
        
        public override string ToString() {
            // For example, Description "T1", QuantityName "Temperature" and unit "°C" give "T1
            // Temperature °C", and averaged channels also get the min/max text.
            string name = this.Description + " " + this.QuantityName + " " + this.QuantityUnit;
            if (this.IsAverageValue)
            {
                name += " "+StrLocal.FixRecDtaTypesModelMinMax;
            }
            return name;
        }
    }

    public class BinaryChannel : Channel
    {
        public string SignalName
        {
            get;
            set;
        }

        public string StateLTitle
        {
            get;
            set;
        }

        public string StateHTitle
        {
            get;
            set;
        }

        public BinaryChannel(Melvitia.RecordCodecs.BinaryChannel channel)
            : base(channel)
        {
            this.SignalName = channel.SignalName;
            this.StateLTitle = channel.StateLTitle;
            this.StateHTitle = channel.StateHTitle;
        }

        public override string ToString()
        {
            return this.Description + " " + this.SignalName;
        }

    }

    public class AlarmChannel : Channel
    {
        /// <summary>
        /// Adds nothing beyond the base channel fields.
        /// </summary>
        public AlarmChannel(Melvitia.RecordCodecs.AlarmChannel channel)
            : base(channel)
        {
        }

    }
}
