using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Common
{
    /// <summary>
    /// Class represents view model for dialog appears when password protected operation is performing
    /// </summary>
    public class UserSecurityDialogVM : ViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Current user role. It must be saved by caller before show dialog
        /// </summary>
        public string RoleStr { get; private set; }

        /// <summary>
        /// User input - password
        /// </summary>
        private string pass = "";
        public string Pass
        {
            get { return pass; }
            set { pass = value; OnPropertyChanged("Pass"); OnPropertyChanged("IsPasswordsEqual"); }
        }

        /// <summary>
        /// User input - confirmation password
        /// </summary>
        private string confPass = "";
        public string ConfPass
        {
            get { return confPass; }
            set { confPass = value; OnPropertyChanged("ConfPass"); OnPropertyChanged("IsPasswordsEqual"); }
        }

        /// <summary>
        /// Indicator if passwords Pass and ConfPass are equal
        /// </summary>
        public bool IsPasswordsEqual
        {
            get
            {
                return pass == confPass;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aRoleStr"></param>
        public UserSecurityDialogVM(string aRoleStr)
        {
            RoleStr = aRoleStr;
            SetCommands();
        }

        /// <summary>
        /// Set commands and tehier logic
        /// </summary>
        private void SetCommands()
        {
            OkCommand = new RelayCommand((o) =>
            {
                OkAction?.Invoke(Pass);
            },
            (o) => this["Pass"] == string.Empty && IsPasswordsEqual && !string.IsNullOrEmpty(Pass));

            CancelCommand = new RelayCommand((o) =>
            {
                CancelAction?.Invoke();
            });
        }

        /// <summary>
        /// Ok action, for caller to set its own logic
        /// </summary>
        public Action<string> OkAction;

        /// <summary>
        /// Cancel action, for caller to set its own logic
        /// </summary>
        public Action CancelAction;

        /// <summary>
        /// Ok command
        /// </summary>
        public RelayCommand OkCommand { get; private set; }

        /// <summary>
        /// Cancel command
        /// </summary>
        public RelayCommand CancelCommand { get; private set; }

        #region IDataErrorInfo members

        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Validation
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                switch (columnName)
                {
                    case "Pass":
                        if (System.Text.RegularExpressions.Regex.IsMatch(this.Pass, "^([a-zA-Z0-9])*$") == false)
                            return Configuration.Types.Resources.StrLocal.ExcMessage4;
                        break;
                }
                return result;
            }
        }

        #endregion IDataErrorInfo members
    }
}
