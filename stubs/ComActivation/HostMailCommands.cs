// Stand-ins for the DMS desktop client's mail-command library (the [ComImport] classes of part 029, Interop.quadeZo)
// that the Outlook add-in creates with `new` or by ProgID: file the mails selected in Outlook into a DMS folder (copy,
// move), save attachments as new documents or new versions, choose attachments, find where a mail was filed and show
// its filed profile, find a workspace's default e-mail folder, attach DMS documents to an open mail, and the attachments
// menu's command. They take their context by the library's IContextItems; what the user picks in their dialogs comes
// from host settings (the browse dialog's BrowseDlg.Folder / BrowseDlg.Document); the documents are the DMS stand-in's
// (stubs/weldaVo), the mails the Outlook stand-in's (stubs/Outlook).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Outlook = Microsoft.Office.Interop.Outlook;
using Q = Interop.quadeZo;

namespace ComActivation
{
    /// <summary>What every mail command does as the library's ICommand: keeps its context and reads it.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public abstract class MailCommandStandIn : Q.ICommand
    {
        protected Q.IContextItems Context;
        private readonly string name;

        protected MailCommandStandIn(string name)
        {
            this.name = name;
        }

        public void Initialize(Q.IContextItems Context)
        {
            this.Context = Context;
        }

        public void Update()
        {
        }

        public abstract void Execute();

        protected object Get(string item)
        {
            return Context.Item(item);
        }

        /// <summary>A session of the context's DMS (IManDMS) that is logged in.</summary>
        protected IManSession Session()
        {
            IManSession session = HostChoice.Session(new object[0], Get("IManDMS"));
            if (session == null)
                throw new InvalidOperationException(name + ": no logged-in session of IManDMS in the context.");
            return session;
        }

        /// <summary>The client's browse dialog: what the user picks (BrowseDlg.Folder or BrowseDlg.Document), or null.</summary>
        protected static object Browse(string title)
        {
            var dialog = new BrowseDlgStandIn();
            dialog.SetWindowTitle(title);
            dialog.Show(0);
            return (dialog.SelectedObjects as object[])?.FirstOrDefault();
        }

        /// <summary>A file as a new document in the folder, through the client's import; the new document.</summary>
        protected static IManDocument Import(IManFolder folder, string file, string description, string type, string docClass, string messageId)
        {
            var import = new ContextItemsClass();
            import.Add("IManExt.Import.FileName", file);
            import.Add("DestinationObject", folder);
            import.Add("IManExt.Import.DocDescription", description);
            import.Add("IManExt.Import.DocAuthor", folder.Database.Session.UserID);
            import.Add("IManExt.Import.DocType", type);
            import.Add("IManExt.Import.DocClass", docClass);
            import.Add("IManExt.Import.MessageID", messageId);
            var command = new ImportCmdStandIn("IManExt.ImportCmd");
            command.Initialize(import);
            command.Execute();
            var document = (IManDocument)import.Item("ImportedDocument");
            HostSettings.Output.WriteLine("  " + description + " -> document " + document.Number + " in " + folder.Name);
            return document;
        }

        /// <summary>The name of a file the add-in names by a Windows path (its temp folder + "\\BrivaVo\\").</summary>
        protected static string FileName(string path)
        {
            return Path.GetFileName(path.Replace('\\', '/'));
        }

        /// <summary>The mail's Internet message id without its angle brackets (what a filed mail's profile keeps).</summary>
        protected static string MessageId(Outlook.MailItem mail)
        {
            return ((string)mail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001F")).Trim('<', '>');
        }

        /// <summary>The documents filed from the mail (by its message id) in the databases of the DMS's logged-in sessions.</summary>
        protected List<IManDocument> FiledCopies(object mapiObject)
        {
            var mail = mapiObject as Outlook.MailItem;
            if (mail == null)
                throw new ArgumentException("quadeZo.SelectedDocuments is no message.");
            var found = new List<IManDocument>();
            foreach (IManSession session in ((IManDMS)Get("IManDMS")).Sessions.Cast<IManSession>().Where(s => s.Connected))
            {
                foreach (IManDatabase database in session.Databases.Cast<IManDatabase>())
                {
                    IManProfileSearchParameters search = session.DMS.CreateProfileSearchParameters();
                    search.Add(imProfileAttributeID.imProfileMessageUniqueID, MessageId(mail));
                    found.AddRange(database.SearchDocuments(search, true).Cast<object>().OfType<IManDocument>());
                }
            }
            return found;
        }
    }

    /// <summary>
    /// MailItemCopyCmd / MailItemMoveCmd: the mails selected in the running Outlook become documents (the message file,
    /// type MIME, class E-MAIL, described by the subject, with the mail's message id) in the folder the user picks in the
    /// browse dialog; a move then deletes them from the mailbox folder. Without a selected mail nothing is asked.
    /// MailFolderCopyCmd / MailFolderMoveCmd do so with all the mails of the explorer's mailbox folder, filed into a new
    /// DMS folder of its name in the folder picked.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MailItemCopyCmdStandIn : MailCommandStandIn, Q.MailItemCopyCmd, Q.MailItemMoveCmd, Q.MailFolderCopyCmd, Q.MailFolderMoveCmd
    {
        private readonly bool move, wholeFolder;

        public MailItemCopyCmdStandIn(bool move, bool wholeFolder = false)
            : base((wholeFolder ? "MailFolder" : "MailItem") + (move ? "MoveCmd" : "CopyCmd"))
        {
            this.move = move;
            this.wholeFolder = wholeFolder;
        }

        public override void Execute()
        {
            var outlook = (Outlook.Application)Marshal.GetActiveObject("Outlook.Application");
            Outlook.Explorer explorer = outlook.ActiveExplorer();
            IEnumerable selected = wholeFolder ? (IEnumerable)explorer?.CurrentFolder.Items : explorer?.Selection;
            List<Outlook.MailItem> mails = selected?.Cast<object>().OfType<Outlook.MailItem>().ToList();
            string title = (move ? "Move" : "Copy") + (wholeFolder ? " Folder" : "") + " to WorkSite";
            if (mails == null || mails.Count == 0)
            {
                HostSettings.Output.WriteLine(title + ": no mail selected");
                return;
            }
            Session();
            var folder = Browse(title) as IManFolder;
            if (folder == null)
                return;
            if (wholeFolder)
                folder = ((IManDocumentFolders)folder.SubFolders).AddNewDocumentFolder(explorer.CurrentFolder.Name, "");
            foreach (Outlook.MailItem mail in mails)
            {
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".msg");
                mail.SaveAs(file, Outlook.OlSaveAsType.olMSG);
                Import(folder, file, mail.Subject, "MIME", "E-MAIL", MessageId(mail));
                File.Delete(file);
                if (move)
                    mail.Delete();
            }
        }
    }

