using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Xunit;

namespace BulkLoader.Tests
{
    /// <summary>
    /// What the DMS client and Outlook give the command: a logged-in DMS session with a destination folder, and a
    /// mailbox whose Inbox holds received mails selected in the active explorer. The client's options are set once
    /// per test run in the (Mono) registry: auto-profiling on, watch folder and temporary folder under the run's folder.
    /// </summary>
    [CollectionDefinition("BulkLoader")]
    public class BulkLoaderCollection : ICollectionFixture<BulkLoaderCollection.Options>
    {
        public sealed class Options : IDisposable
        {
            public void Dispose()
            {
                Mailbox.RestoreOptions();
                try { System.IO.Directory.Delete(Mailbox.Root, true); } catch (System.IO.IOException) { }
            }
        }
    }

    internal sealed class Mailbox
    {
        private const string ClientKey = @"Software\Jaldenex\WorkSite\8.0\";
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "bulkloader-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        public static readonly string WatchFolder = Path.Combine(Root, "watch") + Path.DirectorySeparatorChar;

        private static readonly (string Key, string Name, object Value)[] Options =
        {
            (ClientKey + @"Common\Advanced Options", "ProfileEmailImport", 1),
            (ClientKey + "EmailFiler", "WatchFolder", WatchFolder),
            (ClientKey + "EmailFiler", "TempDir", Path.Combine(Root, "temp") + Path.DirectorySeparatorChar),
        };
        private static readonly object[] previous = new object[Options.Length];

        static Mailbox()
        {
            Directory.CreateDirectory(Path.Combine(Root, "temp"));
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            for (int i = 0; i < Options.Length; i++)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Options[i].Key))
                {
                    previous[i] = key.GetValue(Options[i].Name);
                    key.SetValue(Options[i].Name, Options[i].Value);
                }
            }
            BuiltInCommands.Register();
        }

        /// <summary>Puts the client's options back as they were before the run.</summary>
        public static void RestoreOptions()
        {
            for (int i = 0; i < Options.Length; i++)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Options[i].Key))
                {
                    if (previous[i] == null)
                        key.DeleteValue(Options[i].Name, false);
                    else
                        key.SetValue(Options[i].Name, previous[i]);
                }
            }
        }

        /// <summary>The watch folder the command writes batch files to, emptied.</summary>
        public static string EmptyWatchFolder()
        {
            Directory.CreateDirectory(WatchFolder);
            foreach (string file in Directory.GetFiles(WatchFolder))
                File.Delete(file);
            return WatchFolder;
        }

        public readonly ContextItems Context = new ContextItemsClass();
        public readonly IManFolder Destination;
        public readonly ApplicationClass Outlook = new ApplicationClass();
        public readonly FolderClass Inbox;
        public readonly ExplorerClass Explorer;

        public Mailbox(int mails, string subject = "Mail")
        {
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = "Matter " + Guid.NewGuid().ToString("N");
            Destination = ((IManDocumentFolders)workspace.SubFolders).AddNewDocumentFolder("Correspondence", "");
            Context.Add("NRTDMS", dms);
            Context.Add("IMANDMS", dms);
            Context.Add("DestinationObject", Destination);
            Context.Add("OutlookApp", Outlook);

            var ns = (NameSpaceClass)Outlook.Session;
            ns.SetCurrentUser("Filer", "filer@example.test");
            Inbox = (FolderClass)ns.AddStore("Mailbox - Filer").GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            for (int i = 1; i <= mails; i++)
            {
                var mail = (MailItemClass)Inbox.Items.Add();
                mail.Subject = subject + " " + i;
                mail.Body = "Body of " + subject + " " + i;
                mail.SetSender("Sender " + i, "sender" + i + "@example.test");
                mail.To = "filer@example.test";
                mail.SetReceived(DateTime.Now.AddMinutes(-i), DateTime.Now.AddMinutes(-i));
                mail.Save();
            }
            Explorer = (ExplorerClass)Outlook.Explorers.Add(Inbox);
            Explorer.Select(Inbox.Items.Cast<object>().ToArray());
            Explorer.Activate();
        }

        /// <summary>What the client does to run a command: Initialize, Update, Execute.</summary>
        public void Run(ICommand command)
        {
            command.Initialize(Context);
            command.Update();
            command.Execute();
        }

        public string[] FiledDescriptions() =>
            Destination.Contents.Cast<IManDocument>().Select(d => d.Description).OrderBy(d => d).ToArray();

        public int Count(OlDefaultFolders folder) => ((NameSpaceClass)Outlook.Session).GetDefaultFolder(folder).Items.Count;
    }
}
