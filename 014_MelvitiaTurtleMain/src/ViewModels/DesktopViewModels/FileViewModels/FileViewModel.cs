using System;
using System.IO;
using System.Threading;
using System.Windows;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.MSXUtils;
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels
{
    /// <summary>
    /// A record file (.msx) in the files tree: loaded in the background, its configuration decoded, its
    /// records shown in the Records tab.
    /// </summary>
    public class FileViewModel : ItemViewModel
    {
        public FileViewModel(string filePath, DeviceViewModel ownerDeviceViewModel)
        {
            this.FilePath = filePath;
            this.OwnerDeviceViewModel = ownerDeviceViewModel;
            this.Title = Path.GetFileName(filePath);
            this.CloseFileCommand = new RelayCommand(o => this.CloseFile());
            this.ExportToDBCommand = new RelayCommand(o => this.ExportToDB());
        }

        public string FilePath { get; private set; }

        public string Title { get; private set; }

        /// <summary>The device that downloaded the file (its tabs show the file too); null for a file opened by the user</summary>
        public DeviceViewModel OwnerDeviceViewModel { get; set; }

        /// <summary>The configuration of the device when the records were downloaded; null until loaded or when unreadable</summary>
        public ConfigurationMultiLogger Configuration { get; private set; }

        public MSXEntriesMultilogger Entries { get; private set; }

        /// <summary>The decoded records; null until loaded or when undecodable</summary>
        public RecordData RecordData { get; private set; }

        public event EventHandler LoadFileCompletedEvent;

        public RelayCommand CloseFileCommand { get; private set; }

        public RelayCommand ExportToDBCommand { get; private set; }

        /// <summary>Loads the file and its configuration; the Records tab is added when done</summary>
        public void LoadData()
        {
            MSXEntriesMultilogger entries;
            if (MSXStorageMultilogger.LoadFromFile(this.FilePath, out entries) == MSXErrorCodes.NoError)
            {
                this.Entries = entries;
                var conf = new ConfigurationMultiLogger();
                ConfigurationBuilderMultiloggerError error;
                if (new ConfigurationBuilderMultilogger().DecodeForRecord(entries.DevConfBlock.Data, conf, out error))
                    this.Configuration = conf;
                Codec codec = new CodecMultilogger(entries.DevDataBlock.Data, entries.DevConfBlock.Data);
                if (codec.Decode())
                    this.RecordData = codec.RecordData;
            }
            else
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning, "Cannot open file.") { Description = "Cannot open file " + this.FilePath });

            object content = this.RecordData != null ? new RecordGUIController(this.RecordData).CreateView() : null;
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, content) { HeaderTitle = "Records", IsSelected = true });

            EventHandler handler = this.LoadFileCompletedEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Closes the file: its tabs under the device and its item in the files tree</summary>
        public void CloseFile()
        {
            var records = this.OwnerDeviceViewModel as IRecords;
            if (records != null)
                records.CloseFile(this);
            var parent = this.Parent as RootViewModel;
            if (parent != null)
                parent.RemoveViewModel(this);
        }

        /// <summary>
        /// Exports the records into the database of the program settings. Needs the full version.
        /// </summary>
        public void ExportToDB()
        {
            DatabaseConnectionParameters pars = ProgramSettingsContainer.ProgramSettings.DBConnPars;
            if (!TurtleCwl.Instance.IsFull(Melvitia.Types.DevType.E) || pars.ServerType == DatabaseServerTypeEnum.none || this.RecordData == null)
            {
                TabItemViewModel tab = this.GetDesktopByType(DesktopItemTypeEnum.Records);
                if (tab != null)
                    tab.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Cannot export to database.", "Export to database needs the full version and a database set in the program settings.");
                return;
            }
            ConnPars connPars = new ConnPars() { ServerType = ServerTypeEnum.MsSql, Server = pars.Server, Database = pars.Database, OSAuth = pars.OSAuth, User = pars.User, Password = pars.Password };
            CdbDataStorer storer = CdbDataStorer.Create(new Cdb(connPars), this.RecordData, MSXDevType.Multilogger, Path.GetFileName(this.FilePath));
            storer.Init();
            do
            {
                storer.ProcessPart();
            } while (storer.State == CdbStorerStateEnum.InProgress);

            if (storer.State != CdbStorerStateEnum.Done)
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning, "Export to database failed.") { Description = storer.ErrorMsg });
            else
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Export to database done.") { Description = this.FilePath });
        }
    }
}
