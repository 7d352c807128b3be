// Outlook's part for a command that files mails (cmdBulkLoader and its wrappers): mails=n gives the command a
// stand-in Outlook ("OutlookApp") whose mailbox holds n received mails in its Inbox, all selected in the active
// explorer; mail=1 also hands the first of them over as the open message ("MailItem", single-message mode).
// After Execute the example reports what each folder of the mailbox (and below) holds and how many mails were printed.
using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Office.Interop.Outlook;

namespace HostExample
{
    public static partial class CommandHost
    {
        private static ApplicationClass outlook;

        /// <summary>
        /// Starts the stand-in Outlook (the one `new Application()` then reaches) with the current user's mailbox holding
        /// <paramref name="count"/> received mails in its Inbox, all selected in the active explorer.
        /// </summary>
        internal static ApplicationClass StartOutlook(int count)
        {
            var app = new ApplicationClass();
            ApplicationClass.Running = app;
            // Outlook is installed (its class registered) and running (in the running object table).
            ComActivation.ComFactory.RegisterClass(new Guid("0006F03A-0000-0000-C000-000000000046"), typeof(ApplicationClass), "Outlook.Application");
            ComActivation.ComFactory.SetActiveObject("Outlook.Application", app);
            var ns = (NameSpaceClass)app.Session;
            ns.SetCurrentUser(Environment.UserName, Environment.UserName + "@example.test");
            var inbox = (FolderClass)ns.AddStore("Mailbox - " + Environment.UserName).GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            for (int i = 1; i <= count; i++)
            {
                var mail = (MailItemClass)inbox.Items.Add();
                mail.Subject = "Mail " + i;
                mail.Body = "Text of mail " + i + ".";
                mail.SetSender("Sender " + i, "sender" + i + "@example.test");
                mail.To = ns.CurrentUser.Address;
                mail.SetReceived(DateTime.Now.AddMinutes(-i), DateTime.Now.AddMinutes(-i));
                mail.Save();
            }
            var explorer = (ExplorerClass)app.Explorers.Add(inbox);
            explorer.Select(inbox.Items.Cast<object>().ToArray());
            explorer.Activate();
            return app;
        }

        static partial void AddHostObject(string name, string value, ContextItems context, ref bool handled)
        {
            if (name == "mails")
            {
                outlook = StartOutlook(int.Parse(value));
                context.Add("OutlookApp", outlook);
                handled = true;
            }
            else if (name == "mail" && outlook != null)
            {
                context.Add("MailItem", outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Items[int.Parse(value)]);
                handled = true;
            }
        }

        static partial void ReportHostObjects(TextWriter output)
        {
            if (outlook != null)
                ReportMailbox(outlook, output);
        }

        internal static void ReportMailbox(ApplicationClass app, TextWriter output)
        {
            foreach (FolderClass folder in app.Session.DefaultStore.GetRootFolder().Folders)
                ReportFolder(folder, folder.Name, output);
            output.WriteLine("Outlook printed: " + app.Printed.Count + " mail(s)");
        }

        /// <summary>A folder of the mailbox and the folders below it (e.g. filing folders a command made).</summary>
        private static void ReportFolder(FolderClass folder, string path, TextWriter output)
        {
            output.WriteLine("Outlook " + path + ": " + folder.Items.Count + " mail(s)");
            foreach (FolderClass child in folder.Folders)
                ReportFolder(child, path + "\\" + child.Name, output);
        }
    }
}
