/*
 * One batch of history records plus a flag saying whether reading reached the last sample.
 */
using System.Collections.Generic;

namespace CalleLia.Services.HistoryDataReader
{
    public class HistoryDataReaderResult<T>
    {
        public List<T> Data { get; set; }

        public bool LastSampleReached { get; set; }
    }
}
