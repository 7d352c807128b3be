// Stand-ins for the DMS desktop client's document commands that the Office add-in's commands create with `new`
// (the [ComImport] classes of part 016): undo check-out, edit profile, check out, send a copy / a link by mail. What
// the user answers in their dialogs comes from host settings; the documents are the DMS stand-in's (stubs/weldaVo).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>UnlockCmd: undoes the check-out of each of SelectedNRTDocuments; IManExt.Refresh tells whether any was undone.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class UnlockCmdStandIn : CommandStandIn, UnlockCmd
    {
        public UnlockCmdStandIn() : base("IManExt.UnlockCmd")
        {
        }

        public override void Execute()
        {
            bool unlocked = false;
            foreach (IManDocument document in ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>())
                unlocked |= document.UnlockContent();
            Context.Add("IManExt.Refresh", unlocked);
        }
    }

    /// <summary>
    /// EditProfileCmd: the profile dialog of the first of SelectedNRTDocuments. The user's new description is the host
    /// setting EditProfileDlg.Description; without it the user cancels and nothing changes. IManExt.Refresh tells
    /// whether the profile changed.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class EditProfileCmdStandIn : CommandStandIn, EditProfileCmd
    {
        public EditProfileCmdStandIn() : base("IManExt.EditProfileCmd")
        {
        }

        public override void Execute()
        {
            IManDocument document = ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>().FirstOrDefault();
            string description = HostSettings.Get("EditProfileDlg.Description");
            if (document == null || description == null)
            {
                HostSettings.Output.WriteLine("EditProfileDlg -> Cancel");
                Context.Add("IManExt.Refresh", false);
                return;
            }
            document.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);
            document.Update();
            HostSettings.Output.WriteLine("EditProfileDlg [" + document.Number + "] -> " + description);
            Context.Add("IManExt.Refresh", true);
        }
    }

    /// <summary>
    /// CheckoutCmd: checks each of SelectedNRTDocuments out to this user at the client's portable path
    /// (OpenCmdStandIn.PortablePath), with its profile beside it.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CheckoutCmdStandIn : CommandStandIn, CheckoutCmd
    {
        public CheckoutCmdStandIn() : base("IManExt.CheckoutCmd")
        {
        }

        public override void Execute()
        {
            foreach (IManDocument document in ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>())
            {
                string path = OpenCmdStandIn.PortablePath(document);
                ((DocumentImpl)document).CheckOut(path, default(imCheckOutOptions), DateTime.MaxValue, null);
                OpenCmdStandIn.SaveProfile(document, path);
                HostSettings.Output.WriteLine("CheckoutCmd: " + path);
            }
            Context.Add("IManExt.Refresh", true);
        }
    }

    /// <summary>
    /// The mail the client hands to the mail program: written to a folder of its own under the host setting MailOutbox
    /// (message.txt with the subject and body, the attachments beside it), else printed to the host's output.
    /// </summary>
    public static class MailOutbox
    {
        public static void Send(string subject, string body, IEnumerable<string> attachments)
        {
            string outbox = HostSettings.Get("MailOutbox");
            if (outbox == null)
            {
                HostSettings.Output.WriteLine("Mail [" + subject + "] " + body + " " + string.Join(", ", attachments.Select(Path.GetFileName)));
                return;
            }
            string mail = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(mail);
            File.WriteAllText(Path.Combine(mail, "message.txt"), "Subject: " + subject + Environment.NewLine + Environment.NewLine + body);
            foreach (string attachment in attachments)
                File.Copy(attachment, Path.Combine(mail, Path.GetFileName(attachment)), true);
        }

        /// <summary>The text naming a document version: database!number.version.</summary>
        public static string Link(IManDocument document)
        {
            return document.Database.Name + "!" + document.Number + "." + document.Version;
        }
    }

    /// <summary>
    /// SendDocCopyCmd: a mail with a copy of each of SelectedNRTDocuments attached: the files of AttachmentFileName (the
    /// add-in's local file), else copies fetched from the DMS. The subject is the documents' descriptions.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SendDocCopyCmdStandIn : CommandStandIn, SendDocCopyCmd
    {
        public SendDocCopyCmdStandIn() : base("IManExt.SendDocCopyCmd")
        {
        }

        public override void Execute()
        {
            List<IManDocument> documents = ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>().ToList();
            List<string> attachments = ContextValues.List(Context, "AttachmentFileName").Select(a => a.ToString()).ToList();
            var copies = new List<string>();
            if (attachments.Count == 0)
            {
                foreach (IManDocument document in documents)
                {
                    string copy = Path.Combine(Path.GetTempPath(), document.Number + "-" + document.Version + "." + document.Extension);
                    document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
                    copies.Add(copy);
                }
                attachments = copies;
            }
            MailOutbox.Send(string.Join("; ", documents.Select(d => d.Description)), "", attachments);
            foreach (string copy in copies)
                File.Delete(copy);
        }
    }

    /// <summary>SendLinkCmd / SendDocLinkCmd: a mail whose body names each of SelectedNRTDocuments (database!number.version).</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SendLinkCmdStandIn : CommandStandIn, SendLinkCmd, SendDocLinkCmd
    {
        public SendLinkCmdStandIn(string name) : base(name)
        {
        }

        public override void Execute()
        {
            List<IManDocument> documents = ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>().ToList();
            MailOutbox.Send(string.Join("; ", documents.Select(d => d.Description)), string.Join(Environment.NewLine, documents.Select(MailOutbox.Link)), new string[0]);
        }
    }
}
