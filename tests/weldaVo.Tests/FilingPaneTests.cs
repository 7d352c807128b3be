using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace weldaVo.Tests
{
    /// <summary>
    /// The explorer's filing pane (FilingToolbar): its File button and Actions menu, built from the client's filing-toolbar
    /// command list, as a program automating the add-in (EMMAutomation) clicks them.
    /// </summary>
    public partial class FilingPaneTests
    {
        public FilingPaneTests()
        {
            // The user shows the pane in the explorer (a run before may have hidden it).
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar"))
                key.SetValue("ShowEMToolbarOnExplorer", 1);
        }

        private static string[] Filed(IManFolder folder)
        {
            return folder.Contents.Cast<IManDocument>().Select(d => d.Description).OrderBy(d => d).ToArray();
        }

        /// <summary>
        /// File: the selected mails become documents (class E-MAIL) in the DMS folder given; without one the pane asks for
        /// a folder in the browse dialog, and a user who cancels it files nothing.
        /// </summary>
        [Fact]
        public void FileFilesTheSelectedMailsIntoTheFolderGiven()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Filed mail");

            string cancelled = OutlookHost.Run("mails=2", "automation=File");
            OutlookHost.Run("mails=2", "automation=File,folder:" + folder.FolderID);

            Assert.Contains("BrowseDlg [File] -> Cancel", cancelled);
            Assert.Equal(new[] { "Mail 1", "Mail 2" }, Filed(folder));
            Assert.All(folder.Contents.Cast<IManDocument>(), d => Assert.Equal("E-MAIL", d.GetAttributeValueByID(imProfileAttributeID.imProfileClass)));
        }

        /// <summary>The Actions menu's Copy Email and Move Email: both file the selected mails into the folder browsed to; the move takes them out of the Inbox.</summary>
        [Fact]
        public void CopyEmailAndMoveEmailFileTheSelectedMails()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Filed mail");

            string output = OutlookHost.Run("mails=2", "host.BrowseDlg.Folder=" + folder.FolderID, "automation=CopyEmail", "automation=MoveEmail");

            Assert.Contains("BrowseDlg [Copy to WorkSite] -> ", output);
            Assert.Contains("BrowseDlg [Move to WorkSite] -> ", output);
            Assert.Equal(new[] { "Mail 1", "Mail 1", "Mail 2", "Mail 2" }, Filed(folder));
            Assert.Contains("Outlook Inbox: 0 mail(s)", output);
        }

        /// <summary>The Actions menu's Copy Folder and Move Folder: the explorer's mailbox folder becomes a DMS folder of its name in the folder browsed to; the move empties it.</summary>
        [Fact]
        public void CopyFolderAndMoveFolderFileTheMailboxFolder()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Mailbox");

            string output = OutlookHost.Run("mails=2", "host.BrowseDlg.Folder=" + folder.FolderID, "automation=CopyFolder", "automation=MoveFolder");

            var copies = folder.SubFolders.Cast<IManFolder>().ToList();
            Assert.Equal(new[] { "Inbox", "Inbox" }, copies.Select(f => f.Name));
            Assert.All(copies, f => Assert.Equal(new[] { "Mail 1", "Mail 2" }, Filed(f)));
            Assert.Contains("Outlook Inbox: 0 mail(s)", output);
        }

        /// <summary>Where Filed: after the selected mails are copied to a DMS folder, the pane lists that folder's path (an array result, printed by its elements).</summary>
        [Fact]
        public void WhereFiledListsTheFolderTheMailWasFiledIn()
        {
            IManFolder folder = OutlookHost.NewDmsFolder("Correspondence");

            string output = OutlookHost.Run("mails=1", "host.BrowseDlg.Folder=" + folder.FolderID, "automation=WhereFiled", "automation=CopyEmail", "automation=WhereFiled");

            Assert.Contains("automation WhereFiled: returned None", output);
            Assert.Contains("automation WhereFiled: returned " + folder.Workspace.Name + @"\Correspondence", output);
        }
    }
}
