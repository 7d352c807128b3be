using Microsoft.Win32;
using Xunit;

namespace weldaVo.Tests
{
    public class ProfileDefaultsTests
    {
        /// <summary>
        /// The ribbon's Email Profile Defaults and Document Profile Defaults open the client's dialogs through the add-in's
        /// callback; what the user enters is kept where the client keeps its defaults.
        /// </summary>
        [Fact]
        public void TheRibbonSetsTheEmailAndDocumentProfileDefaults()
        {
            string output = OutlookHost.Run("mails=1", "host.DefaultEmailProfile.5300=ACME",
                "host.DefaultProfile.5300=ACME", "host.DefaultProfile.5301=Offers", "DefaultEmailProfile", "DefaultDocumentProfile");

            Assert.Contains("DefaultEmailProfileDlg -> OK, 1 value(s)", output);
            Assert.Contains("DefaultProfileDlg -> OK, 2 value(s)", output);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultProfile"))
                Assert.Equal("Offers", key.GetValue("5301"));
        }
    }
}
