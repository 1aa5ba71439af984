namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// Remaining recording time data for the logger: where the write pointer is and how much memory
    /// there is in total.
    /// </summary>
    public class ApproximateRemainingRecordTimeHelperRSLogger : ApproximateRemainingRecordTimeHelper
    {
        public const int MEMORY_SIZE_STANDARD = 32256;
        public const int MEMORY_SIZE_EXTENDED = 65024;

        public int DataPointer { get; set; }
        public int MemorySize { get; set; }

        protected override void InitializeMembers()
        {
            base.InitializeMembers();

            IsFullMemory = false;
            DataPointer = 0;
            // The default is standard memory; MEMORY_SIZE_EXTENDED is nearly twice as large (65024
            // against 32256).
            MemorySize = MEMORY_SIZE_STANDARD;
        }
    }
}