    /// <summary>
    /// SelectAttachsCmd: the dialog where the user picks attachments (quadeZo.SourceFiles) and how to save them. The user's
    /// picks are the host setting SelectAttachsDlg.Files (names, comma-separated, or *), saved as SelectAttachsDlg.SaveAs
    /// (Document, the default, or Version, where the caller offers it); without Files the user cancels (quadeZo.Cancel).
    /// Reports quadeZo.Attachment.FileNames and the choice in quadeZo.SaveAsNewDocument / quadeZo.SaveAsNewVersion.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SelectAttachsCmdStandIn : MailCommandStandIn, Q.SelectAttachsCmd
    {
        public SelectAttachsCmdStandIn() : base("SelectAttachsCmd")
        {
        }

        public override void Execute()
        {
            var offered = ((IEnumerable)Get("quadeZo.SourceFiles") ?? new object[0]).Cast<object>().Select(o => o.ToString()).ToList();
            string files = HostSettings.Get("SelectAttachsDlg.Files");
            bool version = string.Equals(HostSettings.Get("SelectAttachsDlg.SaveAs"), "Version", StringComparison.OrdinalIgnoreCase)
                && Convert.ToBoolean(Get("quadeZo.SaveAsNewVersion") ?? false);
            List<string> picked = files == "*" ? offered : (files ?? "").Split(',').Where(offered.Contains).ToList();
            HostSettings.Output.WriteLine("SelectAttachsDlg [" + string.Join(", ", offered) + "] -> "
                + (picked.Count == 0 ? "Cancel" : string.Join(", ", picked) + (version ? " as new version" : " as new document")));
            Context.Add("quadeZo.Cancel", picked.Count == 0);
            if (picked.Count == 0)
                return;
            Context.Add("quadeZo.Attachment.FileNames", picked.Cast<object>().ToArray());
            Context.Add("quadeZo.SaveAsNewDocument", !version);
            Context.Add("quadeZo.SaveAsNewVersion", version);
        }
    }

