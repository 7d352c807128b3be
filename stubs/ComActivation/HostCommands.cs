// Stand-ins for the DMS desktop client's built-in commands that sign in to DMS servers (LoginCmd,
// RegisterServerCmd, RSDMSCmd) and open, check in or export documents (OpenCmd, CheckinCmd, ExportCmd), created with
// `new` of the [ComImport] classes of part 016. They work on the DMS objects the caller puts in
// the ContextItems (the DMS stand-in of stubs/weldaVo); what a user would type or choose in their
// dialogs comes from host settings (HostSettings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.IManExProfile;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>Reading the items a caller gives a built-in command.</summary>
    public static class ContextValues
    {
        /// <summary>The item's value with a DispatchWrapper taken off; null when absent.</summary>
        public static object Get(ContextItems context, string name)
        {
            object value = context.Item(name);
            var wrapper = value as DispatchWrapper;
            return wrapper != null ? wrapper.WrappedObject : value;
        }

        public static bool Flag(ContextItems context, string name)
        {
            object value = Get(context, name);
            return value != null && Convert.ToBoolean(value);
        }

        /// <summary>The objects of an array item (or the one object of a single item), wrappers taken off.</summary>
        public static List<object> List(ContextItems context, string name)
        {
            object value = Get(context, name);
            var items = new List<object>();
            if (value == null)
                return items;
            IEnumerable many = value is string ? null : value as IEnumerable;
            foreach (object item in many != null ? many.Cast<object>() : new[] { value })
            {
                var wrapper = item as DispatchWrapper;
                object unwrapped = wrapper != null ? wrapper.WrappedObject : item;
                if (unwrapped != null)
                    items.Add(unwrapped);
            }
            return items;
        }
    }

    /// <summary>
    /// Signing in to DMS servers as the client does. The credentials a login dialog would ask for
    /// are the host settings Login.UserID and Login.Password; without them the session logs in as
    /// the user running this program (a trusted login). Servers are registered, as the client
    /// does, under HKCU\Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers.
    /// </summary>
    public static class ServerLogin
    {
        public const string RegisteredServersKey = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers";

        public static IManSession Connect(IManDMS dms, string server)
        {
            IManSession session = dms.Sessions.ItemByName(server) ?? dms.Sessions.Add(server);
            if (!session.Connected)
            {
                string user = HostSettings.Get("Login.UserID");
                var withPassword = session as SessionImpl;
                if (user != null && withPassword != null)
                    withPassword.Login(user, HostSettings.Get("Login.Password"));
                else
                    session.TrustedLogin();
            }
            return session;
        }

        public static void Register(string server)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegisteredServersKey + @"\" + server))
            {
                if (key.GetValue("AutoLogin") == null)
                    key.SetValue("AutoLogin", "N");
            }
        }

        /// <summary>The registered servers; with autoLoginOnly, those whose AutoLogin is Y.</summary>
        public static List<string> Registered(bool autoLoginOnly)
        {
            var servers = new List<string>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegisteredServersKey, false))
            {
                if (key == null)
                    return servers;
                foreach (string name in key.GetSubKeyNames())
                {
                    using (RegistryKey server = key.OpenSubKey(name, false))
                    {
                        if (!autoLoginOnly || string.Equals(server.GetValue("AutoLogin") as string, "Y", StringComparison.OrdinalIgnoreCase))
                            servers.Add(name);
                    }
                }
            }
            return servers;
        }

        public static List<string> Names(ContextItems context, string name)
        {
            return ContextValues.List(context, name).Select(o => o.ToString()).Where(s => s.Length > 0).ToList();
        }
    }

    /// <summary>
    /// LoginCmd: logs in the sessions named by SelectedNRTSessionNames (all sessions of
    /// NRTSessions or of NRTDMS when none are named). The host setting LoginDlg.Cancel=true
    /// cancels the dialog; LoginDlg.AutoLogin=true ticks its "log in automatically" box.
    /// Reports IManExt.Refresh (whether it logged in) and ReturnedAutoLogin (-1 ticked, 0 not).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LoginCmdStandIn : CommandStandIn, LoginCmd
    {
        public LoginCmdStandIn() : base("IManExt.LoginCmd")
        {
        }

        public override void Execute()
        {
            IManSessions sessions = ContextValues.Get(Context, "NRTSessions") as IManSessions;
            IManDMS dms = ContextValues.Get(Context, "NRTDMS") as IManDMS;
            if (sessions == null && dms != null)
                sessions = dms.Sessions;
            if (sessions == null)
                throw new InvalidOperationException("LoginCmd needs NRTSessions or NRTDMS in its context.");
            bool silent = ContextValues.Flag(Context, "IManExt.SilentLogin");
            if (!silent && bool.Parse(HostSettings.Get("LoginDlg.Cancel") ?? "false"))
            {
                Context.Add("IManExt.Refresh", false);
                return;
            }
            List<string> names = ServerLogin.Names(Context, "SelectedNRTSessionNames");
            if (names.Count == 0)
                names = sessions.Cast<IManSession>().Select(s => s.ServerName).ToList();
            bool loggedIn = false;
            foreach (string server in names)
            {
                IManSession session = sessions.ItemByName(server) ?? sessions.Add(server);
                if (!session.Connected)
                {
                    ServerLogin.Connect(session.DMS, server);
                    loggedIn = true;
                }
            }
            bool autoLogin = silent || bool.Parse(HostSettings.Get("LoginDlg.AutoLogin") ?? "false");
            Context.Add("IManExt.Refresh", loggedIn);
            Context.Add("ReturnedAutoLogin", autoLogin ? -1 : 0);
        }
    }

    /// <summary>
    /// RegisterServerCmd: the "connect to servers" dialog. The servers the user picks are the host
    /// setting RegisterServer.Servers (comma-separated); without it, the servers already
    /// registered. Each is registered, gets a session in NRTDMS with the options the caller gave,
    /// and is logged in. Reports IManExt.ConnectedServers and IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class RegisterServerCmdStandIn : CommandStandIn, RegisterServerCmd
    {
        public RegisterServerCmdStandIn() : base("IManExt.RegisterServerCmd")
        {
        }

        public override void Execute()
        {
            IManDMS dms = ContextValues.Get(Context, "NRTDMS") as IManDMS;
            if (dms == null)
                throw new InvalidOperationException("RegisterServerCmd needs NRTDMS in its context.");
            string picked = HostSettings.Get("RegisterServer.Servers");
            List<string> servers = picked != null
                ? picked.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList()
                : ServerLogin.Registered(false);
            var connected = new List<string>();
            foreach (string server in servers)
            {
                ServerLogin.Register(server);
                IManSession session = ServerLogin.Connect(dms, server);
                object option = ContextValues.Get(Context, "IManExt.RegisterServer.AllVersionsOption");
                if (option != null)
                    session.AllVersions = Convert.ToBoolean(option);
                option = ContextValues.Get(Context, "IManExt.RegisterServer.SetOCRCompareFilter");
                if (option != null)
                    session.SetOCRCompareFilter = Convert.ToBoolean(option);
                option = ContextValues.Get(Context, "IManExt.RegisterServer.MaxRowsForSearch");
                if (option != null)
                    session.MaxRowsForSearch = Convert.ToInt32(option);
                option = ContextValues.Get(Context, "IManExt.RegisterServer.MaxRowsNonSearch");
                if (option != null)
                    session.MaxRowsNonSearch = Convert.ToInt32(option);
                connected.Add(server);
            }
            Context.Add("IManExt.ConnectedServers", connected.ToArray());
            Context.Add("IManExt.Refresh", connected.Count > 0);
        }
    }

    /// <summary>
    /// RSDMSCmd: restores the sessions of NRTDMS at start-up: those named by
    /// SelectedNRTSessionNames, else the registered servers set to log in automatically, each
    /// logged in. Reports IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class RSDMSCmdStandIn : CommandStandIn, RSDMSCmd
    {
        public RSDMSCmdStandIn() : base("IManExt.RSDMSCmd")
        {
        }

        public override void Execute()
        {
            IManDMS dms = ContextValues.Get(Context, "NRTDMS") as IManDMS;
            if (dms == null)
                throw new InvalidOperationException("RSDMSCmd needs NRTDMS in its context.");
            List<string> servers = ServerLogin.Names(Context, "SelectedNRTSessionNames");
            if (servers.Count == 0)
                servers = ServerLogin.Registered(!ContextValues.Flag(Context, "IManExt.RSDMSCmd.DisregardAutoLoginSetting"));
            foreach (string server in servers)
                ServerLogin.Connect(dms, server);
            Context.Add("IManExt.Refresh", servers.Count > 0);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// OpenCmd: opens the selected documents (SelectedNRTDocuments, else SelectedIManObjects): each
    /// is checked out to a local file, or copied read-only when the caller asks for read-only
    /// (IManExt.OpenCmd.ReadOnly / IManExt.OpenCmd.Integration.ReadOnly) or another user holds it.
    /// The folder is IManExt2.DocOpenLocation, else the client's portable folder (PortablePath);
    /// the document's profile goes beside it (ExProfileClass). An application integration (IManExt.OpenCmd.Integration)
    /// opens the file itself; otherwise the client would start the document's application, which
    /// this host only reports. Reports IManExt.OpenCmd.ING.FileLocation and .ReadOnly (of the
    /// last document), iManExt.MonitorOpenDocs (the documents checked out) and IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class OpenCmdStandIn : CommandStandIn, OpenCmd, CopyAndOpenCmd, CopyNewVerOpenCmd
    {
        public OpenCmdStandIn() : base("IManExt.OpenCmd")
        {
        }

        public OpenCmdStandIn(string name) : base(name)
        {
        }

        public override void Execute()
        {
            List<object> selected = ContextValues.List(Context, "SelectedNRTDocuments");
            if (selected.Count == 0)
                selected = ContextValues.List(Context, "SelectedIManObjects");
            Open(selected);
        }

        /// <summary>
        /// Where the client keeps a document's working copy: &lt;PortableDir&gt;/&lt;database&gt;/&lt;user&gt;/&lt;number&gt;_&lt;version&gt;.&lt;ext&gt;
        /// (under root instead of PortableDir when given, e.g. the echo folder).
        /// </summary>
        public static string PortablePath(IManDocument document, string root = null)
        {
            string folder = Path.Combine(root ?? new PortableDirStandIn().PortableDir, document.Database.Name, document.Database.Session.UserID);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, document.Number + "_" + document.Version + "." + document.Extension);
        }

        /// <summary>The document's profile, saved beside its local copy at path (the .prf file the client reads).</summary>
        public static void SaveProfile(IManDocument document, string path, object echo = null)
        {
            var profile = new ExProfileClass { ProfilePath = Path.ChangeExtension(path, ".prf") };
            profile.LoadProfile(document, 0);
            profile.Save(echo);
        }

        protected void Open(List<object> selected)
        {
            string folder = ContextValues.Get(Context, "IManExt2.DocOpenLocation") as string;

            bool askedReadOnly = ContextValues.Flag(Context, "IManExt.OpenCmd.ReadOnly") || ContextValues.Flag(Context, "IManExt.OpenCmd.Integration.ReadOnly");
            bool integration = ContextValues.Flag(Context, "IManExt.OpenCmd.Integration");
            var checkedOut = new List<object>();
            string path = null;
            bool readOnly = askedReadOnly;
            foreach (IManDocument document in selected.OfType<IManDocument>())
            {
                if (string.IsNullOrEmpty(folder))
                    path = PortablePath(document);
                else
                {
                    Directory.CreateDirectory(folder);
                    path = Path.Combine(folder, document.Number + "_" + document.Version + "." + document.Extension);
                }
                var stored = document as DocumentImpl;
                readOnly = askedReadOnly || stored == null
                    || (document.CheckedOut && !string.Equals(document.InUseBy?.Name, document.Database.Session.UserID, StringComparison.OrdinalIgnoreCase));
                if (readOnly)
                    document.GetCopy(path, imGetCopyOptions.imNativeFormat);
                else
                {
                    stored.CheckOut(path, default(imCheckOutOptions), DateTime.MaxValue, null);
                    checkedOut.Add(document);
                }
                SaveProfile(document, path);
                if (!integration)
                    HostSettings.Output.WriteLine("OpenCmd: " + path + (readOnly ? " (read-only)" : ""));
            }
            if (path == null)
                return;
            Context.Add("IManExt.OpenCmd.ING.FileLocation", path);
            Context.Add("IManExt.OpenCmd.ING.ReadOnly", readOnly);
            if (checkedOut.Count > 0)
                Context.Add("iManExt.MonitorOpenDocs", checkedOut.ToArray());
            Context.Add("IManExt.Refresh", true);
        }
    }

    /// <summary>
    /// CheckinCmd: checks the selected documents (SelectedNRTDocuments) in from their checkout
    /// path. How is IManExt.CheckinCmd.CheckInDisposition and .CheckInOption, or what the user
    /// picks in the check-in dialog: the host settings CheckinDlg.Disposition and
    /// CheckinDlg.Option (names of CheckinDisposition / CheckinOptions); without any, the dialog's
    /// first choice, replacing the original. Reports iManExt.MonitorKeepCheckedoutDocs (documents
    /// kept checked out) and IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CheckinCmdStandIn : CommandStandIn, CheckinCmd
    {
        public CheckinCmdStandIn() : this("IManExt.CheckinCmd")
        {
        }

        protected CheckinCmdStandIn(string name) : base(name)
        {
        }

        /// <summary>How the document is stored, given the disposition asked for.</summary>
        protected virtual imCheckinDisposition Disposition(imCheckinDisposition asked)
        {
            return asked;
        }

        private static string Choice(object value, Type names)
        {
            if (value == null)
                return "";
            if (value is Enum)
                return value.ToString();
            int number;
            return int.TryParse(value.ToString(), out number) ? Enum.GetName(names, number) ?? "" : value.ToString();
        }

        public override void Execute()
        {
            string disposition = Choice(ContextValues.Get(Context, "IManExt.CheckinCmd.CheckInDisposition") ?? HostSettings.Get("CheckinDlg.Disposition"), typeof(CheckinDisposition));
            string option = Choice(ContextValues.Get(Context, "IManExt.CheckinCmd.CheckInOption") ?? HostSettings.Get("CheckinDlg.Option"), typeof(CheckinOptions));
            imCheckinDisposition how = imCheckinDisposition.imCheckinReplaceOriginal;
            if (disposition.IndexOf("VERSION", StringComparison.OrdinalIgnoreCase) >= 0)
                how = imCheckinDisposition.imCheckinNewVersion;
            else if (disposition.IndexOf("DOCUMENT", StringComparison.OrdinalIgnoreCase) >= 0 || disposition.IndexOf("SAVE_AS", StringComparison.OrdinalIgnoreCase) >= 0)
                how = imCheckinDisposition.imCheckinNewDocument;
            how = Disposition(how);
            bool keepCheckedOut = (disposition + option).IndexOf("KeepCheckedOut", StringComparison.OrdinalIgnoreCase) >= 0;
            bool keepLocal = option.IndexOf("KEEP_LOCAL", StringComparison.OrdinalIgnoreCase) >= 0;
            imCheckinOptions options = keepCheckedOut ? imCheckinOptions.imCheckinKeepCheckedOut
                : keepLocal ? imCheckinOptions.imCheckinKeepLocal : imCheckinOptions.imCheckinOptionDefault;
            var checkedIn = new List<object>();
            foreach (IManDocument document in ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>())
            {
                string file = document.CheckoutPath;
                object errors = null;
                IManDocument result = File.Exists(file ?? "") ? document.CheckIn(file, how, options, ref errors) : null;
                if (result == null)
                {
                    HostSettings.Output.WriteLine("CheckinCmd: document " + document.Number + " not checked in" + (errors != null ? ": " + errors : " (no local file " + file + ")"));
                    continue;
                }
                checkedIn.Add(result);
                if (!keepCheckedOut && !keepLocal && option.IndexOf("DELETE_LOCAL", StringComparison.OrdinalIgnoreCase) >= 0)
                    File.Delete(file);
            }
            if (keepCheckedOut && checkedIn.Count > 0)
                Context.Add("iManExt.MonitorKeepCheckedoutDocs", checkedIn.ToArray());
            Context.Add("IManExt.Refresh", checkedIn.Count > 0);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// NonIntegratedCheckInCmd (the client's check-in of a declared document): checks in as CheckinCmd does; a declared
    /// record is not replaced, so IManExt.CheckinCmd.NewVersion = true stores the file as a new version.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class NonIntegratedCheckInCmdStandIn : CheckinCmdStandIn, Com.Jaldenex.Worksite.iManExt3.NonIntegratedCheckInCmd
    {
        public NonIntegratedCheckInCmdStandIn() : base("IManExt3.NonIntegratedCheckInCmd")
        {
        }

        protected override imCheckinDisposition Disposition(imCheckinDisposition asked)
        {
            return ContextValues.Flag(Context, "IManExt.CheckinCmd.NewVersion") ? imCheckinDisposition.imCheckinNewVersion : asked;
        }
    }

    /// <summary>OffSiteCheckinCmd (the client's check-in of an off-site copy): checks in as CheckinCmd does.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class OffSiteCheckinCmdStandIn : CheckinCmdStandIn, Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmd
    {
        public OffSiteCheckinCmdStandIn() : base("IManExt2.OffSiteCheckinCmd")
        {
        }
    }

    /// <summary>
    /// NewImportCmd / OffsiteImportCmd / ImportCmd: imports the file IManExt.Import.FileName as a new document
    /// into DestinationObject (a folder: a new document of the folder's database, filed in the
    /// folder; a database: a new document there). The profile is copied from
    /// IManExt.Import.DuplicateProfileFromDoc when given, then set from IManExt.Import.DocDescription,
    /// .DocAuthor, .DocClass, .DocSubclass, .DocType, .MessageID and .Custom13 to .Custom24.
    /// IManExt.Import.DeleteLocalFiles removes the file afterwards. Reports ImportedDocument and
    /// IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ImportCmdStandIn : CommandStandIn, Com.Jaldenex.Worksite.iManExt2.NewImportCmd, Com.Jaldenex.Worksite.iManExt2.OffsiteImportCmd, ImportCmd
    {
        private static readonly imProfileAttributeID[] s_identity =
        {
            imProfileAttributeID.imProfileNum, imProfileAttributeID.imProfileVersion, imProfileAttributeID.imProfileDatabase,
            imProfileAttributeID.imProfileEditDate, imProfileAttributeID.imProfileCreateDate,
        };

        private static readonly KeyValuePair<string, imProfileAttributeID>[] s_fields =
        {
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.DocDescription", imProfileAttributeID.imProfileDescription),
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.DocAuthor", imProfileAttributeID.imProfileAuthor),
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.DocClass", imProfileAttributeID.imProfileClass),
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.DocSubclass", imProfileAttributeID.imProfileSubClass),
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.DocType", imProfileAttributeID.imProfileType),
            new KeyValuePair<string, imProfileAttributeID>("IManExt.Import.MessageID", imProfileAttributeID.imProfileMessageUniqueID),
        };

        public ImportCmdStandIn(string name) : base(name)
        {
        }

        /// <summary>Gives a document the profile of another (all but its identity: number, version, database, dates).</summary>
        public static void CopyProfile(IManDocument from, IManDocument to)
        {
            foreach (imProfileAttributeID id in Enum.GetValues(typeof(imProfileAttributeID)).Cast<imProfileAttributeID>().Distinct())
            {
                object value = s_identity.Contains(id) ? null : from.GetAttributeByID(id);
                if (value != null)
                    to.SetAttributeByID(id, value);
            }
        }

        public override void Execute()
        {
            string file = ContextValues.Get(Context, "IManExt.Import.FileName") as string;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                throw new FileNotFoundException("ImportCmd: no file to import (IManExt.Import.FileName).", file);
            object destination = ContextValues.Get(Context, "DestinationObject");
            IManFolder folder = destination as IManFolder;
            IManDatabase database = folder != null ? folder.Database : destination as IManDatabase;
            if (database == null)
                throw new InvalidOperationException("ImportCmd: DestinationObject is neither a folder nor a database.");

            IManDocument document = database.CreateDocument();
            IManDocument template = ContextValues.Get(Context, "IManExt.Import.DuplicateProfileFromDoc") as IManDocument;
            if (template != null)
                CopyProfile(template, document);
            foreach (KeyValuePair<string, imProfileAttributeID> field in s_fields)
            {
                object value = ContextValues.Get(Context, field.Key);
                if (value != null)
                    document.SetAttributeByID(field.Value, value);
            }
            for (int i = 13; i <= 24; i++)
            {
                object value = ContextValues.Get(Context, "IManExt.Import.Custom" + i);
                if (value != null)
                    document.SetAttributeByID((imProfileAttributeID)Enum.Parse(typeof(imProfileAttributeID), "imProfileCustom" + i), value);
            }

            IManDocument imported;
            if (folder != null)
            {
                IManCheckinResult result = ((IManDocument3)document).CheckInExToFolderAsNewDocumentWithResults(file, imCheckinOptions.imCheckinOptionDefault, folder, imHistEvent.imHistEvCheckInNew, null, null, null);
                if (!result.Succeeded)
                    throw new InvalidOperationException("ImportCmd: " + file + " was not imported.");
                imported = result.Result;
            }
            else
            {
                object errors = null;
                imported = document.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imCheckinOptionDefault, ref errors);
                if (imported == null)
                    throw new InvalidOperationException("ImportCmd: " + file + " was not imported: " + errors);
            }
            if (ContextValues.Flag(Context, "IManExt.Import.DeleteLocalFiles"))
                File.Delete(file);
            Context.Add("ImportedDocument", imported);
            Context.Add("IManExt.Refresh", true);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// DefaultEmailProfileCmd (and DefaultProfileCmd for documents): the dialog where the user sets the profile values
    /// filed e-mails (documents) get by default. What the user enters are the host settings &lt;dialog&gt;.&lt;value name&gt;
    /// (the dialog's field ids, e.g. DefaultEmailProfile.5300=ACME, DefaultProfile.5300=ACME); OK stores them where
    /// the client keeps them, HKCU\Software\Jaldenex\WorkSite\8.0\iManExt\&lt;dialog&gt;. With none given the user
    /// closes the dialog without changes. Reports IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class DefaultEmailProfileCmdStandIn : CommandStandIn, DefaultEmailProfileCmd, DefaultProfileCmd
    {
        private readonly string dialog;

        public DefaultEmailProfileCmdStandIn() : this("IManExt.DefaultEmailProfileCmd", "DefaultEmailProfile")
        {
        }

        public DefaultEmailProfileCmdStandIn(string name, string dialog) : base(name)
        {
            this.dialog = dialog;
        }

        public override void Execute()
        {
            string prefix = dialog + ".";
            List<KeyValuePair<string, string>> entered = HostSettings.Values
                .Where(v => v.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (entered.Count > 0)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\" + dialog))
                {
                    foreach (KeyValuePair<string, string> value in entered)
                        key.SetValue(value.Key.Substring(prefix.Length), value.Value);
                }
            }
            HostSettings.Output.WriteLine(dialog + "Dlg -> " + (entered.Count > 0 ? "OK, " + entered.Count + " value(s)" : "Cancel"));
            Context.Add("IManExt.Refresh", entered.Count > 0);
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// CopyNewVerOpenCmd: opens the selected document (SelectedNRTDocuments) as a new version: its
    /// content becomes a new version, which is checked out to the folder the OpenCmd stand-in
    /// uses. Reports what OpenCmd reports and IManExt.OpenCmd.NewVersion (the new version).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class NewVersionOpenCmdStandIn : OpenCmdStandIn
    {
        public NewVersionOpenCmdStandIn() : base("IManExt.CopyNewVerOpenCmd")
        {
        }

        public override void Execute()
        {
            var versions = new List<object>();
            foreach (IManDocument document in ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>())
            {
                string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + document.Extension);
                document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
                object errors = null;
                IManDocument version = document.CheckIn(copy, imCheckinDisposition.imCheckinNewVersion, imCheckinOptions.imCheckinOptionDefault, ref errors);
                File.Delete(copy);
                if (version == null)
                    throw new InvalidOperationException("CopyNewVerOpenCmd: no new version of " + document.Number + ": " + errors);
                versions.Add(version);
            }
            Open(versions);
            Context.Add("IManExt.OpenCmd.NewVersion", versions.ToArray());
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// The client's CommandMgr: Load(path) reads a menu from the registry, as the client keeps its menus: the key (for
    /// the current user, else the machine; "HKEY_LOCAL_MACHINE\", "HKLM\" or "HKEY_CURRENT_USER\" in front is
    /// allowed) has values "1", "2", ... in that order, one command each:
    ///   "-": a separator;
    ///   "name|menu text": a popup (IX_CMD_TYPE_POPUP) when the key has a subkey of that name, whose values are the
    ///     popup's SubCommands, read the same way; else a command its caller runs by its name (e.g. the filing pane's
    ///     "5001|File");
    ///   anything else: the ProgID of a built-in command (e.g. IManExt.OpenCmd); unknown ProgIDs are left out.
    /// E.g. the filing pane's list: EMM\FilingToolbar "1"="EMMToolbarOnly|EMMToolbarOnly"; its subkey EMMToolbarOnly
    /// "1"="Actions|Actions"; EMMToolbarOnly\Actions "1"="1004|Move Email". Commands are the loaded commands; Update
    /// updates each.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CommandMgrStandIn : ICommandMgr, CommandMgr
    {
        private readonly CommandsStandIn _commands = new CommandsStandIn();

        public Commands Commands => _commands;

        public void Load(object Source)
        {
            string path = (Source as string ?? "").Trim('\\');
            foreach (string hive in new[] { @"HKEY_LOCAL_MACHINE\", @"HKLM\", @"HKEY_CURRENT_USER\" })
            {
                if (path.StartsWith(hive, StringComparison.OrdinalIgnoreCase))
                    path = path.Substring(hive.Length);
            }
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(path, false))
                {
                    if (key == null)
                        continue;
                    Read(key, _commands);
                    return;
                }
            }
        }

        private static void Read(RegistryKey key, CommandsStandIn commands)
        {
            foreach (string name in key.GetValueNames().Where(n => n.All(char.IsDigit) && n.Length > 0).OrderBy(n => int.Parse(n)))
            {
                string value = key.GetValue(name) as string;
                int bar = value?.IndexOf('|') ?? -1;
                Func<CommandStandIn> create;
                if (value == "-")
                    commands.Add(new MenuCommandStandIn("-", "-", CommandType.nrSeparatorCommand), null);
                else if (bar > 0)
                {
                    using (RegistryKey sub = key.OpenSubKey(value.Substring(0, bar), false))
                    {
                        var command = new MenuCommandStandIn(value.Substring(0, bar), value.Substring(bar + 1),
                            sub == null ? CommandType.nrStandardCommand : CommandType.IX_CMD_TYPE_POPUP);
                        if (sub != null)
                            Read(sub, (CommandsStandIn)(command.SubCommands = new CommandsStandIn()));
                        commands.Add(command, null);
                    }
                }
                else if (value != null && BuiltInCommands.ByProgId.TryGetValue(value, out create))
                    commands.Add(create(), null);
            }
        }

        public void Update()
        {
            foreach (ICommand command in _commands)
                command.Update();
        }
    }

    /// <summary>A menu's commands in order, by name.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CommandsStandIn : ICommands, Commands
    {
        private readonly List<ICommand> _items = new List<ICommand>();

        public ICommand Item(string Name) => _items.FirstOrDefault(c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));

        public int Count => _items.Count;

        public void Add(ICommand Command, string AddBefore)
        {
            int at = AddBefore == null ? -1 : _items.FindIndex(c => string.Equals(c.Name, AddBefore, StringComparison.OrdinalIgnoreCase));
            if (at < 0)
                _items.Add(Command);
            else
                _items.Insert(at, Command);
        }

        public void Remove(string Name)
        {
            _items.RemoveAll(c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    /// <summary>A menu's separator, popup or command that its caller runs by its name (nothing to execute here).</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MenuCommandStandIn : CommandStandIn
    {
        public MenuCommandStandIn(string name, string menuText, CommandType type) : base(name)
        {
            MenuText = menuText;
            Type = type;
        }

        public override void Execute()
        {
        }
    }
}

namespace ComActivation
{
    /// <summary>
    /// ExportCmd: exports the selected documents (SelectedNRTDocuments) to local files, as the client's Export does: each
    /// is copied to the folder of the host setting ExportCmd.Folder (else dms-export in the temp folder) as
    /// "number-version.extension", with its profile beside it (ExProfileClass), so the file stays linked to its DMS
    /// document. Reports IManExt.ExportCmd.ING.FileLocation (the last file). With IManExt.ExportCmd.LinkPrediction it
    /// exports nothing and reports IManExt.ExportCmd.PredictedLink, where the file would go, named as Office names it.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ExportCmdStandIn : CommandStandIn, ExportCmd
    {
        public ExportCmdStandIn() : base("IManExt.ExportCmd")
        {
        }

        public override void Execute()
        {
            string folder = HostSettings.Get("ExportCmd.Folder") ?? Path.Combine(Path.GetTempPath(), "dms-export");
            bool predict = ContextValues.Flag(Context, "IManExt.ExportCmd.LinkPrediction");
            string path = null;
            foreach (IManDocument document in ContextValues.List(Context, "SelectedNRTDocuments").OfType<IManDocument>())
            {
                path = Path.Combine(folder, document.Number + "-" + document.Version + "." + document.Extension);
                if (predict)
                    continue;
                Directory.CreateDirectory(folder);
                if (File.Exists(path))
                    File.SetAttributes(path, FileAttributes.Normal);
                document.GetCopy(path, imGetCopyOptions.imNativeFormat);
                OpenCmdStandIn.SaveProfile(document, path);
            }
            // The predicted link is the name Office gives back for the linked file, in the Windows form Office uses.
            if (path != null)
                Context.Add(predict ? "IManExt.ExportCmd.PredictedLink" : "IManExt.ExportCmd.ING.FileLocation", predict ? path.Replace('/', '\\') : path);
        }
    }
}
