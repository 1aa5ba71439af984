using System;

namespace Melvitia.ObtaZaStorers.Common
{
    /// <summary>
    /// Storer's result type object cointaining numbers of inserted and ignored entities
    /// </summary>
    public class CdbStorerResult
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CdbStorerResult() {
            Devs = new Cnts();
            Chans = new Cnts();
            Samples = new Cnts();
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Containts Inserted and Ignored numbers corresponding to devices if DataStorer
        /// </summary>
        public Cnts Devs { get; private set; }

        /// <summary>
        /// Containts Inserted and Ignored numbers corresponding to virtual channds if DataStorer
        /// </summary>
        public Cnts Chans { get; private set; }

        /// <summary>
        /// Containts Inserted and Ignored numbers corresponding to Records if DataStorer
        /// </summary>
        public Cnts Samples { get; private set; }
        #endregion
        #region Public types

        /// <summary>
        /// Entity type for DataStorer's result object
        /// </summary>
        public enum EntityEnum
        {
            Devs,
            Chans,
            Data,
        }

        /// <summary>
        /// Class containing Inserted and Ignored properties
        /// </summary>
        public class Cnts
        {
            public int Inserted { get; private set; }
            public int Ignored { get; private set; }
            public void Inc(bool isInserted)
            {
                if (isInserted)
                    Inserted++;
                else
                    Ignored++;
            }
            public void Inc(int inserted, int ignored)
            {
                Inserted += inserted;
                Ignored += ignored;
            }
            public void Clear() {
                Inserted = 0;
                Ignored = 0;
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Clears all counters to zero
        /// </summary>
        public void Clear() {
            Devs.Clear();
            Chans.Clear();
            Samples.Clear();
        }

        /// <summary>
        /// Increments Inserted or Igrored member in appropriate entities members of this DataStorerResult object
        /// </summary>
        /// <param name="entity">Type of entity for which counters should be incremented</param>
        /// <param name="isInserted">Whether entity is Inserted(true) or Ignored(false)</param>
        public void Inc(EntityEnum entity, bool isInserted)
        {
            switch (entity)
            {
                case EntityEnum.Devs:
                    Devs.Inc(isInserted);
                    break;

                case EntityEnum.Chans:
                    Chans.Inc(isInserted);
                    break;

                case EntityEnum.Data:
                    Samples.Inc(isInserted);
                    break;

                default:
                    throw new System.ArgumentException("DldbStorerResultCnts.Inc: unknown value of argument entity");
            }
        }

        /// <summary>
        /// Increments Inserted or Igrored member in appropriate entities members of this DataStorerResult object
        /// </summary>
        /// <param name="entity">Type of entity for which counters should be incremented</param>
        /// <param name="inserted">Number of Inserted entities</param>
        /// <param name="ignored">Number of Ignored entities</param>
        public void Inc(EntityEnum entity, int inserted, int ignored)
        {
            switch (entity)
            {
                case EntityEnum.Devs:
                    Devs.Inc(inserted, ignored);
                    break;

                case EntityEnum.Chans:
                    Chans.Inc(inserted, ignored);
                    break;

                case EntityEnum.Data:
                    Samples.Inc(inserted, ignored);
                    break;

                default:
                    throw new System.ArgumentException("DldbStorerResultCnts.Inc: unknown value of argument entity");
            }
        }
        #endregion
    }
}
