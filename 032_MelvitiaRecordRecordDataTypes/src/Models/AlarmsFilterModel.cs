/*
 * Alarm part of the record table filter: CreateDataGridSource reads IsAlarmChanged and keeps only
 * rows where alarm states change or an interrupt occurs.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Record.RecordDataTypes.Models
{
    public class AlarmsFilterModel : ModelBase
    {
        private bool isAlarmChanged = false;

        public bool IsAlarmChanged
        {
            get { return isAlarmChanged; }
            set
            {
                isAlarmChanged = value;
                OnPropertyChanged(nameof(IsAlarmChanged));
            }
        }

        public bool IsActive => isAlarmChanged;
    }
}
