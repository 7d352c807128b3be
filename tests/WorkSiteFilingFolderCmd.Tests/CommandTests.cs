using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComActivation;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Command = WorkSiteFilingFolderCmd.WorkSiteFilingFolderCmd;
using FilingFolder = Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt.FilingFolder;

// The tests share the DMS stand-in's data folder, the host settings and the per-user registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FilingFolderCmd.Tests
{
    public class CommandTests
    {
        private readonly IManSession session;
        private readonly IManWorkspace workspace;
        private readonly IManDocumentFolder folder;

        public CommandTests()
        {
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "WorkSiteFilingFolderCmd.Tests"));
            ServerSideFiling("Y");
            // The COM runtime's part (the host installs it), also for the tests that call the command's members.
            BuiltInCommands.Register();
            IManDMS dms = new ManDMSClass();
            session = dms.Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Acme " + Guid.NewGuid().ToString("N").Substring(0, 6);
            folder = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Mail", "");
        }

        private static void ServerSideFiling(string value)
        {
            string file = DmsStore.ServerSettingsFile(DmsStore.DefaultServer);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "ServerSideFiling=" + value + Environment.NewLine);
        }

        private string RunHost(params string[] extra)
        {
            return RunHost(folder, extra);
        }

        private static string RunHost(IManFolder selected, params string[] extra)
        {
            var output = new StringWriter();
            string[] args = new[] { "command", typeof(Command).Assembly.Location, typeof(Command).FullName, "folder=" + selected.FolderID, "mails=0" }
                .Concat(extra).ToArray();
            Assert.Equal(0, HostExample.Program.Run(args, output));
            return output.ToString();
        }

        /// <summary>The Outlook folder the command made under the mailbox's "WorkSite Filing Folders" folder.</summary>
        private static MAPIFolder FilingFolderNamed(string name)
        {
            MAPIFolder inbox = new ApplicationClass().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MAPIFolder parent = inbox.Folders.Cast<MAPIFolder>().First(f => f.Name == "WorkSite Filing Folders");
            return parent.Folders.Cast<MAPIFolder>().FirstOrDefault(f => f.Name == name);
        }

        private IEMFolderMapping MappingOf(MAPIFolder outlookFolder)
        {
            return ((IManDatabaseEM)session.PreferredDatabase).EMFolderMappingForEMFolder(outlookFolder.EntryID);
        }

        [Fact]
        public void WithoutUiExecuteCreatesTheOutlookFolderAndItsMappingForEachFolderAdded()
        {
            IManDocumentFolder billing = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Billing", "");

            string output = RunHost("AddToFilingFolders.NoUI=true");
            RunHost(billing, "AddToFilingFolders.NoUI=true");

            Assert.Contains("(enabled)", output.Split('\n')[0]);
            // The default formula: workspace name, folder name; the suffix marks it as a filing folder.
            foreach (IManFolder added in new IManFolder[] { folder, billing })
            {
                MAPIFolder created = FilingFolderNamed(workspace.Name + " " + added.Name + " [WorkSite]");
                Assert.NotNull(created);
                IEMFolderMapping mapping = MappingOf(created);
                Assert.NotNull(mapping);
                Assert.Equal(added.FolderID, mapping.FolderID);
                Assert.Equal(EMOperation.olLeaveMessage, mapping.Operation);
            }
        }

        [Fact]
        public void AddingTheSameFolderAgainWarnsAndKeepsItsOneOutlookFolder()
        {
            RunHost("AddToFilingFolders.NoUI=true");

            string output = RunHost("AddToFilingFolders.NoUI=true", "host.MessageBox=OK");

            Assert.Contains(WorkSiteFilingFolderCmd.Properties.Resources.MultipleFilingWarningMessage + " -> OK", output);
            MAPIFolder inbox = new ApplicationClass().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MAPIFolder parent = inbox.Folders.Cast<MAPIFolder>().First(f => f.Name == "WorkSite Filing Folders");
            Assert.Single(parent.Folders.Cast<MAPIFolder>(), f => f.Name == workspace.Name + " Mail [WorkSite]");
            Assert.Equal(folder.FolderID, MappingOf(FilingFolderNamed(workspace.Name + " Mail [WorkSite]")).FolderID);
        }

        [Fact]
        public void TheDialogCreatesTheFolderUnderTheNameTheUserTyped()
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                FilingFolder dlg = System.Windows.Forms.Application.OpenForms.OfType<FilingFolder>().FirstOrDefault(f => f.Visible);
                if (dlg == null)
                    return;
                timer.Stop();
                // The user types a name and presses OK. OK's handler is the dialog's Execute; the button is
                // pressed the way the handler runs on Windows (before the dialog closes): Mono closes a modal
                // form as soon as a DialogResult button is clicked, before its Click handlers run.
                Field<TextBox>(dlg, "textBoxName").Text = "Smith";
                dlg.Execute();
                dlg.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try
            {
                RunHost();
            }
            finally
            {
                timer.Dispose();
            }

            MAPIFolder created = FilingFolderNamed("Smith [WorkSite]");
            Assert.NotNull(created);
            Assert.Equal(folder.FolderID, MappingOf(created).FolderID);
        }

        private static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        private int UpdateStatus()
        {
            ContextItems context = new ContextItemsClass();
            context.Add("SelectedNRTFolder", folder);
            var command = new Command();
            command.Initialize(context);
            command.Update();
            return command.Status;
        }

        [Fact]
        public void UpdateDisablesTheCommandWhenTheServerDoesNotFileServerSide()
        {
            HostSettings.Values[AppModeCmdStandIn.AppModeItem] = ((int)enumAppMode.nrOnline).ToString();
            BuiltInCommands.Register();
            Assert.Equal((int)CommandStatus.cmdEnabled, UpdateStatus());
            ServerSideFiling("1");
            Assert.Equal((int)CommandStatus.cmdEnabled, UpdateStatus());
            ServerSideFiling("N");
            Assert.Equal((int)CommandStatus.cmdDisabled, UpdateStatus());
        }

        [Fact]
        public void UpdateDisablesTheCommandWhenTheClientIsOffline()
        {
            HostSettings.Values[AppModeCmdStandIn.AppModeItem] = ((int)enumAppMode.nrOffline).ToString();
            BuiltInCommands.Register();
            try
            {
                Assert.Equal((int)CommandStatus.cmdDisabled, UpdateStatus());
            }
            finally
            {
                HostSettings.Values.Remove(AppModeCmdStandIn.AppModeItem);
            }
        }

        [Fact]
        public void FolderNameFormulaPutsCustomValuesInBrackets()
        {
            workspace.Profile.SetAttributeByID(imProfileAttributeID.imProfileCustom1, "123");
            workspace.Profile.SetAttributeByID(imProfileAttributeID.imProfileCustom2, "456");
            workspace.Update();
            string name = new Command().ParseExchangeFolderNameFormulaAndReplacePlaceHolders(
                "%workspace-name%,%folder-name%,%custom1%,%custom2%", folder);
            Assert.Equal(workspace.Name + " Mail [123.456]", name);
        }

        [Fact]
        public void FolderNameFormulaDropsEmptyCustomValuesAndTheBrackets()
        {
            string name = new Command().ParseExchangeFolderNameFormulaAndReplacePlaceHolders(
                "%database-name%,%folder-name%,%custom1%", folder);
            Assert.Equal(session.PreferredDatabase.Name + " Mail", name);
        }
    }
}
