using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The PDF jobs of part 050 reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050 -> its IWS* interface), on a DMS
    /// document the client opened into Word. Logged in to the DMS stand-in; each test logs out again.
    /// </summary>
    public class PdfJobTests
    {
        [Fact]
        public void SendAsPdf_AsksForThePdfOptionsOfTheOpenDmsDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                OpenFromDms(word, "Tender", ".docx");

                List<Form> shown = ClickAndPressOK(connect, word, "Jaldenex.SendAsPDF");

                // obdaDex's options dialog with dortaLia's Word export options in it.
                Form options = Assert.Single(shown, f => f is obdaDex.SaveAsPortableDocForm);
                Assert.Equal("Send As PDF Options", options.Text);
                Assert.Contains(All(options), c => c is dortaLia.WordOptionsForm);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>A new DMS document, opened in Word as the DMS client opens it for the add-in (checked out beside its profile).</summary>
        static void OpenFromDms(Word.ApplicationClass word, string description, string extension)
        {
            IManSession session = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
            string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "new" + extension);
            File.WriteAllText(file, description);
            IManDocument doc = session.PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            object errors = null;
            doc = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);

            Com.Jaldenex.Worksite.iManExt.ContextItems context = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            context.Add("SelectedNRTDocuments", new object[] { doc });
            context.Add("IManExt.OpenCmd.Integration", true);
            context.Add("IManExt2.DocOpenLocation", dir);
            Com.Jaldenex.Worksite.iManExt.ICommand open = new Com.Jaldenex.Worksite.iManExt.OpenCmdClass();
            open.Initialize(context);
            open.Execute();
            object local = context.Item("IManExt.OpenCmd.ING.FileLocation");
            word.Documents.Open(ref local);
        }

        /// <summary>Clicks the ribbon button; the user presses OK in each window it shows (closes one without OK). Returns the windows.</summary>
        static List<Form> ClickAndPressOK(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word, string id)
        {
            var shown = new List<Form>();
            using (var user = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !shown.Contains(f)).ToList())
                    {
                        shown.Add(form);
                        Button ok = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "OK");
                        if (ok != null)
                            ok.PerformClick();
                        else
                            form.Close();
                    }
                };
                user.Start();
                connect.OnWorkSiteAction(new RibbonControl(id, null, word.ActiveWindow));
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
