using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using OfficeStandIn;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// Opening from the DMS (050 WSOpenFiles) as Word reaches it: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050 -> IWSOpenFiles), logged in to
    /// the DMS stand-in; what the user picks in the client's open dialog is the host setting FileOpenDlg.Documents.
    /// </summary>
    public class OpenJobTests
    {
        /// <summary>A document of the logged-in session's preferred database holding text.</summary>
        static IManDocument StoredDocument(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + ".docx");
            File.WriteAllText(file, text);
            IManSession session = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
            IManDocument document = session.PreferredDatabase.CreateDocument();
            document.Description = text;
            object errors = null;
            document = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
            File.Delete(file);
            return document;
        }

        [Fact]
        public void WorkSiteOpen_OpensTheDocumentPickedInTheOpenDialogInWord()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("open me");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));

                // Word shows the document checked out to this user, from its local copy.
                document = document.Database.GetDocument(document.Number, document.Version);
                Assert.True(document.CheckedOut);
                Assert.Equal(StandInFile.FullHostName(document.CheckoutPath), word.ActiveDocument.FullName);
                Assert.Equal("open me", File.ReadAllText(document.CheckoutPath));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void WorkSiteOpen_CancelledInTheOpenDialog_OpensNothing()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                string before = word.ActiveDocument.FullName;
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));

                Assert.Equal(1, word.Documents.Count);
                Assert.Equal(before, word.ActiveDocument.FullName);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    }
}
