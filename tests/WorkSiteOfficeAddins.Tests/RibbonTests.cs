using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>The ribbon the connected add-in hands Office (Connect.GetCustomUI): the host's own, for its version and mode.</summary>
    public class RibbonTests
    {
        static XElement[] Buttons(string customUI) => XDocument.Parse(customUI).Descendants().Where(e => e.Name.LocalName == "button").ToArray();

        [Fact]
        public void GetCustomUI_GivesTheHostsRibbon_WithEveryButtonRoutedToTheAddinsAction()
        {
            var connect = AddinHost.Connect(new Word.ApplicationClass());

            XElement[] buttons = Buttons(connect.GetCustomUI("Microsoft.Word.Document"));

            Assert.Contains(buttons, b => (string)b.Attribute("id") == "Jaldenex.InsertFooter");
            Assert.All(buttons, b => Assert.Equal("OnWorkSiteAction", (string)b.Attribute("onAction")));
        }

        [Fact]
        public void GetCustomUI_WithIntegrationTurnedOffForTheMachine_GivesNoRibbon()
        {
            const string Options = @"Software\Jaldenex\WorkSite\8.0\integration\Options";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Options))
                key.SetValue("INTEGRATION", "N");
            try
            {
                var connect = AddinHost.Connect(new Word.ApplicationClass());

                Assert.Equal("", connect.GetCustomUI("Microsoft.Word.Document"));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Options, true))
                    key.DeleteValue("INTEGRATION");
            }
        }

        [Fact]
        public void GetCustomUI_ForExcel_LeavesOutWordOnlyCommands()
        {
            var connect = AddinHost.Connect(new Excel.ApplicationClass());

            XElement[] buttons = Buttons(connect.GetCustomUI("Microsoft.Excel.Workbook"));

            Assert.Contains(buttons, b => (string)b.Attribute("id") == "Jaldenex.WorkSiteSave");
            Assert.DoesNotContain(buttons, b => (string)b.Attribute("id") == "Jaldenex.InsertFooter");
        }
    }
}
