/*
 * Adds a "pick libraries" command to a COM-hosted client and persists the choice in the registry.
 * When the command runs, WLibBuilderSettings reads the stored values, with per-user values taking
 * priority over machine-wide ones. The connected sessions of the document-management object in the
 * command context are then turned into a tree: an iManLibraryPickerData root, one iManServerItem
 * per session and one iManDataBaseItem per database. That tree is shown in a dialog. On OK, the
 * selected database names and the automatic flag go back into the per-user registry key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Runtime.InteropServices;
using Com.weldaVo.iManLibraryPicker.Properties;

namespace Com.weldaVo.iManLibraryPicker
{
    /// <summary>
    /// COM-registered command object. The host calls Initialize to hand over the context items
    /// before Update or Execute can find the document-management object in it.
    /// </summary>
    [ComVisible(true)]
    [Guid("40909228-7DF3-4C4C-8D16-26AD008E12F7")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    [ProgId("iManLibraryPicker.iManLibraryPickerCmd")]
    public class iManLibraryPickerCmd : ICommand, ICommand2, ICommand3
    {
        private const string KEY_LIBBUILDER = "Software\\weldaVo\\Work\\10.0\\Client\\LibBuilder";
        private const string KEY_RECENTDATABASES = "RecentDatabases";
        private const string KEY_FEATURE_ENABLED = "FeatureEnabled";
        private const string KEY_SERVICE_ENABLED = "ServiceEnabled";
        private const string KEY_LASTUPDATETIME = "LastUpdateTime";
        private const string KEY_UPDATENOW = "UpdateNow";

        public string Name { get; set; } = "iManLibraryPicker.iManLibraryPickerCmd";
        public CommandType Type { get; set; } = CommandType.nrStandardCommand;
        public string MenuText { get; set; } = Resources.MENU_PICK_LIBRARIES;
        public string HelpText { get; set; } = Resources.MENU_PICK_LIBRARIES;

        const string g_bstrIMANDMS = "IMANDMS";

        /// <summary>
        /// Keeps the context so that Update and Execute can later look up the "IMANDMS" item in it.
        /// </summary>
        public void Initialize(ContextItems Context)
        {
            this.Context = Context;
        }

        public void Update()
        {

            // Status is set to 0 only when the context holds an IManDMS. Otherwise it keeps
            // whatever value it already had.
            if (Context?.Item(g_bstrIMANDMS) is IManDMS oIManDMS)
            {
                Status = 0;
            }
            return;
        }

        /// <summary>
        /// Does nothing unless the context holds an IManDMS. Registry values are written only when
        /// the dialog returns OK, so Cancel leaves all settings unchanged.
        /// </summary>
        public void Execute()
        {
            if (Context?.Item(g_bstrIMANDMS) is IManDMS oIManDMS)
            {
                var settings = WLibBuilderSettings.GetLibBuilderSettings();
                // Previously saved library names are passed in so the matching database items
                // start out selected.
                var data = new iManLibraryPickerData(oIManDMS, settings.RecentLibraries, settings.Automatic);
                var dlg = new iManLibraryPickerDlg(data, settings.FeatureEnabled, settings);

                var buttonType = dlg.ShowDialog();
                if (buttonType == System.Windows.Forms.DialogResult.OK)
                {
                    // Collects names from the merged list, which is de-duplicated
                    // case-insensitively across servers and sorted by name.
                    var currentSelections = new List<string>();
                    var items = data.SelectedItems;
                    if (items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            currentSelections.Add(item.Name);
                        }
                    }

                    settings.Automatic = data.Automatic;
                    if (settings.Automatic)
                    {
                        // Choosing automatic sets UpdateNow to 1. Otherwise the UpdateNow value
                        // read from the registry is written back unchanged.
                        settings.UpdateNow = 1;
                    }
                    settings.RecentLibraries = currentSelections;

                    // When Automatic is true, WriteLibBuilderSettings leaves the stored library
                    // list as it was, so the selections collected above are not saved in that
                    // case.
                    WLibBuilderSettings.WriteLibBuilderSettings(settings);
                }
            }
        }

        #region ICommand Members

        public string Title { get; set; }
        public int Status { get; set; }
        public int Options { get; set; }
        public object Bitmap { get; set; }

        /// <summary>
        /// Created lazily from the icon resource. It is disposed when a new bitmap is assigned
        /// through the setter.
        /// </summary>
        private System.Drawing.Bitmap mLargeBitmap;
        public object LargeBitmap
        {
            get
            {
                if (mLargeBitmap == null)
                {
                    // Renders the resource icon at 32x32 and converts it to a bitmap, then makes
                    // its background colour transparent.
                    mLargeBitmap = new System.Drawing.Icon(Resources.LibPicker, 32, 32).ToBitmap();
                    mLargeBitmap.MakeTransparent();
                }
                return mLargeBitmap;
            }
            set
            {
                mLargeBitmap?.Dispose();
                mLargeBitmap = (System.Drawing.Bitmap)value;
            }
        }
        public int Accelerator { get; set; }
        public string HelpFile { get; set; }
        public int HelpID { get; set; }
        public ContextItems Context { get; set; }
        public Commands SubCommands { get; set; }
        public string TextLabel { get; set; }

        private System.Drawing.Icon mSmallIcon;
        public object SmallIcon
        {
            get
            {
                if (mSmallIcon == null)
                {
                    // The icon is created once, at the system small-icon size, and reused
                    // afterwards.
                    mSmallIcon = new System.Drawing.Icon(Resources.LibPicker, System.Windows.Forms.SystemInformation.SmallIconSize);
                }
                // Returns the native icon handle instead of the Icon object.
                return mSmallIcon.Handle;
            }
            set
            {
                mSmallIcon?.Dispose();
                // The incoming value is treated as an integer handle. The previous icon is
                // disposed before the wrapper is replaced.
                mSmallIcon = System.Drawing.Icon.FromHandle(new IntPtr((int)value));
            }
        }

        private System.Drawing.Icon mLargeIcon;
        public object LargeIcon
        {
            get
            {
                if (mLargeIcon == null)
                {
                    mLargeIcon = new System.Drawing.Icon(Resources.LibPicker, System.Windows.Forms.SystemInformation.IconSize);
                }
                return mLargeIcon.Handle;
            }
            set
            {
                mLargeIcon?.Dispose();
                mLargeIcon = System.Drawing.Icon.FromHandle(new IntPtr((int)value));
            }
        }

        public bool SmallRibbonButton { get; set; }

        #endregion
    }

    /// <summary>
    /// Reads and writes the library-picker settings under the same subkey path in HKLM and HKCU.
    /// Only the HKCU copy is ever written.
    /// </summary>
    public class WLibBuilderSettings
    {
        private const string KEY_LIBBUILDER = "Software\\weldaVo\\Work\\10.0\\Client\\LibBuilder";
        private const string KEY_RECENTDATABASES = "RecentDatabases";
        private const string KEY_FEATURE_ENABLED = "Enabled";
        private const string KEY_SERVICE_ENABLED = "AutoUpdate";
        private const string KEY_LASTUPDATETIME = "LastUpdateTime";
        private const string KEY_UPDATENOW = "UpdateNow";

        public bool FeatureEnabled { get; set; }
        public bool Automatic { get; set; }
        public int UpdateNow { get; set; }
        public string LastUpdateTime { get; set; } = string.Empty;
        public List<string> RecentLibraries { get; set; } = new List<string>();

        /// <summary>
        /// Starts from all-off defaults, so a missing key or missing value yields a disabled
        /// feature, no auto update and an empty library list.
        /// </summary>
        public static WLibBuilderSettings GetLibBuilderSettings()
        {
            WLibBuilderSettings settings = new WLibBuilderSettings
            {
                FeatureEnabled = false,
                Automatic = false,
                UpdateNow = 0,
                LastUpdateTime = string.Empty,
                RecentLibraries = new List<string>()
            };

            using (var lkey = Registry.LocalMachine.OpenSubKey(KEY_LIBBUILDER))
            {
                using (var ukey = Registry.CurrentUser.OpenSubKey(KEY_LIBBUILDER))
                {
                    int enabled = 0, autoUpdate = 0, updateNow = 0;
                    var lastUpate = string.Empty;

                    // When a user key exists, each flag is taken from HKCU if present, and
                    // otherwise from HKLM if that key exists. If neither has it, the GetValue
                    // default of 0 applies.
                    if (ukey != null)
                    {
                        if (ukey.GetValue(KEY_FEATURE_ENABLED) == null && lkey != null)
                        {
                            enabled = (int)lkey.GetValue(KEY_FEATURE_ENABLED, 0);
                        }
                        else
                        {
                            enabled = (int)ukey.GetValue(KEY_FEATURE_ENABLED, 0);
                        }

                        if (ukey.GetValue(KEY_SERVICE_ENABLED) == null && lkey != null)
                        {
                            autoUpdate = (int)lkey.GetValue(KEY_SERVICE_ENABLED, 0);
                        }
                        else
                        {
                            autoUpdate = (int)ukey.GetValue(KEY_SERVICE_ENABLED, 0);
                        }

                        if (ukey.GetValue(KEY_UPDATENOW) == null && lkey != null)
                        {
                            updateNow = (int)lkey.GetValue(KEY_UPDATENOW, 0);
                        }
                        else
                        {
                            updateNow = (int)ukey.GetValue(KEY_UPDATENOW, 0);
                        }

                        // The last update time and the recent-database list are read only from
                        // HKCU and have no machine-wide fallback.
                        lastUpate = ukey.GetValue(KEY_LASTUPDATETIME, string.Empty).ToString();

                        // Splits the list on commas, trims each entry and drops empty ones. For
                        // example, " A, ,B," yields ["A","B"].
                        var dbs = ukey.GetValue(KEY_RECENTDATABASES, string.Empty).ToString().Split(',');

                        var results = new List<string>();
                        foreach (var item in dbs)
                        {
                            var name = item.Trim();
                            if (!string.IsNullOrEmpty(name))
                            {
                                results.Add(name);
                            }
                        }
                        settings.RecentLibraries = results;
                        settings.LastUpdateTime = lastUpate;
                    }
                    else if (lkey != null)
                    {
                        // With only the machine key present, just the two flags are read.
                        // UpdateNow stays 0 and the library list stays empty.
                        enabled = (int)lkey.GetValue(KEY_FEATURE_ENABLED, 0);
                        autoUpdate = (int)lkey.GetValue(KEY_SERVICE_ENABLED, 0);
                    }

                    // Only an exact stored value of 1 counts as true. A value such as 2 reads as
                    // false.
                    settings.FeatureEnabled = enabled == 1;
                    settings.Automatic = autoUpdate == 1;
                    settings.UpdateNow = updateNow;
                }
            }

            return settings;
        }

        /// <summary>
        /// Creates the HKCU subkey if it is missing. FeatureEnabled and LastUpdateTime are never
        /// written back.
        /// </summary>
        public static void WriteLibBuilderSettings(WLibBuilderSettings settings)
        {
            using (var ukey = Registry.CurrentUser.CreateSubKey(KEY_LIBBUILDER))
            {
                if (ukey != null)
                {
                    ukey.SetValue(KEY_SERVICE_ENABLED, settings.Automatic ? 1 : 0);
                    ukey.SetValue(KEY_UPDATENOW, settings.UpdateNow);

                    // Don't update databases list when auto updating.
                    if (!settings.Automatic && settings.RecentLibraries.Count > 0)
                    {
                        string strDBs = string.Empty;
                        // Appends every name followed by a comma, so ["A","B"] becomes "A,B,", and
                        // the last comma is then removed to give "A,B".
                        settings.RecentLibraries.ForEach(x => { strDBs = strDBs + x + ","; });

                        var index = strDBs.LastIndexOf(',');
                        if (index != -1)
                        {
                            strDBs = strDBs.Remove(index);
                        }

                        if (!string.IsNullOrEmpty(strDBs))
                        {
                            ukey.SetValue(KEY_RECENTDATABASES, strDBs);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Root of the picker tree, holding one child per connected session. The dialog reads its Items
    /// and Automatic flag, and Execute reads SelectedItems after OK.
    /// </summary>
    public class iManLibraryPickerData : ILibraryPickerData
    {
        public List<ILibraryPickerData> Items { get; } = new List<ILibraryPickerData>();

        public string Name { get; } = string.Empty;

        public iManLibraryPickerData(IManDMS dms, List<string> selected = null, bool automatic = false)
        {
            Initialize(dms, selected);
            Automatic = automatic;
        }

        public bool Automatic { get; set; }

        public List<ILibraryPickerData> SelectedItems { get => OnSelectedItems(); }

        public bool Selected { get; set; }

        void Initialize(IManDMS dms, List<string> selected = null)
        {
            // Session indexes are 1-based. If dms is null, the comparison with a null count is
            // false, so the loop adds nothing.
            for (int i = 1; i <= dms?.Sessions.Count; i++)
            {
                IManSession oIManSession = dms.Sessions.ItemByIndex(i);
                // Skips null entries and sessions that are not connected.
                if (oIManSession is IManSession && oIManSession.Connected)
                {
                    Items.Add(new iManServerItem(oIManSession, selected));
                }
            }
        }

        List<ILibraryPickerData> OnSelectedItems()
        {
            var result = new List<ILibraryPickerData>();
            foreach (ILibraryPickerData server in Items)
            {
                // Union with the case-insensitive comparer keeps one entry per database name
                // across all servers, so the same name on two servers is returned once. The final
                // sort uses the default culture-sensitive, case-sensitive string comparison.
                result = result.Union(server.SelectedItems, new IManItemComparer()).ToList();
            }

            // Sort the datadases by names.
            result.Sort((x, y) => { return string.Compare(x.Name, y.Name); });

            return result;
        }
    }

    /// <summary>
    /// One session in the tree. Its children are the session's databases, excluding any named in
    /// the session's LinkSite configuration entries.
    /// </summary>
    public class iManServerItem : ILibraryPickerData
    {
        bool _selected;

        public List<ILibraryPickerData> Items { get; } = new List<ILibraryPickerData>();

        public iManServerItem(IManSession server, List<string> selected = null)
        {
            Name = server.ServerName;
            Initialize(server, selected);
        }

        public bool Automatic { get; set; }

        public string Name { get; }

        public bool Selected
        {
            get { return _selected; }
            // Setting a server's Selected flag pushes the same value down to every database item
            // under it.
            set
            {
                _selected = value;
                OnSelectedSet(value);
            }
        }

        public List<ILibraryPickerData> SelectedItems { get => OnSelectedItems(); }

        public override string ToString()
        {
            return Name;
        }

        void Initialize(IManSession server, List<string> selected = null)
        {
            var linksiteDbs = GetLinkSiteDatabase(server);

            for (int i = 1; i <= server?.Databases.Count; i++)
            {
                var database = server.Databases.ItemByIndex(i);
                if (!IsLinkSiteDatabase(database, linksiteDbs))
                {
                    // A database starts selected if any saved name matches it ignoring case.
                    if (selected?.Find(x => { return string.Compare(x, database.Name, true) == 0; }) != null)
                    {
                        Items.Add(new iManDataBaseItem(database.Name, true));
                    }
                    else
                    {
                        Items.Add(new iManDataBaseItem(database.Name, false));
                    }
                }
            }

            // Sort the datadases by names.
            Items.Sort((x, y) =>
            {
                // Children are sorted case-insensitively by name, unlike the root's merged result.
                return string.Compare(x.Name, y.Name, true);
            });
        }

        bool IsLinkSiteDatabase(IManDatabase database, List<string> linksiteDbs)
        {
            bool result = false;

            // Both sides are trimmed and compared ignoring case, so a configured " Lib" excludes a
            // database named "lib".
            if (linksiteDbs != null && linksiteDbs.Count > 0 && linksiteDbs.Find(x =>
            { return string.Compare(database.Name.Trim(), x.Trim(), true) == 0; }) != null)
            {
                result = true;
            }

            return result;
        }


        /// <summary>
        /// Builds the exclusion list from two configuration entries. "LinkSiteDBs" is added as one
        /// whole value, while "LinkSiteDBs-All" is split on commas without trimming; trimming
        /// happens at comparison time.
        /// </summary>
        List<string> GetLinkSiteDatabase(IManSession session)
        {
            List<string> results = new List<string>();
            if (session != null)
            {
                var addprop = session.ConfigurationData;
                string linksitedb = addprop?.ItemByName("LinkSiteDBs")?.Value;

                if (!string.IsNullOrEmpty(linksitedb))
                {
                    results.Add(linksitedb);
                }

                string linksitedball = addprop?.ItemByName("LinkSiteDBs-All")?.Value;
                if (!string.IsNullOrEmpty(linksitedball))
                {
                    string[] dbs = linksitedball.Split(',');
                    results.AddRange(dbs);
                }
            }
            return results;
        }

        List<ILibraryPickerData> OnSelectedItems()
        {
            var result = new List<ILibraryPickerData>();
            foreach (ILibraryPickerData item in Items)
            {
                if (item.Selected)
                {
                    result.Add(item);
                }
            }

            // Removes case-insensitive duplicate names among the selected children.
            return result.Distinct(new IManItemComparer()).ToList();
        }

        void OnSelectedSet(bool value)
        {
            foreach (ILibraryPickerData item in Items)
            {
                item.Selected = value;
            }
        }
    }

    /// <summary>
    /// Leaf of the tree. Its Items and SelectedItems lists stay empty, and only its Selected flag
    /// carries state.
    /// </summary>
    public class iManDataBaseItem : ILibraryPickerData
    {
        public List<ILibraryPickerData> Items { get; } = new List<ILibraryPickerData>();

        public List<ILibraryPickerData> SelectedItems { get; } = new List<ILibraryPickerData>();

        public iManDataBaseItem(string name, bool selected)
        {
            Name = name;
            Selected = selected;
        }

        public bool Automatic { get; set; }

        public string Name { get; }

        public bool Selected { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Treats two items as equal when they are the same reference or when their names match
    /// ignoring case. A null item equals only another null.
    /// </summary>
    class IManItemComparer : IEqualityComparer<ILibraryPickerData>
    {
        public bool Equals(ILibraryPickerData x, ILibraryPickerData y)
        {
            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (x is null || y is null)
                return false;

            return string.Compare(x.Name, y.Name, true) == 0;
        }

        public int GetHashCode(ILibraryPickerData obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
