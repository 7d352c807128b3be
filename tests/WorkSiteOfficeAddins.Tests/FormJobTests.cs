using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jaldenex.Worksite.Office.Controls;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The add-in's own windows reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class), with the DMS client installed and the user logged in to
    /// the DMS stand-in. The user's part in the windows (which button, which list entry) is played by a timer that
    /// answers each window as it comes up.
    /// </summary>
    public class FormJobTests
    {
        /// <summary>A field of a form, declared on the form's class or one of its bases (the designer half).</summary>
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

        static Form Shown(string typeName)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == typeName);
        }

        /// <summary>The texts of the message boxes the user closed during the job (a test with no one at the screen).</summary>
        static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        static string Texts(Control control)
        {
            return control.Text + " " + string.Join(" ", control.Controls.Cast<Control>().Select(Texts));
        }

        /// <summary>
        /// Answers each modal window named in the table with the action given while the job runs; a message box (Mono's or
        /// the add-in's WSMessageBox) is read and closed.
        /// </summary>
        static Timer User(params (string form, Action<Form> answer)[] answers)
        {
            Messages.Clear();
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "WSMessageBox")).ToList())
                {
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(box) : Texts(box));
                    box.Close();
                }
                foreach (var (form, answer) in answers)
                {
                    Form shown = Shown(form);
                    if (shown != null)
                        answer(shown);
                }
            };
            user.Start();
            return user;
        }

        static Word.Document Open(Word.ApplicationClass word, string name, string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install", name);
            File.WriteAllText(file, text);
            object fileName = file;
            return word.Documents.Open(ref fileName);
        }

        /// <summary>A text of part 050's resources (the commands' messages).</summary>
        static string Resource(string name)
        {
            return new System.Resources.ResourceManager("Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources",
                Assembly.Load("Com.weldaVo.WorkSiteOfficeAddinExt")).GetString(name);
        }

        [Fact]
        public void MailMerge_MakesTheActiveDocumentAFormLetterWithTheChosenDataSource()
        {
            var word = AddinHost.InstalledWord();
            Word.Document addresses = Open(word, "addresses.docx", "Name\tCity\nAnn\tLeeds\n");
            Word.Document letter = Open(word, "letter.docx", "Dear customer");
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                // The mail-merge window stays open beside the document (modeless).
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteMailMerge", null, word.ActiveWindow));
                Form mailMerge = Shown("WSMailMerge");
                Assert.NotNull(mailMerge);

                // The user makes the active document a form letter, then takes the open addresses document as its data
                // source and goes on to edit the main document.
                using (User(("MMSelectMain", f => Field<Button>(f, "btnActive").PerformClick()),
                            ("MMSelectDataHeaderDoc", f =>
                            {
                                Field<ListBox>(f, "lstOpenDocs").SelectedItem = addresses.ActiveWindow.Caption;
                                Field<Button>(f, "cmdOpen").PerformClick();
                            }),
                            ("MMEditMainDoc", f => Field<Button>(f, "IDOK").PerformClick())))
                {
                    Field<ToolStripMenuItem>(mailMerge, "mnuFormLetters").PerformClick();
                    Field<Button>(mailMerge, "cmdDataDoc").PerformClick();
                }

                Assert.Empty(Messages);
                Assert.Equal(Word.WdMailMergeMainDocType.wdFormLetters, letter.MailMerge.MainDocumentType);
                Assert.Equal(addresses.FullName, letter.MailMerge.DataSource.Name);
                Assert.False(mailMerge.Visible);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>
        /// The mail-merge window names a main document of 40 characters or more by its leading part up to the last backslash
        /// in its first 36 characters, then "\...\" and the file name.
        /// </summary>
        [Fact]
        public void MailMerge_ShowsALongMainDocumentNameUpToAFolderAndTheFileName()
        {
            var word = AddinHost.InstalledWord();
            Word.Document letter = Open(word, "letter.docx", "Dear customer");
            letter.MailMerge.MainDocumentType = Word.WdMailMergeMainDocType.wdFormLetters;
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteMailMerge", null, word.ActiveWindow));
                Form mailMerge = Shown("WSMailMerge");

                // \tmp\worksiteofficeaddins-tests\install\letter.docx: its first 36 characters end in ...-tests\inst.
                string folder = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests").Replace('/', '\\');
                Assert.Equal(folder + "\\...\\letter.docx", Field<Label>(mailMerge, "lblMainDoc").Text);
                mailMerge.Close();
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    
        /// <summary>
        /// Word 2007: Edit Profile shows the profile in a task pane above the document (Connect.ShowWorksiteProperties) instead
        /// of the profile dialog. The pane is the part 055 control Office creates from its ProgId; its values come from the
        /// command table's OnUpdateProfileInfoBar class (WSEditProfile2), which tells the user that a local document has
        /// no profile, and the pane then shows no values.
        /// </summary>
        [Fact]
        public void PropertiesPane_InWord2007_OpensAboveTheDocumentWithTheProfileHandlersValues()
        {
            var word = AddinHost.InstalledWord();
            word.Set("Version", "12.0");
            var connect = AddinHost.Connect(word);
            var panes = new CTPFactory(word);
            connect.CTPFactoryAvailable(panes);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                using (User())
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.EditWSProfile", null, word.ActiveWindow));

                CustomTaskPane pane = panes.Panes.Single();
                Assert.True(pane.Visible);
                Assert.Equal(MsoCTPDockPosition.msoCTPDockPositionTop, pane.DockPosition);
                var bar = Assert.IsType<PropertiesBarControl>(pane.ContentControl);
                Assert.Equal("", ((IPropertiesBarControl)bar).Description);
                Assert.Equal(new[] { Resource("IDS_NOT_WORKSITE_PROFILE_ONLINE").Replace("%1", word.ActiveDocument.FullName) }, Messages);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>
        /// The link commands look for DMS links in the active document before anything else (050 MiscUtil.SessionsCaptions.cs
        /// weldaVoLinksInDocument: linked OLE objects and LINK/INCLUDETEXT/INCLUDEPICTURE fields) and import needs a
        /// document stored in the DMS: on a plain local document the user is told so and nothing changes.
        /// </summary>
        [Fact]
        public void Links_OnALocalDocumentWithoutDmsLinks_TellTheUserAndLeaveItUnchanged()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                foreach (var (id, message) in new[] { ("Jaldenex.EditWorkSiteLinks", "IDS_NOWELDAVOLINKS"), ("Jaldenex.ReplaceWorkSiteLinks", "IDS_NOWELDAVOLINKS"),
                                                      ("Jaldenex.ImportWorkSiteLinks", "IDS_MUSTSAVEDOCUMENTIMPORT") })
                {
                    using (User())
                        connect.OnWorkSiteAction(new RibbonControl(id, null, word.ActiveWindow));
                    Assert.Equal(new[] { Resource(message) }, Messages);
                }
                Assert.True(word.ActiveDocument.Saved);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    }
}
