using System.IO;
using Xunit;

namespace HostExample.Tests
{
    public class OfficeHostTests
    {
        [Fact]
        public void WordLoadsTheOfficeAddInOpensTheFileAndUnloadsIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "HostExample.Tests", "word");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "memo.docx");
            File.WriteAllText(file, "Memo");
            var output = new StringWriter();

            Assert.Equal(0, Program.Run(new[] { "word", file }, output));

            string text = output.ToString();
            Assert.Contains("OnConnection: done", text);
            // The add-in's ribbon for Word, with the controls whose clicks it handles.
            Assert.Matches(@"GetCustomUI\(Microsoft\.Word\.Document\): [1-9][0-9]* control\(s\) with an action", text);
            // Word reports the file's name as Windows does.
            Assert.Contains("opened: " + file.Replace('/', '\\'), text);
            Assert.Contains("OnStartupComplete: done", text);
            Assert.Contains("OnDisconnection: done", text);
        }

        [Fact]
        public void OutlookLoadsTheOutlookAddInWithItsExplorerRibbon()
        {
            var output = new StringWriter();

            // The add-in reports what it cannot do under Mono in a message box; the user presses OK.
            Assert.Equal(0, Program.Run(new[] { "outlook", "mails=1", "host.MessageBox=OK" }, output));

            string text = output.ToString();
            Assert.Contains("OnConnection: done", text);
            Assert.Matches(@"GetCustomUI\(Microsoft\.Outlook\.Explorer\): [1-9][0-9]* control\(s\) with an action", text);
            Assert.Contains("OnDisconnection: done", text);
        }
    }
}
