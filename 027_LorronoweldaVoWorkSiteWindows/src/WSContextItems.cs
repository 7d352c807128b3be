/*
 * Wraps a WorkSite extension context-item collection and defines the key names its entries use.
 * Item, Add and Remove call the collection directly and swallow any exception. IsOffSiteMode and
 * GetIManSession chain several lookups on the same collection and move to the next fallback
 * whenever a step throws. IsOffSiteMode may run an AppModeCmd against the collection to make it
 * write the mode entry, then search a fixed list of keys for an object that can report
 * portability. All methods work on the one collection passed to the constructor, so entries added
 * or removed here change that shared collection.
 */
using Com.Jaldenex.Worksite.iManExt;
namespace Lorrono.weldaVo.WorkSite.Windows {
    public class WSContextItems {
        /// <summary>
        /// Every lookup runs against this collection. If the constructor receives null, each later
        /// call fails into its catch path.
        /// </summary>
        private ContextItems _contexts = null;
        /// <summary>
        /// Created on the first IsOffSiteMode fallback and reused by later calls on the same
        /// instance.
        /// </summary>
        private AppModeCmd _AppModeCommand;

        /// <summary>
        /// Key names for context entries. The static fields here can be reassigned, unlike the
        /// const keys below.
        /// </summary>
        public static string strSearchedDatabases = "SearchedDatabases";
        public static string strSearchedParam = "SearchParameters";
        public static string strNewFolderObject = "iManExt.NewFolderObject";
        public static string g_bstrSelectableObjectTypes = "IManExt2.BrowseCmd.SelectableObjectTypes";
        public static string g_bstrWindowTitle = "IManExt2.BrowseCmd.WindowTitle";
        public static string g_bstrSelectedObjects = "IManExt2.BrowseCmd.SelectedObjects";
        public static string g_bstrSearchTerms = "SearchTerms";
        public static string g_bstrKnownAppMode = "KnownAppMode";
        public static string g_bstrAppMode = "IManExt.AppMode";
        public static string g_bstrAppModeOperation = "IManExt.AppMode.Operation";
        public static string g_bstrAppModeCollaborativeModeSwitch = "IManExt.AppMode.CollaborativeModeSwitch";
        public static string g_bstrIManDestinationObject = "IManDestinationObject";
        public static string g_bstrDestinationObject = "DestinationObject";
        public static string g_bstrNRTSessions = "NRTSessions";
        public static string g_bstrIManContents = "IManContents";

        public const string g_bstrNRTDMS = @"NRTDMS";
        public const string g_bstrIMANDMS = @"IMANDMS";
        public const string g_bstrSelectedNRTSessions = @"SelectedNRTSessions";
        public const string g_bstrSelectedIManSession = @"SelectedIManSession";
        public const string g_strSearchString = @"IManExtSearch.SearchString";
        public const string g_bstrSelectedNRTDocuments = @"SelectedNRTDocuments";
        public const string g_bstrSelectedIManContents = @"SelectedIManContents";
        public const string g_bstrSelectedIManObjects = @"SelectedIManObjects";
        public const string g_bstrSelectedIManObject = @"SelectedIManObject";
        public const string g_bstrSelectedFolderObject = @"SelectedFolderObject";
        public const string g_bstrIManFolderSearchParameters = @"FolderSearchParameters";
        public const string g_bstrSerializedIManFolderSearchParameters = @"SerializedFolderSearchParameters";
        public const string g_bstrSearchParameters = @"SearchParameters";
        public const string g_bstrSerializedSearchParameters = @"SerializedSearchParameters";
        public const string g_strSearchScoe = @"SDSearchCmd.ScopeObject";
        public const string g_strCheckedoutDocuments = @"CheckedOutDocuments";
        public const string g_strWorklist = @"Worklist";
        public const string g_strIManStrings = @"IManStrings";
        public const string g_strWESClient = @"IManExtSearch.WESClient";
        public const string g_bstrRefresh = @"IManExt.Refresh";
        public const string g_bstrParentWindow = @"ParentWindow";
        public const string g_strProfileList = @"WeldaVo.ProfileList";
        public const string MultiplSelection = @"IManExt2.MultiFileSelection";
        public const string g_bstrRequestNewDestinationObject = @"RequestNewDestinationObject";
        public const string g_bstrCheckinCmdNoCmdUI = @"IManExt.CheckinCmd.NoCmdUI";
        public const string g_bstrCalledFromIntegration = @"IManExt.CalledFromIntegration";
        public const string g_bstrNewDestinationObject = @"NewDestinationObject";
        public const string g_bstrMonitorOpenDocs = @"iManExt.MonitorOpenDocs";
        public const string g_bstrMonitorKeepCheckedoutDocs = @"iManExt.MonitorKeepCheckedoutDocs";
        public const string g_bstrCheckinCmdCheckInOption = @"IManExt.CheckinCmd.CheckInOption";
        public const string g_bstrMonitorProcessHoldingOpenDocs = @"iManExt.MonitorProcessesHoldingOpenDocs";
        public const string g_bstrMonitorProcessHoldingReadOnlyDocs = @"iManExt.MonitorProcessesHoldingReadOnlyOpenDocs";
        public const string g_bstrDrapDropWorkSiteDocuments = @"DragDropWorkSiteDocuments";
        public const string g_bstrDoNotRefreshContent = @"ElmeVel.DoNotRefreshContent";

