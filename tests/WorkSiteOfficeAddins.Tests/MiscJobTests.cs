using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using OfficeStandIn;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// More of part 050's commands reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050), with the DMS client installed
    /// and the user logged in to the DMS stand-in; a document of the DMS is opened through the add-in's own open command
    /// (the client's open dialog picks it: host setting FileOpenDlg.Documents).
    /// </summary>
    public class MiscJobTests
    {
        /// <summary>A document of the logged-in session's preferred database holding text.</summary>
        static IManDocument StoredDocument(string text, string extension = ".docx")
        {
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, text);
            IManSession session = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected);
            IManDocument document = session.PreferredDatabase.CreateDocument();
            document.Description = text;
            object errors = null;
            document = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
            File.Delete(file);
            return document;
        }

        /// <summary>Opens the DMS document in Word as the user does: the add-in's open command, picked in the open dialog.</summary>
        static void OpenFromDms(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, Word.ApplicationClass word, IManDocument document)
        {
            HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
            try
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, word.ActiveWindow));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
            }
        }

        /// <summary>
        /// Office's part when a built-in command runs (CommandBars.ExecuteMso): a command the add-in's ribbon takes over
        /// (customUI commands/command idMso) goes to the add-in's onAction for it, with the built-in command's id.
        /// </summary>
        static bool RunBuiltInCommand(Com.weldaVo.WorkSiteOfficeAddins.Connect connect, string ribbonId, string idMso, object context)
        {
            XElement command = XDocument.Parse(connect.GetCustomUI(ribbonId)).Descendants()
                .Single(e => e.Name.LocalName == "command" && (string)e.Attribute("idMso") == idMso);
            object[] arguments = { new RibbonControl(idMso, null, context), false };
            connect.GetType().GetMethod((string)command.Attribute("onAction")).Invoke(connect, arguments);
            return (bool)arguments[1];
        }

        [Fact]
        public void SaveAsNewVersion_StoresTheEditedDocumentAsTheNextVersion()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("first draft");
                OpenFromDms(connect, word, document);
                word.Selection.TypeText(", second draft");

                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.SaveAsNewVersion", null, word.ActiveWindow));

                IManDocument version = document.Database.GetDocument(document.Number, 2);
                Assert.NotNull(version);
                string copy = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + ".docx");
                version.GetCopy(copy, imGetCopyOptions.imNativeFormat);
                Assert.Equal("first draft, second draft", File.ReadAllText(copy));
                File.Delete(copy);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>
        /// Convert on a DMS document in Word 97-2003 format: the ribbon's convert button runs Word's own upgrade command,
        /// which the add-in takes over (WSCommandManager.OnActionConvert -> the command table's Jaldenex.FileConversion,
        /// 050 WSFileConversion) and cancels, so Word does not upgrade the DMS document's local copy itself. The command
        /// converts the copy, keeps it under its old name and notes the database's type for the new format; when the user
        /// closes the document and checks it in (the close handler, 050 WSFilehandler), the DMS document takes that type.
        /// </summary>
        [Fact]
        public void Convert_OfADmsDocument_GivesItTheNewFormatsTypeWhenCheckedInOnClose()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("old format", ".doc");
                OpenFromDms(connect, word, document);
                string name = word.ActiveDocument.FullName;
                Assert.Equal("WORD", document.Type.Name);

                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteUpgradeDocument", null, word.ActiveWindow));
                Assert.Equal("UpgradeDocument", ((CommandBarsClass)word.CommandBars).Executed.Last());
                bool cancelled = RunBuiltInCommand(connect, "Microsoft.Word.Document", "UpgradeDocument", word.ActiveWindow);

                Assert.True(cancelled);
                Assert.Equal(name, word.ActiveDocument.FullName);
                object save = false, missing = Type.Missing;
                using (Press("Yes"))
                {
                    word.ActiveDocument.Close(ref save, ref missing, ref missing);
                    for (int i = 0; i < 100 && document.CheckedOut; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                        document = document.Database.GetDocument(document.Number, document.Version);
                    }
                }
                Assert.False(document.CheckedOut);
                Assert.Equal("WORDX", document.Type.Name);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>The user at the screen presses the named button of each message box that comes up.</summary>
        static Timer Press(string button)
        {
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            };
            user.Start();
            return user;
        }

        /// <summary>
        /// Recording a print (050 WSRecordFilePrint, the command table's WSRecordFilePrint that 052's FilePrintOut hands
        /// the printed file to, its page count as the file type): online, the print goes into the DMS document's history
        /// with the pages printed (MiscUtil.LinkSelection.cs RecordAuditTrial). (Through Word's print command it is not reached here:
        /// 052 hands prints over only in portable mode, WSCommandManager_0041.cs:558/:641-646, and the command records only
        /// online, WSRecordFilePrint.cs:394; the mode is re-read only for a subscriber of its OnSnapConnect, :383, and 052
        /// does not subscribe the print handler, :520-528.)
        /// </summary>
        [Fact]
        public void RecordFilePrint_Online_PutsThePrintInTheDmsDocumentsHistory()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("to print");
                OpenFromDms(connect, word, document);
                var print = new Com.weldaVo.WorkSiteOfficeAddinExt.WSRecordFilePrint
                {
                    ApplicationObject = word,
                    ApplicationName = "WORD",
                    ApplicationMode = Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.Online,
                    ActiveFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile { FullName = word.ActiveDocument.FullName, FileType = "3" },
                };
                bool cancel = false;

                Assert.True(print.Execute(ref cancel));

                document = document.Database.GetDocument(document.Number, document.Version);
                var history = new System.Collections.Generic.List<StoreHistory>();
                for (var entries = ((HistoryListImpl)document.HistoryList).GetEnumerator(); entries.MoveNext(); )
                    history.Add((StoreHistory)entries.Current);
                // the event the add-in records a print under (MiscUtil.LinkSelection.cs:110)
                StoreHistory printed = Assert.Single(history, h => h.Activity == 10);
                Assert.Equal(3, printed.PagesPrinted);
                Assert.Equal("WORD", printed.Application);
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>A field of a form, declared on its class or a base (the designer half).</summary>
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

        /// <summary>The texts of the message boxes the user closed while the job ran.</summary>
        static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The user at the screen: answers each window named as it comes up while the job runs; a message box (Mono's or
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
                    Messages.Add(text != null ? (string)text.GetValue(box) : box.Text);
                    box.Close();
                }
                foreach (var (form, answer) in answers)
                {
                    Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == form);
                    if (shown != null)
                        answer(shown);
                }
            };
            user.Start();
            return user;
        }

        /// <summary>A text of part 050's resources (the commands' messages).</summary>
        static string Resource(string name)
        {
            return new System.Resources.ResourceManager("Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources",
                Assembly.Load("Com.weldaVo.WorkSiteOfficeAddinExt")).GetString(name);
        }

        /// <summary>
        /// Mail merge with its data source from the DMS: in the data-source window the user picks "from the DMS" (050
        /// WSSelectMailMergeSource through the command table's MailMergeDataHeaderSource), then the document in the client's
        /// open dialog; the active document becomes a form letter whose data source is that DMS document's local copy.
        /// </summary>
        [Fact]
        public void MailMergeSourceFromTheDms_MakesTheDmsDocumentTheFormLettersDataSource()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            try
            {
                IManDocument addresses = StoredDocument("Name\tCity\nAnn\tLeeds\n");
                Word.Document letter = word.ActiveDocument;
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteMailMerge", null, word.ActiveWindow));
                Form mailMerge = Application.OpenForms.Cast<Form>().Single(f => f.Visible && f.GetType().Name == "WSMailMerge");

                // The open dialog's first command (select the file) on the addresses document.
                HostSettings.Values["FileOpenDlg.Documents"] = addresses.Number.ToString();
                HostSettings.Values["FileOpenDlg.Command"] = "1";
                using (User(("MMSelectMain", f => Field<Button>(f, "btnActive").PerformClick()),
                            ("MMSelectDataHeaderDoc", f => Field<Button>(f, "cmdSelect").PerformClick()),
                            ("MMEditMainDoc", f => Field<Button>(f, "IDOK").PerformClick())))
                {
                    Field<ToolStripMenuItem>(mailMerge, "mnuFormLetters").PerformClick();
                    Field<Button>(mailMerge, "cmdDataDoc").PerformClick();
                }

                Assert.Equal(Word.WdMailMergeMainDocType.wdFormLetters, letter.MailMerge.MainDocumentType);
                string source = letter.MailMerge.DataSource.Name;
                Assert.Equal("Name\tCity\nAnn\tLeeds\n", File.ReadAllText(StandInFile.ToLocal(source)));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                HostSettings.Values.Remove("FileOpenDlg.Command");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        /// <summary>
        /// Open and repair from the DMS in Excel: the user picks the open dialog's command 4 (offered to Word and Excel
        /// only, 050 WSOpenFiles), the add-in asks whether to repair or extract the workbook (ExcelRepairExtractForm) and
        /// Excel opens the checked-out copy.
        /// </summary>
        [Fact]
        public void OpenAndRepair_InExcel_AsksToRepairOrExtract_ThenOpensTheCheckedOutWorkbook()
        {
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            var excel = new Excel.ApplicationClass();
            var connect = AddinHost.Connect(excel);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("figures", ".xlsx");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                HostSettings.Values["FileOpenDlg.Command"] = "4";
                bool asked = false;
                using (User(("ExcelRepairExtractForm", f => { asked = true; Field<Button>(f, "buttonRepair").PerformClick(); })))
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, excel.ActiveWindow));

                Assert.True(asked);
                document = document.Database.GetDocument(document.Number, document.Version);
                Assert.True(document.CheckedOut);
                Assert.Equal(StandInFile.FullHostName(document.CheckoutPath), excel.ActiveWorkbook.FullName);
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                HostSettings.Values.Remove("FileOpenDlg.Command");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            }
        }

        /// <summary>
        /// Excel closes a workbook opened from the DMS, edited and saved: the add-in's close handler checks the workbook in
        /// over the original and releases the checkout.
        /// </summary>
        [Fact]
        public void Close_InExcel_ChecksTheEditedDmsWorkbookIn()
        {
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            var excel = new Excel.ApplicationClass();
            var connect = AddinHost.Connect(excel);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("figures", ".xlsx");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, excel.ActiveWindow));
                ((Excel.WorkbookClass)excel.ActiveWorkbook).Content_Bytes = System.Text.Encoding.UTF8.GetBytes("figures, checked");
                excel.ActiveWorkbook.Save();

                excel.ActiveWorkbook.Close();
                for (int i = 0; i < 100 && document.CheckedOut; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    document = document.Database.GetDocument(document.Number, document.Version);
                }

                Assert.False(document.CheckedOut);
                string copy = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + ".xlsx");
                document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
                Assert.Equal("figures, checked", File.ReadAllText(copy));
                File.Delete(copy);
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            }
        }

        /// <summary>
        /// Saving a DMS workbook as a new version through the add-in's new-version save (ConnectExcel.SaveWorkSiteAsNewVersion,
        /// the entry point without a check-in object) where the client keeps old versions (the option PreserveOldVersion 1
        /// among the add-in's options) and the workbook's copy, saved with edits, has automatic new versions turned off (its
        /// profile's AUTONEWVERSION N): the saved edits are first checked in over the original, then the new version is made.
        /// </summary>
        [Fact]
        public void SaveAsNewVersion_InExcel_OfAnEditedCopyWithNewVersionsOff_ChecksTheEditsInOverTheOriginalFirst()
        {
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            const string ClientOptions = @"Software\Jaldenex\WorkSite\8.0\Integration\Options";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ClientOptions))
                key.SetValue("EnhancedApplicationIntegrationSave", 1);
            var excel = new Excel.ApplicationClass();
            var connect = AddinHost.Connect(excel);
            AddinHost.StartupComplete(connect);
            object connectExcel = Field<object>(Field<object>(AddinHost.CommandManager(connect), "_applicationHelper"), "_ConnectExcel");
            var keep = new Com.weldaVo.WorkSiteAddinInterfaces.WSOption { Name = "Common" };
            keep.OptionNameValueCollection.Add(new Com.weldaVo.WorkSiteAddinInterfaces.WSItem { Name = "PreserveOldVersion", Object = "1" });
            Field<Com.weldaVo.WorkSiteAddinInterfaces.WSOptions>(Field<object>(connectExcel, "_miscUtils"), "_wsOptions").Add(keep);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
            try
            {
                IManDocument document = StoredDocument("figures", ".xlsx");
                HostSettings.Values["FileOpenDlg.Documents"] = document.Number.ToString();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteOpen2", null, excel.ActiveWindow));
                Excel.Workbook book = excel.ActiveWorkbook;
                ((Excel.WorkbookClass)book).Content_Bytes = System.Text.Encoding.UTF8.GetBytes("figures, checked");
                book.Save();
                var profile = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
                profile.LoadFromFile(StandInFile.ToLocal(book.FullName), false);
                profile.SetAdditionalProp("AUTONEWVERSION", "N", "DOCPROF");
                profile.Save(false);
                MethodInfo save = connectExcel.GetType().GetMethod("SaveWorkSiteAsNewVersion", BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(Excel.Workbook), typeof(bool).MakeByRefType(), typeof(bool).MakeByRefType() }, null);

                Assert.True((bool)save.Invoke(connectExcel, new object[] { book, false, false }));

                string copy = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N") + ".xlsx");
                document.Database.GetDocument(document.Number, 1).GetCopy(copy, imGetCopyOptions.imNativeFormat);
                Assert.Equal("figures, checked", File.ReadAllText(copy));
                File.Delete(copy);
                Assert.NotNull(document.Database.GetDocument(document.Number, 2));
            }
            finally
            {
                HostSettings.Values.Remove("FileOpenDlg.Documents");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, excel.ActiveWindow));
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ClientOptions, false);
            }
        }

        /// <summary>
        /// PowerPoint closes an edited presentation that has a file: the add-in offers to save a presentation into the DMS on
        /// close only where it was never saved (or is read-only), so it asks nothing here (PowerPoint asks itself).
        /// </summary>
        [Fact]
        public void Close_InPowerPoint_OfAnEditedPresentationWithAFile_DoesNotOfferToSaveItIntoTheDms()
        {
            AddinHost.InstalledWord();  // the DMS client installed, as for Word
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install", "deck.pptx");
            File.WriteAllText(file, "slides");
            var powerPoint = new PowerPoint.ApplicationClass();
            powerPoint.Presentations.Open(file);
            var connect = AddinHost.Connect(powerPoint);
            AddinHost.StartupComplete(connect);
            var deck = (PowerPoint.PresentationClass)powerPoint.ActivePresentation;
            deck.Content_Bytes = System.Text.Encoding.UTF8.GetBytes("slides, edited");

            using (User())
                deck.Close();

            Assert.Empty(Messages);
            Assert.Equal(0, powerPoint.Presentations.Count);
        }

        /// <summary>
        /// The add-in's close handler for PowerPoint (ConnectPowerPoint.OnCloseDocument) on an edited read-only presentation
        /// in a visible PowerPoint, connected to the DMS: the add-in offers to save it into the DMS.
        /// </summary>
        [Fact]
        public void CloseHandler_InAVisiblePowerPoint_OfAnEditedReadOnlyPresentation_OffersToSaveItIntoTheDms()
        {
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            string file = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install", "handout.pptx");
            File.WriteAllText(file, "slides");
            var powerPoint = new PowerPoint.ApplicationClass();
            powerPoint.Presentations.Open(file, MsoTriState.msoTrue);
            var connect = AddinHost.Connect(powerPoint);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, powerPoint.ActiveWindow));
            try
            {
                var deck = (PowerPoint.PresentationClass)powerPoint.ActivePresentation;
                deck.Content_Bytes = System.Text.Encoding.UTF8.GetBytes("slides, edited");
                object connectPowerPoint = Field<object>(Field<object>(AddinHost.CommandManager(connect), "_applicationHelper"), "_ConnectPowerPoint");
                object[] arguments = { deck, false, false };

                using (User())
                    connectPowerPoint.GetType().GetMethod("OnCloseDocument", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connectPowerPoint, arguments);

                Assert.Contains("handout.pptx", Assert.Single(Messages));
            }
            finally
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, powerPoint.ActiveWindow));
            }
        }

        /// <summary>
        /// PowerPoint closes an edited read-only presentation that is not the active one, and the user saves it into the
        /// DMS (ConnectPowerPoint.FileSaveOnClose): the close-time save takes that presentation, and the active
        /// presentation's edits are not saved behind the user's back.
        /// </summary>
        [Fact]
        public void Close_InPowerPoint_OfAnEditedReadOnlyPresentationNotActive_LeavesTheActiveOneUnsaved()
        {
            AddinHost.InstalledWord();  // the DMS client installed (its install root, automatic login), as for Word
            string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install");
            string copy = Path.Combine(dir, "copy.pptx");  // a read-only file, opened read-only
            File.WriteAllText(copy, "slides");
            File.SetAttributes(copy, FileAttributes.ReadOnly);
            File.WriteAllText(Path.Combine(dir, "deck.pptx"), "slides");
            var powerPoint = new PowerPoint.ApplicationClass();
            var readOnly = (PowerPoint.PresentationClass)powerPoint.Presentations.Open(copy, MsoTriState.msoTrue);
            var deck = (PowerPoint.PresentationClass)powerPoint.Presentations.Open(Path.Combine(dir, "deck.pptx"));
            var connect = AddinHost.Connect(powerPoint);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, powerPoint.ActiveWindow));
            readOnly.Content_Bytes = System.Text.Encoding.UTF8.GetBytes("slides, edited");
            deck.Content_Bytes = System.Text.Encoding.UTF8.GetBytes("slides, edited");
            // The user answers Yes to saving the presentation into the DMS (the host example's answering of message boxes).
            Type answers = typeof(HostExample.Program).Assembly.GetType("HostExample.MessageBoxes");
            HostSettings.Values["MessageBox"] = "Yes";
            answers.GetMethod("Answer").Invoke(null, new object[] { TextWriter.Null });
            try
            {
                readOnly.Close();
            }
            finally
            {
                answers.GetMethod("Stop").Invoke(null, null);
                HostSettings.Values.Remove("MessageBox");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, powerPoint.ActiveWindow));
                File.SetAttributes(copy, FileAttributes.Normal);
            }

            Assert.Equal(MsoTriState.msoFalse, deck.Saved);
            Assert.Equal("slides", File.ReadAllText(Path.Combine(dir, "deck.pptx")));
        }

        /// <summary>
        /// Excel closes a new workbook with unsaved edits while the DMS client is not connected: the add-in leaves the
        /// close to Excel (ConnectExcel.LinksAndBeforeClose.cs ActiveModeFileCloseHelper), and the workbook closes.
        /// </summary>
        [Fact]
        public void Close_InExcel_OfANewEditedWorkbookWhileNotConnected_ClosesIt()
        {
            var excel = new Excel.ApplicationClass();
            var connect = AddinHost.Connect(excel);
            AddinHost.StartupComplete(connect);
            Excel.Workbook book = excel.Workbooks.Add();
            book.Saved = false;

            using (User())
                book.Close();

            Assert.Empty(Messages);
            Assert.Equal(0, excel.Workbooks.Count);
        }

        /// <summary>
        /// Help (050 WSHelp) looks for the help file in the client's install folder; where none is installed the user is
        /// told which file is missing. (With a help file installed, Help stops under Mono: the install folder's name holds
        /// no '\', which WSHelp.cs:247 takes for a bare file name, and shell32's ShellExecute, WSHelp.cs:265, is not there.)
        /// </summary>
        [Fact]
        public void Help_WithNoHelpFileInstalled_TellsTheUserItIsMissing()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);

            using (User())
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteHelp", null, word.ActiveWindow));

            string message = Assert.Single(Messages);
            Assert.StartsWith(Resource("IDS_NO_HELP_FILE").Split('%')[0], message);
        }

        /// <summary>
        /// Printing a DMS document in portable mode with Word set to update fields before printing: Word's print command,
        /// which the add-in takes over (WSCommandManager.OnFilePrint -> ConnectWord.UpdateTOC), first asks whether to update
        /// the document's tables of contents (frmUpdateTOC); the user's choice, the entire table, is carried out. (The
        /// print dialog that follows is the stand-in's, cancelled with no one at the screen.) Portable mode is the user's
        /// choice in the client's connect-mode dialog, which the client asks for when set to prompt for the mode.
        /// </summary>
        [Fact]
        public void Print_InPortableMode_AsksToUpdateTheTableOfContents_AndUpdatesItAsChosen()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            OpenFromDms(connect, word, StoredDocument("chapter one"));
            object x = Type.Missing;
            Word.TableOfContents toc = ((Word.TablesOfContentsClass)word.ActiveDocument.TablesOfContents)
                .Add(word.ActiveDocument.Content, ref x, ref x, ref x, ref x, ref x, ref x, ref x, ref x, ref x, ref x, ref x);
            ((Word.DialogClass)word.Dialogs[Word.WdWordDialog.wdDialogToolsOptionsPrint]).UpdateFields = true;
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));

            const string Integration = @"Software\Jaldenex\WorkSite\8.0\INTEGRATION";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Integration))
                key.SetValue("PromptUserForSpecifiedConnectMode", 1, Microsoft.Win32.RegistryValueKind.DWord);
            HostSettings.Values["O2KModeDlg.ConnectMode"] = "wscmCredentialed";
            try
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
                bool asked = false;
                using (User(("frmUpdateTOC", f =>
                {
                    asked = true;
                    Field<RadioButton>(f, "radioButton2").Checked = true;
                    Field<Button>(f, "btnOK").PerformClick();
                })))
                    RunBuiltInCommand(connect, "Microsoft.Word.Document", "FilePrint", word.ActiveWindow);

                Assert.True(asked);
                Assert.Equal(1, ((Word.TableOfContentsClass)toc).Updated);
                Assert.Equal(0, ((Word.TableOfContentsClass)toc).PageNumbersUpdated);
            }
            finally
            {
                HostSettings.Values.Remove("O2KModeDlg.ConnectMode");
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Integration))
                    key.DeleteValue("PromptUserForSpecifiedConnectMode");
            }
        }
    }
}
