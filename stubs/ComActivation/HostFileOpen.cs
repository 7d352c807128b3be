// Stand-in for the DMS desktop client's file-open command (iManExt2 IManFileOpenCmd: its "open from the DMS"
// dialog run as a command), created with `new` of the [ComImport] class of part 016. What the user picks in the
// dialog comes from host settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>
    /// IManFileOpenCmd: the open dialog offers the commands of IManExt2.CommandList (its buttons) over the documents
    /// of a logged-in session of NRTDMS. The user picks the documents whose numbers are the host setting
    /// FileOpenDlg.Documents (comma-separated; only the first unless IManExt2.MultiFileSelection) in the session's
    /// preferred database, and the command FileOpenDlg.Command: its text (reported as its index in the list) or
    /// the number the dialog reports for it (the callers read their own command numbers, e.g. 050's insert
    /// commands 1, 3 and 11); default 0, the first. The command IManExt2.ForcedReturnCommand ends the dialog
    /// without documents. With no documents
    /// (and no forced command) the user cancels and nothing is reported. Reports IManExt2.SelectedCommand (that
    /// number) and SelectedIManObjects (the documents, an object[]); FileOpenDlg.Location,
    /// when set, is the local folder picked in the dialog (IManExt2.DocOpenLocation).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FileOpenCmdStandIn : CommandStandIn, IManFileOpenCmd
    {
        public const string SelectedCommandItem = "IManExt2.SelectedCommand";

        public FileOpenCmdStandIn() : base("IManExt2.IManFileOpenCmd")
        {
        }

        public override void Execute()
        {
            string[] commands = ContextValues.List(Context, "IManExt2.CommandList").Select(c => c.ToString()).ToArray();
            string forced = ContextValues.Get(Context, "IManExt2.ForcedReturnCommand") as string;
            string title = ContextValues.Get(Context, "IManExt2.BrowseCmd.WindowTitle") as string;
            string choice = HostSettings.Get("FileOpenDlg.Command");
            int command = 0;
            if (choice != null && !int.TryParse(choice, out command))
            {
                command = Array.FindIndex(commands, c => string.Equals(c, choice, StringComparison.OrdinalIgnoreCase));
                if (command < 0)
                    throw new InvalidOperationException("FileOpenDlg.Command: the dialog offers no command " + choice + ".");
            }
            string commandText = command < commands.Length ? commands[command] : choice;

            var documents = new List<object>();
            bool forcedReturn = forced != null && string.Equals(commandText, forced, StringComparison.OrdinalIgnoreCase);
            string numbers = HostSettings.Get("FileOpenDlg.Documents");
            if (!forcedReturn && numbers != null)
            {
                IManSession session = HostChoice.Session(new object[0], ContextValues.Get(Context, "NRTDMS"));
                if (session == null)
                    throw new InvalidOperationException("FileOpenDlg: no logged-in session in NRTDMS.");
                foreach (string number in numbers.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
                {
                    IManDocument document = session.PreferredDatabase.GetDocument(int.Parse(number), 0);
                    if (document == null)
                        throw new InvalidOperationException("FileOpenDlg.Documents: no document " + number + " in " + session.PreferredDatabase.Name + ".");
                    documents.Add(document);
                }
                if (!ContextValues.Flag(Context, "IManExt2.MultiFileSelection"))
                    documents = documents.Take(1).ToList();
            }
            if (!forcedReturn && documents.Count == 0)
            {
                HostSettings.Output.WriteLine("FileOpenDlg [" + title + "] -> Cancel");
                return;
            }
            HostSettings.Output.WriteLine("FileOpenDlg [" + title + "] -> " + commandText + " "
                + string.Join(",", documents.Cast<IManDocument>().Select(d => d.Number.ToString())));
            Context.Add(SelectedCommandItem, command);
            Context.Add("SelectedIManObjects", documents.ToArray());
            string location = HostSettings.Get("FileOpenDlg.Location");
            if (location != null)
                Context.Add("IManExt2.DocOpenLocation", location);
        }
    }
}
