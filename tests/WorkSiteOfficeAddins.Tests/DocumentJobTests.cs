using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The document jobs of part 050 reached as Word reaches them, on a document the DMS client checked out for the add-in
    /// (its portable folder, a profile beside the file): a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050 -> its IWS* interface), or Word's
    /// own events (open, close). Logged in to the DMS stand-in; each test logs out again.
    /// </summary>
    public class DocumentJobTests
    {
        [Fact]
        public void DocumentCaption_ShowsNumberVersionDatabaseAndDescriptionOfTheOpenDmsDocument()
        {
            WithDmsDocument("Tender", null, (word, connect, document) =>
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.DocumentCaption", null, word.ActiveWindow));

                Assert.Equal("#" + document.Number + "v1<" + document.Database.Name + "> - Tender", word.ActiveWindow.Caption);
            });
        }

        [Fact]
        public void Caption_OfADocumentWithoutDescription_LeavesOutTheSeparator()
        {
            WithDmsDocument("", null, (word, connect, document) =>
                Assert.Equal("#" + document.Number + "v1<" + document.Database.Name + ">", word.ActiveWindow.Caption));
        }

        [Fact]
        public void Caption_OfADeclaredDocument_EndsWithTheDeclaredMarker()
        {
            WithDmsDocument("Lease", d => d.SetAttributeByID(imProfileAttributeID.imProfileIndexable, "Y"), (word, connect, document) =>
                Assert.Equal("#" + document.Number + "v1<" + document.Database.Name + "> - Lease<Declared.>", word.ActiveWindow.Caption));
        }

        [Fact]
        public void UnlockDocument_UndoesTheCheckout_AndWordGoesOnWithALocalCopy()
        {
            WithDmsDocument("Tender", null, (word, connect, document) =>
            {
                string checkedOut = word.ActiveDocument.FullName;

                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.UnlockDocument", null, word.ActiveWindow));

                Assert.False(document.Database.GetDocument(document.Number, document.Version).CheckedOut);
                Assert.NotEqual(checkedOut, word.ActiveDocument.FullName);
                Assert.Equal(Path.GetFileName(checkedOut.Replace('\\', '/')), word.ActiveWindow.Caption);
            });
        }

        [Fact]
        public void EditWSProfile_SavesWhatTheUserChangedInTheProfileDialog()
        {
            ComActivation.HostSettings.Values["EditProfileDlg.Description"] = "Tender (signed)";
            try
            {
                WithDmsDocument("Tender", null, (word, connect, document) =>
                {
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.EditWSProfile", null, word.ActiveWindow));

                    Assert.Equal("Tender (signed)", document.Database.GetDocument(document.Number, document.Version).Description);
                });
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("EditProfileDlg.Description");
            }
        }

        [Fact]
        public void SendWorkSiteCopy_MailsACopyOfTheOpenDmsDocument()
        {
            string outbox = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            ComActivation.HostSettings.Values["MailOutbox"] = outbox;
            try
            {
                WithDmsDocument("Tender", null, (word, connect, document) =>
                {
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.SendWorkSiteCopy2", null, word.ActiveWindow));

                    string mail = Assert.Single(Directory.GetDirectories(outbox));
                    Assert.StartsWith("Subject: Tender", File.ReadAllText(Path.Combine(mail, "message.txt")));
                    string attachment = Assert.Single(Directory.GetFiles(mail), f => Path.GetFileName(f) != "message.txt");
                    Assert.Equal("text of Tender", File.ReadAllText(attachment));
                });
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("MailOutbox");
            }
        }

        /// <summary>
        /// Closing the document in Word queues it for the add-in's close handler (050 WSFilehandler), which runs from the
        /// add-in's timer: the file as the user last saved it replaces the checked-out version in the DMS (no new version),
        /// the checkout is released, and Word's recent files get a link file for the DMS document (made from the client's
        /// "New" template).
        /// </summary>
        [Fact]
        public void Close_ChecksTheSavedDmsDocumentInOverTheOriginal_AndReleasesTheCheckout()
        {
            string templates = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install", "New");
            Directory.CreateDirectory(templates);
            File.WriteAllText(Path.Combine(templates, "Blank.docx"), "");
            try
            {
                WithDmsDocument("Tender", null, (word, connect, document) =>
                {
                    string name = word.ActiveDocument.FullName;
                    ((Word.DocumentClass)word.ActiveDocument).Content_Bytes = System.Text.Encoding.UTF8.GetBytes("text of Tender, signed");

                    CloseAnswering("Yes", word, document);

                    Assert.DoesNotContain(word.Documents.Cast<Word.Document>(), d => d.FullName == name);
                    IManDocument latest = document.Database.GetDocument(document.Number, 0);
                    Assert.False(latest.CheckedOut);
                    Assert.Equal(document.Version, latest.Version);
                    Assert.Equal("text of Tender, signed", Content(latest));
                    Assert.Equal(document.Number + "_" + document.Version + "_Tender.docx", word.RecentFiles.Cast<Word.RecentFile>().First().Name);
                });
            }
            finally
            {
                Directory.Delete(templates, true);
            }
        }

        [Fact]
        public void Close_WithoutSavingTheChanges_ChecksTheDocumentInAsItWas()
        {
            WithDmsDocument("Tender", null, (word, connect, document) =>
            {
                ((Word.DocumentClass)word.ActiveDocument).Content_Bytes = System.Text.Encoding.UTF8.GetBytes("text of Tender, signed");

                CloseAnswering("No", word, document);

                IManDocument latest = document.Database.GetDocument(document.Number, 0);
                Assert.False(latest.CheckedOut);
                Assert.Equal(document.Version, latest.Version);
                Assert.Equal("text of Tender", Content(latest));
            });
        }

        /// <summary>A declared document is not replaced: closing it checks the saved file in as a new version.</summary>
        [Fact]
        public void Close_OfADeclaredDocument_ChecksTheSavedFileInAsANewVersion()
        {
            WithDmsDocument("Lease", d => d.SetAttributeByID(imProfileAttributeID.imProfileIndexable, "Y"), (word, connect, document) =>
            {
                ((Word.DocumentClass)word.ActiveDocument).Content_Bytes = System.Text.Encoding.UTF8.GetBytes("text of Lease, signed");

                CloseAnswering("Yes", word, document);

                IManDocument latest = document.Database.GetDocument(document.Number, 0);
                Assert.Equal(document.Version + 1, latest.Version);
                Assert.Equal("text of Lease, signed", Content(latest));
                IManDocument original = document.Database.GetDocument(document.Number, document.Version);
                Assert.False(original.CheckedOut);
                Assert.Equal("text of Lease", Content(original));
            });
        }

        /// <summary>
        /// Word's open (ConnectWord.DocumentOpen) marks a document saved where its extension is in the extensions list
        /// DisableSavePromptOnCloseExt under ...\Integration (ConnectWord.IsSavePormptDisabled): the user's list wins, the
        /// machine's serves only where the user has none.
        /// </summary>
        [Fact]
        public void SavePromptExtensions_OfTheUser_WinOverTheMachines()
        {
            const string Integration = @"Software\Jaldenex\WorkSite\8.0\Integration";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Integration))
                key.SetValue("DisableSavePromptOnCloseExt", "docx");
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Integration))
                key.SetValue("DisableSavePromptOnCloseExt", "xlsx");
            try
            {
                var connect = AddinHost.Connect(AddinHost.InstalledWord());
                const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;
                Type addin = typeof(Com.weldaVo.WorkSiteOfficeAddins.WSCommandManager);
                object helper = addin.GetField("_applicationHelper", Own).GetValue(AddinHost.CommandManager(connect));
                object connectWord = addin.Assembly.GetType("Com.weldaVo.WorkSiteOfficeAddins.ApplicationHelper").GetField("_ConnectWord", Own).GetValue(helper);

                Assert.True((bool)typeof(Com.weldaVo.WorkSiteOfficeAddins.ConnectWord).GetMethod("IsSavePormptDisabled", Own).Invoke(connectWord, new object[] { ".docx" }));
            }
            finally
            {
                foreach (Microsoft.Win32.RegistryKey hive in new[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine })
                    using (Microsoft.Win32.RegistryKey key = hive.OpenSubKey(Integration, true))
                        key.DeleteValue("DisableSavePromptOnCloseExt");
            }
        }

        /// <summary>
        /// Delete (ribbon Jaldenex.DeleteDocument -> 050 WSDeleteDoc) releases the open document's checkout and deletes it
        /// from the DMS, with its local copy; from the ribbon only an empty document (the command's zero-byte condition).
        /// </summary>
        [Fact]
        public void DeleteDocument_DeletesTheOpenEmptyDmsDocumentAndItsLocalCopy()
        {
            WithDmsDocument("Draft", null, (word, connect, document) =>
            {
                string name = word.ActiveDocument.FullName;

                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.DeleteDocument", null, word.ActiveWindow));

                Assert.Null(document.Database.GetDocument(document.Number, document.Version));
                Assert.False(File.Exists(name));
            }, "");
        }

        /// <summary>The ribbon leaves WSDeleteDoc's zero-byte condition on (WSDeleteDoc.cs:159): a document with content stays.</summary>
        [Fact]
        public void DeleteDocument_FromTheRibbon_LeavesADocumentWithContentCheckedOut()
        {
            WithDmsDocument("Tender", null, (word, connect, document) =>
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.DeleteDocument", null, word.ActiveWindow));

                IManDocument kept = document.Database.GetDocument(document.Number, document.Version);
                Assert.NotNull(kept);
                Assert.True(kept.CheckedOut);
                Assert.Equal("text of Tender", Content(kept));
            });
        }

        /// <summary>
        /// Closes the open DMS document in Word, the user pressing the named button of the add-in's save prompt, and waits
        /// (up to 10 s) for the add-in's timer to have handed it to the close handler.
        /// </summary>
        static void CloseAnswering(string button, Word.ApplicationClass word, IManDocument document)
        {
            using (var user = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                };
                user.Start();
                object save = false, missing = Type.Missing;
                word.ActiveDocument.Close(ref save, ref missing, ref missing);
                for (int i = 0; i < 100 && document.Database.GetDocument(document.Number, document.Version).CheckedOut; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        static string Content(IManDocument document)
        {
            string copy = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + "." + document.Extension);
            document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            try
            {
                return File.ReadAllText(copy);
            }
            finally
            {
                File.Delete(copy);
            }
        }

        /// <summary>
        /// Logs in, puts a new DMS document (description, profile changes, text) checked out in Word, runs the test, logs out.
        /// </summary>
        static void WithDmsDocument(string description, Action<IManDocument> profile, Action<Word.ApplicationClass, Com.weldaVo.WorkSiteOfficeAddins.Connect, IManDocument> test, string text = null)
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                test(word, connect, OpenFromPortable(word, description, profile, text));
            }
            finally
            {
                ComActivation.HostSettings.Values.Remove("PortableDir");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>
        /// A new DMS document checked out as the DMS client checks out for the add-in: into its portable folder
        /// (&lt;portable&gt;/&lt;database&gt;/&lt;user&gt;/&lt;number&gt;_&lt;version&gt;.docx, the host setting PortableDir) beside its
        /// profile, then opened in Word. Its text is "text of " and the description unless given.
        /// </summary>
        internal static IManDocument OpenFromPortable(Word.ApplicationClass word, string description, Action<IManDocument> profileChange = null, string text = null)
        {
            IManSession session = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
            string portable = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            ComActivation.HostSettings.Values["PortableDir"] = portable;
            Directory.CreateDirectory(portable);
            string file = Path.Combine(portable, "new.docx");
            File.WriteAllText(file, text ?? "text of " + description);
            IManDocument doc = session.PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            profileChange?.Invoke(doc);
            object errors = null;
            doc = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            File.Delete(file);

            string dir = Path.Combine(portable, doc.Database.Name, session.UserID);
            Directory.CreateDirectory(dir);
            string local = Path.Combine(dir, doc.Number + "_" + doc.Version + ".docx");
            ((DocumentImpl)doc).CheckOut(local, default(imCheckOutOptions), DateTime.MaxValue, null);
            var prf = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass { ProfilePath = Path.ChangeExtension(local, ".prf") };
            prf.LoadProfile(doc, 0);
            prf.Save(null);
            object name = local;
            word.Documents.Open(ref name);
            return doc;
        }
    }
}
