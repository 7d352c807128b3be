/*
 * Exposes a COM automation object that outside clients create by ProgId to drive the add-in's
 * filing UI inside Outlook. Nearly every method first finds the current Outlook window and maps it
 * to the add-in's own wrapper by a hash-code lookup: ActiveExplorers for explorer windows, the
 * Connect.Instance.ActiveItems Hashtable for a mail item open in an inspector. It then takes that
 * wrapper's FilingToolbar, FilingTree or SendFileDialog and forwards the call. The link-folder
 * methods go through the _connect field instead, and location lists come back as Hashtable arrays
 * that PrepareXmlFromHashtable turns into one XML string. Most methods swallow exceptions and fall
 * back to false, null, an empty string or no action, but the SendFileDialog methods let exceptions
 * reach the caller.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using weldaVo.Worksite.Common.EmailAssist;
using DalvaVel;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// The add-in calls these to raise OnOpenSelectFilingLocationDialog and
    /// OnCloseSelectFilingLocationDialog (the rest of the interface is in EMMRes.cs).
    /// </summary>
    public partial interface ISelectFilingLocation
    {
        /// <summary>
        /// Implemented by EMMAutomation.FireOpenSelectFilingLocation, which raises
        /// OnOpenSelectFilingLocationDialog with the given sender only when a handler is attached,
        /// and drops any exception a handler throws.
        /// </summary>
        void FireOpenSelectFilingLocation(object sender);
        /// <summary>
        /// Implemented by EMMAutomation.FireCloseSelectFilingLocation, the counterpart of the open
        /// call. It raises OnCloseSelectFilingLocationDialog under the same rules: no handler means
        /// no call, and handler exceptions are dropped.
        /// </summary>
        void FireCloseSelectFilingLocation(object sender);
    }
    [ProgId("WorkSiteEmailManagement.EMMAutomation"), ComVisible(true),
    ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IEMMAutomation)),
    Guid("0CB41D22-CD39-4C12-93A6-2074F1357076"),ComSourceInterfaces(typeof(IEMMAutomationEvents))]
    public class EMMAutomation : StandardOleMarshalObject, IEMMAutomation, ISelectFilingLocation
    {
        /// <summary>
        /// Connection object used only by the link-folder methods (CreateLinkFolder,
        /// RemoveLinkFolder, ViewLinkFolder, CreateNewLinkFolder). This file only reads it. While
        /// it is null, each of those methods skips its work and returns false. Every other method
        /// reaches the add-in through the static Connect.Instance instead.
        /// </summary>
        internal Connect _connect = null;

        /// <summary>
        /// Marked ComVisible(false) so the delegate types stay out of the COM type library. COM
        /// clients see the events only through the IEMMAutomationEvents source interface, not
        /// through these .NET delegate types.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnOpenSelectFilingLocationDialogHandler(Object sender);
        /// <summary>
        /// Like the open-dialog delegate, this is hidden from COM; handlers receive only the sender
        /// object passed to FireCloseSelectFilingLocation.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnCloseSelectFilingLocationDialogHandler(Object sender);

        /// <summary>
        /// Raised only by FireOpenSelectFilingLocation; stays null until a .NET handler or a COM
        /// connection-point sink subscribes.
        /// </summary>
        public event OnOpenSelectFilingLocationDialogHandler OnOpenSelectFilingLocationDialog;
        /// <summary>
        /// Raised only by FireCloseSelectFilingLocation; subscribers attach the same way as for the
        /// open event.
        /// </summary>
        public event OnCloseSelectFilingLocationDialogHandler OnCloseSelectFilingLocationDialog;

        /// <summary>
        /// A public parameterless constructor is required for COM activation through the ProgId. It
        /// sets up no state, so _connect stays null until something else in the assembly assigns
        /// it.
        /// </summary>
        public EMMAutomation()
        {
        }

        #region IEMMAutomation Members

        /// <summary>
        /// Returns the current text of the active explorer's filing-toolbar text box, or an empty
        /// string when there are no tracked explorers, no Outlook application object, no matching
        /// wrapper, no toolbar or no text box, or when any step throws. Inspector windows are not
        /// consulted, even when one is frontmost.
        /// </summary>
        public string GetHighlightedSuggestion()
        {
            // Starts as an empty string so every early exit and the catch block return "" rather
            // than null.
            string highlightedSuggestion = "";
            try
            {
                // Tracked explorer wrappers. The Count check below skips the lookup entirely when
                // none are registered, for example before any explorer has been wrapped.
                ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                if (explorers != null && explorers.Count > 0)
                {
                    //get app object

                    Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                    if (outLookAppObj != null)
                    {
                        // ActiveExplorer returns the topmost explorer even while an inspector
                        // window is in front, so this method works from either kind of window. If
                        // Outlook has no explorer open it returns null, the GetHashCode call on
                        // the next line throws, and the catch block leaves the empty-string
                        // result.
                        Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                            outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                        // The wrapper is found by the explorer's hash code. The lookup succeeds
                        // only if the wrapper was registered under the same hash-code value
                        // computed here; otherwise getExplorer's result is tested for null before
                        // use.
                        ExplorerWrapper explWrap = explorers.getExplorer(activeExplorer.GetHashCode());
                        if (explWrap != null)
                        {
                            // ## Get FilingToolbar
                            FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                            if (filingToolbar != null)
                            {
                                // The text box may not exist even when the toolbar does, so it is
                                // tested separately; the Text value is returned as is, including
                                // an empty string.
                                if (filingToolbar.m_oTextBoxX1 != null)
                                {
                                    highlightedSuggestion = filingToolbar.m_oTextBoxX1.Text;
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            // Reached on success, on any failed lookup, and after a swallowed exception alike, so
            // the caller cannot tell an empty box from a missing toolbar.
            return highlightedSuggestion;
        }

        /// <summary>
        /// Ignore the given user email for suggestions.
        /// </summary>
        /// <param name="emailAddress">Email Address of the user account whose emails should be ignored for suggestions</param>
        public void ignore_user_email_for_suggestions(string emailAddress)
        {
            // The call returns nothing, so a caller gets no signal whether the address reached a
            // toolbar. Missing explorers, wrappers or toolbars and any exception all end silently.
            try
            {
                ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                if (explorers != null && explorers.Count > 0)
                {
                    //get app object

                    Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                    if (outLookAppObj != null)
                    {
                        Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                            outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                        // Same lookup as GetHighlightedSuggestion: the active explorer's hash code
                        // keys into ActiveExplorers. A null ActiveExplorer result throws here and
                        // ends the call through the catch.
                        ExplorerWrapper explWrap = explorers.getExplorer(activeExplorer.GetHashCode());
                        if (explWrap != null)
                        {
                            // ## Get FilingToolbar
                            FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                            if (filingToolbar != null)
                            {
                                // The address string is passed through unchanged; any checks on
                                // null, empty or duplicate addresses are left to the toolbar's own
                                // method.
                                filingToolbar.ignore_user_email_for_suggestions(emailAddress);
                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears filing suggestions for the active explorer in two places: first the FilingTree's
        /// own list, then through the wrapper returned by Connect.GetZalneLioWrapper. Nothing is
        /// cleared if the tree is missing, even when the toolbar exists.
        /// </summary>
        public void ClearSuggestions()
        {
            try
            {
                ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                if (explorers != null && explorers.Count > 0)
                {
                    //get app object

                    Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                    if (outLookAppObj != null)
                    {
                        Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                            outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                        ExplorerWrapper explWrap = explorers.getExplorer(activeExplorer.GetHashCode());
                        if (explWrap != null)
                        {
                            // ## Get FilingToolbar
                            FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                            if (filingToolbar != null)
                            {
                                // Suggestions live in the tree owned by the toolbar, so the
                                // toolbar alone is not enough; a null tree ends the call without
                                // reaching the second clear.
                                FilingTree filingTree = filingToolbar.getFilingTree();
                                if (filingTree!=null)
                                {
                                    // The tree is cleared before the wrapper call runs. If
                                    // ClearSuggestions on the tree throws, the wrapper call is
                                    // skipped and the exception is swallowed.
                                    filingTree.ClearSuggestions();
                                    // filingToolbar goes by ref, so the callee may replace the
                                    // local reference; the local is not used after this line, so
                                    // such a change has no further effect here.
                                    Connect.GetZalneLioWrapper().ClearSuggestions(ref filingToolbar, false);
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Returns the active explorer's recent filing locations as an XML string. When no tree can
        /// be reached, or the lookup throws, htParams stays null and the result is the empty
        /// document "&lt;locations&gt;&lt;/locations&gt;".
        /// </summary>
        public string GetRecentLocations()
        {
            // Null until the tree supplies data; PrepareXmlFromHashtable treats a null array as
            // having no locations.
            Hashtable[] htParams = null;
            try
            {
                ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                if ( explorers != null && explorers.Count > 0 )
                {
                    //get app object
                    Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                    if ( outLookAppObj != null )
                    {
                        Microsoft.Office.Interop.Outlook.Explorer activeExplorer = outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                        ExplorerWrapper explWrap = explorers.getExplorer( activeExplorer.GetHashCode() );
                        if ( explWrap != null )
                        {
                            // ## Get FilingToolbar
                            FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                            if ( filingToolbar != null )
                            {
                                FilingTree filingTree = filingToolbar.getFilingTree();
                                if ( filingTree != null )
                                {
                                    // Each Hashtable must carry the seven keys
                                    // PrepareXmlFromHashtable reads (Moniker, FolderName,
                                    // FolderPath, WorkspaceName, Client, Matter, Database).
                                    htParams = filingTree.GetRecentLocations();
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            // Runs outside the try block, so an exception thrown while building the XML, such as
            // from an entry missing one of the seven keys, reaches the COM caller instead of being
            // swallowed.
            return PrepareXmlFromHashtable( htParams );
        }// GetRecentLocations

        /// <summary>
        /// Same path and XML format as GetRecentLocations, but the data comes from the tree's
        /// filing suggestions rather than its recent locations.
        /// </summary>
        public string GetSuggestedLocations()
        {
            Hashtable[] htParams = null;
            try
            {
                ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                if ( explorers != null && explorers.Count > 0 )
                {
                    //get app object

                    Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                    if ( outLookAppObj != null)
                    {
                        Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                            outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                        ExplorerWrapper explWrap = explorers.getExplorer( activeExplorer.GetHashCode() );
                        if ( explWrap != null )
                        {
                            // ## Get FilingToolbar
                            FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                            if ( filingToolbar != null )
                            {
                                FilingTree filingTree = filingToolbar.getFilingTree();
                                if ( filingTree != null )
                                {
                                    // Suggestions are read from the tree that ClearSuggestions
                                    // empties, so after a ClearSuggestions call this is expected
                                    // to yield fewer entries, possibly none.
                                    htParams = filingTree.GetFilingSuggestions();
                                }
                            }
                        }

                    }
                }

            }
            catch
            {
            }
            // As in GetRecentLocations, the conversion sits outside the try, so an entry that
            // cannot be serialised throws to the caller.
            return PrepareXmlFromHashtable( htParams );
        }// GetSuggestedLocations

        /// <summary>
        /// Reads the file-to destination of the mail item open in the frontmost inspector. It
        /// returns the toolbar's result, or false when the frontmost window is an explorer, the
        /// item is not a MailItem, the item has no tracked wrapper or toolbar, or anything throws.
        /// </summary>
        public bool GetFileTo(ref object destinationFolder)
        {
            // False doubles as the failure value, so a caller cannot tell "toolbar said false"
            // from "no toolbar found".
            bool bRetVal = false;
            try
            {
                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    // ActiveWindow returns whichever Outlook window is topmost, an Inspector or an
                    // Explorer, or null when none is open. That is why the code tries both casts
                    // rather than assuming one type.
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            // Only mail items are handled. An inspector showing another item type
                            // (a contact, a meeting) casts to null here and the call ends with its
                            // default result.
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                // ActiveItems maps open mail items to their MailItemWrapper
                                // objects. It is keyed by the item's hash code, as the lookup
                                // below shows.
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    // The Hashtable indexer returns null for a missing key, and
                                    // the "as" cast yields null for a value of another type, so
                                    // both cases fall through the next check without throwing.
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // destinationFolder is passed by ref straight through,
                                            // so whatever the toolbar writes reaches the COM
                                            // caller; when no toolbar is found the caller's value
                                            // is left as it was.
                                            bRetVal = objToolbar.GetFileTo(ref destinationFolder);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Returned after the try/catch, so an exception inside the toolbar call leaves bRetVal
            // at false even if destinationFolder was already changed.
            return bRetVal;

        }// GetFileTo

        /// <summary>
        /// Sets the file-to destination on the toolbar of the mail item in the frontmost inspector.
        /// With an explorer in front, or no tracked wrapper or toolbar, the value is dropped
        /// without notice.
        /// </summary>
        public void SetFileTo(object destinationFolder)
        {
            try
            {
                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // The destination object is forwarded untyped; it is
                                            // not cast to a folder type here, unlike File(object).
                                            objToolbar.SetFileTo(destinationFolder);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts a document into the mail item open in the frontmost inspector, delegating to
        /// that item's toolbar. Explorer windows are not handled, so with an explorer in front
        /// nothing is inserted and no error is reported.
        /// </summary>
        public void InsertWorkSiteAttachment(InsertType insertType, object documentObject)
        {
            try
            {
                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // insertType and documentObject are handed over
                                            // unchanged; how each InsertType value is treated is
                                            // decided by the toolbar.
                                            objToolbar.InsertWorkSiteAttachment(insertType, documentObject);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Links an Outlook folder to a destination through Connect.LinkToWorkSite using
        /// LinkFolderType.Create. It returns that call's result, or false when _connect is null or
        /// the call throws.
        /// </summary>
        public bool CreateLinkFolder(object outlookFolder, object destinationFolder, bool leaveMessagesInOutlookAfterFiling, bool fileAsPrivate, bool mapAllSubFolders)
        {
            bool bRetVal = false;
            try
            {
                // All four link-folder methods share this guard; without a connection they report
                // false rather than fail.
                if (_connect!=null)
                {
                    // A folder object of any other type casts to null and is passed on as null;
                    // this method does not reject it before the call.
                    Microsoft.Office.Interop.Outlook.MAPIFolder outlkFolder = outlookFolder as Microsoft.Office.Interop.Outlook.MAPIFolder;
                    // The three boolean parameters map one-to-one onto LinkToWorkSite's trailing
                    // arguments. The leading true and null are the same fixed values the Remove
                    // and View methods pass.
                    bRetVal = _connect.LinkToWorkSite(true, null, outlkFolder, LinkFolderType.Create, destinationFolder, leaveMessagesInOutlookAfterFiling, fileAsPrivate, mapAllSubFolders);
                }
            }
            catch
            {
            }
            // Returned after the try/catch, so an exception from LinkToWorkSite becomes false.
            return bRetVal;
        }//Create link folder

        /// <summary>
        /// Removes a folder link through the same LinkToWorkSite entry point with
        /// LinkFolderType.Remove. It returns false when _connect is null or the call throws.
        /// </summary>
        public bool RemoveLinkFolder(object outlookFolder)
        {
            bool bRetVal = false;
            try
            {
                if (_connect != null)
                {
                    Microsoft.Office.Interop.Outlook.MAPIFolder outlkFolder = outlookFolder as Microsoft.Office.Interop.Outlook.MAPIFolder;
                    // No destination is needed for removal, so null is passed. The three trailing
                    // flags are fixed at false, false, true rather than taken from the caller.
                    bRetVal = _connect.LinkToWorkSite(true, null, outlkFolder, LinkFolderType.Remove, null, false, false, true);
                }
            }
            catch
            {
            }
            return bRetVal;
        }//Remove link folder

        /// <summary>
        /// Shows the link of a folder by calling LinkToWorkSite with LinkFolderType.View. The
        /// boolean result follows the same rules as RemoveLinkFolder.
        /// </summary>
        public bool ViewLinkFolder(object outlookFolder)
        {
            bool bRetVal = false;
            try
            {
                if (_connect != null)
                {
                    Microsoft.Office.Interop.Outlook.MAPIFolder outlkFolder = outlookFolder as Microsoft.Office.Interop.Outlook.MAPIFolder;
                    // Uses the same fixed null destination and flags as RemoveLinkFolder; only the
                    // LinkFolderType differs.
                    bRetVal = _connect.LinkToWorkSite(true, null, outlkFolder, LinkFolderType.View, null, false, false, true);
                }
            }
            catch
            {
            }
            return bRetVal;
        }//View link folder

        /// <summary>
        /// Returns the result of CreateNewLinkFolder, or false when _connect is null or the call
        /// throws.
        /// </summary>
        public bool CreateNewLinkFolder(string newOutlookFolderName, object destinationFolder, bool leaveMessagesInOutlookAfterFiling, bool fileAsPrivate)
        {
            bool bRetVal = false;
            try
            {
                if (_connect != null)
                {
                    // Unlike CreateLinkFolder, this passes a folder name string rather than an
                    // Outlook folder object, and uses Connect's dedicated CreateNewLinkFolder
                    // method instead of LinkToWorkSite. No mapAllSubFolders flag is passed.
                    bRetVal = _connect.CreateNewLinkFolder(newOutlookFolderName, destinationFolder, leaveMessagesInOutlookAfterFiling, fileAsPrivate);
                }
            }
            catch
            {
            }
            return bRetVal;
        }//Create new link folder

        /// <summary>
        /// Removes a suggested location from the filing toolbar of whichever window is frontmost.
        /// An inspector goes through its mail item's wrapper, an explorer through its
        /// ActiveExplorers wrapper. Any other window type, or a missing wrapper, ends the call
        /// without action.
        /// </summary>
        public void RemoveSuggestion(object selectedFolder)
        {
            try
            {
                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            // In the inspector branch only MailItem objects are handled; any other
                            // current item ends the call here.
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // Forwards to RemoveSuggestionEx, so the toolbar's own
                                            // matching of selectedFolder against its list decides
                                            // what, if anything, is removed.
                                            objToolbar.RemoveSuggestionEx(selectedFolder);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            // This explorer branch keys the lookup on the window returned by
                            // ActiveWindow, not on ActiveExplorer. It therefore runs only when an
                            // explorer is actually in front.
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                // Both branches depend on the wrapper having been registered under
                                // this same hash-code value; a miss returns null and ends the
                                // call.
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.RemoveSuggestionEx(selectedFolder);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }//RemoveSuggestion 

        /// <summary>
        /// The getter and setter each search for the frontmost window's toolbar again on every
        /// access; no value is cached in this object, so reads always reflect the toolbar's current
        /// state.
        /// </summary>
        public bool Private
        {
            get
            {
                return Get_Private();
            }
            set
            {
                Set_Private(value);
            }
        }

        /// <summary>
        /// Reads the private flag from the frontmost window's toolbar. It returns false whenever no
        /// toolbar is reachable, so false also means "unknown".
        /// </summary>
        private bool Get_Private()
        {
            try
            {
                //get app object
                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // Returns straight from inside the try. An exception
                                            // raised before this point falls to the catch and then
                                            // to the final false.
                                            return objToolbar.Get_Private();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        // The explorer branch returns the same toolbar flag. An
                                        // inspector showing a non-mail item never reaches this
                                        // branch, because the if/else picks by window type first.
                                        return filingToolbar.Get_Private();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            // Shared fallback for a missing window, item, wrapper or toolbar, and for any
            // exception.
            return false;
        }

        /// <summary>
        /// Writes the private flag to the frontmost window's toolbar. Failures and missing lookups
        /// are ignored, so a following Private read may still return the old value or false.
        /// </summary>
        private void Set_Private(bool state)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // The value is applied only to the toolbar of the
                                            // inspector's own mail item, not to every open window.
                                            objToolbar.Set_Private(state);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        // In the explorer case the flag lands on the explorer's
                                        // toolbar; other explorers and inspectors keep their own
                                        // values.
                                        filingToolbar.Set_Private(state);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Same pattern as Private: each access re-resolves the toolbar, and a read with nothing
        /// reachable yields false.
        /// </summary>
        public bool Delete
        {
            get
            {
                return Get_Delete();
            }
            set
            {
                Set_Delete(value);
            }
        }

        /// <summary>
        /// Reads the delete flag from the frontmost inspector's or explorer's toolbar. It follows
        /// the same lookup and fallback as Get_Private.
        /// </summary>
        private bool Get_Delete()
        {
            try
            {
                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // Returned only for a tracked mail item with a
                                            // toolbar; any gap in that chain falls through to the
                                            // false at the end.
                                            return objToolbar.Get_Delete();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        return filingToolbar.Get_Delete();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            // False covers both "flag off" and "no toolbar found".
            return false;
        }

        /// <summary>
        /// Writes the delete flag to the frontmost window's toolbar. An unreachable toolbar or a
        /// thrown exception drops the value silently.
        /// </summary>
        private void Set_Delete(bool state)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.Set_Delete(state);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.Set_Delete(state);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as Private and Delete, applied to the toolbar's print flag.
        /// </summary>
        public bool Print
        {
            get
            {
                return Get_Print();
            }
            set
            {
                Set_Print(value);
            }
        }

        /// <summary>
        /// Reads the print flag from whichever toolbar belongs to the frontmost window, with false
        /// as the fallback for every failure path.
        /// </summary>
        private bool Get_Print()
        {
            try
            {
                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            return objToolbar.Get_Print();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        return filingToolbar.Get_Print();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            // Same fallback as the other flag getters; callers cannot distinguish it from a real
            // false.
            return false;
        }

        /// <summary>
        /// Writes the print flag to the frontmost window's toolbar; no result is returned to
        /// confirm the change.
        /// </summary>
        private void Set_Print(bool state)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.Set_Print(state);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.Set_Print(state);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Triggers the toolbar's file action for the frontmost inspector or explorer, aiming at
        /// the given destination.
        /// </summary>
        public void File(object destination)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // A destination that is not an IManFolder becomes null
                                            // here, so a wrong-typed argument behaves like the
                                            // parameterless File().
                                            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = destination as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                            objToolbar.ClickOnFile(folder);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = destination as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                                        // The explorer branch applies the same cast, so the two
                                        // window types treat a bad destination identically.
                                        filingToolbar.ClickOnFile(folder);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as File(object) but always passes a null folder, leaving ClickOnFile to decide the
        /// destination.
        /// </summary>
        public void File()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // A typed null local is used so the call passes a null
                                            // IManFolder to ClickOnFile.
                                            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = null;
                                            objToolbar.ClickOnFile(folder);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = null;
                                        filingToolbar.ClickOnFile(folder);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs a search through the frontmost window's toolbar and returns its object array
        /// unchanged. It returns null when no toolbar is reachable or anything throws, so null does
        /// not mean "no hits".
        /// </summary>
        public object[] Search(object[] databaseNames, string searchText, SearchType searchType)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // databaseNames, searchText and searchType are
                                            // forwarded as received; an empty or null database
                                            // list is handled, if at all, by the toolbar.
                                            return objToolbar.Search(databaseNames, searchText, searchType);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        return filingToolbar.Search(databaseNames, searchText, searchType);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            // Single fallback for every failure path, including a non-mail item in the frontmost
            // inspector.
            return null;
        }

        /// <summary>
        /// Parameterless copy. The toolbar chooses the target, unlike CopyEmail(object), which
        /// passes one in.
        /// </summary>
        public void CopyEmail()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.CopyEmail();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.CopyEmail();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parameterless move, routed to the frontmost inspector's or explorer's toolbar. It
        /// completes silently when none is found.
        /// </summary>
        public void MoveEmail()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.MoveEmail();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.MoveEmail();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parameterless folder copy. Unlike CopyFolder(object), it also works when an inspector is
        /// frontmost, by using that mail item's toolbar.
        /// </summary>
        public void CopyFolder()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.CopyFolder();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.CopyFolder();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parameterless folder move. Like CopyFolder(), it accepts either window type, whereas
        /// MoveFolder(object) handles explorers only.
        /// </summary>
        public void MoveFolder()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.MoveFolder();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.MoveFolder();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the frontmost window's toolbar to add a document; the outcome is not reported back
        /// to the caller.
        /// </summary>
        public void AddDocument()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.AddDocument();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.AddDocument();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the frontmost window's toolbar to show or handle properties; any exception is
        /// swallowed.
        /// </summary>
        public void Properties()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.Properties();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.Properties();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the toolbar's list of filed locations for the frontmost window. It returns null
        /// when no toolbar is reachable or a call throws, so callers should not treat null as an
        /// empty list.
        /// </summary>
        public string[] WhereFiled()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            // The array is returned exactly as the toolbar
                                            // produces it, with no copying or filtering here.
                                            return objToolbar.WhereFiled();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        return filingToolbar.WhereFiled();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
            // Fallback shared by all failure paths, including when the frontmost window is neither
            // an inspector nor an explorer.
            return null;
        }

        /// <summary>
        /// Forwards a refresh request to the frontmost window's toolbar; a missing toolbar makes
        /// this a no-op.
        /// </summary>
        public void Refresh()
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.Refresh();
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.Refresh();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies to an explicit destination. The object is forwarded untyped, unlike File(object),
        /// which casts to IManFolder before the call.
        /// </summary>
        public void CopyEmail(object destination)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.CopyEmail(destination);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.CopyEmail(destination);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves to an explicit destination, forwarded untyped to the toolbar of the frontmost
        /// inspector or explorer.
        /// </summary>
        public void MoveEmail(object destination)
        {
            try
            {

                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if (activeWindowObject != null)
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if (objInspectorWindow != null)
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if (objMailItem != null)
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if (actItms != null)
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if (miw != null)
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if (objToolbar != null)
                                        {
                                            objToolbar.MoveEmail(destination);
                                        }
                                    }
                                }
                            }
                        }
                        else if (objExplorerWindow != null)
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if (explorers != null && explorers.Count > 0)
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                                if (explWrap != null)
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if (filingToolbar != null)
                                    {
                                        filingToolbar.MoveEmail(destination);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        
        /// <summary>
        /// Builds "&lt;locations&gt;" containing one "&lt;location&gt;" per non-null Hashtable,
        /// with child elements in the fixed order moniker, foldername, folderpath, workspacename,
        /// client, matter, database. Each value is escaped with SecurityElement.Escape. For
        /// example, a single entry whose FolderName is "A&amp;B" yields
        /// "&lt;foldername&gt;A&amp;amp;B&lt;/foldername&gt;" inside its location.
        /// </summary>
        private string PrepareXmlFromHashtable( Hashtable[] htParams )
        {
            String sReturn = string.Empty;
            // The root element is opened unconditionally, so even a null or empty array yields the
            // well-formed "<locations></locations>".
            sReturn = "<locations>";
            if ( htParams != null )
            {
                // The array is walked in index order, so the XML keeps the order of the list it
                // was given.
                for ( int iCounter = 0 ; iCounter < htParams.Length ; iCounter++ )
                {
                    // Null slots are skipped. For example, an array of three with a null middle
                    // entry gives two <location> elements, from indexes 0 and 2.
                    if ( htParams[iCounter] != null )
                    {
                        // Each key must be present with a non-null value, because indexing a
                        // missing key returns null and ToString() then throws. One such entry
                        // throws out of the whole method, and no partial XML is returned.
                        sReturn += string.Format( "<location><moniker>{0}</moniker>", System.Security.SecurityElement.Escape( htParams[iCounter]["Moniker"].ToString() ) );
                        sReturn += string.Format( "<foldername>{0}</foldername>", System.Security.SecurityElement.Escape( htParams[iCounter]["FolderName"].ToString() ) );
                        sReturn += string.Format( "<folderpath>{0}</folderpath>", System.Security.SecurityElement.Escape( htParams[iCounter]["FolderPath"].ToString() ) );
                        sReturn += string.Format( "<workspacename>{0}</workspacename>", System.Security.SecurityElement.Escape( htParams[iCounter]["WorkspaceName"].ToString() ) );
                        sReturn += string.Format( "<client>{0}</client>", System.Security.SecurityElement.Escape( htParams[iCounter]["Client"].ToString() ) );
                        sReturn += string.Format( "<matter>{0}</matter>", System.Security.SecurityElement.Escape( htParams[iCounter]["Matter"].ToString() ) );
                        // The database element also closes the location element, so the seven
                        // Format calls together form one complete <location> block.
                        sReturn += string.Format( "<database>{0}</database></location>", System.Security.SecurityElement.Escape( htParams[iCounter]["Database"].ToString() ) );
                    }
                }
            }

            // Strings are joined with +=, which builds a new string on each step; this is fine for
            // short location lists.
            sReturn += "</locations>";
            return sReturn;
        }//PrepareXmlFromHashtable()

        
        /// <summary>
        /// Sets the filing options on the SendFileDialog of the active explorer. This method has no
        /// try/catch, so exceptions reach the COM caller, but a missing explorer, wrapper or dialog
        /// just ends the call.
        /// </summary>
        public void SetFilingOptions( bool delete, bool print, bool fileAsPrivate, bool custom )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    // Unlike the FilingToolbar methods above, this checks ActiveExplorer's result
                    // for null before calling GetHashCode. With no explorer open the call ends
                    // quietly instead of throwing.
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.SetFilingOptions( delete, print, fileAsPrivate, custom );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the four ref flags from the active explorer's SendFileDialog. When no dialog is
        /// found the flags keep the values the caller passed in, so callers should set defaults
        /// first.
        /// </summary>
        public void GetFilingOptions( ref bool delete, ref bool print, ref bool fileAsPrivate, ref bool custom )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            // All four flags are passed by ref together; the dialog writes
                            // whichever of them it sets.
                            sendFileDialog.GetFilingOptions( ref delete, ref print, ref fileAsPrivate, ref custom );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method has been added to give a dedicated call to Copy a fiiled email from the explorer window
        /// </summary>
        /// <param name="destination">Optional parameter. If specifies , file the email to this workspace else 
        /// uses the default location to copy the email.</param>
        
        public void CopyFolder(object destination)
        {
            try
            {
                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;

                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow() as object;

                    //explorer window
                    Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                    // Only an explorer in front reaches the toolbar. With an inspector in front
                    // the cast gives null and the copy does not happen, unlike the parameterless
                    // CopyFolder().
                    if (objExplorerWindow != null)
                    {
                        ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                        if (explorers != null && explorers.Count > 0)
                        {
                            ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                            if (explWrap != null)
                            {
                                // ## Get FilingToolbar
                                FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                if (filingToolbar != null)
                                {
                                    // The destination is forwarded untyped; a null destination is
                                    // passed on as null.
                                    filingToolbar.CopyFolder(destination);
                                }
                            }
                        }

                    }
                }
            }
            catch
            {
            }
        }//End of CopyFolder(object destination)

        /// <summary>
        /// This method has been added to give a dedicated call to Move a fiiled email from the explorer window
        /// </summary>
        /// <param name="destination">Optional parameter. If specifies , file the email to this workspace else 
        /// uses the default location to move the email.</param>

        public void MoveFolder(object destination)
        {
            try
            {
                //get app object

                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if (outLookAppObj != null)
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();                    

                    //explorer window
                    Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                    // As in CopyFolder(object), an inspector in front makes this a no-op; no error
                    // reaches the caller.
                    if (objExplorerWindow != null)
                    {
                        ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                        if (explorers != null && explorers.Count > 0)
                        {
                            ExplorerWrapper explWrap = explorers.getExplorer(objExplorerWindow.GetHashCode());
                            if (explWrap != null)
                            {
                                // ## Get FilingToolbar
                                FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                if (filingToolbar != null)
                                {
                                    // Forwarded to the explorer toolbar's MoveFolder overload that
                                    // takes a destination.
                                    filingToolbar.MoveFolder(destination);
                                }
                            }
                        }

                    }
                }
            }
            catch
            {
            }
        }//End of MoveFolder(object destination)

        /// <summary>
        /// Asks the active explorer's SendFileDialog to send and file with no destination chosen.
        /// Exceptions from the dialog are not caught.
        /// </summary>
        public void SendFile()
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            // A typed null local is used so that SendFile gets a null IManFolder.
                            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = null;
                            sendFileDialog.SendFile( folder );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends and files to the given destination. An argument that is not an IManFolder becomes
        /// null, making this behave like SendFile().
        /// </summary>
        public void SendFile( object destination )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            // The "as" cast never throws, so a bad destination does not raise an
                            // error here even though the method has no try/catch.
                            Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = destination as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                            sendFileDialog.SendFile( folder );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the active explorer's SendFileDialog to send without filing. It is a no-op when no
        /// explorer, wrapper or dialog is found.
        /// </summary>
        public void SendOnly()
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.SendOnly();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards Cancel to the active explorer's SendFileDialog; exceptions from the dialog
        /// propagate to the COM caller.
        /// </summary>
        public void Cancel()
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers the browse action of the active explorer's SendFileDialog through its
        /// ClickOnBrowse method.
        /// </summary>
        public void Browse()
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.ClickOnBrowse();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the database list on the frontmost window's FilingToolbar, inspector or explorer.
        /// It differs from SetDatabasesEx, which targets the SendFileDialog instead.
        /// </summary>
        public void SetDatabases( object[] dbNames )
        {
            try
            {
                //get app object
                Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    object activeWindowObject = outLookAppObj.ActiveWindow();
                    if ( activeWindowObject != null )
                    {
                        //inspectoe window
                        Microsoft.Office.Interop.Outlook.Inspector objInspectorWindow = activeWindowObject as Inspector;
                        //explorer window
                        Microsoft.Office.Interop.Outlook.Explorer objExplorerWindow = activeWindowObject as Explorer;

                        //inspector
                        if ( objInspectorWindow != null )
                        {
                            MailItem objMailItem = objInspectorWindow.CurrentItem as MailItem;
                            if ( objMailItem != null )
                            {
                                Hashtable actItms = Connect.Instance.ActiveItems;
                                if ( actItms != null )
                                {
                                    MailItemWrapper miw = actItms[objMailItem.GetHashCode()] as MailItemWrapper;
                                    if ( miw != null )
                                    {
                                        FilingToolbar objToolbar = miw.getFilingToolbar();
                                        if ( objToolbar != null )
                                        {
                                            // The object array is forwarded unchanged; neither
                                            // branch validates it or copies it.
                                            objToolbar.SetDatabases( dbNames );
                                        }
                                    }
                                }
                            }
                        }
                        else if ( objExplorerWindow != null )
                        {
                            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
                            if ( explorers != null && explorers.Count > 0 )
                            {
                                ExplorerWrapper explWrap = explorers.getExplorer( objExplorerWindow.GetHashCode() );
                                if ( explWrap != null )
                                {
                                    // ## Get FilingToolbar
                                    FilingToolbar filingToolbar = explWrap.getFilingToolbar();
                                    if ( filingToolbar != null )
                                    {
                                        filingToolbar.SetDatabases( dbNames );
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the database list on the active explorer's SendFileDialog. Unlike SetDatabases, it
        /// has no try/catch and ignores which window is in front.
        /// </summary>
        public void SetDatabasesEx( object[] databaseNames )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.SetDatabases( databaseNames );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a workspace search in the active explorer's SendFileDialog using the given name.
        /// Nothing in this file runs when the dialog cannot be found.
        /// </summary>
        public void RunWorkspaceSearch( string workspaceName )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.RunWorkspaceSearch( workspaceName );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a folder search in the active explorer's SendFileDialog using the given name,
        /// with the same lookup and propagation rules as RunWorkspaceSearch.
        /// </summary>
        public void RunFolderSearch( string folderName )
        {
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;

            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            sendFileDialog.RunFolderSearch( folderName );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same XML output as GetRecentLocations, but the data comes from the active explorer's
        /// SendFileDialog instead of the FilingTree. With no try/catch here, an exception anywhere
        /// along the path reaches the caller.
        /// </summary>
        public string GetRecentLocationsEx()
        {
            // Stays null if any lookup fails, giving "<locations></locations>".
            Hashtable[] htParams = null;
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            htParams = sendFileDialog.GetRecentLocations();
                        }
                    }
                }
            }
            // An entry missing one of the seven keys throws from PrepareXmlFromHashtable directly
            // to the caller.
            return PrepareXmlFromHashtable( htParams );
        }// End of GetRecentLocationsEx()

        /// <summary>
        /// Suggested-location counterpart of GetRecentLocationsEx, read from the SendFileDialog and
        /// serialised in the same format.
        /// </summary>
        public string GetSuggestedLocationsEx()
        {
            Hashtable[] htParams = null;
            ActiveExplorers explorers = Connect.Instance.ACTIVEEXPLORERS;
            if ( explorers != null && explorers.Count > 0 )
            {
                //get app object

                Microsoft.Office.Interop.Outlook.Application outLookAppObj = Connect.Instance.OutlookApplicationObject;
                if ( outLookAppObj != null )
                {
                    Microsoft.Office.Interop.Outlook.Explorer activeExplorer =
                        outLookAppObj.ActiveExplorer() as Microsoft.Office.Interop.Outlook.Explorer;
                    ExplorerWrapper explWrap = activeExplorer != null ? explorers.getExplorer( activeExplorer.GetHashCode() ) : null;
                    if ( explWrap != null )
                    {
                        // ## Get SendFileDialog
                        SendFileDialog sendFileDialog = explWrap.getSendFileDialog();
                        if ( sendFileDialog != null )
                        {
                            htParams = sendFileDialog.GetSuggestedLocations();
                        }
                    }
                }
            }
            // Shares PrepareXmlFromHashtable with the other three location getters, so all four
            // return the same element layout.
            return PrepareXmlFromHashtable( htParams );
        }// End of GetSuggestedLocationsEx

        /// <summary>
        /// This function Fires the open select filing location dialog event.
        /// </summary>
        public void FireOpenSelectFilingLocation(Object sender)
        {
            try
            {
                // A null event means no subscribers, so nothing is invoked. If one handler in the
                // invocation list throws, the handlers after it are not called and the exception
                // is swallowed by the catch.
                if ( OnOpenSelectFilingLocationDialog != null )
                    OnOpenSelectFilingLocationDialog( sender );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Raises the close event with the same sender-passing and exception rules as
        /// FireOpenSelectFilingLocation.
        /// </summary>
        public void FireCloseSelectFilingLocation(Object sender)
        {
            try
            {
                // Checked for null because invoking an event with no subscribers would throw; the
                // catch would hide that, but the check avoids the exception entirely.
                if (OnCloseSelectFilingLocationDialog != null)
                    OnCloseSelectFilingLocationDialog(sender);
            }
            catch
            {
            }
        }


    }//End of Class
}//End of namespace
