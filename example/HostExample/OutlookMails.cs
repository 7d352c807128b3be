// Outlook's part for a command that files mails (cmdBulkLoader and its wrappers): mails=n gives the command a
// stand-in Outlook ("OutlookApp") whose mailbox holds n received mails in its Inbox, all selected in the active
// explorer; mail=1 also hands the first of them over as the open message ("MailItem", single-message mode).
// After Execute the example reports what each folder of the mailbox (and below) holds and how many mails were printed.
// For the Outlook add-in (the outlook mode) also: the user's and an automation client's actions given among the ribbon
// ids, the user in the add-in's own dialogs, and the mailbox folders linked to DMS folders.
using System;
using System.IO;
using System.Linq;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Outlook;
using Forms = System.Windows.Forms;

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

        /// <summary>Whether a name=value argument of the outlook mode is an action of the user or of another program (see OutlookAction).</summary>
        internal static bool IsOutlookAction(string name)
        {
            return name == "automation" || name == "send" || name == "receive" || name == "folder" || name == "open" || name == "attach";
        }

        /// <summary>
        /// folder=path: the user selects that mailbox folder (below the root, e.g. Inbox\Projects; made if missing).
        /// send=subject: the user writes a mail with that subject and sends it.
        /// receive=subject: a mail with that subject arrives in the Inbox.
        /// open=n: the user opens the n-th mail of the selected folder in its own window (an inspector).
        /// attach=file: the selected mails carry that file as an attachment (as received).
        /// automation=Method[,argument...]: another program calls the add-in's automation object (EMMAutomation), begun
        /// behind the add-in's key check (see OutlookAction), then the method. An argument is folder:&lt;id&gt; (a DMS folder of
        /// the preferred database), document:&lt;number&gt;[,version] (a DMS document), outlook:&lt;path&gt; (a mailbox folder
        /// below the root, e.g. Inbox\Projects, made if missing), list:a|b (an array of such arguments), true/false, a number
        /// (also for an enumeration), or text. DMS folders in an array result are printed by name.
        /// </summary>
        internal static bool OutlookAction(ApplicationClass app, string action, TextWriter output)
        {
            if (action == "FolderProperties")
            {
                // Outlook's own Folder Properties command on the selected folder: its dialog, with the add-ins' pages.
                MAPIFolder selected = app.ActiveExplorer().CurrentFolder;
                output.WriteLine("folder properties " + selected.FolderPath + ": " + ((NameSpaceClass)app.Session).ShowFolderProperties(selected));
                return true;
            }
            int eq = action.IndexOf('=');
            if (eq < 0 || !IsOutlookAction(action.Substring(0, eq)))
                return false;
            if (action.StartsWith("folder="))
            {
                // The user selects a mailbox folder in the explorer (a folder's context menu then acts on it).
                app.ActiveExplorer().CurrentFolder = MailboxFolder(app, action.Substring(eq + 1));
                app.ActiveExplorer().Activate();
                output.WriteLine("folder " + app.ActiveExplorer().CurrentFolder.FolderPath + ": selected");
                return true;
            }
            if (action.StartsWith("open="))
            {
                var mail = (MailItem)app.ActiveExplorer().CurrentFolder.Items[int.Parse(action.Substring(eq + 1))];
                mail.Display();
                output.WriteLine("open " + mail.Subject + ": " + (app.ActiveInspector() != null ? "opened" : "not opened"));
                return true;
            }
            if (action.StartsWith("attach="))
            {
                foreach (MailItem mail in app.ActiveExplorer().Selection)
                    mail.Attachments.Add(action.Substring(eq + 1));
                output.WriteLine("attach " + Path.GetFileName(action.Substring(eq + 1)) + ": " + app.ActiveExplorer().Selection.Count + " mail(s)");
                return true;
            }
            if (action.StartsWith("send="))
            {
                // The user writes a new mail in its window and presses Send (Outlook raises ItemSend first).
                var mail = (MailItemClass)app.CreateItem(OlItemType.olMailItem);
                mail.To = "recipient@example.test";
                mail.Subject = action.Substring(eq + 1);
                mail.Body = "Text of " + mail.Subject + ".";
                mail.Display();
                mail.Send();
                output.WriteLine("send " + mail.Subject + ": " + (mail.Sent ? "sent to " : "not sent to ")
                    + string.Join("; ", mail.Recipients.Cast<Recipient>().Select(r => r.Address)));
                return true;
            }
            if (action.StartsWith("receive="))
            {
                var inbox = (FolderClass)app.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
                var mail = (MailItemClass)inbox.Items.Add();
                mail.Subject = action.Substring(eq + 1);
                mail.Body = "Text of " + mail.Subject + ".";
                mail.SetSender("Sender", "sender@example.test");
                mail.To = app.Session.CurrentUser.Address;
                mail.SetReceived(DateTime.Now, DateTime.Now);
                mail.Save();
                output.WriteLine("receive " + mail.Subject + ": in " + inbox.Name);
                return true;
            }
            string[] parts = action.Substring(eq + 1).Split(',');
            try
            {
                // Begins behind the add-in's key check (EMailFiling.Initialize): the example holds no key and makes what the
                // code past the check makes, the automation object on the running add-in's Connect, in automation mode.
                var connect = weldaVo.Worksite.Common.EmailAssist.Connect.Instance;
                connect.Automation = true;
                var automation = new WorkSiteEmailManagement.EMMAutomation();
                typeof(WorkSiteEmailManagement.EMMAutomation).GetField("_connect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(automation, connect);
                object[] args = parts.Skip(1).Select(a => AutomationArgument(app, a)).ToArray();
                System.Reflection.MethodInfo method = automation.GetType().GetMethods()
                    .First(m => m.Name == parts[0] && m.GetParameters().Length == args.Length);
                object result = method.Invoke(automation, args);
                // An array result (e.g. WhereFiled's locations) is printed by its elements.
                output.WriteLine("automation " + parts[0] + ": " + (method.ReturnType == typeof(void) ? "done"
                    : "returned " + (result is Array array ? string.Join(", ", array.Cast<object>().Select(o => o is IManFolder f ? f.Name : o)) : result)));
            }
            catch (Exception e)
            {
                output.WriteLine("automation " + parts[0] + ": failed: " + (e.InnerException ?? e));
            }
            return true;
        }

        private static object AutomationArgument(ApplicationClass app, string text)
        {
            if (text.StartsWith("folder:"))
                return Select(Login(new ContextItemsClass()), FolderArgument, text.Substring("folder:".Length));
            if (text.StartsWith("document:"))
                return Select(Login(new ContextItemsClass()), DocumentArgument, text.Substring("document:".Length));
            if (text.StartsWith("outlook:"))
                return MailboxFolder(app, text.Substring("outlook:".Length));
            if (text.StartsWith("list:"))
                return text.Substring("list:".Length).Split('|').Select(a => AutomationArgument(app, a)).ToArray();
            bool flag;
            int number;
            return bool.TryParse(text, out flag) ? flag : int.TryParse(text, out number) ? (object)number : text;
        }

        /// <summary>The mailbox folders linked to a DMS folder (the DMS's folder mappings of the preferred database).</summary>
        internal static void ReportFolderLinks(ApplicationClass app, TextWriter output)
        {
            var database = (IManDatabaseEM)Login(new ContextItemsClass()).PreferredDatabase;
            Action<Folder, string> report = null;
            report = (folder, path) =>
            {
                IEMFolderMapping mapping = database.EMFolderMappingForEMFolder(folder.EntryID);
                if (mapping != null)
                    output.WriteLine("Outlook " + path + ": linked to DMS folder " + mapping.FolderID + " " + mapping.FolderName);
                foreach (Folder child in folder.Folders)
                    report(child, path + "\\" + child.Name);
            };
            foreach (Folder folder in app.Session.DefaultStore.GetRootFolder().Folders)
                report(folder, folder.Name);
        }

        private static Forms.Timer s_dialogUser;

        /// <summary>
        /// The user at the screen in the add-in's own dialogs: for a dialog class with the host setting
        /// &lt;class&gt;.Press=button[,button...] (e.g. SendFileDialog.Press=Browse,Send and File), those buttons are pressed
        /// in order (by caption, without the &amp;; an option is chosen, a check box flipped), each printed, after what its
        /// lists show. Also Outlook's folder Properties dialog with the add-in's page (FolderPropertiesDialog.Press). A
        /// dialog without the setting waits for someone.
        /// </summary>
        internal static void AnswerDialogs(TextWriter output)
        {
            s_dialogUser?.Dispose();
            s_dialogUser = new Forms.Timer { Interval = 200 };
            var answered = new System.Collections.Generic.HashSet<Forms.Form>();
            s_dialogUser.Tick += (sender, e) =>
            {
                foreach (Forms.Form form in Forms.Application.OpenForms.Cast<Forms.Form>().ToList())
                {
                    string press = ComActivation.HostSettings.Get(form.GetType().Name + ".Press");
                    if (press == null || !form.Visible || !answered.Add(form))
                        continue;
                    // What the dialog lists (e.g. the locations a mail was filed in).
                    foreach (Forms.ListView list in Controls<Forms.ListView>(form))
                        output.WriteLine("dialog " + form.GetType().Name + " [" + form.Text + "] lists: " + string.Join("; ", list.Items.Cast<Forms.ListViewItem>().Select(i => i.Text)));
                    foreach (string caption in press.Split(','))
                    {
                        Forms.ButtonBase button = Buttons(form).FirstOrDefault(b => b.Visible && string.Equals(b.Text.Replace("&", ""), caption, StringComparison.OrdinalIgnoreCase));
                        output.WriteLine("dialog " + form.GetType().Name + ": " + caption + (button != null ? " pressed"
                            : " is not there (" + string.Join(", ", Buttons(form).Where(b => b.Visible).Select(b => b.Text.Replace("&", ""))) + ")"));
                        // An option button is chosen, a check box ticked or cleared, a button clicked.
                        if (button is Forms.RadioButton option)
                            option.PerformClick();
                        else if (button is Forms.CheckBox check)
                            check.Checked = !check.Checked;
                        else
                            (button as Forms.Button)?.PerformClick();
                    }
                }
            };
            s_dialogUser.Start();
        }

        private static System.Collections.Generic.IEnumerable<Forms.ButtonBase> Buttons(Forms.Control parent) => Controls<Forms.ButtonBase>(parent);

        private static System.Collections.Generic.IEnumerable<T> Controls<T>(Forms.Control parent) where T : Forms.Control
        {
            foreach (Forms.Control child in parent.Controls)
            {
                if (child is T control)
                    yield return control;
                foreach (T inner in Controls<T>(child))
                    yield return inner;
            }
        }

        /// <summary>A mailbox folder by its path below the root (e.g. Inbox\Projects), made where missing.</summary>
        private static MAPIFolder MailboxFolder(ApplicationClass app, string path)
        {
            MAPIFolder folder = app.Session.DefaultStore.GetRootFolder();
            foreach (string name in path.Split('\\'))
                folder = folder.Folders.Cast<MAPIFolder>().FirstOrDefault(f => f.Name == name) ?? folder.Folders.Add(name);
            return folder;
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
