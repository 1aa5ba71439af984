/*
 * Supplies the text and the Yes/No commands for the magnet conflict dialog. Title, Message and
 * Question are plain properties with no change notification, so callers set them in the object
 * initializer before the view is assigned. Both commands hide the modal through
 * itemVM.RootMainViewModel; Yes then calls the supplied action with null, and No does nothing
 * else.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;
    using System.Windows.Input;

    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;
    using ViewModelBase = Melvitia.GUICompoment.MVVMCommon.ViewModelBase;

    public class MagnetConflictDialogViewModel : ViewModelBase
    {

        #region Заголовок

        /// <summary>
        /// Заголовок
        /// </summary>

        public string Title
        {
            get;
            set;
        }

        #endregion

        #region Сообщение

        /// <summary>
        /// Сообщение
        /// </summary>

        public string Message
        {
            get;
            set;
        }

        #endregion

        #region Вопрос

        /// <summary>
        /// Вопрос
        /// </summary>
        public string Question
        {
            get;
            set;
        }

        #endregion

        #region Команды

        /// <summary>
        /// Команда "Да"
        /// </summary>
        public ICommand YesCommand { get; private set; }

        /// <summary>
        /// Команда "Нет"
        /// </summary>
        public ICommand NoCommand { get; private set; }

        #endregion 

        ConfCommonVM itemVM;

        public MagnetConflictDialogViewModel(ConfCommonVM aItemViewModel, Action<object> yesAction )
        {
            this.itemVM = aItemViewModel;
            InitializeCommands(yesAction);
        }

        /// <summary>
        /// Метод инициализации команд
        /// </summary>
        private void InitializeCommands(Action<object> yesAction)
        {
            NoCommand = new RelayCommand(o =>
            {
                itemVM.RootMainViewModel.IsModalView = false;
            });

            YesCommand = new RelayCommand(o =>
            {
                itemVM.RootMainViewModel.IsModalView = false;
                // The action runs after the modal flag is cleared and receives null instead of the
                // command parameter.
                yesAction(null);
            });

        }
    }
}
