using System;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace HostExample.Tests
{
    public class CommandHostTests
    {
        public CommandHostTests()
        {
            // The host logs in to the DMS stand-in, which keeps its data here.
            System.Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "HostExample.Tests"));
        }

        private static string RunHost(params string[] args)
        {
            var output = new StringWriter();
            Assert.Equal(0, Program.Run(args, output));
            return output.ToString();
        }

        [Fact]
        public void NorroTorIsEnabledByUpdateAndExecutes()
        {
            string output = RunHost("command", "NorroTor", "NorroTor.NorroTor");

            Assert.Contains("Update: status 0 (enabled)", output);
            Assert.Contains("Execute: done", output);
        }

        [Fact]
        public void NewOfTheHostsAppModeCommandReachesItsStandIn()
        {
            string output = RunHost("command", "Com.Jaldenex.Worksite", "Com.Jaldenex.Worksite.iManExt.AppModeCmdClass", "host.IManExt.AppMode=2");

            Assert.Contains("set IManExt.AppMode = 2", output);
        }

        /// <summary>
        /// The client greys out a command that its Update disabled and does not run it: WorkSiteFilingFolderCmd on a DMS
        /// server that does not file server-side makes no filing folder in Outlook.
        /// </summary>
        [Fact]
        public void ACommandThatUpdateDisabledIsNotExecuted()
        {
            IManSession session = new ManDMSClass().Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Matter " + Guid.NewGuid().ToString("N");
            IManFolder folder = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Mail", "");

            string output = RunHost("command", typeof(WorkSiteFilingFolderCmd.WorkSiteFilingFolderCmd).Assembly.Location,
                "WorkSiteFilingFolderCmd.WorkSiteFilingFolderCmd", "folder=" + folder.FolderID, "mails=0", "AddToFilingFolders.NoUI=true");

            Assert.Contains("Update: status 2 (disabled)", output);
            Assert.DoesNotContain("WorkSite Filing Folders", output);
        }
    }
}
