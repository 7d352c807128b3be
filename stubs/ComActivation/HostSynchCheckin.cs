// Stand-in for the DMS desktop client's "check in the documents left checked out" command (IManSyncCheckin's
// SynchCheckinCmdClass), which the Office commands run after connecting a session. It lists the documents of every
// connected session's check-out list that have a local copy (except the document open in the application,
// "ActiveDocument"); the user's choice in its dialog is the host setting SynchCheckinDlg.Documents ("all" or document
// numbers "12,15"); without it the dialog is cancelled and nothing is checked in. Chosen documents are checked in from
// their local copies, replacing the original.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class SynchCheckinCmdStandIn : CommandStandIn, Com.Jaldenex.Worksite.IManSyncCheckin.SynchCheckinCmd
    {
        public const string DocumentsSetting = "SynchCheckinDlg.Documents";

        public SynchCheckinCmdStandIn() : base("IManSyncCheckin.SynchCheckinCmd")
        {
        }

        public override void Execute()
        {
            var dms = ContextValues.Get(Context, "NRTDMS") as IManDMS;
            string active = ContextValues.Get(Context, "ActiveDocument") as string;
            var left = new List<IManDocument>();
            if (dms != null)
            {
                foreach (IManSession session in dms.Sessions)
                {
                    if (!session.Connected)
                        continue;
                    foreach (object item in session.WorkArea.CheckedOutList)
                    {
                        var document = item as IManDocument;
                        string file = document?.CheckoutPath;
                        if (string.IsNullOrEmpty(file) || !File.Exists(file))
                            continue;
                        if (active != null && string.Equals(Path.GetFullPath(file), Path.GetFullPath(active), StringComparison.OrdinalIgnoreCase))
                            continue;
                        left.Add(document);
                    }
                }
            }
            if (left.Count == 0)
                return;
            string choice = HostSettings.Get(DocumentsSetting);
            if (choice == null)
            {
                HostSettings.Output.WriteLine("SynchCheckinCmd: " + left.Count + " document(s) left checked out; cancelled");
                return;
            }
            var numbers = new HashSet<string>(choice.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()));
            foreach (IManDocument document in left.Where(d => string.Equals(choice, "all", StringComparison.OrdinalIgnoreCase) || numbers.Contains(d.Number.ToString())))
            {
                object errors = null;
                IManDocument result = document.CheckIn(document.CheckoutPath, imCheckinDisposition.imCheckinReplaceOriginal, imCheckinOptions.imCheckinOptionDefault, ref errors);
                HostSettings.Output.WriteLine("SynchCheckinCmd: document " + document.Number + (result != null ? " checked in" : " not checked in" + (errors != null ? ": " + errors : "")));
            }
        }
    }
}
