// Stand-ins for the DMS desktop client's browse command and document-save dialog (iManExt2
// IManBrowseCmd, IManFileSaveDlg / OffSiteFileSaveDlg), created with `new` of the [ComImport]
// classes of part 016. What the user picks in them comes from host settings; they raise their
// events through ICommandEventSource / IDialogEventSource.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>Finding what a dialog's user picks: a folder id of the host setting, in the first session's database.</summary>
    internal static class HostChoice
    {
        public static IManSession Session(IEnumerable<object> sessions, object dms)
        {
            IManSession session = sessions.OfType<IManSession>().FirstOrDefault();
            if (session == null && dms is IManDMS)
                session = ((IManDMS)dms).Sessions.Cast<IManSession>().FirstOrDefault(s => s.Connected);
            return session;
        }

        public static IManFolder Folder(IManSession session, string setting)
        {
            string id = HostSettings.Get(setting);
            if (id == null || session == null)
                return null;
            IManFolder folder = session.PreferredDatabase.GetFolder(int.Parse(id));
            if (folder == null)
                throw new InvalidOperationException(setting + ": no folder " + id + " in " + session.PreferredDatabase.Name + ".");
            return folder;
        }
    }

    /// <summary>
    /// The browse dialog: its selection is what the user picked. Shown on its own (new
    /// ManBrowseDlgClass), the user picks the document whose number is the host setting
    /// BrowseDlg.Document, else the folder whose id is BrowseDlg.Folder, in the preferred database
    /// of a session to the DMS stand-in; with neither the user cancels. Raises OnOK or OnCancel
    /// (IDialogEventSource).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class BrowseDlgStandIn : IManBrowseDlg, IManBrowseDlg3, ManBrowseDlg, OffSiteBrowseDlg, IDialogEventSource
    {
        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler OnOK;
        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler OnCancel;

        public object SelectedObjects { get; set; }
        public bool CloseOnOK { get; set; } = true;
        public string Title { get; private set; }

        public void Show(int hwndParent)
        {
            string document = HostSettings.Get("BrowseDlg.Document");
            object picked = null;
            if (document != null || HostSettings.Get("BrowseDlg.Folder") != null)
            {
                IManSession session = new ManDMSClass().Sessions.Add(DmsStore.DefaultServer);
                session.TrustedLogin();
                picked = document != null
                    ? (object)session.PreferredDatabase.GetDocument(int.Parse(document), 0)
                    : HostChoice.Folder(session, "BrowseDlg.Folder");
            }
            HostSettings.Output.WriteLine("BrowseDlg [" + Title + "] -> " + (picked != null ? ((IManObject)picked).ObjectID : "Cancel"));
            if (picked == null)
            {
                OnCancel?.Invoke(this);
                return;
            }
            SelectedObjects = new object[] { picked };
            OnOK?.Invoke(this);
        }

        public void SetWindowTitle(string text)
        {
            Title = text;
        }

        public void SetOkButtonCaption(string caption)
        {
        }

        public void SetCancelButtonCaption(string caption)
        {
        }
    }

    /// <summary>
    /// IManBrowseCmd: "select a DMS folder". The user picks the folder whose id is the host setting
    /// BrowseDlg.Folder (in the preferred database of the first of SelectedNRTSessions, else of a
    /// logged-in session of NRTDMS); without it the user cancels. Reports
    /// IManExt2.BrowseCmd.SelectedObjects and raises PostOnOK or OnCancel with the dialog.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class BrowseCmdStandIn : CommandStandIn, IManBrowseCmd, ICommandEventSource
    {
        public BrowseCmdStandIn() : base("IManExt2.IManBrowseCmd")
        {
        }

        public event Com.Jaldenex.Worksite.iManExt._ICommandEvents_PostOnOKEventHandler PostOnOK;
        public event Com.Jaldenex.Worksite.iManExt._ICommandEvents_OnCancelEventHandler OnCancel;

        public override void Execute()
        {
            IManSession session = HostChoice.Session(ContextValues.List(Context, "SelectedNRTSessions"), ContextValues.Get(Context, "NRTDMS"));
            IManFolder folder = HostChoice.Folder(session, "BrowseDlg.Folder");
            var dialog = new BrowseDlgStandIn();
            dialog.SetWindowTitle(ContextValues.Get(Context, "IManExt2.BrowseCmd.WindowTitle") as string);
            HostSettings.Output.WriteLine("BrowseDlg [" + dialog.Title + "] -> " + (folder != null ? folder.Name : "Cancel"));
            Context.Add("IManExt.Refresh", folder != null);
            if (folder == null)
            {
                OnCancel?.Invoke(dialog);
                return;
            }
            dialog.SelectedObjects = new object[] { folder };
            Context.Add("IManExt2.BrowseCmd.SelectedObjects", new object[] { folder });
            PostOnOK?.Invoke(dialog);
        }
    }

    /// <summary>
    /// The document-save dialog: the caller fills the profile (SetAttributeValueByID) and gives
    /// the destination and sessions; the user keeps them or picks the folder whose id is the host
    /// setting FileSaveDlg.Folder, and saves, or cancels with FileSaveDlg.Cancel=true. On save,
    /// DestinationObject is the folder and NewDocument a new document of its database (of the
    /// preferred database when there is no folder) carrying the profile, not yet stored
    /// (Number 0); OnOK is raised. On cancel, OnCancel.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FileSaveDlgStandIn : IManFileSaveDlg, OffSiteFileSaveDlg, IDialogEventSource
    {
        private readonly Dictionary<imProfileAttributeID, object> _profile = new Dictionary<imProfileAttributeID, object>();
        private List<object> _sessions = new List<object>();

        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler OnOK;
        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler OnCancel;

        public object DestinationObject { get; set; }
        public string DocOpenLocation { private get; set; }
        public bool UsePreferredDatabase { private get; set; }
        public object NewDocument { get; private set; }
        public bool CloseOnOK { get; set; } = true;

        public object Sessions
        {
            set
            {
                _sessions = new List<object>();
                foreach (object item in value as System.Collections.IEnumerable ?? new object[0])
                    _sessions.Add(item is DispatchWrapper ? ((DispatchWrapper)item).WrappedObject : item);
            }
        }

        public void SetAttributeValueByID(imProfileAttributeID id, object newVal, bool flag)
        {
            _profile[id] = newVal;
        }

        public object GetAttributeByID(imProfileAttributeID field)
        {
            object value;
            return _profile.TryGetValue(field, out value) ? value : null;
        }

        public void Show(int hwndParent)
        {
            object description;
            _profile.TryGetValue(imProfileAttributeID.imProfileDescription, out description);
            if (bool.Parse(HostSettings.Get("FileSaveDlg.Cancel") ?? "false"))
            {
                HostSettings.Output.WriteLine("FileSaveDlg [" + description + "] -> Cancel");
                OnCancel?.Invoke(this);
                return;
            }
            IManSession session = HostChoice.Session(_sessions, null);
            IManFolder folder = HostChoice.Folder(session, "FileSaveDlg.Folder") ?? DestinationObject as IManFolder;
            IManDatabase database = folder != null ? folder.Database : session?.PreferredDatabase;
            if (database == null)
                throw new InvalidOperationException("FileSaveDlg: no folder and no logged-in session to save into.");
            IManDocument document = database.CreateDocument();
            foreach (KeyValuePair<imProfileAttributeID, object> field in _profile)
            {
                if (field.Value != null)
                    document.SetAttributeByID(field.Key, field.Value);
            }
            if (folder != null)
                DestinationObject = folder;
            NewDocument = document;
            HostSettings.Output.WriteLine("FileSaveDlg [" + description + "] -> " + (folder != null ? folder.Name : database.Name));
            OnOK?.Invoke(this);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// The import-links dialog: lists the files of DocumentArray; the rows the user ticks are the
    /// host setting ImportLinksDlg.Rows (comma-separated 0-based indexes, or "all"), with the
    /// options ImportLinksDlg.LatestVersion, .RelateLinks and .CommonProfile (true/false, default
    /// false). Without ImportLinksDlg.Rows the user cancels. Raises OnOK or OnCancel (IDialogEventSource).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ImportLinksDlgStandIn : Com.Jaldenex.Worksite.iIntegrationDlg.IImportLinksDlg, Com.Jaldenex.Worksite.iIntegrationDlg.ImportLinksDlg, IDialogEventSource
    {
        private object[] _documents = new object[0];

        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler OnOK;
        public event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler OnCancel;

        public object DocumentArray
        {
            set { _documents = (value as System.Collections.IEnumerable ?? new object[0]).Cast<object>().ToArray(); }
        }

        public object DocumentIndexArray { get; private set; }
        public bool LatestVersion { get; private set; }
        public bool RelateLinks { get; private set; }
        public bool CloseOnOK { private get; set; }
        public bool CommonProfile { get; private set; }

        public int Window() => 0;

        public void Show(int hParentWnd)
        {
            string rows = HostSettings.Get("ImportLinksDlg.Rows");
            if (rows == null)
            {
                HostSettings.Output.WriteLine("ImportLinksDlg [" + _documents.Length + " file(s)] -> Cancel");
                OnCancel?.Invoke(this);
                return;
            }
            DocumentIndexArray = rows.Trim().Equals("all", StringComparison.OrdinalIgnoreCase)
                ? Enumerable.Range(0, _documents.Length).ToArray()
                : rows.Split(',').Select(r => int.Parse(r.Trim())).ToArray();
            LatestVersion = bool.Parse(HostSettings.Get("ImportLinksDlg.LatestVersion") ?? "false");
            RelateLinks = bool.Parse(HostSettings.Get("ImportLinksDlg.RelateLinks") ?? "false");
            CommonProfile = bool.Parse(HostSettings.Get("ImportLinksDlg.CommonProfile") ?? "false");
            HostSettings.Output.WriteLine("ImportLinksDlg [" + _documents.Length + " file(s)] -> rows " + string.Join(",", (int[])DocumentIndexArray));
            OnOK?.Invoke(this);
        }
    }
}
