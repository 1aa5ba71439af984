/*
 * Bundles one grid's content: a header describing the columns, the rows as object arrays, the time
 * bounds and a flag telling whether the rows came from a filter. CountColumns is passed on through
 * Header to its Device, so Header and Header.Device must be set before it is read. CountRows is a
 * separate settable value that is not computed from Data.
 */
namespace Melvitia.Record.RecordDataTypes.DataGridModels {
    using System;
    using System.Collections.Generic;

    public class CommonModel {
        // Заголовок, графы
        public Header Header {
            get;
            set;
        }

        // Измеренные данные в виде списка строк
        public List<object[]> Data {
            get;
            set;
        }

        public DateTime MinDateTime {
            get;
            set;
        }

        public DateTime MaxDateTime {
            get;
            set;
        }

        public int CountColumns { 
            get {
                return Header.CountColumns;
            } 
        }

        public int CountRows {
            get;
            set;
        }

        // Data jsou vybrána filtrem
        public bool IsFiltered {
            get;
            set;
        }

        // Конструктор
        public CommonModel(Header header, List<object[]> dynList, DateTime minDateTime, DateTime maxDateTime) {
            Header = header;
            Data = dynList;
            MinDateTime = minDateTime;
            MaxDateTime = maxDateTime;
        }

        /// <summary>
        /// Sets the four common values through the other constructor, then the filter flag. The
        /// shorter constructor leaves IsFiltered false.
        /// </summary>
        public CommonModel(Header header, List<object[]> dynList, DateTime minDateTime, DateTime maxDateTime, bool isFiltered)
            : this(header, dynList, minDateTime, maxDateTime) {
            IsFiltered = isFiltered;
        }  
    }
}
