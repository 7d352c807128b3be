using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The add-in's jobs run from the host example's office modes as the README gives them (HostExample word|excel|powerpoint
    /// &lt;file&gt; [host.name=value ...] [ribbon-id ...]): Office's part in Office's order, up to closing the open files when
    /// it quits, against the DMS stand-in. Each run saves into the client's portable folder (host setting PortableDir).
    /// </summary>
    public class HostExampleJobTests
    {
        const string InstallRoot = @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot";

        /// <summary>
        /// Word quitting closes the DMS document the user opened from the DMS and edited: the add-in asks whether to save the
        /// changes, and its close handler checks the document in and releases the checkout before the add-in shuts down.
        /// </summary>
        [Fact]
        public void Word_ClosingAnEditedDmsDocumentOnQuit_ChecksItIn()
        {
            IManSession session = Session();
            IManDocument document = Stored(session, "Tender", ".docx");
            string portable = PortableFolder(session);

            string output = Run("word", LocalFile("memo.docx", "memo"), "host.MessageBox=Yes", "host.PortableDir=" + portable,
                "host.FileOpenDlg.Documents=" + document.Number, "Jaldenex.LoginWorkSite", "Jaldenex.WorkSiteOpen2", "Jaldenex.InsertFooter");

            // Its checked-out copy (<number>_<version>) was open with the changes when Word quit; the user saved them.
            string copy = document.Number + "_" + document.Version + @"\.docx";
            Assert.Matches(@"(?i)open: .*\\" + copy + @" \(changed\)", output);
            Assert.Matches(@"(?i)message box .*" + copy + " -> Yes", output);
            Assert.False(session.PreferredDatabase.GetDocument(document.Number, document.Version).CheckedOut);
        }

        /// <summary>
        /// Saving the open file into the DMS as a new document (Jaldenex.WorkSiteSave, the client's enhanced save) from
        /// PowerPoint and Excel: the DMS document holds the file, and none of the add-in's event handlers fails on the way
        /// (PowerPoint's looks through its protected-view windows, Excel's reads the key state from user32).
        /// </summary>
        [Theory]
        [InlineData("powerpoint", "deck.pptx", "PPTX")]
        [InlineData("excel", "book.xlsx", "EXCELX")]
        public void WorkSiteSave_StoresTheOpenFileAsANewDmsDocument(string host, string name, string type)
        {
            IManSession session = Session();
            string portable = PortableFolder(session);
            const string ClientOptions = @"Software\Jaldenex\WorkSite\8.0\Integration\Options";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClientOptions))
                key.SetValue("EnhancedApplicationIntegrationSave", 1);
            try
            {
                string output = Run(host, LocalFile(name, "figures"), "host.MessageBox=OK", "host.PortableDir=" + portable,
                    "Jaldenex.LoginWorkSite", "Jaldenex.WorkSiteSave");

                Assert.DoesNotContain("handler failed", output);
                // The application went on with the new document's checked-out copy, <number>_<version>.
                Match copy = Regex.Match(output, @"open: .*\\(\d+)_1\.\w+");
                Assert.True(copy.Success, output);
                IManDocument saved = session.PreferredDatabase.GetDocument(int.Parse(copy.Groups[1].Value), 1);
                Assert.Equal(type, saved.Type.Name);
                Assert.Equal("figures", Content(saved));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(ClientOptions, false);
            }
        }

        /// <summary>
        /// Where no install root is registered, the office mode writes the example's folder, as this machine names it: obdaDex's
        /// Office2PDFCmd, run by the host example's command mode, then loads dortaLia from there and exports the document.
        /// </summary>
        [Fact]
        public void Office2PdfCmd_AfterTheOfficeModeWroteTheInstallRoot_ExportsTheDocument()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallRoot))
                key.DeleteValue("Path", false);
            Run("word", LocalFile("memo.docx", "memo"));
            IManDocument document = Stored(Session(), "Board minutes", ".txt");

            string output = Run("command", typeof(obdaDex.Office2PDFCmd).Assembly.Location, "obdaDex.Office2PDFCmd", "doc=" + document.Number);

            string pdf = Path.Combine(Path.GetTempPath(), document.Database.Name + "_" + document.Number + "_" + document.Version + ".PDF");
            try
            {
                Assert.Contains("set ReturnedPDFFiles", output);
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            }
            finally
            {
                // The command leaves the copy it converted and the PDF in the temp folder.
                File.Delete(pdf);
                File.Delete(Path.ChangeExtension(pdf, "." + document.Extension));
            }
        }

        /// <summary>
        /// Runs the host example's command line (HostExample.exe, built beside the tests) under Mono, in a process of its own as
        /// Office is, on a client that has not connected yet: the host registers the DMS server afresh (the add-in keeps
        /// under it whether each application was connected). Returns what it printed.
        /// </summary>
        static string Run(params string[] args)
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\127.0.0.1", false);
            string example = Path.Combine(Path.GetDirectoryName(typeof(HostExample.Program).Assembly.Location), "HostExample.exe");
            var start = new ProcessStartInfo("mono", "\"" + example + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var output = new StringBuilder();
            using (Process host = Process.Start(start))
            {
                host.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                host.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                if (!host.WaitForExit(180000))
                {
                    host.Kill();
                    Assert.Fail("the host example did not end: " + output);
                }
                host.WaitForExit();
                Assert.True(host.ExitCode == 0, output.ToString());
            }
            return output.ToString();
        }

        static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static string LocalFile(string name, string text)
        {
            string file = Path.Combine(Folder(), name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>A session logged in to the DMS stand-in's registered server.</summary>
        static IManSession Session()
        {
            ComActivation.BuiltInCommands.Register();
            IManSession session = new ManDMSClass().Sessions.Add("127.0.0.1");
            session.TrustedLogin();
            return session;
        }

        /// <summary>The client's portable folder, with the folder of the database and user where it keeps its copies.</summary>
        static string PortableFolder(IManSession session)
        {
            string portable = Folder();
            Directory.CreateDirectory(Path.Combine(portable, session.PreferredDatabase.Name, session.UserID));
            return portable;
        }

        static IManDocument Stored(IManSession session, string text, string extension)
        {
            string file = LocalFile("new" + extension, text);
            IManDocument document = session.PreferredDatabase.CreateDocument();
            document.Description = text;
            object errors = null;
            return document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
        }

        static string Content(IManDocument document)
        {
            string copy = Path.Combine(Folder(), "copy." + document.Extension);
            document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            return File.ReadAllText(copy);
        }
    }
}
