using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The insert jobs of part 050 (insert file, link, link as icon, picture, hyperlink, footer) as Word reaches them: a
    /// ribbon button through the add-in's dispatch (Connect.OnWorkSiteAction -> the command table's class, created by name
    /// from 050 -> IWSFilesHandler / IWSFooter -> ConnectWord), logged in to the DMS stand-in; what the user picks in the
    /// client's open dialog is the host settings FileOpenDlg.Documents and FileOpenDlg.Command.
    /// </summary>
    public class InsertJobTests
    {
        /// <summary>A document of the logged-in session's preferred database holding text.</summary>
        static IManDocument StoredDocument(string text, string extension = ".docx", byte[] content = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(file, content ?? Encoding.UTF8.GetBytes(text));
            IManSession session = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
            IManDocument document = session.PreferredDatabase.CreateDocument();
            document.Description = text;
            object errors = null;
            document = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
            File.Delete(file);
            return document;
        }

        static string Text(Word.Document document)
        {
            return Encoding.UTF8.GetString(((Word.DocumentClass)document).Content_Bytes);
        }

        /// <summary>Opens a stored document in Word from the DMS (the open job), so that the active document is a DMS one.</summary>
        static IManDocument OpenFromDms(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word, string text)
        {
            IManDocument document = StoredDocument(text);
            HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
            try
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
            }
            return document;
        }

        /// <summary>Clicks the ribbon button with the user's picks in the client's open dialog (document numbers, command).</summary>
        static void Click(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word, string id, IManDocument picked, string command)
        {
            HostSettings.Values["FileOpenDlg.Documents"] = picked.Number.ToString();
            if (command != null)
                HostSettings.Values["FileOpenDlg.Command"] = command;
            try
            {
                connect.OnWorkSiteAction(new RibbonControl(id, null, word.ActiveWindow));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                HostSettings.Values.Remove("FileOpenDlg.Command");
            }
        }

        /// <summary>The user presses the named button of the window (a form of the given type) when it shows.</summary>
        static Timer User(string form, string button)
        {
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == form);
                if (shown != null)
                    ((Button)shown.GetType().GetField(button, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(shown)).PerformClick();
            };
            user.Start();
            return user;
        }

        static Word.InlineShape[] Shapes(Word.Document document)
        {
            return document.InlineShapes.Cast<Word.InlineShape>().ToArray();
        }

        /// <summary>A small PNG picture (1x1 pixel).</summary>
        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        [Fact]
        public void InsertFile_InsertsACopyOfTheDocumentPickedInTheDialogIntoTheActiveDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument(" and more");
                Click(connect, word, "Jaldenex.WorkSiteFile", document, "1"); // "&Insert Copy"

                Assert.Equal("memo and more", Text(word.ActiveDocument));
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertLink_InsertsAnObjectLinkedToTheDocumentPickedInTheDialog()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                OpenFromDms(connect, word, "container");
                IManDocument linked = StoredDocument("linked");
                Click(connect, word, "Jaldenex.InsertWorkSiteLink", linked, "0"); // latest version

                Word.InlineShape shape = Assert.Single(Shapes(word.ActiveDocument));
                Assert.Equal(Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject, shape.Type);
                Assert.Equal("linked", File.ReadAllText(OfficeStandIn.StandInFile.ToLocal(shape.LinkFormat.SourceFullName)));
                Assert.False(shape.OLEFormat.DisplayAsIcon);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertLinkAsIcon_InsertsALinkedObjectShownAsAnIconLabelledWithTheDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                OpenFromDms(connect, word, "container");
                IManDocument linked = StoredDocument("shown as icon");
                Click(connect, word, "Jaldenex.InsertWorkSiteLinkAsIcon", linked, "0");

                Word.InlineShape shape = Assert.Single(Shapes(word.ActiveDocument));
                Assert.Equal(Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject, shape.Type);
                Assert.True(shape.OLEFormat.DisplayAsIcon);
                // Labelled with the picked document's description.
                Assert.Equal("shown as icon", shape.OLEFormat.IconLabel);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertPicture_InsertsThePicturePickedInTheDialogIntoTheActiveDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument picture = StoredDocument("picture", ".png", Png);
                Click(connect, word, "Jaldenex.InsertWorkSitePicture", picture, "1"); // "&Insert"

                Word.InlineShape shape = Assert.Single(Shapes(word.ActiveDocument));
                Assert.Equal(Word.WdInlineShapeType.wdInlineShapePicture, shape.Type);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertHyperLink_AddsAHyperlinkToTheDocumentPickedInTheDialog()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument target = StoredDocument("target");
                using (User("HyperLinkForm", "btnOK"))
                    Click(connect, word, "Jaldenex.InsertWorkSiteHyperLink", target, "0");

                // The link to the picked document, its text the document's description (offered in the dialog).
                Word.Hyperlink link = Assert.Single(word.ActiveDocument.Hyperlinks.Cast<Word.Hyperlink>());
                Assert.Contains(target.Number.ToString(), link.Address);
                Assert.Equal("target", link.TextToDisplay);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertFooter_PutsTheDocumentsDescriptionNumberAndVersionIntoTheFooter()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = OpenFromDms(connect, word, "minutes");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.InsertFooter", null, word.ActiveWindow));

                Word.HeaderFooter footer = word.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                Assert.Equal("minutes:" + document.Number + "_" + document.Version + " \r", footer.Range.Text);
                Assert.Equal("minutes", Text(word.ActiveDocument));
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void InsertFooter_DocumentWithoutDescription_FooterIsNumberAndVersionAlone()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = OpenFromDms(connect, word, "");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.InsertFooter", null, word.ActiveWindow));

                Word.HeaderFooter footer = word.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                Assert.Equal(document.Number + "_" + document.Version + " \r", footer.Range.Text);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    }
}
