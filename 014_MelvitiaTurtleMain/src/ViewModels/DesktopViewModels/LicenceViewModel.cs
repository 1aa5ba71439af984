/*
 * Drives the licence screens through bound properties and commands: an online activation wizard
 * for all modules, an offline activation wizard for the Multilogger module, and online
 * deactivation of that module. Network and machine-hash work runs on BackgroundWorker threads.
 * Each run sets an in-progress flag that IsAnyInProgress combines, so every command's CanExecute
 * blocks new actions until the completed handler clears the flag and re-queries the commands.
 * Licence state lives in the TurtleCwl singleton; computed properties read it directly, and
 * ActualizeLicInfo re-announces them after any change. The Init methods reset each wizard to page
 * 0 with empty fields, both at construction and after a wizard finishes.
 */
using Melvitia.CWL;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    public class LicenceViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled with an empty suffix for the first attempt and with "_1" to "_9" for the retries
        /// in MultiloggerModuleOfflineActWizGenInstructs.
        /// </summary>
        const string MULTILOGGER_MODULE_OFFLINE_ACTIVATION_INSTUCTS_FILENAME_MASK = "Multilogger module offline activation instructions{0}.txt";
        /// <summary>
        /// Page named in the instructions when TurtleConsts reports IsMelvitia; OEM_LIC_WEB is used
        /// otherwise.
        /// </summary>
        const string MELVITIA_LIC_WEB = @"http://licence-portal.example";
        const string OEM_LIC_WEB = @"http://oem-licence-portal.example";
        /// <summary>
        /// Subject code given to MelvitiaLicence both when building the registration code and in
        /// every CheckActKey call of the offline wizard.
        /// </summary>
        const byte MULTILOGGER_SUBJECT_CODE = 8;
        /// <summary>
        /// Format placeholders: {0} is the registration code, inserted twice, and {1} is the
        /// licence web page chosen by IsMelvitia.
        /// </summary>
        const string INSTRUCTIONS_MASK = @"[Offline licence activation procedure]

1) Take activation code {0} and move to PC with internet connection.
2) Open internet browser and go to web page {1}
3) Insert activation code 
{0}
 to ""Registration code"" field.
