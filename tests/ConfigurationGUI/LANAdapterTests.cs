/*
 * Checks the LAN adapter setup view models and field checks. A flash configuration is created for
 * a firmware version word. The main panel loads values, limits and visibility from it and stores
 * edits back. ValidationHelper returns an empty string for valid input and a localized message
 * otherwise.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter;
using Melvitia.Configuration.Types.XPortFlash;
using Xunit;
using XPortFlashConfiguration = Melvitia.Configuration.Types.XPortFlash.Configuration;

namespace Melvitia.Tests.ConfigurationGUI
{
    public class LANAdapterTests
    {
        [Fact]
        public void SetupPanelsFollowTheFirmwareMemoryMap()
        {
            var config = new XPortFlashConfiguration(0x02030200u);
            config.SetValue(SetupItemId.DEVICE_TITLE, "Hall 2");
            config.SetValue(SetupItemId.SMTP_ENABLED, "True");
            config.SetValue(SetupItemId.EMAIL_RECIPIENT_4, "d@example.com");

            var main = new MainPanelViewModel();
            main.LoadViewModelDataFromConfig(config);
            // After loading, the general panel is the selected one.
            Assert.True(main.GeneralPanel.IsSelected);
            Assert.Equal("Hall 2", main.GeneralPanel.ValueDeviceName);
            // Field limits come from the configuration for this firmware: 64 characters for the
            // device name and 54 for recipient 1.
            Assert.Equal(64, main.GeneralPanel.MaxLengthDeviceName);
            Assert.True(main.SMTPPanel.IsVisibleRecipient1);
            Assert.Equal(54, main.SMTPPanel.MaxLengthRecipient1);
            // Recipient 4 stays hidden although the configuration holds a value for it.
            Assert.False(main.SMTPPanel.IsVisibleRecipient4);

            main.SMTPPanel.ValueRecipient1 = "a@example.com";
            main.SMTPPanel.ValueRecipient4 = "d@example.com";
            main.StoreViewModelDataToConfig(config);
            Assert.Equal("a@example.com", config.GetValue(SetupItemId.EMAIL_RECIPIENT_1));
            // After storing, recipient 4 is an empty string in the configuration even though the
            // panel value was set, matching its hidden state on load.
            Assert.Equal(string.Empty, config.GetValue(SetupItemId.EMAIL_RECIPIENT_4));

            // Another firmware version word is refused at construction with
            // UnsupportedFirmwareException.
            Assert.Throws<UnsupportedFirmwareException>(() => new XPortFlashConfiguration(0x02030300u));
        }

        [Fact]
        public void SetupChecksRejectBadAddressesMasksValuesAndCharacters()
        {
            Assert.Equal(string.Empty, ValidationHelper.CheckIPAddress("192.168.10.1"));
            Assert.Equal(StrLocal.FixLANAdapterValidationInvalidFormat, ValidationHelper.CheckIPAddress("192.168.10.256"));
            // An address with three parts fails like one with a part above 255.
            Assert.Equal(StrLocal.FixLANAdapterValidationInvalidFormat, ValidationHelper.CheckIPAddress("192.168.10"));

            Assert.Equal(string.Empty, ValidationHelper.CheckSubnetMask("255.255.255.0"));
            // A mask whose one-bits are not contiguous is refused.
            Assert.Equal(StrLocal.FixLANAdapterValidationInvalidFormat, ValidationHelper.CheckSubnetMask("255.0.255.0"));

            Assert.Equal(string.Empty, ValidationHelper.CheckTwoByteValue("600", 1, 600));
            // Out-of-range messages contain the bound that was broken: the lower 10 for 0, the
            // upper 600 for 70000.
            Assert.Contains("10", ValidationHelper.CheckTwoByteValue("0", 10, 600));
            Assert.Contains("600", ValidationHelper.CheckTwoByteValue("70000", 1, 600));

            // A non-ASCII character is refused with the illegal-character message.
            Assert.Equal(StrLocal.FixLANAdapterValidationIllegalCharacter, ValidationHelper.CheckASCIIChars("Hala \u010d. 2"));
        }
    }
}