        /// <summary>
        /// Stores the collection without checking it.
        /// </summary>
        public WSContextItems(ContextItems contexts) {
            _contexts = contexts;
        }

        /// <summary>
        /// Returns true only when the known mode is off-site, or when the fallback finds a portable
        /// object whose IsPortable returns true. Any other outcome gives false, including an
        /// exception anywhere in the fallback.
        /// </summary>
        public bool IsOffSiteMode() {
            bool fOffsiteMode = false;
            try {
                // Unboxing throws if the entry is missing or is not an enumAppMode. That exception
                // is what routes control into the command-based fallback below.
                enumAppMode appMode = (enumAppMode)((IContextItems)_contexts).Item( g_bstrKnownAppMode );
                if (appMode == enumAppMode.enumAppMode_OffSite) {
                    fOffsiteMode = true;
                }
            } catch {
                try {
                    if (_AppModeCommand == null) {
                        _AppModeCommand = new AppModeCmd();
                    }
                    //if the the "magic" context item are not found, then execute the IManExt AppModeCmd command 
                    //to force the Collaborative mode switch..this will set the mode.
                    Remove(g_bstrAppMode);
                    Remove(g_bstrAppModeOperation);
                    Add( g_bstrAppModeCollaborativeModeSwitch, true);

                    ((ICommand)_AppModeCommand).Initialize(_contexts);
                    ((ICommand)_AppModeCommand).Update();
                    ((ICommand)_AppModeCommand).Execute();

                    // The switch flag exists only while the command runs. The resulting mode is
                    // then read back from the AppMode key.
                    Remove(g_bstrAppModeCollaborativeModeSwitch);
                    enumAppMode appMode = 
                        (enumAppMode)((IContextItems)_contexts).Item( g_bstrAppMode);
                    // Only collaborative mode leads to the portability probe. Every other mode
                    // leaves the result false.
                    if (appMode == enumAppMode.enumAppMode_Collaborative) {
                        // Keys are probed in a fixed order and the first non-null object wins, so
                        // an earlier key takes priority when several are set.
                        object obj = ((IContextItems)_contexts).Item(g_bstrIMANDMS); // check FolderView
                        if (obj == null) {
                            obj = ((IContextItems)_contexts).Item(g_bstrNRTDMS);// check DocView
                        }
                        if (obj == null) { // check iManSessionsViewComponent refresh
                            obj = ((IContextItems)_contexts).Item(g_bstrSelectedIManSession);
                        }
                        if (obj == null) { // check iManContentsViewComponent refresh
                            obj = ((IContextItems)_contexts).Item(g_bstrSelectedIManObject);
                        }
                        if (obj == null) { // check iManContentsViewComponent refresh
                            obj = ((IContextItems)_contexts).Item(g_bstrSelectedFolderObject);
                        }
                        if (obj == null) { // for file actions
                            obj = ((IContextItems)_contexts).Item(g_bstrIManDestinationObject);
                        }
                        if (obj == null) { // for file actions
                            obj = ((IContextItems)_contexts).Item(g_bstrDestinationObject);
                        }
                        if (obj == null) { 
                            obj = ((IContextItems)_contexts).Item(g_bstrNRTSessions);
                        }
                        // When all single-object keys are null, the selection arrays are tried in
                        // turn until one is non-empty. A null array makes Length throw, which ends
                        // in the outer catch with false.
                        if (obj == null) { 
                            object arr;
                            arr = ((IContextItems)_contexts).Item(g_bstrSelectedNRTSessions);
                            if ((arr as System.Array).Length == 0) {
                                arr = ((IContextItems)_contexts).Item(g_bstrSelectedIManObjects);
                            }
                            if ((arr as System.Array).Length == 0) {
                                arr = ((IContextItems)_contexts).Item(g_bstrSelectedIManContents);
                            }
                            if ((arr as System.Array).Length == 0) { //compound doc
                                arr = ((IContextItems)_contexts).Item(g_bstrSelectedNRTDocuments);
                            }
                            // Only the first element of the chosen array is tested for
                            // portability.
                            if ((arr as System.Array).Length > 0) {
                                System.Array nrtSessions;
                                nrtSessions = (arr as System.Array);
                                if (nrtSessions.Length > 0) {
                                    obj = nrtSessions.GetValue(0);
                                }
                            }
                        }
                        Com.Jaldenex.MobileMode.Interfaces.IOSPortable osPortable = null;
                        // An object that does not implement IOSPortable leaves the result false.
                        if (obj != null) {
                            osPortable = obj as Com.Jaldenex.MobileMode.Interfaces.IOSPortable;
                        }

                        if (osPortable != null) {
                            fOffsiteMode = osPortable.IsPortable();
                        }
                    }
                } catch {}
            }
            return fOffsiteMode;
        }
        // Get the IManDMS object from session worklist corresponding to the context weldaVo context item
        public Com.Jaldenex.WorkSite.weldaVo.IManDMS GetIManDMS() {
            // Both casts use "as", so a missing or mismatched NRTDMS entry yields null without
            // throwing. The IMANDMS fallback runs only when reading the NRTDMS entry itself
            // throws. Returns null if every attempt fails.
            Com.Jaldenex.WorkSite.weldaVo.IManDMS idms = null;
            try {
                Com.Jaldenex.WorkSite.weldaVo.INRTDMS nDMS = 
                    (((IContextItems)_contexts).Item(g_bstrNRTDMS) as Com.Jaldenex.WorkSite.weldaVo.INRTDMS);
                idms = (nDMS as Com.Jaldenex.WorkSite.weldaVo.IManDMS);
            } catch {
                try {
                    idms = (((IContextItems)_contexts).Item(g_bstrIMANDMS) as Com.Jaldenex.WorkSite.weldaVo.IManDMS);
                } catch {}
            }
            return idms;
        }
        /// <summary>
        /// Tries three sources in order: the first selected NRT session, then SelectedIManSession,
        /// then the first session of the DMS. Each later step runs only when the earlier one
        /// throws. An empty selection array is turned into an exception for this purpose, and a
        /// null array throws when Length is read. If SelectedIManSession reads as null without
        /// throwing, null is returned and the DMS step is skipped.
        /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.IManSession GetIManSession() {
            Com.Jaldenex.WorkSite.weldaVo.IManSession iSession = null;
            object[] sessions = null;
            try {
                sessions = ((IContextItems)_contexts).Item(g_bstrSelectedNRTSessions) as object[];
                if (sessions.Length != 0) {
                    iSession = (sessions[0] as Com.Jaldenex.WorkSite.weldaVo.IManSession);
                } else {
                    throw (new System.ArgumentNullException());
                }
            } catch {
                try {
                    iSession = ((IContextItems)_contexts).Item(g_bstrSelectedIManSession) as Com.Jaldenex.WorkSite.weldaVo.IManSession;
                } catch {
                    Com.Jaldenex.WorkSite.weldaVo.IManDMS idms = 
                        GetIManDMS();
                    if ((idms != null) && (idms.Sessions.Count > 0)) {
                        // Index 1 is used for the first session, after checking that the
                        // collection is not empty.
                        iSession = idms.Sessions.ItemByIndex(1); 
                    }
                }
            }
            return iSession;
        }
        /// <summary>
        /// Clears every search-related key. Because Remove swallows failures, a missing key does
        /// not stop the rest of the list from being removed.
        /// </summary>
        public void RemoveSearchContextItems() {
            Remove(g_strSearchString);
            Remove(g_strSearchScoe);
            Remove(g_bstrSearchParameters);
            Remove(g_bstrIManFolderSearchParameters);
            Remove(g_bstrSerializedSearchParameters);
            Remove(g_bstrSerializedIManFolderSearchParameters);
            Remove(g_strCheckedoutDocuments);
            Remove(g_strWorklist);
            Remove(g_strIManStrings);
            Remove(g_strWESClient);
            Remove(g_strProfileList);
            Remove(g_bstrSearchTerms);
        }
        /// <summary>
        /// Returns null both for a null entry and for a lookup that throws, so callers cannot tell
        /// the two apart.
        /// </summary>
        public object Item(string item) {
            object obj = null;
            try {
                obj = ((IContextItems)_contexts).Item(item);
            } catch {}
            return obj;
        }
        /// <summary>
        /// Any exception from the underlying Add is discarded, so the caller gets no sign that the
        /// entry was not stored.
        /// </summary>
        public void Add(string item, object obj) {
            try {
                ((IContextItems)_contexts).Add(item, obj);
            } catch {}
        }
        /// <summary>
        /// Any exception from the underlying Remove, for example on a key that is not present, is
        /// discarded.
        /// </summary>
        public void Remove(string item) {
            try {
                ((IContextItems)_contexts).Remove(item);
            } catch {}
        }
    }
}
