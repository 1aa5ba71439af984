/*
 * Drives the modal dialog shown when low power consumption is requested with a record interval
 * that is too short. Both commands close the modal through the parent's RootMainViewModel and then
 * raise DialogReturnEvent, with false for Cancel or true for Ok, so the subscriber decides what
 * changes.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;
    using System.Windows.Input;

    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;
    using ViewModelBase = Melvitia.GUICompoment.MVVMCommon.ViewModelBase;

    /// <summary>
    /// Класс модели представления для диалогового окна оповещений о невалидных данных
    /// </summary>
    public class LowPowerAndRecordIntervalDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to reach RootMainViewModel when closing the modal.
        /// </summary>
        private ConfCommonVM parent;

        #region Команды

        /// <summary>
        /// Команда возврата результата "Отмена"
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Команда возврата результата "Ок"
        /// </summary>
        public ICommand OkCommand { get; private set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public LowPowerAndRecordIntervalDialogViewModel(ConfCommonVM aParent)
        {
            parent = aParent;
            InitializeCommands();
        }

        #endregion

        #region События

        /// <summary>
        /// Событие возврата результата
        /// </summary>
        public event EventHandler<DialogReturnEventArgs> DialogReturnEvent;

        #endregion

        #region Методы

        /// <summary>
        /// Метод инициализации команд
        /// </summary>
        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand(o =>
            {
                // The modal is hidden before the event is raised, so the handler runs after the
                // dialog is closed. With no subscriber, the result is dropped.
                parent.RootMainViewModel.IsModalView = false;
                if (DialogReturnEvent != null)
                {
                    DialogReturnEvent(this, new DialogReturnEventArgs { ReturnValue = false });
                }
            });

            OkCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;
                if (DialogReturnEvent != null)
                {
                    DialogReturnEvent(this, new DialogReturnEventArgs { ReturnValue = true });
                }
            });
        }

        #endregion
    }
}
