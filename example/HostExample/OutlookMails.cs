// Outlook's part for a command that files mails (cmdBulkLoader and its wrappers): mails=n gives the command a
// stand-in Outlook ("OutlookApp") whose mailbox holds n received mails in its Inbox, all selected in the active
// explorer; mail=1 also hands the first of them over as the open message ("MailItem", single-message mode).
// After Execute the example reports what each folder of the mailbox holds and how many mails were printed.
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

        static partial void AddHostObject(string name, string value, ContextItems context, ref bool handled)
        {
            if (name == "mails")
            {
                outlook = new ApplicationClass();
                ApplicationClass.Running = outlook;
                var ns = (NameSpaceClass)outlook.Session;
                ns.SetCurrentUser(Environment.UserName, Environment.UserName + "@example.test");
                var inbox = (FolderClass)ns.AddStore("Mailbox - " + Environment.UserName).GetDefaultFolder(OlDefaultFolders.olFolderInbox);
                int count = int.Parse(value);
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
                var explorer = (ExplorerClass)outlook.Explorers.Add(inbox);
                explorer.Select(inbox.Items.Cast<object>().ToArray());
                explorer.Activate();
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
            if (outlook == null)
                return;
            foreach (FolderClass folder in outlook.Session.DefaultStore.GetRootFolder().Folders)
                output.WriteLine("Outlook " + folder.Name + ": " + folder.Items.Count + " mail(s)");
            output.WriteLine("Outlook printed: " + outlook.Printed.Count + " mail(s)");
        }
    }
}
