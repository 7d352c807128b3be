using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Microsoft.Win32;
using OfficeStandIn;
using Xunit;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The save jobs of part 050 reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's CheckinWSDocument, created by name from 050 -> IWSCheckinDocument),
    /// with the DMS client installed and set to its enhanced save, logged in to the DMS stand-in. The user's answer in the
    /// client's save dialog is a host setting (none: the preferred database).
    /// </summary>
    public class SaveJobTests
    {
        const string ClientOptions = @"Software\Jaldenex\WorkSite\8.0\Integration\Options";

        [Fact]
        public void WorkSiteSave_ChecksTheActiveDocumentInAsANewDmsDocument_AndWordGoesOnWithItsCheckedOutCopy()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClientOptions))
                key.SetValue("EnhancedApplicationIntegrationSave", 1);
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            string portable = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            HostSettings.Values["PortableDir"] = portable;
            try
            {
                IManDatabase database = WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>().First(s => s.Connected).PreferredDatabase;
                // The client's portable folder of the database and user, where its new documents are kept.
                Directory.CreateDirectory(Path.Combine(portable, database.Name, database.Session.UserID));

                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.WorkSiteSave", null, word.ActiveWindow));

                // Word now shows the new document's checked-out copy, named <number>_<version>.
                string shown = StandInFile.ToLocal(word.ActiveDocument.FullName);
                int number = int.Parse(Path.GetFileNameWithoutExtension(shown).Split('_')[0]);
                IManDocument document = database.GetDocument(number, 1);
                Assert.Equal("memo", document.Description);
                Assert.True(document.CheckedOut);
                string copy = Path.Combine(portable, "copy.docx");
                document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
                Assert.Equal("memo", File.ReadAllText(copy));
            }
            finally
            {
                HostSettings.Values.Remove("PortableDir");
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
                Registry.CurrentUser.DeleteSubKeyTree(ClientOptions, false);
            }
        }

        [Fact]
        public void SaveAsNew_WhoseDmsCheckinFails_ReportsFailure_AndKeepsTheLocalFile()
        {
            // The check-in object as the command manager hands it a saved document (WSCommandManager.SaveToWorkSite.cs SaveToWorkSite),
            // in Word with the add-in connected: here a local file no DMS document owns, so its DMS check-in cannot happen.
            AddinHost.Connect(new Microsoft.Office.Interop.Word.ApplicationClass());
            string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "memo.docx");
            File.WriteAllText(file, "memo");
            try
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument checkin = new Com.weldaVo.WorkSiteOfficeAddinExt.CheckinWSDocument();
                checkin.ActiveFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile { FullName = file };
                checkin.WSNewFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile { FullName = file };
                checkin.FileSaveDisposition = Com.weldaVo.WorkSiteAddinInterfaces.EnumCheckinDisposition.imEnumCheckinSaveAsNew;
                checkin.ApplicationMode = Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.imDesktopMode;
                bool cancel = false;

                Assert.False(checkin.Execute(ref cancel));
                Assert.Equal("memo", File.ReadAllText(file));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PortableReplaceOriginal_OfADocumentSavedAsDocx_StoresTheNewTypeInItsProfile()
        {
            // The check-in object as the command manager hands it a portable document to replace (WSCommandManager.FileClose.cs
            // GetPortableDocSaveOptionBeforeCheckin): a Word 97-2003 document whose profile says WORD, saved again as .docx.
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "memo.docx");
            File.WriteAllText(file, "memo");
            File.WriteAllText(Path.Combine(dir, "memo.prf"), "[DOCPROF]\r\nTYPE=WORD\r\n");
            try
            {
                Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument checkin = new Com.weldaVo.WorkSiteOfficeAddinExt.CheckinWSDocument();
                checkin.ActiveFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile { FullName = file };
                checkin.FileSaveDisposition = Com.weldaVo.WorkSiteAddinInterfaces.EnumCheckinDisposition.imEnumCheckinReplaceOriginal;
                checkin.ApplicationMode = Com.weldaVo.WorkSiteAddinInterfaces.EnumApplicationMode.imPortable;
                checkin.IsOperatingInOffice2007OrLater = true;
                checkin.NativeSaveAsTypeExtensions = new[] { "docx" };
                checkin.NativeSaveAsTypeIndex = 0;
                bool cancel = false;

                Assert.True(checkin.Execute(ref cancel));
                Assert.Contains("TYPE=WORDX", File.ReadAllLines(Path.Combine(dir, "memo.prf")));
            }
            finally
            {
                Directory.Delete(dir, true);
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }
    }
}
