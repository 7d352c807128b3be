using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The PDF jobs of part 050 reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050 -> its IWS* interface), on a DMS
    /// document the client checked out into Word (its portable folder). Logged in to the DMS stand-in; mails go to the
    /// host's outbox folder (host setting MailOutbox); each test logs out again.
    /// </summary>
    public class PdfJobTests
    {
        [Fact]
        public void SendAsPdf_ChecksInThePdfAsANewVersion_AndMailsALinkToIt()
        {
            WithDmsDocumentInWord((word, connect, source, outbox) =>
            {
                List<Form> shown = ClickAndPress(connect, word, "Jaldenex.SendAsPDF", "OK");

                // obdaDex's options dialog with dortaLia's Word export options in it.
                Form options = Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                Assert.Equal("Send As PDF Options", options.Text);
                Assert.Contains(All(options), c => c is dortaLia.WordOptionsForm);
                // The PDF is the document's new version, of the type the code hands the client's new-version command, and the
                // mail links to that version.
                IManDocument pdf = source.Database.GetDocument(source.Number, 2);
                Assert.StartsWith("%PDF", Content(pdf, outbox));
                Assert.Equal("ACROBAT", pdf.Type.Name);
                Assert.Equal("PDF", pdf.Extension, StringComparer.OrdinalIgnoreCase);
                string mail = Assert.Single(Directory.GetDirectories(outbox));
                Assert.Contains(source.Database.Name + "!" + source.Number + ".2", File.ReadAllText(Path.Combine(mail, "message.txt")));
            });
        }

        [Fact]
        public void SendAsPdf_CancelledInTheOptions_ChecksInNothingAndMailsNothing()
        {
            WithDmsDocumentInWord((word, connect, source, outbox) =>
            {
                List<Form> shown = ClickAndPress(connect, word, "Jaldenex.SendAsPDF", "Cancel");

                Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                Assert.Null(source.Database.GetDocument(source.Number, 2));
                Assert.False(Directory.Exists(outbox) && Directory.GetDirectories(outbox).Length > 0);
            });
        }

        [Fact]
        public void SaveAsPdf_StoresAPdfOfTheOpenDmsDocumentInTheDms()
        {
            WithDmsDocumentInWord((word, connect, source, outbox) =>
            {
                List<Form> shown = ClickAndPress(connect, word, "Jaldenex.WorkSiteSaveAsFixedFormatDoc", "OK");

                // obdaDex's options dialog ("new document"), then the client's save dialog makes the next document, with the
                // open document's profile, and the PDF is checked in as its content.
                Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                IManDocument pdf = source.Database.GetDocument(source.Number + 1, 1);
                Assert.NotNull(pdf);
                Assert.Equal("Tender", pdf.Description);
                Assert.StartsWith("%PDF", Content(pdf, outbox));
            });
        }

        [Fact]
        public void SaveAsPdf_CancelledInTheOptions_StoresNothing()
        {
            WithDmsDocumentInWord((word, connect, source, outbox) =>
            {
                List<Form> shown = ClickAndPress(connect, word, "Jaldenex.WorkSiteSaveAsFixedFormatDoc", "Cancel");

                Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                Assert.Null(source.Database.GetDocument(source.Number + 1, 1));
            });
        }

        /// <summary>
        /// Send as PDF in Excel: the options dialog, the new version holding the workbook's PDF and the mailed link, as in Word.
        /// </summary>
        [Fact]
        public void SendAsPdf_InExcel_MailsALinkToTheNewVersionHoldingThePdf()
        {
            string outbox = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            ComActivation.HostSettings.Values["MailOutbox"] = outbox;
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            var excel = new Excel.ApplicationClass();
            var connect = AddinHost.Connect(excel);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            try
            {
                IManSession session = Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
                string file = outbox + ".xlsx";
                File.WriteAllText(file, "figures");
                IManDocument document = session.PreferredDatabase.CreateDocument();
                document.Description = "figures";
                object errors = null;
                document = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
                File.Delete(file);
                ComActivation.HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, excel.ActiveWindow));

                List<Form> shown = ClickAndPress(connect, excel.ActiveWindow, "Jaldenex.SendAsPDF", "OK");

                Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                Assert.NotEmpty(Directory.GetDirectories(outbox));
                Assert.StartsWith("%PDF", Content(document.Database.GetDocument(document.Number, 2), outbox));
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("MailOutbox");
                ComActivation.HostSettings.Values.Remove("FileOpenDlg.Documents");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            }
        }

        /// <summary>Logs in, opens a new DMS document ("Tender") from the client's portable folder in Word, runs the test, logs out.</summary>
        static void WithDmsDocumentInWord(Action<Word.ApplicationClass, Com.weldaVo.WorkSiteOfficeAddins.Connect, IManDocument, string> test)
        {
            string outbox = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            ComActivation.HostSettings.Values["MailOutbox"] = outbox;
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                test(word, connect, DocumentJobTests.OpenFromPortable(word, "Tender"), outbox);
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("MailOutbox");
                ComActivation.HostSettings.Values.Remove("PortableDir");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>The stored content of a DMS document version (fetched into the given folder).</summary>
        static string Content(IManDocument document, string folder)
        {
            Assert.NotNull(document);
            Directory.CreateDirectory(folder);
            string copy = Path.Combine(folder, document.Number + "_" + document.Version + ".copy");
            document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            string text = File.ReadAllText(copy);
            File.Delete(copy);
            return text;
        }

        /// <summary>Clicks the ribbon button; the user presses the named button in each window it shows (closes one without it). Returns the windows.</summary>
        static List<Form> ClickAndPress(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word, string id, string button)
        {
            return ClickAndPress(connect, (object)word.ActiveWindow, id, button);
        }

        static List<Form> ClickAndPress(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, object window, string id, string button)
        {
            var shown = new List<Form>();
            using (var user = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !shown.Contains(f)).ToList())
                    {
                        shown.Add(form);
                        Button pressed = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                        if (pressed != null)
                            pressed.PerformClick();
                        else
                            form.Close();
                    }
                };
                user.Start();
                connect.OnWorkSiteAction(new RibbonControl(id, null, window));
            }
            return shown;
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child))
                    yield return grandchild;
            }
        }
    }
}