4) Press the ""Generate Activation key"" button.
5) Take returned activation key and go back to your PC, where licencing software is running.
6) Paste activation key to the ""Activation key"" field in the software and press ""Activate"" button.
7) Software will show you information about the result of licence activation process.
";

        /// <summary>
        /// Each Init method gives its part of the view model a starting state. The command objects
        /// are created before the wizard fields are reset, and every reset goes through the
        /// property setters, so change notifications are raised from the start.
        /// </summary>
        public LicenceViewModel()
        {
            InitCommands();
            InitActivateWizard();
            InitMultiloggerModuleOfflineActCmds();
            InitMultiloggerModuleOfflineActActivateWizard();
            InitMultiloggerModuleDeactCmds();
            InitMultiloggerModuleDeact();
        }

        #region Licence info

        /// <summary>
        /// Computed from TurtleCwl on each read, so it has no backing field; ActualizeLicInfo
        /// raises its change notification after licence state changes.
        /// </summary>
        public string MultiloggerModuleDetail { get { return GetModuleDetail(TurtleSubjectEnum.VisionSwMultilogger); } }
        /// <summary>
        /// Keeps the wizard shown while any module still lacks activation, and also while a run is
        /// past page 0 even if everything is now activated. For example, after the last module
        /// activates, page 2 stays visible with its result until Done resets the page to 0.
        /// </summary>
        public bool ActivateWizVisible { get { return !TurtleCwl.Instance.IsAllActivated || ActivateWizPage != 0; } }

        /// <summary>
        /// Re-announces the properties that read TurtleCwl directly, so bindings pick up activation
        /// changes made by the wizards or the background workers.
        /// </summary>
        private void ActualizeLicInfo()
        {
            OnPropertyChanged("MultiloggerModuleDetail");

            OnPropertyChanged("ActivateWizVisible");
            OnPropertyChanged("MultiloggerModuleActivated");
        }

        #endregion


        #region Activation wizard

        int activateWizPage;
        /// <summary>
        /// Page 0 takes the licence key (Begin needs it valid), 1 the agreement (Activate needs it
        /// accepted), and 2 shows progress and then the result. ActivateWizVisible depends on this
        /// value, hence the second notification.
        /// </summary>
        public int ActivateWizPage 
        {
            get { return activateWizPage; }
            set
            {
                activateWizPage = value;
                OnPropertyChanged("ActivateWizPage");
                OnPropertyChanged("ActivateWizVisible");
            }
        }

        string activateWizLicKey;
        /// <summary>
        /// Every assignment re-verifies the key, including the empty string set by
        /// InitActivateWizard, so ActivateWizLicKeyIsCorrect always follows the current text.
        /// </summary>
        public string ActivateWizLicKey
        {
            get { return activateWizLicKey; }
            set
            {
                activateWizLicKey = value;
                OnPropertyChanged("ActivateWizLicKey");
                ActivateWizLicKeyIsCorrect = MelvitiaLicence.VerifyLicKey(value);
            }
        }

        bool activateWizLicKeyIsCorrect;
        /// <summary>
        /// Read by the Begin command's CanExecute.
        /// </summary>
        public bool ActivateWizLicKeyIsCorrect
        {
            get { return activateWizLicKeyIsCorrect; }
            set
            {
                activateWizLicKeyIsCorrect = value;
                OnPropertyChanged("ActivateWizLicKeyIsCorrect");
            }
        }

        string company;
        /// <summary>
        /// Company, Email and the two info flags are passed unchanged to ActivateAllViaInternet by
        /// DoActivateAll.
        /// </summary>
        public string Company
        {
            get { return company; }
            set
            {
                company = value;
                OnPropertyChanged("Company");
            }
        }

        string email;
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        bool swInfoWanted;
        public bool SwInfoWanted
        {
            get { return swInfoWanted; }
            set
            {
                swInfoWanted = value;
                OnPropertyChanged("SwInfoWanted");
            }
        }

        bool businessInfoWanted;
        public bool BusinessInfoWanted
        {
            get { return businessInfoWanted; }
            set { businessInfoWanted = value;
            OnPropertyChanged("BusinessInfoWanted");
            }
        }

        string activateWizAgreement = "";
        bool activateWizAgreementLoaded;
        /// <summary>
        /// Reads the agreement file on the first get only and keeps the text afterwards. No change
        /// notification is raised, since the value never changes once it is loaded.
        /// </summary>
        public string ActivateWizAgreement
        {
            get
            {
                if (!activateWizAgreementLoaded) activateWizAgreement = GetLicenceTxt();
                activateWizAgreementLoaded = true;
                return activateWizAgreement;
            }
        }

        bool activateWizAgreementAccepted;
        /// <summary>
        /// Only this flag gates the Activate command; ActivateWizAgreementNotAccepted is reset
        /// alongside it but not checked by any command.
        /// </summary>
        public bool ActivateWizAgreementAccepted
        {
            get { return activateWizAgreementAccepted; }
            set
            {
                activateWizAgreementAccepted = value;
                OnPropertyChanged("ActivateWizAgreementAccepted");
            }
        }
        bool activateWizAgreementNotAccepted;
        public bool ActivateWizAgreementNotAccepted
        {
            get { return activateWizAgreementNotAccepted; }
            set
            {
                activateWizAgreementNotAccepted = value;
                OnPropertyChanged("ActivateWizAgreementNotAccepted");
            }
        }


        bool activateWizInProgress ;
        /// <summary>
        /// Set just after the activation worker starts and cleared in its completed handler.
        /// IsAnyInProgress reads it, so that property's change is announced too.
        /// </summary>
        public bool ActivateWizInProgress
        {
            get { return activateWizInProgress; }
            set
            {
                activateWizInProgress = value;
                OnPropertyChanged("ActivateWizInProgress");
                OnPropertyChanged("IsAnyInProgress");
            }
        }

        string activateWizResultTitle;
        public string ActivateWizResultTitle
        {
            get { return activateWizResultTitle; }
            set
            {
                activateWizResultTitle = value;
                OnPropertyChanged("ActivateWizResultTitle");
            }
        }

        string activateWizResultInfo;
        public string ActivateWizResultInfo
        {
            get { return activateWizResultInfo; }
            set
            {
                activateWizResultInfo = value;
                OnPropertyChanged("ActivateWizResultInfo");
            }
        }

        /// <summary>
        /// Informs whether "Back" button shall be visible on the first page of the wizard widnow.
        /// This information is requested here, because this wizard is also used, in start licence wizard,
        /// where back button shall be visible.
        /// </summary>
        public virtual bool BeginBackVisible
        {
            get { return false; }
        }

        #region Commands

        /// <summary>
        /// Page flow: Begin moves from 0 to 1 once the key verifies, AgreementBack returns from 1
        /// to 0, Activate starts the online run and moves to 2, and Done resets the wizard. All are
        /// disabled while any background job runs.
        /// </summary>
        void InitCommands()
        {
            ActivateWizBeginBackCmd = new RelayCommand(o => ActivateWizBeginBack(), o => !IsAnyInProgress);
            ActivateWizBeginCmd = new RelayCommand(o => ActivateWizPage = 1, o => ActivateWizLicKeyIsCorrect && !IsAnyInProgress);
            ActivateWizAgreementBackCmd = new RelayCommand(o => ActivateWizPage = 0, o => !IsAnyInProgress);
            ActivateWizActivateCmd = new RelayCommand(o => ActivateWizActivate(), o => ActivateWizAgreementAccepted && !IsAnyInProgress);
            ActivateWizDoneCmd = new RelayCommand(o => ActivateWizDone(), o => !ActivateWizInProgress && !IsAnyInProgress);
        }

        public RelayCommand ActivateWizBeginBackCmd { get; private set; }
        /// <summary>
        /// Empty here; StartLicenceWindowActWizVM overrides it, together with BeginBackVisible, to
        /// return its window to the first page.
        /// </summary>
        protected virtual void ActivateWizBeginBack()
        {
        }

        public RelayCommand ActivateWizBeginCmd { get; private set; }
        public RelayCommand ActivateWizAgreementBackCmd { get; private set; }
        public RelayCommand ActivateWizActivateCmd { get; private set; }
        /// <summary>
        /// RunWorkerAsync returns at once and the completed handler is raised back on the UI
        /// thread, so the handler cannot clear ActivateWizInProgress before the following lines set
        /// it.
        /// </summary>
        void ActivateWizActivate()
        {
            var bgw = new BackgroundWorker();
            bgw.DoWork += DoActivateAll;
            bgw.RunWorkerCompleted += ActivateAllCompleted;
            bgw.RunWorkerAsync();
            ActivateWizInProgress = true;
            ActivateWizPage = 2;
        }
        /// <summary>
        /// Runs on a worker thread. An exception from ActivateAllViaInternet ends the work and
        /// surfaces as e.Error. A failed reload of the activation is ignored, so the online result
        /// still reaches ActivateAllCompleted.
        /// </summary>
        void DoActivateAll(object sender, DoWorkEventArgs e)
        {
            e.Result = TurtleCwl.Instance.ActivateAllViaInternet(ActivateWizLicKey, Company, Email, SwInfoWanted, BusinessInfoWanted);
            try
            {
                TurtleCwl.Instance.LoadActivation();   // When licence state is updated, we wish to see it in watch window
            }
            catch { }
        }
        /// <summary>
        /// Runs on the UI thread after DoActivateAll. Each result code maps to a title and a detail
        /// shown on page 2; a code not listed throws.
        /// </summary>
        void ActivateAllCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ActivateWizInProgress = false;
            if (e.Error != null)
            {
                // A worker exception lands here, including one thrown by ActivateAllViaInternet
                // itself; e.Result is not read in this case, since reading it on a failed run
                // throws.
                ActivateWizResultTitle = "Unknown error occured.";
                ActivateWizResultInfo = string.Format("Error message:\r\n{0}", e.Error.Message);
            }
            else
            {
                var result = (TurtleCwl.ActivateAllViaInternetResult)e.Result;
                switch (result.Result)
                {
                    case ActivateAllViaInternetResultEnum.OutOfService:
                        ActivateWizResultTitle = "Licencing server is out of order.";
                        ActivateWizResultInfo = string.Format("Error message:\r\n({0})\r\n{1}", result.Result, result.ErrMsg);
                        break;
                    case ActivateAllViaInternetResultEnum.FailedLoadCurrActivation:
                    case ActivateAllViaInternetResultEnum.FailedSaveActivation:
                    case ActivateAllViaInternetResultEnum.UnexpectedError:
                        ActivateWizResultTitle = "Activation process failed.";
                        ActivateWizResultInfo = string.Format("Error message:\r\n({0})\r\n{1}", result.Result, result.ErrMsg);
                        break;
                    case ActivateAllViaInternetResultEnum.BadLicKey:
                        ActivateWizResultTitle = "Bad licence key entered.";
                        ActivateWizResultInfo = "";
                        break;
                    case ActivateAllViaInternetResultEnum.Done:
                        // Done with nothing newly activated is reported as a wrong key. With two
                        // new modules, for example, the info holds two lines, each being "- "
                        // followed by the module name.
                        if (result.NewlyActivated.Count > 0)
                        {
                            ActivateWizResultTitle = "Activated modules:";
                            var sb = new StringBuilder();
                            foreach (TurtleSubjectEnum ns in result.NewlyActivated)
                                sb.Append("- ").AppendLine(TurtleSubjectEnumHelper.ToString(ns));
                            ActivateWizResultInfo = sb.ToString();
                        }
                        else
                        {
                            ActivateWizResultTitle = "Bad licence key entered.";
                            ActivateWizResultInfo = "Re-check if you used licence key from correct licence card.";
                        }
                        break;
                    case ActivateAllViaInternetResultEnum.AllAlreadyActivated:
                        ActivateWizResultTitle = "All modules already activated.";
                        ActivateWizResultInfo = "";
                        break;
                    default:
                        throw new NotImplementedException("LicenceViewModel.ActivateAllCompleted: Unknown result: " + result.Result);
                }
            }
            // Refresh the bindings and re-query the commands, since the in-progress flag changed
            // outside any user input.
            ActualizeLicInfo();
            CommandManager.InvalidateRequerySuggested();
        }
        public RelayCommand ActivateWizDoneCmd { get; private set; }
        /// <summary>
        /// Resets every activation wizard field and returns to page 0; the start window override
        /// calls this before deciding where to go.
        /// </summary>
        protected virtual void ActivateWizDone()
        {
            InitActivateWizard();
        }

        #endregion

        #endregion

        /// <summary>
        /// Read straight from TurtleCwl; ActualizeLicInfo announces its changes.
        /// </summary>
        public bool MultiloggerModuleActivated { get { return TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwMultilogger); } }

        #region Multilogger module offline activation wizard

        string multiloggerModuleOfflineActEnableButtonText = "Offline activation";
        public string MultiloggerModuleOfflineActEnableButtonText
        {
            get { return multiloggerModuleOfflineActEnableButtonText; }
            set
            {
                multiloggerModuleOfflineActEnableButtonText = value;
                OnPropertyChanged("MultiloggerModuleOfflineActEnableButtonText");
            }
        }

        bool multiloggerModuleOfflineActWizVisible;
        /// <summary>
        /// Also flips the button text between opening and closing the wizard, so the toggle
        /// command's label matches the current state.
        /// </summary>
        public bool MultiloggerModuleOfflineActWizVisible
        {
            get { return multiloggerModuleOfflineActWizVisible; }
            set
            {
                multiloggerModuleOfflineActWizVisible = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizVisible");
                if (value) MultiloggerModuleOfflineActEnableButtonText = "Close offline activation wizard";
                else MultiloggerModuleOfflineActEnableButtonText = "Offline activation";
            }
        }

        /// <summary>
        /// Machine hash computed by DoShowOfflineActWizWorker before the wizard is shown.
        /// Registration code creation and both activation key checks depend on it.
        /// </summary>
        MelvitiaLicence.MachineHash currMachineHash;

        bool showOfflineActWizWorkerInProgress;
        /// <summary>
        /// Set while the machine hash is being computed; it is part of IsAnyInProgress.
        /// </summary>
        public bool ShowOfflineActWizWorkerInProgress
        {
            get { return showOfflineActWizWorkerInProgress; }
            set
            {
                showOfflineActWizWorkerInProgress = value;
                OnPropertyChanged("ShowOfflineActWizWorkerInProgress");
                OnPropertyChanged("IsAnyInProgress");
            }
        }

        #region Commands

        void InitMultiloggerModuleOfflineActCmds()
        {
            // Toggles the offline wizard. A visible wizard is simply hidden. Otherwise the wizard
            // is reset and the machine hash is computed in the background, and only the completed
            // handler makes the wizard visible.
            MultiloggerModuleOfflineActWizShowCmd = new RelayCommand(o =>
                {
                    if (MultiloggerModuleOfflineActWizVisible) MultiloggerModuleOfflineActWizVisible = false;
                    else
                    {
                        InitMultiloggerModuleOfflineActActivateWizard();
                        var bgw = new BackgroundWorker();
                        bgw.DoWork += DoShowOfflineActWizWorker;
                        bgw.RunWorkerCompleted += ShowOfflineActWizWorkerCompeted;
                        bgw.RunWorkerAsync();
                        ShowOfflineActWizWorkerInProgress = true;
                    }
                },
                o => !IsAnyInProgress);
            // Builds the registration code from the entered licence key, the Multilogger subject
            // code and the machine hash, then writes and opens the instructions. Enabled only once
            // the licence key verifies.
            MultiloggerModuleOfflineActWizGenInstructsCmd = new RelayCommand(o =>
            {
                var regCode = MelvitiaLicence.CreateRegCode(MultiloggerModuleOfflineActWizLicKey, MULTILOGGER_SUBJECT_CODE, currMachineHash);
                MultiloggerModuleOfflineActWizGenInstructs(regCode);
            },
                o => MultiloggerModuleOfflineActWizLicKeyIsCorrect && !IsAnyInProgress);
            // CanExecute runs the full activation key check on every re-query, so page 1 is
            // reachable only when the entered activation key checks out against the licence key,
            // machine hash and subject code.
            MultiloggerModuleOfflineActWizNextCmd = new RelayCommand(o => MultiloggerModuleOfflineActWizPage = 1,
                o =>
                {
                    string msg;
                    return MelvitiaLicence.CheckActKey(new CwlSubject { LicKey = MultiloggerModuleOfflineActWizLicKey, ActivationKey = MultiloggerModuleOfflineActWizActKey },
                        currMachineHash, MULTILOGGER_SUBJECT_CODE, out msg)
                        && !IsAnyInProgress;
                });
            MultiloggerModuleOfflineActWizAgreementBackCmd = new RelayCommand(o => MultiloggerModuleOfflineActWizPage = 0, o => !IsAnyInProgress);
            // Runs on the UI thread. On a failed check or a save error, it shows page 2 with the
            // reason and returns. On success, it resets and hides the wizard without a result
            // page, then reloads the activation and refreshes the licence info.
            MultiloggerModuleOfflineActWizActivateCmd = new RelayCommand(o =>
            {
                // Second check, just to be sure it is correct
                var cwlSubject = new CwlSubject { LicKey = MultiloggerModuleOfflineActWizLicKey, ActivationKey = MultiloggerModuleOfflineActWizActKey };
                string msg;
                var activateResult = MelvitiaLicence.CheckActKey(cwlSubject, currMachineHash,
                     MULTILOGGER_SUBJECT_CODE, out msg);

                if (!activateResult)
                {
                    MultiloggerModuleOfflineActWizResultTitle = "Verification of activation key failed.";
                    MultiloggerModuleOfflineActWizResultInfo = msg;
                    MultiloggerModuleOfflineActWizPage = 2;
                    return;
                }
                try
                {
                    // The subject is added to the activated set before saving; if either step
                    // throws, the catch shows its message on page 2.
                    TurtleCwl.Instance.ActivatedSubjects.Add(TurtleSubjectEnum.VisionSwMultilogger, cwlSubject);
                    TurtleCwl.Instance.SaveCurrentStateToActFile();
                }
                catch (Exception exc)
                {
                    MultiloggerModuleOfflineActWizResultTitle = "Failed to save activation.";
                    MultiloggerModuleOfflineActWizResultInfo = exc.Message;
                    MultiloggerModuleOfflineActWizPage = 2;
                    return;
                }
                
                // Reset before hiding, so the next opening starts on page 0 with empty keys.
                InitMultiloggerModuleOfflineActActivateWizard();
                MultiloggerModuleOfflineActWizVisible = false; // Close the wizard
                try
                {
                    // A failed reload is ignored; the activation was already saved.
                    TurtleCwl.Instance.LoadActivation();   // When licence state is updated, we wish to see it in watch window
                }
                catch { }
                ActualizeLicInfo();

            },
                o => MultiloggerModuleOfflineActWizAgreementAccepted && !IsAnyInProgress);
            // Abandons the wizard: resets its fields and hides it.
            MultiloggerModuleOfflineActWizDoneCmd = new RelayCommand(o =>
            {
                InitMultiloggerModuleOfflineActActivateWizard();
                MultiloggerModuleOfflineActWizVisible = false; // Close the wizard
            },
                o => !IsAnyInProgress);
        }

        /// <summary>
        /// Runs on a worker thread; an exception here reaches the completed handler as e.Error.
        /// </summary>
        void DoShowOfflineActWizWorker(object sender, DoWorkEventArgs e)
        {
            currMachineHash = MelvitiaLicence.GenMachineHash();
        }
        /// <summary>
        /// Shows the wizard only if the hash was computed; on failure it stays hidden and no
        /// message is set. The wizard is reset again before it becomes visible.
        /// </summary>
        void ShowOfflineActWizWorkerCompeted(object sender, RunWorkerCompletedEventArgs e)
        {
            ShowOfflineActWizWorkerInProgress = false;
            if (e.Error == null)
            {
                InitMultiloggerModuleOfflineActActivateWizard();
                MultiloggerModuleOfflineActWizVisible = true;
            }
            else
            {
                MultiloggerModuleOfflineActWizVisible = false;
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Fills the instructions with the registration code and the web page for the current
        /// edition, saves them in the default data folder, and opens the file in Notepad.
        /// </summary>
        static void MultiloggerModuleOfflineActWizGenInstructs(string regCode)
        {
            string instrText;
            if (TurtleConsts.Instance.IsMelvitia) instrText = string.Format(INSTRUCTIONS_MASK, regCode, MELVITIA_LIC_WEB);
            else instrText = string.Format(INSTRUCTIONS_MASK, regCode, OEM_LIC_WEB);

            int atmpt = 0;
            bool success = false;
            string fn = null;
            // Tries up to ten file names, moving to the next suffix whenever a write throws. For
            // example, with the first file locked, the text goes to the name ending "_1".
            while (atmpt < 10 && !success)
            {
                fn = Path.Combine(TurtleConsts.Instance.DefaultDataFolder, string.Format(
                    MULTILOGGER_MODULE_OFFLINE_ACTIVATION_INSTUCTS_FILENAME_MASK,
                    atmpt == 0 ? "" : string.Format("_{0}", atmpt)));
                try
                {
                    File.WriteAllText(fn, instrText);
                    success = true;
                }
                catch
                {
                    atmpt++;
                }
            }
            Process.Start("notepad.exe", fn);
        }

        #endregion

        #endregion

        #region Multilogger modul deactivation wizard

        bool multiloggerModuleDeactInProgress;
        public bool MultiloggerModuleDeactInProgress
        {
            get { return multiloggerModuleDeactInProgress; }
            set
            {
                multiloggerModuleDeactInProgress = value;
                OnPropertyChanged("MultiloggerModuleDeactInProgress");
                OnPropertyChanged("IsAnyInProgress");
            }
        }
        string multiloggerModuleDeactResultTitle;
        public string MultiloggerModuleDeactResultTitle
        {
            get { return multiloggerModuleDeactResultTitle; }
            set
            {
                multiloggerModuleDeactResultTitle = value;
                OnPropertyChanged("MultiloggerModuleDeactResultTitle");
            }
        }

        string multiloggerModuleDeactResultInfo;
        public string MultiloggerModuleDeactResultInfo
        {
            get { return multiloggerModuleDeactResultInfo; }
            set
            {
                multiloggerModuleDeactResultInfo = value;
                OnPropertyChanged("MultiloggerModuleDeactResultInfo");
            }
        }

        bool multiloggerModuleDeactVisible;
        public bool MultiloggerModuleDeactVisible
        {
            get { return multiloggerModuleDeactVisible; }
            set
            {
                multiloggerModuleDeactVisible = value;
                OnPropertyChanged("MultiloggerModuleDeactVisible");
            }
        }

        /// <summary>
        /// Deactivate is available only while no deactivation runs and no result message is shown;
        /// Close is available only while that message is shown.
        /// </summary>
        public void InitMultiloggerModuleDeactCmds()
        {
            // Deactivate button clicked
            MultiloggerModuleDeactCmd = new RelayCommand(o =>
                {
                    // Clears any previous result before the worker starts.
                    InitMultiloggerModuleDeact();
                    var bgw = new BackgroundWorker();
                    bgw.DoWork += DoMultiloggerModuleDeact;
                    bgw.RunWorkerCompleted += MultiloggerModuleDeactCompeted;
                    bgw.RunWorkerAsync();
                    MultiloggerModuleDeactInProgress = true;
                }, o => !MultiloggerModuleDeactInProgress && !MultiloggerModuleDeactVisible && !IsAnyInProgress);
            MultiloggerModuleDeactCloseCmd = new RelayCommand(o =>
                {
                    InitMultiloggerModuleDeact();
                    MultiloggerModuleDeactVisible = false;
                }, o => !MultiloggerModuleDeactInProgress && MultiloggerModuleDeactVisible && !IsAnyInProgress);
        }

        public RelayCommand MultiloggerModuleDeactCmd { get; private set; } // Clicked event
        /// <summary>
        /// Runs on a worker thread: deactivates the module online, then reloads the local
        /// activation. Reload errors are ignored, so the online result still reaches the completed
        /// handler.
        /// </summary>
        void DoMultiloggerModuleDeact(object sender, DoWorkEventArgs e)     // Background worker (does the real job)
        {
            // Deactivate via internet
            e.Result = TurtleCwl.Instance.DeactivateModuleViaInternet(TurtleSubjectEnum.VisionSwMultilogger, "---", "---", false, false);
            try
            {
                TurtleCwl.Instance.LoadActivation();   // When licence state is updated, we wish to see it in watch window
            }
            catch { }
        }
        /// <summary>
        /// Success clears the result, hides the message and returns early. Any other outcome,
        /// including a worker exception, fills the title and info and shows the message panel,
        /// which then stays until the Close command. A result code not listed throws.
        /// </summary>
        void MultiloggerModuleDeactCompeted(object sender, RunWorkerCompletedEventArgs e)   // After completed event
        {
            MultiloggerModuleDeactInProgress = false;
            if (e.Error != null)
            {
                MultiloggerModuleDeactResultTitle = "Unknown error occured.";
                MultiloggerModuleDeactResultInfo = string.Format("Error message:\r\n{0}", e.Error.Message);
            }
            else
            {
                // Read only after e.Error is known to be null, since reading e.Result on a failed
                // run throws.
                var result = (TurtleCwl.DectivateModuleViaInternetResult)e.Result;
                switch (result.Result)
                {
                    case (DeactivateModuleViaInternetResultEnum.OutOfService):
                        MultiloggerModuleDeactResultTitle = "Licencing server is out of order.";
                        MultiloggerModuleDeactResultInfo = string.Format("Error message:\r\n({0})\r\n{1}", result.Result, result.ErrMsg);
                        break;
                    case (DeactivateModuleViaInternetResultEnum.FailedLoadCurrActivation):
                    case (DeactivateModuleViaInternetResultEnum.FailedToInitLicFileBeforeDeactivation):
                        MultiloggerModuleDeactResultTitle = "Failed to operate with licence file.";
                        MultiloggerModuleDeactResultInfo = string.Format("Error message:\r\n({0})\r\n{1}", result.Result, result.ErrMsg);
                        break;
                    case (DeactivateModuleViaInternetResultEnum.UnexpectedError):
                        MultiloggerModuleDeactResultTitle = "Unexpected error occured.";
                        MultiloggerModuleDeactResultInfo = string.Format("Error message:\r\n({0})\r\n{1}", result.Result, result.ErrMsg);
                        break;
                    case (DeactivateModuleViaInternetResultEnum.AlreadyDeactivated):
                        MultiloggerModuleDeactResultTitle = "Module was already deactivated.";
                        MultiloggerModuleDeactResultInfo = "";
                        break;
                    case (DeactivateModuleViaInternetResultEnum.Done):
                        // Only success hides the panel; every other branch falls through to show
                        // it.
                        MultiloggerModuleDeactVisible = false;
                        InitMultiloggerModuleDeact();
                        ActualizeLicInfo();
                        CommandManager.InvalidateRequerySuggested();
                        return;
                    default:
                        throw new NotImplementedException("LicenceViewModel.MultiloggerModuleDeactCompeted: Unknown result: " + result.Result);
                }
            }
            MultiloggerModuleDeactVisible = true;
            ActualizeLicInfo();
            CommandManager.InvalidateRequerySuggested();
        }

        public RelayCommand MultiloggerModuleDeactCloseCmd { get; private set; }    // Close message (aafter deactivation attempt) button clicked

        #endregion

        /// <summary>
        /// True while any of the three background jobs runs. Each of their setters announces this
        /// property, and every command's CanExecute requires it to be false.
        /// </summary>
        public bool IsAnyInProgress
        {
            get { return ActivateWizInProgress || ShowOfflineActWizWorkerInProgress || MultiloggerModuleDeactInProgress; }
        }

        #region Global helpers

        /// <summary>
        /// Takes the first matching case. An activated subject shows its licence and activation
        /// keys. Otherwise an active trial shows the days left; for example, 12 gives "12 days
        /// remaining." Otherwise the free version text is returned.
        /// </summary>
        string GetModuleDetail(TurtleSubjectEnum subject)
        {
            if (TurtleCwl.Instance.IsActivated(subject)) return
                string.Format("Full version is active.\r\nLicence key: {0}\r\nActivation key:\r\n{1}",
                TurtleCwl.Instance.ActivatedSubjects[subject].LicKey,
                TurtleCwl.Instance.ActivatedSubjects[subject].ActivationKey);
            if (TurtleCwl.Instance.IsTrial) return string.Format("Trial version is still active.\r\n{0} days remaining.", TurtleCwl.Instance.TrialDaysRemaining);
            return "Free version available only.";
        }

        /// <summary>
        /// Chooses the agreement file by edition. The names are relative, so they resolve against
        /// the current working directory. Any read failure returns the fallback text instead of
        /// throwing.
        /// </summary>
        string GetLicenceTxt()
        {
            try
            {
                if (TurtleConsts.Instance.IsMelvitia) return File.ReadAllText("licence_e.txt");
                else return File.ReadAllText("licence_e_a.txt");
            }
            catch
            {
                return "Licence agreement file not found.";
            }
        }
        /// <summary>
        /// Returns to page 0 with empty inputs and both info options on; also called by
        /// ActivateWizDone.
        /// </summary>
        void InitActivateWizard()
        {
            ActivateWizPage = 0;
            ActivateWizLicKey = "";
            Company = "";
            Email = "";
            SwInfoWanted = true;
            BusinessInfoWanted = true;
            ActivateWizAgreementAccepted = false;
            ActivateWizAgreementNotAccepted = true;
            ActivateWizInProgress = false;
            ActivateWizResultTitle = "";
            ActivateWizResultInfo = "";
        }

        /// <summary>
        /// Resets the offline wizard to page 0 with empty keys and the agreement not accepted; the
        /// machine hash is kept.
        /// </summary>
        void InitMultiloggerModuleOfflineActActivateWizard()
        {
            MultiloggerModuleOfflineActWizPage = 0;
            MultiloggerModuleOfflineActWizLicKey = "";
            MultiloggerModuleOfflineActWizLicKeyIsCorrect = false;
            MultiloggerModuleOfflineActWizActKey = "";
            MultiloggerModuleOfflineActWizAgreementAccepted = false;
            MultiloggerModuleOfflineActWizAgreementNotAccepted = true;
            MultiloggerModuleOfflineActWizResultTitle = "";
            MultiloggerModuleOfflineActWizResultInfo = "";
        }

        /// <summary>
        /// Clears the deactivation flag and the result texts; the visibility of the message panel
        /// is left to the caller.
        /// </summary>
        void InitMultiloggerModuleDeact()
        {
            MultiloggerModuleDeactInProgress = false;
            MultiloggerModuleDeactResultTitle = "";
            MultiloggerModuleDeactResultInfo = "";
        }

        #endregion

        #region Multilogger module offline activation wizard

        private int multiloggerModuleOfflineActWizPage;
        /// <summary>
        /// Offline wizard page: 0 takes the keys (Next needs the activation key to check out), 1
        /// shows the agreement, and 2 shows a failure result.
        /// </summary>
        public int MultiloggerModuleOfflineActWizPage
        {
            get { return multiloggerModuleOfflineActWizPage; }
            set
            {
                multiloggerModuleOfflineActWizPage = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizPage");
            }
        }

        private string multiloggerModuleOfflineActWizLicKey;
        /// <summary>
        /// Re-verifies the licence key on every assignment; the result gates the instruction
        /// generation command.
        /// </summary>
        public string MultiloggerModuleOfflineActWizLicKey
        {
            get { return multiloggerModuleOfflineActWizLicKey; }
            set
            {
                multiloggerModuleOfflineActWizLicKey = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizLicKey");
                MultiloggerModuleOfflineActWizLicKeyIsCorrect = MelvitiaLicence.VerifyLicKey(value);
            }
        }

        private bool multiloggerModuleOfflineActWizLicKeyIsCorrect;
        public bool MultiloggerModuleOfflineActWizLicKeyIsCorrect
        {
            get { return multiloggerModuleOfflineActWizLicKeyIsCorrect; }
            set
            {
                multiloggerModuleOfflineActWizLicKeyIsCorrect = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizLicKeyIsCorrect");
            }
        }

        private string multiloggerModuleOfflineActWizActKey;
        /// <summary>
        /// Not verified on its own; the Next command's CanExecute checks it together with the
        /// licence key.
        /// </summary>
        public string MultiloggerModuleOfflineActWizActKey
        {
            get { return multiloggerModuleOfflineActWizActKey; }
            set
            {
                multiloggerModuleOfflineActWizActKey = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizActKey");
            }
        }

        private bool multiloggerModuleOfflineActWizAgreementAccepted;
        /// <summary>
        /// Gates the offline Activate command; the NotAccepted flag below is reset with it but not
        /// checked by any command.
        /// </summary>
        public bool MultiloggerModuleOfflineActWizAgreementAccepted
        {
            get { return multiloggerModuleOfflineActWizAgreementAccepted; }
            set
            {
                multiloggerModuleOfflineActWizAgreementAccepted = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizAgreementAccepted");
            }
        }

        private bool multiloggerModuleOfflineActWizAgreementNotAccepted;
        public bool MultiloggerModuleOfflineActWizAgreementNotAccepted
        {
            get { return multiloggerModuleOfflineActWizAgreementNotAccepted; }
            set
            {
                multiloggerModuleOfflineActWizAgreementNotAccepted = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizAgreementNotAccepted");
            }
        }

        private string multiloggerModuleOfflineActWizResultTitle;
        public string MultiloggerModuleOfflineActWizResultTitle
        {
            get { return multiloggerModuleOfflineActWizResultTitle; }
            set
            {
                multiloggerModuleOfflineActWizResultTitle = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizResultTitle");
            }
        }

        private string multiloggerModuleOfflineActWizResultInfo;
        public string MultiloggerModuleOfflineActWizResultInfo
        {
            get { return multiloggerModuleOfflineActWizResultInfo; }
            set
            {
                multiloggerModuleOfflineActWizResultInfo = value;
                OnPropertyChanged("MultiloggerModuleOfflineActWizResultInfo");
            }
        }

        public RelayCommand MultiloggerModuleOfflineActWizShowCmd { get; private set; }
        public RelayCommand MultiloggerModuleOfflineActWizGenInstructsCmd { get; private set; }
        public RelayCommand MultiloggerModuleOfflineActWizNextCmd { get; private set; }
        public RelayCommand MultiloggerModuleOfflineActWizAgreementBackCmd { get; private set; }

        /// <summary>
        /// Performs activation of the Multilogger module by entered data.
        /// </summary>
        public RelayCommand MultiloggerModuleOfflineActWizActivateCmd { get; private set; }
        /// <summary>
        /// Closes the wizard window.
        /// </summary>
        public RelayCommand MultiloggerModuleOfflineActWizDoneCmd { get; private set; }


        #endregion


    }
}