    /// <summary>
    /// SaveAttachmentsCmd / SaveAttsAsVersCmd: the saved attachments (quadeZo.Attachment.FileNames) become new documents in
    /// the suggested location (SuggestedLocation) or the folder the user picks in the browse dialog, or new versions of
    /// the document the user picks there. The user who picks nothing cancels.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SaveAttachmentsCmdStandIn : MailCommandStandIn, Q.SaveAttachmentsCmd, Q.SaveAttsAsVersCmd
    {
        private readonly bool asVersion;

        public SaveAttachmentsCmdStandIn(bool asVersion) : base(asVersion ? "SaveAttsAsVersCmd" : "SaveAttachmentsCmd")
        {
            this.asVersion = asVersion;
        }

        public override void Execute()
        {
            var files = ((IEnumerable)Get("quadeZo.Attachment.FileNames") ?? new object[0]).Cast<object>().Select(o => o.ToString()).ToList();
            Session();
            if (asVersion)
            {
                var document = Browse("Save as New Version") as IManDocument;
                foreach (string file in document == null ? new List<string>() : files)
                {
                    object errors = null;
                    IManDocument version = document.CheckIn(file, imCheckinDisposition.imCheckinNewVersion, imCheckinOptions.imCheckinOptionDefault, ref errors);
                    if (version == null)
                        throw new InvalidOperationException("SaveAttsAsVersCmd: " + file + " was not saved: " + errors);
                    HostSettings.Output.WriteLine("  " + FileName(file) + " -> document " + version.Number + " version " + version.Version);
                }
                return;
            }
            var folder = Get("SuggestedLocation") as IManFolder ?? Browse("Save Attachments") as IManFolder;
            foreach (string file in folder == null ? new List<string>() : files)
                Import(folder, file, Path.GetFileNameWithoutExtension(FileName(file)), null, null, null);
        }
    }

    /// <summary>
    /// WhereFiledCmd: the folders holding the documents filed from the mail (quadeZo.SelectedDocuments, else the first mail
    /// selected in the running Outlook), found in the DMS by the mail's message id; reports their monikers
    /// (quadeZo.FilingMonikers), names (quadeZo.FilingLocations) and paths from the workspace (quadeZo.FullFilingPath).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class WhereFiledCmdStandIn : MailCommandStandIn, Q.WhereFiledCmd
    {
        public WhereFiledCmdStandIn() : base("WhereFiledCmd")
        {
        }

        public override void Execute()
        {
            object mail = Get("quadeZo.SelectedDocuments")
                ?? ((Outlook.Application)Marshal.GetActiveObject("Outlook.Application")).ActiveExplorer()?.Selection.Cast<object>().FirstOrDefault();
            List<IManFolder> folders = FiledCopies(mail).SelectMany(d => d.Folders.Cast<IManFolder>())
                .GroupBy(f => f.ObjectID).Select(g => g.First()).ToList();
            Context.Add("quadeZo.FilingMonikers", folders.Select(f => f.ObjectID).ToArray());
            Context.Add("quadeZo.FilingLocations", folders.Select(f => f.Name).ToArray());
            Context.Add("quadeZo.FullFilingPath", folders.Select(f => string.Join("\\", f.Path.Cast<IManFolder>().Select(p => p.Name))).ToArray());
        }
    }

