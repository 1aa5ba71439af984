/*
 * Keeps inserted and ignored counters for the devices, channels and samples handled by the
 * multilogger storer. A record is counted either one at a time from a bool, where false counts as
 * ignored, or as totals reported by a batch insert. EntityEnum chooses which of the three counters
 * to update, and Clear zeroes all of them.
 */
using System;

namespace ZenveNix
{
    public class CdbStorerResult
    {
        /// <summary>
        /// EntityEnum.Data updates the Samples counter; there is no property named Data.
        /// </summary>
        public enum EntityEnum
        {
            Devs,
            Chans,
            Data
        }


        public class DldbStorerResultCnts
        {
            public int Inserted { get; private set; }

            public int Ignored { get; private set; }

            /// <summary>
            /// A false result counts as ignored, so every call adds exactly one to one of the two
            /// totals.
            /// </summary>
            public void Inc(bool isInserted)
            {
                if (isInserted)
                {
                    Inserted++;
                    return;
                }

                Ignored++;
            }

            /// <summary>
            /// Adds the batch totals as given, with no checks on their values.
            /// </summary>
            public void Inc(int inserted, int ignored)
            {
                Inserted += inserted;
                Ignored += ignored;
            }

            public void Clear()
            {
                Inserted = 0;
                Ignored = 0;
            }

        } // public class DldbStorerResultCnts


        public CdbStorerResult()
        {
            Devs = new DldbStorerResultCnts();
            Chans = new DldbStorerResultCnts();
            Samples = new DldbStorerResultCnts();
        }


        public DldbStorerResultCnts Devs { get; private set; }

        public DldbStorerResultCnts Chans { get; private set; }

        public DldbStorerResultCnts Samples { get; private set; }


        public void Clear()
        {
            Devs.Clear();
            Chans.Clear();
            Samples.Clear();
        }


        /// <summary>
        /// Routes a single result to the counter chosen by entity; a value outside the enum throws
        /// ArgumentException.
        /// </summary>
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
                    throw new ArgumentException("DldbStorerResultCnts.Inc: unknown value of argument entity");
            }
        } // public void Inc(EntityEnum entity, bool isInserted)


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
                    throw new ArgumentException("DldbStorerResultCnts.Inc: unknown value of argument entity");
            }
        } // public void Inc(EntityEnum entity, int inserted, int ignored)


    } // public class CdbStorerResult
}
