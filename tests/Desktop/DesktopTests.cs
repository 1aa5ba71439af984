/*
 * Exercises the desktop program's licence helper and settings persistence against real side
 * effects: a local licence server, a temporary XDG_CONFIG_HOME folder and the user.config file
 * that the settings framework writes. The settings tests save, force a reread from disk and
 * compare, then delete the written user.config files in finally. All of these tests change
 * process-wide state.
 */
using System;
using Melvitia.CWL;
using Melvitia.Turtle.Main;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using LicenceServerStandIn;
using Xunit;

namespace Melvitia.Tests.Desktop
{
    /// <summary>
    /// The desktop program's licence helper and program settings, from 014's assembly (their classes load
    /// under Mono; its WPF view models do not).
    /// </summary>
    [CollectionDefinition("UserSettings", DisableParallelization = true)]
    public class UserSettingsCollection { }

    /// <summary>
    /// Joining the UserSettings collection, whose definition disables parallel runs, keeps these
    /// tests from overlapping others while they change environment variables, static licence fields
    /// and user.config.
    /// </summary>
    [Collection("UserSettings")]
    public class DesktopTests
    {
        /// <summary>014's user settings (its Settings class is internal), reached through their base class</summary>
        internal static System.Configuration.ApplicationSettingsBase UserSettings
        {
            // The Settings type is not public, so it is looked up by full name in the assembly
            // holding ProgramSettingsContainer, and its static Default property is read with a
            // null target. If that class is renamed or moved, GetType returns null and this getter
            // throws NullReferenceException.
            get { return (System.Configuration.ApplicationSettingsBase)typeof(ProgramSettingsContainer).Assembly.GetType("Melvitia.Turtle.Main.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        [Fact]
        public void ActivationIsRefusedWhenTheLicenceServerRefuses()
        {
            using (var server = new RefusingLicenceServer())
            {
                AppCwlHelper.LIC_SERVER = "http://127.0.0.1";
                AppCwlHelper.LIC_SERVER_PORT = server.Port;

                TurtleCwl.ActivateAllViaInternetResult result = TurtleCwl.Instance.ActivateAllViaInternet("ABCDEFGH23456", "company", "mail@example.org", false, false);

                // Exactly one request shows the helper asked the server once and did not retry
                // after the refusal.
                Assert.Equal(1, server.Requests);
                Assert.Equal(ActivateAllViaInternetResultEnum.BadLicKey, result.Result);
                Assert.Empty(result.NewlyActivated);
                Assert.False(TurtleCwl.Instance.IsAnyActivated);
                Assert.False(TurtleCwl.Instance.IsFull(Melvitia.Types.DevType.Multilogger));
            }
        }

        [Fact]
        public void LicenceStateIsSavedAtAFirstStart()
        {
            // a first start: the app data folder (Mono: under XDG_CONFIG_HOME) does not exist yet
            string configHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // The folder is only named, never created, so Save itself has to build the whole path,
            // as on a first start.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            try
            {
                var saved = new CwlData();

                AppCwlHelper.Save(saved, TurtleConsts.Instance.AppName);

                Assert.Equal(saved.Signature, AppCwlHelper.Load(TurtleConsts.Instance.AppName).Signature);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
                if (System.IO.Directory.Exists(configHome))
                    System.IO.Directory.Delete(configHome, true);
            }
        }

        [Fact]
        public void ProgramSettingsAreSavedAndLoaded()
        {
            var changed = (ProgramSettingsModel)ProgramSettingsContainer.ProgramSettings.Clone();
            changed.ShortcutViewSeconds = 12;
            changed.SubFolderNamedBy = SubFolderNamedByEnum.serialnumber;
            changed.Display.DefaultRefreshInterval = 9;
            changed.DBConnPars.ServerType = DatabaseServerTypeEnum.mssql;
            changed.DBConnPars.Server = "localhost";
            changed.Config.EditModeTimeout = 7;

            // Under Mono a user.config beside the tests hides the WCF client endpoints of the tests' .config: it is removed afterwards.
            ProgramSettingsModel loaded;
            try
            {
                ProgramSettingsContainer.Save(changed);
                // Reload drops the values cached in the settings object and rereads the saved
                // file; without it Load could return what is still in memory.
                UserSettings.Reload();
                ProgramSettingsContainer.Load();
                loaded = ProgramSettingsContainer.ProgramSettings;
            }
            finally
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                foreach (string userConfig in System.IO.Directory.GetFiles(local, "user.config", System.IO.SearchOption.AllDirectories))
                    if (userConfig.Contains("Melvitia.Tests"))
                        System.IO.File.Delete(userConfig);
            }

            // The checks follow the finally block so the cleanup runs even when Save or Load
            // throws; NotSame shows Load put a new object in place of the clone.
            Assert.NotSame(changed, loaded);
            Assert.Equal(12, loaded.ShortcutViewSeconds);
            Assert.Equal(SubFolderNamedByEnum.serialnumber, loaded.SubFolderNamedBy);
            Assert.Equal(9, loaded.Display.DefaultRefreshInterval);
            Assert.Equal(DatabaseServerTypeEnum.mssql, loaded.DBConnPars.ServerType);
            Assert.Equal("localhost", loaded.DBConnPars.Server);
            Assert.Equal(7, loaded.Config.EditModeTimeout);
        }
    }
}
