/*
 * Checks validation in configuration dialog view models: password confirmation, alphanumeric user
 * passwords, two-point recalculation and counter calibration. The dialogs report errors through a
 * string indexer keyed by property name, and through Validate, CanSave or a command's CanExecute.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Common;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Types.Cloud.Configuration;
using Xunit;

namespace Melvitia.Tests.ConfigurationGUI
{
    public class ConfigurationGUITests
    {
        [Fact]
        public void RSLoggerPasswordDialogValidatesOnlyMatchingPasswords()
        {
            var dialog = new SecurityPasswordDialogViewModel(null) { PasswordString = "secret", VerificationPasswordString = "secret" };
            Assert.True(dialog.Validate());
            // The indexer returns null for a field without an error.
            Assert.Null(dialog["VerificationPasswordString"]);

            // The comparison is case-sensitive: one letter in another case fails.
            dialog.VerificationPasswordString = "secreT";
            Assert.False(dialog.Validate());
            Assert.Contains("VerificationPasswordString", dialog.ValidationError.ErrorList.Keys);
        }

        [Fact]
        public void UserPasswordDialogAcceptsOnlyEqualAlphanumericPasswords()
        {
            string accepted = null;
            var dialog = new UserSecurityDialogVM("Admin") { Pass = "abc123", ConfPass = "abc123", OkAction = p => accepted = p };
            Assert.True(dialog.OkCommand.CanExecute(null));
            // Executing OkCommand hands the accepted password to OkAction.
            dialog.OkCommand.Execute(null);
            Assert.Equal("abc123", accepted);

            dialog.ConfPass = "abc124";
            Assert.False(dialog.OkCommand.CanExecute(null));

            dialog.Pass = dialog.ConfPass = "abc 12";
            // Matching passwords that contain a space still fail: the Pass indexer returns a
            // message and OK stays disabled.
            Assert.NotEqual(string.Empty, dialog["Pass"]);
            Assert.False(dialog.OkCommand.CanExecute(null));
        }

        [Fact]
        public void SgxUserRecalculationNeedsTwoDistinctPoints()
        {
            var dialog = new UserRecalculationViewModel(o => { }, null, null, new UserRecalculationVM { Raw1 = 4, Raw2 = 20, Final1 = 0, Final2 = 100 });
            Assert.True(dialog.CanSave);
            Assert.Null(dialog["Raw1"]);

            // Equal raw points make CanSave false. The error is reported on Raw2, while Final1
            // stays clear.
            dialog.Raw2 = 4;
            Assert.False(dialog.CanSave);
            Assert.NotNull(dialog["Raw2"]);
            Assert.Null(dialog["Final1"]);
        }

        [Fact]
        public void CounterCalibrationKeepsPointsWhenCountedValueIsZero()
        {
            var conf = new ConfigurationRSLogger();
            var channel = new ChannelRSLogger(conf);
            var calibration = new UserCalibrationVM(conf, channel, channel.UserCalibration, true);

            // After a counted value of zero, the user calibration's point B target is expected to
            // stay at 1.
            calibration.CountedValue = 0;
            Assert.Equal(1f, channel.UserCalibration.PointBTarget);
        }
    }
}
