/*
 * Rows for a virtualizing DataGrid: the list reports the provider's row count and fetches the rows
 * a page at a time when the grid first reads them. Pages not read for pageTimeout milliseconds are
 * dropped and fetched again when needed, so a long record does not keep every row object alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melvitia.Record.RecordGUI.RecordDataGrid
{
    /// <summary>
    /// FetchCount gives the total number of rows; FetchRange returns count rows starting at
    /// startIndex.
    /// </summary>
    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }

    public class AsyncVirtualizingCollection<T> : IList<T>, IList
    {
        private readonly IItemsProvider<T> provider;
        private readonly int pageSize;
        private readonly long pageTimeout;
        /// <summary>
        /// pages holds the loaded pages by page index and pageTouchTimes holds the last time each
        /// was read; both use the same keys.
        /// </summary>
        private readonly Dictionary<int, IList<T>> pages = new Dictionary<int, IList<T>>();
        private readonly Dictionary<int, DateTime> pageTouchTimes = new Dictionary<int, DateTime>();
        /// <summary>
        /// -1 means not asked yet; the first Count read caches the provider's answer for the
        /// collection's lifetime.
        /// </summary>
        private int count = -1;

        /// <summary>
        /// pageSize must be above zero, since the indexer divides by it; pageTimeout is in
        /// milliseconds.
        /// </summary>
        public AsyncVirtualizingCollection(IItemsProvider<T> provider, int pageSize, long pageTimeout)
        {
            this.provider = provider;
            this.pageSize = pageSize;
            this.pageTimeout = pageTimeout;
        }

        public int Count
        {
            get
            {
                if (count < 0)
                    count = provider.FetchCount();
                return count;
            }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index");
                // With pageSize 100 and Count 260, index 250 is on page 2. That page is fetched
                // from row 200 with min(100, 60) = 60 rows, and row 50 of it is returned.
                int pageIndex = index / pageSize;
                IList<T> page;
                if (!pages.TryGetValue(pageIndex, out page))
                {
                    page = provider.FetchRange(pageIndex * pageSize, Math.Min(pageSize, Count - pageIndex * pageSize));
                    pages[pageIndex] = page;
                }
                // Touched before cleanup so the page just read is not itself evicted; pages are
                // only evicted during indexer reads, never by a timer.
                pageTouchTimes[pageIndex] = DateTime.Now;
                cleanUpPages();
                return page[index % pageSize];
            }
            set { throw new NotSupportedException(); }
        }

        private void cleanUpPages()
        {
            // Iterates a copy of the keys, since removing entries while enumerating the dictionary
            // would throw.
            foreach (int key in new List<int>(pageTouchTimes.Keys))
            {
                if ((DateTime.Now - pageTouchTimes[key]).TotalMilliseconds > pageTimeout)
                {
                    pages.Remove(key);
                    pageTouchTimes.Remove(key);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerating reads every index, so it fetches every page.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Only loaded pages are searched, so an item on an evicted or never-read page gives -1 and
        /// Contains gives false.
        /// </summary>
        public int IndexOf(T item)
        {
            foreach (KeyValuePair<int, IList<T>> page in pages)
            {
                int i = page.Value.IndexOf(item);
                if (i >= 0)
                    return page.Key * pageSize + i;
            }
            return -1;
        }

        public bool Contains(T item) { return IndexOf(item) >= 0; }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>
        /// Read-only: every mutator throws NotSupportedException, as does the indexer's setter.
        /// </summary>
        public bool IsReadOnly { get { return true; } }
        public void Add(T item) { throw new NotSupportedException(); }
        public void Insert(int index, T item) { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }

        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        int IList.Add(object value) { throw new NotSupportedException(); }
        bool IList.Contains(object value) { return value is T && Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        bool IList.IsFixedSize { get { return false; } }
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
    }
}
