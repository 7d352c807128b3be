using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// Compare, combine, refresh and the link commands (050 WSCompareFiles, WSCompareMergeFiles, WSRefreshObject,
    /// WSEditLinks, WSEditImportLinks, WSEditReplaceLinks, WSUpdateLinks, WSCloseLinks) as Word reaches them: a ribbon
    /// button through the add-in's dispatch, logged in to the DMS stand-in. DMS documents are picked in the client's open
    /// dialog stand-in (host setting FileOpenDlg.Documents); the user's part in the add-in's windows is played by a timer.
    /// </summary>
    public class CompareLinkJobTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install");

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

        static Word.Document Open(Word.ApplicationClass word, string name, string text)
        {
            string file = Path.Combine(Dir, name);
            File.WriteAllText(file, text);
            object fileName = file;
            return word.Documents.Open(ref fileName);
        }

        static string Text(Word.Document document)
        {
            return System.Text.Encoding.UTF8.GetString(((Word.DocumentClass)document).Content_Bytes);
        }

        static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        static readonly List<string> Messages = new List<string>();

        /// <summary>Answers the window named once with the action given; message boxes are read and closed.</summary>
        static Timer User(string form = null, Func<Form, bool> answer = null)
        {
            Messages.Clear();
            var answered = new HashSet<Form>();
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "WSMessageBox")).ToList())
                {
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(box) : box.Text);
                    box.Close();
                }
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == form);
                if (shown != null && answered.Contains(shown))
                {
                    // The window did not take the answer: the user gives up.
                    Messages.Add(form + " stayed open");
                    shown.Close();
                }
                else if (shown != null && answer(shown))
                    answered.Add(shown);
            };
            user.Start();
            return user;
        }

        static string Resource(string name)
        {
            return new System.Resources.ResourceManager("Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources",
                typeof(WSCompareFiles).Assembly).GetString(name);
        }

        static Com.weldaVo.WorkSiteOfficeAddins.Connect LoggedIn(Word.ApplicationClass word)
        {
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            return connect;
        }

        static void LogOut(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word)
        {
            HostSettings.Values.Remove("FileOpenDlg.Documents");
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
        }

        /// <summary>The compare/combine dialog: the original and the revision taken from its lists, the result shown in the original.</summary>
        static Func<Form, bool> Pick(string original, string revised)
        {
            return form =>
            {
                Field<ComboBox>(form, "comboBoxOriginal").SelectedItem = original;
                Field<ComboBox>(form, "comboBoxRevised").SelectedItem = revised;
                Field<RadioButton>(form, "FormatFormOriginal").Checked = true;
                // OK. Mono raises FormClosing from the DialogResult setter inside Button.OnClick, before the button's Click
                // handler has resolved the two documents, so a click is refused; the click is played in .NET's order: the
                // Click handler (WSCompareForm.buttonOK1_Click), then the dialog closes with OK.
                form.GetType().GetMethod("buttonOK1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                form.DialogResult = DialogResult.OK;
                return true;
            };
        }

        /// <summary>
        /// A DMS document open in Word (checked out) holding an object linked to a local copy of another DMS document,
        /// recorded as a DMS link of the container in the client's link profile (what Insert Link leaves behind).
        /// Returns the linked object.
        /// </summary>
        static Word.InlineShape LinkedContainer(Word.ApplicationClass word, Com.weldaVo.WorkSiteOfficeAddins.Connect connect, IManDocument source)
        {
            IManDocument container = StoredDocument("container of " + source.Description);
            HostSettings.Values["FileOpenDlg.Documents"] = container.Number.ToString();
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));
            Word.Document document = word.ActiveDocument;
            string copy = Path.Combine(Dir, source.Number + "_" + source.Version + ".docx");
            source.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            object classType = "Word.Document.12", fileName = copy, link = true, icon = false, missing = Type.Missing;
            Word.InlineShape shape = document.InlineShapes.AddOLEObject(ref classType, ref fileName, ref link, ref icon, ref missing, ref missing, ref missing, ref missing);
            new Com.Jaldenex.WorkSite.LinkProfileManagerClass().AddLink(document.FullName, shape.LinkFormat.SourceFullName, source.ObjectID, false);
            return shape;
        }

        /// <summary>
        /// Compare: the two documents are chosen in the add-in's compare dialog (its lists hold the documents open in Word);
        /// Word shows the comparison in the original, as chosen there.
        /// </summary>
        [Fact]
        public void Compare_ShowsTheComparisonOfTheTwoChosenDocumentsInTheOriginal()
        {
            var word = AddinHost.InstalledWord();
            Open(word, "revision.docx", "memo, revised");
            var connect = LoggedIn(word);
            try
            {
                using (User("WSCompareForm", Pick("memo.docx", "revision.docx")))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteCompareDocuments", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Word.Document memo = word.Documents.Cast<Word.Document>().Single(d => d.Name == "memo.docx");
                Assert.Equal("memo, revised", Text(memo));
                Assert.False(memo.Saved);
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>Combine (compare-merge): as compare, with the combine dialog; Word merges the revision into the original.</summary>
        [Fact]
        public void Combine_MergesTheRevisionIntoTheOriginalChosenInTheCombineDialog()
        {
            var word = AddinHost.InstalledWord();
            Open(word, "changes.docx", "memo with changes");
            var connect = LoggedIn(word);
            try
            {
                using (User("WSCompareForm", Pick("memo.docx", "changes.docx")))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteCompareDocuments2", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Word.Document memo = word.Documents.Cast<Word.Document>().Single(d => d.Name == "memo.docx");
                Assert.Equal("memo with changes", Text(memo));
                Assert.False(memo.Saved);
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>Refresh re-reads the profile of the open DMS document (found by its local file) and tells nothing.</summary>
        [Fact]
        public void Refresh_OnAnOpenDmsDocument_ReReadsItsProfileSilently()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                IManDocument document = StoredDocument("refresh me");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));
                string opened = word.ActiveDocument.FullName;

                using (User())
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.RefreshDocument", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Assert.Equal(opened, word.ActiveDocument.FullName);
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>Import needs links to import: a DMS document without any is left as it is and the user told so.</summary>
        [Fact]
        public void ImportLinks_OnADmsDocumentWithoutLinks_TellsTheUserThereAreNone()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                IManDocument document = StoredDocument("no links");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));

                using (User())
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.ImportWorkSiteLinks", null, word.ActiveWindow));

                Assert.Equal(new[] { Resource("IDS_NOLINKSTOIMPORT") }, Messages);
                Assert.True(word.ActiveDocument.Saved);
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>
        /// Edit Links lists the document's DMS links; Download there fetches the linked document's copy from the DMS anew
        /// and the link shows it (a local copy gone stale is replaced).
        /// </summary>
        /// <summary>The file the document's one linked object shows (relinking replaces the object).</summary>
        static string LinkSource(Word.Document document)
        {
            return document.InlineShapes.Cast<Word.InlineShape>().Single().LinkFormat.SourceFullName;
        }

        [Fact]
        public void EditLinks_Download_RelinksToAFreshCopyOfTheLinkedDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                Word.InlineShape shape = LinkedContainer(word, connect, StoredDocument("linked figures"));
                File.WriteAllText(OfficeStandIn.StandInFile.ToLocal(shape.LinkFormat.SourceFullName), "stale figures");

                using (User("EditLinksForm", form =>
                {
                    if (Field<ListView>(form, "lstLinks").SelectedItems.Count == 0)
                        return false;
                    Field<Button>(form, "btnDownLoad").PerformClick();
                    Field<Button>(form, "btnClose").PerformClick();
                    return true;
                }))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.EditWorkSiteLinks", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Assert.Equal("linked figures", File.ReadAllText(OfficeStandIn.StandInFile.ToLocal(LinkSource(word.ActiveDocument))));
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>Replace Links: the link is pointed at another DMS document picked in the client's open dialog.</summary>
        [Fact]
        public void ReplaceLinks_PointsTheLinkAtTheDocumentPickedInTheOpenDialog()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                LinkedContainer(word, connect, StoredDocument("old figures"));
                IManDocument replacement = StoredDocument("new figures");
                HostSettings.Values["FileOpenDlg.Documents"] = replacement.Number.ToString();

                using (User("ReplaceLinksForm", form =>
                {
                    if (Field<ListView>(form, "lstLinks").Items.Count == 0)
                        return false;
                    Field<ListView>(form, "lstLinks").Items[0].Selected = true;
                    Field<Button>(form, "btnReplaceLink").PerformClick();
                    Field<Button>(form, "btnOK").PerformClick();
                    return true;
                }))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.ReplaceWorkSiteLinks", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Assert.Equal("new figures", File.ReadAllText(OfficeStandIn.StandInFile.ToLocal(LinkSource(word.ActiveDocument))));
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>
        /// Update Links: once the linked document is opened (checked out) in Word, the open containers' links to its
        /// downloaded copy are pointed at the opened file. The container's link is first set to the DMS's copy of the
        /// document with Edit Links > Download.
        /// </summary>
        [Fact]
        public void UpdateLinks_PointsTheOpenContainersLinkAtTheOpenedLinkedDocument()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                IManDocument source = StoredDocument("figures to open");
                LinkedContainer(word, connect, source);
                Word.Document container = word.ActiveDocument;
                using (User("EditLinksForm", form =>
                {
                    if (Field<ListView>(form, "lstLinks").SelectedItems.Count == 0)
                        return false;
                    Field<Button>(form, "btnDownLoad").PerformClick();
                    Field<Button>(form, "btnClose").PerformClick();
                    return true;
                }))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.EditWorkSiteLinks", null, word.ActiveWindow));
                HostSettings.Values["FileOpenDlg.Documents"] = source.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));
                string opened = word.ActiveDocument.FullName;

                using (User())
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.UpdateWorkSiteLinks", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Assert.Equal(opened, LinkSource(container));
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>Close Links closes the linked documents open in Word beside the active one.</summary>
        [Fact]
        public void CloseLinks_ClosesTheOpenSourceOfTheActiveDocumentsLink()
        {
            var word = AddinHost.InstalledWord();
            var connect = LoggedIn(word);
            try
            {
                Word.InlineShape shape = LinkedContainer(word, connect, StoredDocument("source to close"));
                Word.Document container = word.ActiveDocument;
                object source = shape.LinkFormat.SourceFullName;
                word.Documents.Open(ref source);
                container.Activate();
                int open = word.Documents.Count;

                using (User())
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.CloseWorkSiteLinks", null, word.ActiveWindow));

                Assert.Empty(Messages);
                Assert.Equal(open - 1, word.Documents.Count);
                Assert.DoesNotContain(word.Documents.Cast<Word.Document>(), d => d.FullName == (string)source);
            }
            finally
            {
                LogOut(connect, word);
            }
        }

        /// <summary>
        /// The file operation each command hands the add-in is the one the add-in's dispatch (052 WSCommandManager.FileHandlers.cs)
        /// branches on: Word compare -> compare of the two chosen documents, PowerPoint compare -> merge of the one chosen
        /// presentation, combine -> combine, and the link commands their own branches.
        /// </summary>
        [Fact]
        public void FileOperations_OfTheCompareAndLinkCommands_AreTheOnesTheDispatchBranchesOn()
        {
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationCompare, new WSCompareFiles().AttemptFileOperation);
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationMerge, EnumAttemptFileOperation.READ_ONLY | EnumAttemptFileOperation.NO_CLOSE_DOC);
            Assert.Equal(EnumAttemptFileOperation.DoComparePresentation, EnumAttemptFileOperation.EnumAttemptFileOperationMerge);
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationCombine, new WSCompareMergeFiles().AttemptFileOperation);
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationEditLinks, new WSEditLinks().AttemptFileOperation);
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationImportLinks, new WSEditImportLinks().AttemptFileOperation);
            Assert.Equal(EnumAttemptFileOperation.EnumAttemptFileOperationReplaceLinks, new WSEditReplaceLinks().AttemptFileOperation);
        }

        /// <summary>Relinking Word's inline link to a source Word cannot link loses the link (050 MiscUtilC.cs): the error is shown.</summary>
        [Fact]
        public void ChangeWordLinkSource_ToASourceWordCannotLink_TellsTheUser()
        {
            var word = AddinHost.InstalledWord();
            AddinHost.Connect(word);
            File.WriteAllText(Path.Combine(Dir, "figures.docx"), "figures");
            object classType = "Word.Document.12", fileName = Path.Combine(Dir, "figures.docx"), link = true, icon = false, missing = Type.Missing;
            word.ActiveDocument.InlineShapes.AddOLEObject(ref classType, ref fileName, ref link, ref icon, ref missing, ref missing, ref missing, ref missing);

            const string Options = @"Software\Jaldenex\WorkSite\8.0\Integration\Options";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Options))
                key.SetValue("ShowExceptionMessageBox", 1);  // the client's option to show the add-in's errors
            try
            {
                using (User())
                    Assert.False(new MiscUtil().ChangeWordLinkSource(LinkSource(word.ActiveDocument), Path.Combine(Dir, "missing.docx"), word.ActiveDocument));
            }
            finally
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Options))
                    key.DeleteValue("ShowExceptionMessageBox", false);
            }

            Assert.Single(Messages);
        }
    }
}