    /// <summary>
    /// FilingPropertiesCmd: the dialog with the profile of each document filed from the mail (quadeZo.SelectedDocuments),
    /// written to the host's output; a mail not filed gets the client's message that it is not filed.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FilingPropertiesCmdStandIn : MailCommandStandIn, Q.FilingPropertiesCmd
    {
        public FilingPropertiesCmdStandIn() : base("FilingPropertiesCmd")
        {
        }

        public override void Execute()
        {
            List<IManDocument> documents = FiledCopies(Get("quadeZo.SelectedDocuments"));
            string title = "FilingPropertiesDlg [" + Get("AppName") + "] ";
            if (documents.Count == 0)
                HostSettings.Output.WriteLine(title + "-> this message has not been filed");
            foreach (IManDocument d in documents)
                HostSettings.Output.WriteLine(title + d.Database.Name + "!" + d.Number + "." + d.Version + ": " + d.Description
                    + ", " + d.GetAttributeValueByID(imProfileAttributeID.imProfileClass) + ", " + d.GetAttributeValueByID(imProfileAttributeID.imProfileType)
                    + ", author " + d.GetAttributeValueByID(imProfileAttributeID.imProfileAuthor) + ", in " + string.Join("; ", d.Folders.Cast<IManFolder>().Select(f => f.Name)));
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// GetDefaultEmailFolderCmd: the default e-mail folder of the workspace of DestinationObject (a workspace or a folder in
    /// one): its folder named as the client's setting EMM\Config\EmailSaveFolder (default "E-mails"). One is reported in
    /// NewDestinationObject; of several (quadeZo.MultipleDefaultFolders) the user picks the one of the host setting
    /// DefaultEmailFolderDlg.Folder (a folder id). IManExt.Refresh tells whether a folder was found (or picked).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class GetDefaultEmailFolderCmdStandIn : MailCommandStandIn, Q.GetDefaultEmailFolderCmd
    {
        public GetDefaultEmailFolderCmdStandIn() : base("GetDefaultEmailFolderCmd")
        {
        }

        public override void Execute()
        {
            var destination = Get("DestinationObject") as IManFolder;
            IManFolder workspace = destination as IManWorkspace ?? destination?.Workspace;
            string name = new ReadRegCustomStandIn().QueryStringValue(@"EMM\Config\EmailSaveFolder", "E-mails");
            var found = new List<IManFolder>();
            var below = new Stack<IManFolder>(workspace == null ? new IManFolder[0] : new[] { workspace });
            while (below.Count > 0)
            {
                foreach (IManFolder folder in below.Pop().SubFolders.Cast<IManFolder>())
                {
                    if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                        found.Add(folder);
                    below.Push(folder);
                }
            }
            IManFolder picked = found.Count == 1 ? found[0]
                : found.FirstOrDefault(f => f.FolderID.ToString() == HostSettings.Get("DefaultEmailFolderDlg.Folder"));
            if (found.Count > 1)
                HostSettings.Output.WriteLine("DefaultEmailFolderDlg [" + workspace.Name + "] -> " + (picked == null ? "Cancel" : picked.ObjectID));
            Context.Add("quadeZo.MultipleDefaultFolders", found.Count > 1);
            Context.Add("IManExt.Refresh", picked != null);
            if (picked != null)
                Context.Add("NewDestinationObject", picked);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// InsertDocumentCmd: DMS documents attached to the open item (CurrentItem, else the item of the running Outlook's
    /// active inspector): the document an automation client names (SelectedDocument, with InsertType: Copy, or Link for
    /// a link file database!number.version), else those the user picks in the client's file-open dialog
    /// (FileOpenDlg.Documents), each as a copy named by its description.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class InsertDocumentCmdStandIn : MailCommandStandIn, Q.InsertDocumentCmd
    {
        public InsertDocumentCmdStandIn() : base("InsertDocumentCmd")
        {
        }

        public override void Execute()
        {
            var outlook = Get("Outlook.AppObject") as Outlook.Application ?? (Outlook.Application)Marshal.GetActiveObject("Outlook.Application");
            var item = (Get("CurrentItem") ?? outlook.ActiveInspector()?.CurrentItem) as Outlook.MailItem;
            if (item == null)
                throw new InvalidOperationException("InsertDocumentCmd: no open item to insert into.");
            var documents = new List<IManDocument>();
            bool link = Convert.ToInt32(Get("InsertType") ?? 0) == 2;
            if (Get("SelectedDocument") is IManDocument selected)
                documents.Add(selected);
            else
            {
                var open = new ContextItemsClass();
                open.Add("NRTDMS", Get("IManDMS"));
                open.Add("IManExt2.MultiFileSelection", true);
                open.Add("IManExt2.BrowseCmd.WindowTitle", "Insert WorkSite Document");
                var dialog = new FileOpenCmdStandIn();
                dialog.Initialize(open);
                dialog.Execute();
                documents.AddRange(((object[])open.Item("SelectedIManObjects") ?? new object[0]).Cast<IManDocument>());
            }
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (IManDocument document in documents)
            {
                string file = Path.Combine(dir, document.Description + "." + (link ? "nrl" : document.Extension));
                if (link)
                    File.WriteAllText(file, MailOutbox.Link(document));
                else
                    document.GetCopy(file, imGetCopyOptions.imNativeFormat);
                item.Attachments.Add(file);
                HostSettings.Output.WriteLine("  " + Path.GetFileName(file) + " -> attached to " + item.Subject);
            }
            Directory.Delete(dir, true);
        }
    }
}

namespace ComActivation
{
    /// <summary>AttachmentMenuMgrCmd: the command behind the attachments menu, asked (as a command of the host) for its menu text.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class AttachmentMenuMgrCmdStandIn : CommandStandIn
    {
        public AttachmentMenuMgrCmdStandIn() : base("quadeZo.AttachmentMenuMgrCmd")
        {
            MenuText = "Save Attachments";
        }

        public override void Execute()
        {
        }
    }
}
