
/*
 * Holds a logger's memory state (full flag, data pointer, memory size) beside a remaining-time
 * breakdown in years, months, days, hours and minutes, with change notifications raised through
 * the inherited OnPropertyChanged. No member here computes the counts from the memory values; the
 * counts are only stored and announced.
 */
namespace Melvitia.Configuration.Types.RSLogger
{
    public class ApproximateRemainingRecordTimeHelper : ModelBase
    {
        /// <summary>
        /// IsFullMemory, DataPointer and MemorySize are auto-properties, so changing them raises no
        /// change notification.
        /// </summary>
        public bool IsFullMemory
        {
            get; 
            set;
        }

        public int DataPointer
        {
            get; 
            set;
        }

        public int MemorySize
        {
            get; 
            set;
        }

        /// <summary>
        /// The constructor's default memory size is the standard value.
        /// </summary>
        public const int MEMORY_SIZE_STANDARD = 32256;
        public const int MEMORY_SIZE_EXTENDED = 65024;

        private bool isValid;
        private int yearsCount;
        private int monthsCount;
        private int daysCount;
        private int hoursCount;
        private int minutesCount;

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                // IsValid notifies only when the value actually changes, while each count setter
                // notifies on every assignment, even of the same value.
                if (isValid != value)
                {
                    isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        public int YearsCount
        {
            get { return yearsCount; }
            set
            {
                yearsCount = value;
                OnPropertyChanged("YearsCount");
            }
        }

        public int MonthsCount
        {
            get { return monthsCount; }
            set
            {
                monthsCount = value;
                OnPropertyChanged("MonthsCount");
            }
        }

        public int DaysCount
        {
            get { return daysCount; }
            set
            {
                daysCount = value;
                OnPropertyChanged("DaysCount");
            }
        }

        public int HoursCount
        {
            get { return hoursCount; }
            set
            {
                hoursCount = value;
                OnPropertyChanged("HoursCount");
            }
        }

        public int MinutesCount
        {
            get { return minutesCount; }
            set
            {
                minutesCount = value;
                OnPropertyChanged("MinutesCount");
            }
        }

        /// <summary>
        /// Being virtual and called from the constructor, an override runs before the derived
        /// constructor's body.
        /// </summary>
        protected virtual void InitializeMembers()
        {
            // The field is written directly, so no IsValid notification is raised, but the five
            // count assignments below each go through their setters and notify.
            isValid = false;
            IsFullMemory = false;
            DataPointer = 0;
            MemorySize = MEMORY_SIZE_STANDARD;
            YearsCount = 0;
            MonthsCount = 0;
            DaysCount = 0;
            HoursCount = 0;
            MinutesCount = 0;
        }

        public ApproximateRemainingRecordTimeHelper()
        {
            InitializeMembers();
        }
    }
}
