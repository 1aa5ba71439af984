/*
 * Holds one device's identity, copied from a codec device, together with the grid columns that
 * belong to it. CountColumns counts that column list, and Header.CountColumns and
 * CommonModel.CountColumns both end here. Columns has no setter, so columns are added through the
 * returned list. MergeDevices can be replaced as a whole.
 */
namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
    using Melvitia.RecordCodecs;
    
    public class Device
    {
        // Серийный номер прибора
        public int SerialNumber {
            get;
            set;
        }

        // Модель прибора
        public string ModelName {
            get;
            set;
        }

        // Описание прибора
        public string Description {
            get;
            set;
        }

        // Druh přístroje
        public CodecsSettings.DeviceTypeID Kind {
            get;
            set;
        }

        private List<ColumnDataGrid> columns = new List<ColumnDataGrid>();
        public List<ColumnDataGrid> Columns { 
            get {
                return columns;
            } 
        }

        public int CountColumns {
            get {
                return columns.Count();
            } 
        }
        
        private List<int> mergeDevices = new List<int>();
        public List<int> MergeDevices {
            get {
                return mergeDevices;
            }
            set
            {
                mergeDevices = value;
            }
        }

        public Device()
        {
        }

        public Device(Melvitia.RecordCodecs.Device device)
        {
            this.SerialNumber = device.SerialNumber;
            this.ModelName = device.ModelName;
            this.Description = device.Description;
            // The codec's Kind is cast to CodecsSettings.DeviceTypeID. The cast does not check
            // whether the number matches a defined member.
            this.Kind = (CodecsSettings.DeviceTypeID)device.Kind;
        }
    }
}
