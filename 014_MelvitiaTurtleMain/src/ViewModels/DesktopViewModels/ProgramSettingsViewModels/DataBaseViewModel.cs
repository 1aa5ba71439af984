/*
 * Backs the database page of the program settings, editing connection parameters stored in the
 * shared ProgramSettingsModel. The test command starts a background thread that runs staged checks
 * against the configured SQL server. A lock-guarded flag lets only one test run at a time. Each
 * check result is appended to ResultMessage, and IsSuccessfulConnectionTestResult is set from the
 * final two checks. Turning on automatic sending to the database is gated by a licence check and
 * shows a dialog when it is refused.
 */
using System.Collections.Generic;
using System.Threading;
using Melvitia.ObtaZa;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    class DatabaseViewModel : ItemViewModel
    {
        private Thread connectionTestThread;
        private readonly object connectionTestLock = new object();

        private string resultMessage;
        /// <summary>
        /// A new dictionary is built on every read, mapping the OSAuth flag to a display label:
        /// false for SQL server authentication, true for Windows authentication.
        /// </summary>
        public Dictionary<bool, string> Authentication
        {
            get
            {
                return new Dictionary<bool, string>()
            {
                {false, "SQL server authentication"},
                {true, "Windows authentication"}
            };
            }
        }

        public string ResultMessage
        {
            get { return resultMessage; }
            set
            {
                resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        /// <summary>
        /// Maps the checkbox to the server type: true stores mssql, false stores none, and any type
        /// other than none reads back as enabled.
        /// </summary>
        public bool EnabledDBServer
        {
            get { return this.Data.DBConnPars.ServerType != DatabaseServerTypeEnum.none; }
            set
            {
                if (value)
                    this.Data.DBConnPars.ServerType = DatabaseServerTypeEnum.mssql;
                else
                    this.Data.DBConnPars.ServerType = DatabaseServerTypeEnum.none;
                OnPropertyChanged("EnabledDBServer");
            }
        }

        public bool ConnectionTestDuring
        {
            get { return connectionTestDuring; }
            set
            {
                connectionTestDuring = value;
                OnPropertyChanged("ConnectionTestDuring");
            }
        }
        private bool connectionTestDuring;
        public bool IsVisbleTestConnectionResult
        {
            get { return isVisbleTestConnectionResult; }
            set
            {
                isVisbleTestConnectionResult = value;
                OnPropertyChanged("IsVisbleTestConnectionResult");
            }
        }
        private bool isVisbleTestConnectionResult;

        public bool IsSuccessfulConnectionTestResult
        {
            get { return isSuccessfulConnectionTestResult; }
            set
            {
                if (isSuccessfulConnectionTestResult != value)
                {
                    isSuccessfulConnectionTestResult = value;
                    OnPropertyChanged("IsSuccessfulConnectionTestResult");
                }
            }
        }
        private bool isSuccessfulConnectionTestResult;

        public bool SendDataToDBAuto
        {
            get { return this.Data.SendDataToDBAuto; }
            // Only enabling is licence-checked. When refused, a dialog opens on the selected tab
            // of the selected desktop item and the stored value stays unchanged. Disabling always
            // goes through.
            set 
            {
                if (value && !TurtleCwl.Instance.IsFull(Melvitia.Types.DevType.E))
                {
                    TabItemViewModel tabItemViewModel = DesktopViewModelContainer.Instance.SelectedItemViewModel.SelectedTab;
                    tabItemViewModel.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Cannot use this function (licence restriction).", "Program version not allow this function. You can register your program using right licence.");
                }
                else
                {
                    this.Data.SendDataToDBAuto = value;
                    OnPropertyChanged("SendDataToDBAuto");
                }
            }
        }
        public DatabaseViewModel(System.Windows.Controls.UserControl view, Melvitia.Turtle.Main.Models.ProgramSettingsModel data)
            : base(view, data)
        {
            this.isVisbleTestConnectionResult = false;
            this.initCommands();
        }

        #region ICommand
        /// <summary>
        /// Gets the ConnectionTestCommand.
        /// </summary>
        public System.Windows.Input.ICommand ConnectionTestCommand
        {
            get;
            private set;
        }
        private void initCommands()
        {
            // Each invocation starts a fresh background thread. Overlapping runs are stopped
            // inside ConnectionTest, not here.
            this.ConnectionTestCommand = new RelayCommand((o) => 
            {
                this.ResultMessage = "";
                this.connectionTestThread = new Thread(new ParameterizedThreadStart(this.ConnectionTest)) { IsBackground = true, Name = "connectionTestThread" };
                this.connectionTestThread.Start(); 
                
            });
        }
        #endregion
        /// <summary>
        /// The flag is tested and set inside the lock, so a second thread started during a running
        /// test finds it true and returns without doing anything.
        /// </summary>
        public void ConnectionTest(object obj)
        {
            bool canStart;
            lock (this.connectionTestLock)
            {
                canStart = !this.ConnectionTestDuring;
                if (canStart)
                    this.ConnectionTestDuring = true;
            }
            if (canStart)
            {
                this.IsVisbleTestConnectionResult = true;
                this.ResultMessage = "";
                // Copies the stored parameters into a separate ConnPars for the Cdb instance used
                // by this test.
                ConnPars connPars = new ConnPars()
                {
                    Server = this.Data.DBConnPars.Server,
                    Database = this.Data.DBConnPars.Database,
                    OSAuth = this.Data.DBConnPars.OSAuth,
                    User = this.Data.DBConnPars.User,
                    Password = this.Data.DBConnPars.Password

                };
                Cdb db = new Cdb(connPars);

                // Cleared before the checks so that any early stop leaves the result unsuccessful.
                this.IsSuccessfulConnectionTestResult = false;
                CheckConnectionToSqlServerResultEnum checkConnectionToSqlServerResult = db.CheckConnectionToSqlServer();
                this.ResultMessage += "-check connection to SQL server: " + checkConnectionToSqlServerResult.ToFriendlyString() + ".\n";
                // Each stage runs only after the previous one passes. Example: the server
                // connects, but the database check returns neither clear nor backup. The message
                // then holds two lines and the result stays false.
                if (checkConnectionToSqlServerResult == CheckConnectionToSqlServerResultEnum.CorrectlyConnected)
                {
                    CheckConnectionToDatabaseResultEnum checkConnectionToDatabaseResult = db.CheckConnectionToDatabase();
                    this.ResultMessage += "-check connection to database: " + checkConnectionToDatabaseResult.ToFriendlyString() + ".\n";
                    if (checkConnectionToDatabaseResult == CheckConnectionToDatabaseResultEnum.CorrectlyConnectedClearDatabase || checkConnectionToDatabaseResult == CheckConnectionToDatabaseResultEnum.CorrectlyConnectedBackupDatabase)
                    {
                        CheckObtaZaResultEnum checkObtaZaResult = db.CheckObtaZa();
                        this.ResultMessage += "-check Obtaza: " + Melvitia.ObtaZa.CheckObtaZaResultEnumExtensions.ToFriendlyString(checkObtaZaResult) + ".\n";
                        CheckServiceabilityResult checkServiceabilityResult = db.CheckServiceability();
                        this.ResultMessage += "-check service ability: " + Melvitia.ObtaZa.CheckServiceabilityResultExtensions.ToFriendlyString(checkServiceabilityResult) + ".";
                        // Success requires both ObtaZa being Available and serviceability being
                        // CanUse. The earlier stages only gate whether these two checks run.
                        this.IsSuccessfulConnectionTestResult = checkObtaZaResult == CheckObtaZaResultEnum.Available && checkServiceabilityResult == CheckServiceabilityResult.CanUse;
                    }
                }
                this.ConnectionTestDuring = false;
            }
        }
    }
}
