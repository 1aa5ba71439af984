using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Threading;
using Melvitia.Configuration.Types.Resources;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Multiple choices configuration base class
    /// </summary>
    public abstract class ConfigEnumerator : ModelBase
    {
        #region Data Members

        /// <summary>
        /// Maps each enumerator value to its user friendly text.
        /// </summary>
        protected Dictionary<byte, string> internalTable;

        /// <summary>
        /// the enumerator value
        /// </summary>
        protected byte dataValue;


        /// <summary>
        /// Owner consulted on every change to decide between notifying and rolling back.
        /// </summary>
        protected Configuration parentConfiguration;
        #endregion


        #region Constructors
        /// <summary>
        /// Initialize is called here, before the derived constructor body runs, so the table is
        /// filled before a derived constructor assigns dataValue directly. That direct assignment
        /// skips the key check and raises no notification.
        /// </summary>
        protected ConfigEnumerator(Configuration parentConfiguration)
        {
            this.parentConfiguration = parentConfiguration;
            dataValue = 0;
            internalTable = new Dictionary<byte, string>();
            Initialize();
        }

        /// <summary>
        /// Derived types fill internalTable here. Each key may be added only once, since
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        protected abstract void Initialize();


        #endregion

        #region Properties

        /// <summary>
        /// Kept out of XML. Only the selected byte is meant to persist, and the table is rebuilt by
        /// Initialize.
        /// </summary>
        [XmlIgnore]
        public Dictionary<byte, string> DataDictionary
        {
            get
            {
                return internalTable;
            }
        }

        /// <summary>
        /// The purpose of DataValue is that everytime that you have a configuration field which is an multiple (enumerator) choice list like:
        /// 19200 baud, 9600 baud, etc, use DataValue type. 
        /// Usage o this type requires two elements:
        /// -dictionary
        /// -dataValue
        /// 
        /// DataValue is literally the index of the selected option, so the property getter will always return the index, while
        /// the dictionary you provide will return the user friendly string that describes the semantic 
        /// value associated to the dataValue index.
        /// e.g
        /// user friendly options are:
        /// OptionA =>index 0
        /// OptionB =>index 1
        /// OptionC =>index 2 
        /// so your dictionary will be like:
        /// add(0,OptionA);
        /// add(1,OptionB);
        /// add(2,OptionC);
        /// 
        /// if dataValue is equal to 0 where option A is indexed then 
        /// DataValue will return 0
        /// ToString() will return ("OptionA");
        /// </summary>
        public virtual byte DataValue
        {
            get
            {
                return dataValue;
            }
            set
            {
                // Only keys present in the table are accepted. For example, 49 on TimeZone throws
                // before any state changes.
                if (!internalTable.ContainsKey(value))
                {
                    throw new Exception(StrLocal.ExcMessage10 + value.ToString());
                }

                // The old value is kept so the change can be undone when the configuration is not
                // in edit mode.
                byte oldValue = dataValue;
                dataValue = value;

                // The first action runs in edit mode: it notifies and stamps the change time. The
                // second queues a rollback on the current dispatcher, so the new value stays
                // visible until that queued call runs.
                parentConfiguration.FuncIsEditMode(
                    () =>
                    {
                        OnPropertyChanged(nameof(DataValue));
                        OnPropertyChanged(nameof(Description));
                        parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                    },
                    () =>
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                        (new Action(() =>
                        {
                            // Restores the previous selection and raises notifications again so
                            // bound views snap back.
                            dataValue = oldValue;
                            OnPropertyChanged(nameof(DataValue));
                            OnPropertyChanged(nameof(Description));
                        }), new object[0]);
                    }
                );
            }
        }

        [XmlIgnore]
        public string Description { get { return ToString(); } }


        #endregion

        #region Methods

        /// <summary>
        /// Throws KeyNotFoundException if dataValue is not a table key, as after a constructor
        /// assignment or a dictionary swap.
        /// </summary>
        public override string ToString()
        {
            return internalTable[dataValue];
        }

        public string ToString(byte aIndex)
        {
            if (!internalTable.ContainsKey(aIndex))
            {
                // The message reports the requested index alongside the current dataValue.
                throw new IndexOutOfRangeException(String.Format(StrLocal.ExcMessage11, aIndex, dataValue, internalTable[dataValue], this.GetType()));
            }
            return internalTable[aIndex];
        }

        public int Count()
        {
            return internalTable.Count;
        }

        #endregion

        #region Methods To Support Device Resolution Change

        /// <summary>
        /// Replaces the whole choice list. dataValue is left unchanged and not checked against the
        /// new keys.
        /// </summary>
        public void ReInitializeDictionary(Dictionary<byte, String> newDictionary)
        {
            internalTable = newDictionary;
            OnPropertyChanged(nameof(DataDictionary));
        }
        #endregion
    }
}
