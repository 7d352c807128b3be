/*
 * Supplies the WorkSite entries of the Office Backstage View Open page. Each ribbon callback is
 * passed to the sub-menu helpers in a fixed order, and the first helper that sets handled supplies
 * the answer. A visibility query for the top group triggers UpdateOpenMenu, which clears every
 * helper and, only in Online mode, rebuilds them from the connected sessions of the DMS object
 * found in the WSCache. The server helper keeps a sorted list of up to ten server names and the
 * selected server; its checkbox controls are addressed by an ID prefix plus a 1-based index. The
 * debug subclass wraps two callbacks in trace calls.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;

using System.Collections.Generic;


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Debug variant of WSBackstageViewOpenMenu that traces its calls.
    /// </summary>
    public class WSBackstageViewOpenMenuDebug : WSBackstageViewOpenMenu
    {
        /// <summary>
        /// The base constructor has already created the five empty helpers before these trace calls
        /// run.
        /// </summary>
        public WSBackstageViewOpenMenuDebug()
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        public override void OnControlAction(string ribbonControlId, out WSBackstageViewActionParams actionParams)
        {
            LogHelper.TraceEnter(string.Format("ribbonControlId: {0}", ribbonControlId));
            base.OnControlAction(ribbonControlId, out actionParams);
            // actionParams is formatted with its ToString, after the base call has filled it.
            LogHelper.TraceExit(string.Format("out params: {0}", actionParams));
        }

        public override void OnControlPressed(string ribbonControlId, bool pressed)
        {
            LogHelper.TraceEnter(string.Format("ribbonControlId: {0}, pressed: {1}", ribbonControlId, pressed));
            base.OnControlPressed(ribbonControlId, pressed);
            LogHelper.TraceExit();
        }
    }

    /// <summary>
    /// Implementation of an IWSBackstageViewMenu class.
    ///  - Provides menu items in the Backstage View Open menu.
    ///  
    /// !This class (including its sub-classes) must not extend DebuggableBase.
    /// !They rely on C++ exception handling, which requires there be no intervening layers
    /// !in the hierarchy between IWSBackstageViewMenu and this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("29EAD0D6-CE3E-408B-AC37-AC46BF9F9415")]
    [ComVisible(true)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSBackstageViewOpenMenu")]
    public class WSBackstageViewOpenMenu : IWSBackstageViewMenu
    {
        /// <summary>
        /// This key and name are passed together to ItemByName to fetch the extensibility object
        /// from the cache.
        /// </summary>
        private const string KEY_WORKSITE_EXTENSIBILITY = "13A9DBEB-2164-4527-9704-2C2DECE8B011"; //key
        private const string NAME_WORKSITE_EXTENSIBILITY = "brameZaensibility";
        /// <summary>
        /// This default is what GetOptionValue is given when the option is missing; MAX_LISTLEN
        /// caps the parsed value at 40.
        /// </summary>
        private const int DEFAULT_MAXMATTERWORKLISTITEMS = 10;
        private const int MAX_LISTLEN = 40;

        /// <summary>
        /// Filled by the write-only properties below; the WSCache must be set before the first
        /// rebuild, because UpdateOpenMenu dereferences it.
        /// </summary>
        private WSCache m_oWSCache = null;
        private object m_applicationObject = null;
        private EnumApplicationMode m_appMode = EnumApplicationMode.enumApplicationMode_None;
        private MiscUtil m_miscUtil = null;
        private WSOptions m_wsOptions = null;
        private string m_sApplicationName = null;

        /// <summary>
        /// Their order here is the dispatch order used by every Get and On method below.
        /// </summary>
        BackstageViewOpenServerMenu m_openMenuServer = null;
        BackstageViewOpenRecentDocumentsMenu m_openMenuRecentDocs = null;
        BackstageViewOpenRecentWorkspacesMenu m_openMenuRecentWorkspaces = null;
        BackstageViewOpenMyFavoritesMenu m_openMenuMyFavorites = null;
        BackstageViewOpenToolbuttonsMenu m_openMenuButtons = null;

        /// <summary>
        /// Builds the helpers empty; nothing is loaded until UpdateOpenMenu runs.
        /// </summary>
        public WSBackstageViewOpenMenu()
        {
            m_miscUtil = new MiscUtil();

            m_openMenuServer = new BackstageViewOpenServerMenu();
            m_openMenuRecentDocs = new BackstageViewOpenRecentDocumentsMenu();
            m_openMenuRecentWorkspaces = new BackstageViewOpenRecentWorkspacesMenu();
            m_openMenuMyFavorites = new BackstageViewOpenMyFavoritesMenu();
            m_openMenuButtons = new BackstageViewOpenToolbuttonsMenu();
        }

        #region Properties

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                m_appMode = value;
            }
        }
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }
        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }

        public object WSCache
        {
            set
            {
                // A value that is not a WSCache becomes null through the as cast.
                m_oWSCache = value as WSCache;
            }
        }

        public WSOptions WSOptions
        {
            set
            {
                m_wsOptions = value;
            }
        }
        #endregion  // Properties

        #region Methods

        /// <summary>
        /// Asks the helpers in turn. When none claims the ID, the ID itself is returned as the
        /// label, so an unknown control shows its own ID.
        /// </summary>
        public virtual string GetControlLabel(string ribbonControlId)
        {
            string retVal = string.Empty;

            bool handled = false;
            retVal =  m_openMenuServer.GetControlLabel(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentDocs.GetControlLabel(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentWorkspaces.GetControlLabel(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuMyFavorites.GetControlLabel(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuButtons.GetControlLabel(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            // default
            retVal = ribbonControlId;

            return retVal;
        }

        /// <summary>
        /// Rebuilds every helper from scratch. The current server is saved first because the server
        /// helper's Clear empties it. Outside Online mode the helpers stay empty, which hides the
        /// group.
        /// </summary>
        private void UpdateOpenMenu()
        {
            // save the current selected server
            string curServerName = m_openMenuServer.CurrentServer;

            // clear out current lists
            m_openMenuServer.Clear();
            m_openMenuRecentDocs.Clear();
            m_openMenuRecentWorkspaces.Clear();
            m_openMenuMyFavorites.Clear();
            m_openMenuButtons.Clear();

            if (m_appMode != EnumApplicationMode.enumApplicationMode_Online)
                return;

            //The maximum number of Worklist items to show
            string strMaxMatterWorklistItems = m_miscUtil.GetOptionValue("Common",
                "MaximumMatterWorklistItems", DEFAULT_MAXMATTERWORKLISTITEMS.ToString());
            int maxMatters = DEFAULT_MAXMATTERWORKLISTITEMS;
            // TryParse writes 0 into maxMatters when the text is not an integer, replacing the
            // default. For example, "25" gives 25, "100" is capped to 40, and "abc" gives 0.
            Int32.TryParse(strMaxMatterWorklistItems, out maxMatters);
            if (maxMatters > MAX_LISTLEN)
                maxMatters = MAX_LISTLEN;

            //obtain a copy of the object model from WSCache
            brameZaensibility iManExt = m_oWSCache.ItemByName(KEY_WORKSITE_EXTENSIBILITY, NAME_WORKSITE_EXTENSIBILITY) as brameZaensibility;
            if (null == iManExt)
                return;
            //obtain an instance to the weldaVo DMS object
            IManDMS dmsObj = iManExt.DMS as IManDMS;
            // No DMS object or no sessions also leaves the menus empty.
            if (null == dmsObj || 0 == dmsObj.Sessions.Count)
                return;

            IManSession session = null;

            // create a list of connected servers
            foreach (IManSession tempSession in dmsObj.Sessions)
            {
                if (tempSession.Connected)
                {
                    // add the server to the server menu
                    m_openMenuServer.AddServer(tempSession.ServerName);

                    // store a value for the session
                    if (!string.IsNullOrEmpty(curServerName) && curServerName == tempSession.ServerName)
                    {
                        session = tempSession;
                    }
                    else if (null == session)
                    {
                        session = tempSession;
                    }
                }
            }

            // Reached when every session is disconnected; the server list is empty and the current
            // server stays empty, so the group is hidden.
            if (null == session)
                return;     // no connected servers

            // set the current selected server
            m_openMenuServer.CurrentServer = session.ServerName;

            // get the open filters for the current application - used to filter the recent documents list
            List<string> openFilters = new List<string>();
            // The filters restrict only the recent-documents list; the other helpers receive the
            // session and count only.
            GetOpenFilters(ref openFilters);

            // update the menus
            m_openMenuRecentDocs.Update(session, openFilters, maxMatters);
            m_openMenuRecentWorkspaces.Update(session, maxMatters);
            m_openMenuMyFavorites.Update(session, maxMatters);
            m_openMenuButtons.Update(session);
        }

        /// <summary>
        /// Splits a comma-separated filter string and trims each part, so "a, b" gives "a" and "b".
        /// A null or empty string leaves the list empty, and adjacent commas produce an empty
        /// entry.
        /// </summary>
        private void GetOpenFilters(ref List<string> openFilters)
        {
            openFilters.Clear();
            // create a list of the open filters available for the app
            string strFilters = m_miscUtil.GetDocumentOpenFilter(m_applicationObject);
            if (!string.IsNullOrEmpty(strFilters))
            {
                string[] filters = strFilters.Split(',');
                foreach (string s in filters)
                {
                    openFilters.Add(s.Trim());
                }
            }
        }

        /// <summary>
        /// Only three helpers are asked. When none claims the ID, the value returned by the last
        /// helper asked is passed back.
        /// </summary>
        public virtual string GetControlSupertip(string ribbonControlId)
        {
            string retVal = string.Empty;

            bool handled = false;
            retVal =  m_openMenuRecentDocs.GetControlSupertip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentWorkspaces.GetControlSupertip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuMyFavorites.GetControlSupertip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            // default
            return retVal;
        }

        /// <summary>
        /// Same dispatch as GetControlSupertip, over the same three helpers.
        /// </summary>
        public virtual string GetControlScreentip(string ribbonControlId)
        {
            string retVal = string.Empty;

            bool handled = false;
            retVal =  m_openMenuRecentDocs.GetControlScreentip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentWorkspaces.GetControlScreentip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuMyFavorites.GetControlScreentip(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            // default
            return retVal;
        }

        /// <summary>
        /// Only the top group's ID triggers a rebuild; other controls answer from whatever the last
        /// rebuild stored.
        /// </summary>
        public virtual bool GetControlVisible(string ribbonControlId)
        {
            // update the open menu if this is the top level group
            if (ribbonControlId == BackstageViewOpenServerMenu.ID_grpWorkSiteOpen)
                UpdateOpenMenu();

            bool retVal = false;

            bool handled = false;
            retVal =  m_openMenuServer.GetControlVisible(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentDocs.GetControlVisible(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentWorkspaces.GetControlVisible(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuMyFavorites.GetControlVisible(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuButtons.GetControlVisible(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            // default
            return retVal;
        }

        public virtual string GetControlImage(string ribbonControlId)
        {
            string retVal = string.Empty;

            bool handled = false;
            retVal =  m_openMenuServer.GetControlImage(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentDocs.GetControlImage(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuRecentWorkspaces.GetControlImage(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuMyFavorites.GetControlImage(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            retVal = m_openMenuButtons.GetControlImage(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            return retVal;
        }

        /// <summary>
        /// Every control is reported enabled; no helper is consulted.
        /// </summary>
        public virtual bool GetControlEnabled(string ribbonControlId)
        {
            bool retVal = true;

            return retVal;
        }

        /// <summary>
        /// Only the server helper has pressed state, for its checkboxes.
        /// </summary>
        public virtual bool GetControlPressed(string ribbonControlId)
        {
            bool retVal = false;

            bool handled = false;
            retVal =  m_openMenuServer.GetControlPressed(ribbonControlId, ref handled);
            if (handled)
                return retVal;

            return retVal;
        }

        public virtual void OnControlAction(string ribbonControlId, out WSBackstageViewActionParams actionParams)
        {
            // The out struct must be assigned before return; these values also form the no-action
            // result when no helper claims the ID.
            actionParams.ActionId = string.Empty;
            actionParams.Location = string.Empty;
            actionParams.ObjectId = string.Empty;
            actionParams.ActionType = WSBackstageViewActions.WSBackstageViewActions_None;

            bool handled = false;

            // The server helper is not asked here; its checkboxes are handled in OnControlPressed.
            m_openMenuRecentDocs.OnControlAction(ribbonControlId, ref actionParams, ref handled);
            if (handled)
                return;

            m_openMenuRecentWorkspaces.OnControlAction(ribbonControlId, ref actionParams, ref handled);
            if (handled)
                return;

            m_openMenuMyFavorites.OnControlAction(ribbonControlId, ref actionParams, ref handled);
            if (handled)
                return;

            m_openMenuButtons.OnControlAction(ribbonControlId, ref actionParams, ref handled);
            if (handled)
                return;
        }

        /// <summary>
        /// Picking a server checkbox changes the server helper's CurrentServer, which the next
        /// rebuild uses to choose the session.
        /// </summary>
        public virtual void OnControlPressed(string ribbonControlId, bool pressed)
        {
            bool handled = false;
            m_openMenuServer.OnControlPressed(ribbonControlId, ref handled);
            if (handled)
                return;
        }

        #endregion  // Methods
    }

    ///////////////////////////////////////////////////////////////
    /// Internal classes
    /// - Used to wrap the contol creation logic for controls in 
    ///     the Open menu
    ///////////////////////////////////////////////////////////////
    #region internal classes
    /// <summary>
    /// Class wrapper for the Open Server menu
    /// </summary>
    internal class BackstageViewOpenServerMenu
    {
        #region Internal Constants
        /// <summary>
        /// Internal so the outer class can recognise the top group and trigger a rebuild.
        /// </summary>
        internal const string ID_grpWorkSiteOpen = "grpWorkSiteOpen";
        private const string ID_menuWorkSiteOpen = "menuWorkSiteOpen";
        /// <summary>
        /// A checkbox ID is this prefix followed by a 1-based index; for example, the prefix plus
        /// "2" refers to the second name in sorted order.
        /// </summary>
        private const string ID_menuGrpWorkSiteOpenServerCheckbox = "menuGrpWorkSiteOpen.ServerCheckbox";

        private const string IMAGE_menuWorkSiteOpen = "Server";

        /// <summary>
        /// Caps the server list at ten; this is separate from the outer class's 40-item limit.
        /// </summary>
        private const int MAX_LISTLEN = 10;
        #endregion

        #region Ctor
        internal BackstageViewOpenServerMenu()
        {
            // Sorted with the default string comparer, so a checkbox index follows sorted name
            // order, not session order.
            m_serverNames = new SortedList<string, string>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets or sets the currently selected server
        /// </summary>
        internal string CurrentServer
        {
            get
            {
                return m_curServerName;
            }
            set
            {
                m_curServerName = value;
            }
        }

        /// <summary>
        /// Method called to add an additional server to the list
        ///  of servers
        /// </summary>
        /// <param name="serverName"></param>
        internal void AddServer(string serverName)
        {
            // Names beyond ten are dropped, though such a server can still become the current
            // server.
            if (m_serverNames.Count < MAX_LISTLEN)
            {
                // SortedList.Add throws ArgumentException on a duplicate key, so connected
                // sessions must have distinct server names.
                m_serverNames.Add(serverName, serverName);
            }
        }

        /// <summary>
        /// Clears out the servers list
        /// </summary>
        internal void Clear()
        {
            m_serverNames.Clear();
            // An empty current server hides the group and the server menu until a rebuild sets a
            // new one.
            m_curServerName = string.Empty;
        }

        /// <summary>
        /// Called to get the Label for a ribbon control
        /// </summary>
        /// <param name="ribbonControlId"></param>
        /// <returns></returns>
        internal string GetControlLabel(string ribbonControlId, ref bool handled)
        {
            string retVal = string.Empty;

            if (ribbonControlId.StartsWith(ID_menuGrpWorkSiteOpenServerCheckbox))
            {
                // return the specified server
                int index = 0;
                // A suffix that does not parse leaves index 0, which fails the range test; the ID
                // is still marked handled with an empty label. For example, index 3 with two
                // servers gives an empty label.
                Int32.TryParse(ribbonControlId.Substring(ID_menuGrpWorkSiteOpenServerCheckbox.Length), out index);
                if (index >= 1 && index <= m_serverNames.Count)
                {
                    retVal = m_serverNames.Keys[index - 1];
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpWorkSiteOpen)
            {
                // return the label for the top group menu - contains the selected server for this group
                retVal = m_curServerName;
                handled = true;
            }
            else if (ribbonControlId == ID_menuWorkSiteOpen)
            {
                // return the label for the server menu
                retVal = Properties.LocalizableResources.IDS_LABEL_SERVER;
                handled = true;
            }
            return retVal;
        }

        /// <summary>
        /// Called to determine the default "visible" state of a contol
        /// </summary>
        /// <param name="ribbonControlId"></param>
        /// <returns></returns>
        internal bool GetControlVisible(string ribbonControlId, ref bool handled)
        {
            bool retVal = false;

            if (ribbonControlId.StartsWith(ID_menuGrpWorkSiteOpenServerCheckbox))
            {
                // return the visible state for the server checkbox items
                int index = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_menuGrpWorkSiteOpenServerCheckbox.Length), out index);
                // Only checkboxes whose index is within the current count are visible; with three
                // servers, checkboxes 1 to 3 are shown.
                if (index >= 1 && index <= m_serverNames.Count)
                {
                    retVal = true;
                }
                handled = true;
            }
            else if (ribbonControlId == ID_grpWorkSiteOpen)
            {
                // the server group
                if (!string.IsNullOrEmpty(m_curServerName))
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
                handled = true;
            }
            else if (ribbonControlId == ID_menuWorkSiteOpen)
            {
                // the server menu
                if (!string.IsNullOrEmpty(m_curServerName))
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
                handled = true;
            }
            return retVal;
        }

        /// <summary>
        /// Called to determine the default "pressed" state of a contol
        /// </summary>
        /// <param name="ribbonControlId"></param>
        /// <returns></returns>
        internal bool GetControlPressed(string ribbonControlId, ref bool handled)
        {
            bool retVal = false;

            if (ribbonControlId.StartsWith(ID_menuGrpWorkSiteOpenServerCheckbox))
            {
                // return the pressed value for the server checkbox items
                int index = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_menuGrpWorkSiteOpenServerCheckbox.Length), out index);
                // The range test runs first and && stops on failure, so Keys is never indexed out
                // of range. A checkbox is pressed only when its name equals the current server.
                if ((index >= 1 && index <= m_serverNames.Count) && 
                    m_serverNames.Keys[index-1] == m_curServerName)
                {
                    retVal = true;
                }
                handled = true;
            }
            return retVal;
        }

        /// <summary>
        /// Called when the state of a control changes
        /// </summary>
        /// <param name="ribbonControlId"></param>
        internal void OnControlPressed(string ribbonControlId, ref bool handled)
        {
            if (ribbonControlId.StartsWith(ID_menuGrpWorkSiteOpenServerCheckbox))
            {
                int index = 0;
                Int32.TryParse(ribbonControlId.Substring(ID_menuGrpWorkSiteOpenServerCheckbox.Length), out index);
                // An out-of-range or unparseable index leaves the selection unchanged, but the ID
                // is still marked handled.
                if (index >= 1 && index <= m_serverNames.Count)
                {
                    m_curServerName = m_serverNames.Keys[index-1];
                }
                handled = true;
            }
        }

        /// <summary>
        /// Called to get the Image for a ribbon control
        /// </summary>
        /// <param name="ribbonControlId"></param>
        /// <returns></returns>
        internal string GetControlImage(string ribbonControlId, ref bool handled)
        {
            string retVal = string.Empty;

            // Only the server menu has an image.
            if (ribbonControlId == ID_menuWorkSiteOpen)
            {
                retVal = IMAGE_menuWorkSiteOpen;
                handled = true;
            }

            return retVal;
        }
        #endregion

        #region Private members
        SortedList<string, string> m_serverNames;
        /// <summary>
        /// Null until the first Clear or assignment; the IsNullOrEmpty tests treat null as no
        /// selection.
        /// </summary>
        string m_curServerName;
        #endregion
    }
    #endregion
}
