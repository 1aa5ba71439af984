using System;
using Melvitia.Turtle.Main;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using LicenceServerStandIn;
using Xunit;

namespace Melvitia.Tests.Desktop
{
    /// <summary>
    /// The desktop program's licence helper and program settings. 014 is a WPF program, so these classes are
    /// compiled into the tests from its sources (tests csproj) rather than referenced through its assembly.
    /// </summary>
    [CollectionDefinition("UserSettings", DisableParallelization = true)]
    public class UserSettingsCollection { }

    [Collection("UserSettings")]
    public class DesktopTests
    {
        [Fact]
        public void ActivationIsRefusedWhenTheLicenceServerRefuses()
        {
            using (var server = new RefusingLicenceServer())
            {
                AppCwlHelper.LIC_SERVER = "http://127.0.0.1";
                AppCwlHelper.LIC_SERVER_PORT = server.Port;

                TurtleCwl.ActivateAllViaInternetResult result = TurtleCwl.Instance.ActivateAllViaInternet("ABCDEFGH23456", "company", "mail@example.org", false, false);

                Assert.Equal(1, server.Requests);
                Assert.Equal(ActivateAllViaInternetResultEnum.BadLicKey, result.Result);
                Assert.Empty(result.NewlyActivated);
                Assert.False(TurtleCwl.Instance.IsAnyActivated);
                Assert.False(TurtleCwl.Instance.IsFull(Melvitia.Types.DevType.Multilogger));
            }
        }

        [Fact]
        public void NoTrialWhenNothingSetOne()
        {
            TurtleCwl.Instance.LoadActivation();

            Assert.False(TurtleCwl.Instance.IsTrial);
            Assert.Equal(0, TurtleCwl.Instance.TrialDaysRemaining);
            Assert.True(AppCwlHelper.ChechDate(AppCwlHelper.TRIAL_COMETVISION_CODE, AppCwlHelper.HKLM_TURTLE_PROG_NAME) < 0);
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
                Melvitia.Turtle.Main.Properties.Settings.Default.Reload();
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
