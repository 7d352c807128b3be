namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using System.Collections.Generic;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.weldaVo.WorkSiteAddinInterfaces;

    /// <summary>
    /// Provides toolbuttons for the open file action on the Backstage View
    /// </summary>
    internal class BackstageViewOpenToolbuttonsMenu
    {
        /// <summary>
        /// Control ID of the backstage button (as defined in customui.xml file)
        /// </summary>
        private const string ID_grpWorkSiteOpenButton = "grpWorkSiteOpen.OpenButton";

        /// <summary>
        /// Command defined to open a dms location
        /// </summary>
        private const string ACTION_OPENFROM = "WorkSite.OpenFileFrom";

        /// <summary>
        /// Control Image Identifier of the Checkout Documents backstage button (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_CheckedoutDocuments = "CheckedoutDocuments";

        /// <summary>
        /// Control Image Identifier of the Matter Worklist backstage button (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_MatterWorklist = "MatterWorklist";

        /// <summary>
        /// Control Image Identifier of the Document Worklist backstage buttons (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_DocumentWorklist = "DocumentWorklist";

        /// <summary>
        /// Control Image Identifier of theMy Matters backstage button (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_MyMatters = "MyMatters";

        /// <summary>
        /// Control Image Identifier of theMy Favorites backstage button (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_MyFavorites = "MyFavorites";

        /// <summary>
        /// Control Image Identifier of the Recent Folders backstage buttons (as defined in customui.xml file)
        /// </summary>
        private const string IMAGE_RecentFolders = "RecentFolders";

        /// <summary>
        /// Types of backstage buttons
        /// </summary>
        private enum ButtonType
        {
            /// <summary>
            /// Kept for each ButtonInfo. Nothing in this class branches on it; the label, location
            /// and image are what reach the ribbon.
            /// </summary>
            Unknown,
            RecentFolders,
            CheckedoutDocuments,
            DocumentWorklist,
            MatterWorklist,
            MyMatters,
            MyFavorites,
        }

        /// <summary>
        /// Collection of buttonInfo
        /// </summary>
        private List<ButtonInfo> m_buttons;

        /// <summary>
        /// Button information
        /// </summary>
        struct ButtonInfo
        {
            /// <summary>
            /// Type of button
            /// </summary>
            internal ButtonType type;           // type

            /// <summary>
            /// location
            /// </summary>
            internal string location;           // location

            /// <summary>
            /// Name
            /// </summary>
            internal string name;               // name

            /// <summary>
            /// image
            /// </summary>
            internal string image;              // image
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal BackstageViewOpenToolbuttonsMenu()
        {
            // The list is made once per instance, so Update only appends. Call Clear before
            // Update, or the buttons from the earlier session stay in front and the indexes shift.
            m_buttons = new List<ButtonInfo>();
        }

        /// <summary>
        /// Clears the collection of buttons
        /// </summary>
        internal void Clear()
        {
            // Call this before Update so button indexes start again at 1.
            m_buttons.Clear();
        }

        /// <summary>
        /// Gets the controllabel present in customui.xml file
        /// </summary>
        /// <param name="ribbonControlId">ribbon control id</param>
        /// <param name="handled">out parameter</param>
        /// <returns>control label</returns>
        internal string GetControlLabel(string ribbonControlId, ref bool handled)
        {
            string s = string.Empty;
            // Ribbon ids are the group prefix plus a 1-based number. For example,
            // "grpWorkSiteOpen.OpenButton3" maps to the third added button.
            if (ribbonControlId.StartsWith(ID_grpWorkSiteOpenButton))
            {
                int i = 0;
                // If the suffix is not a number, TryParse leaves i at 0, which the range check
                // below rejects. An empty suffix also parses to 0.
                int.TryParse(ribbonControlId.Substring(ID_grpWorkSiteOpenButton.Length), out i);
                if ((i >= 1) && (i <= m_buttons.Count))
                {
                    s = GetButton(i).name;
                }
                // The id is marked handled even when the index is out of range, so no other
                // handler answers for this prefix. The caller then gets an empty label.
                handled = true;
            }
            return s;
        }

        /// <summary>
        /// Update the buttons by adding "Recent Folders" and other locations from session preferences
        /// </summary>
        /// <param name="session">connected session</param>
        internal void Update(IManSession session)
        {            
            string recentFolders = Properties.LocalizableResources.IDS_LABEL_RECENTFOLDERS;
            // Recent Folders is always added first, so it always gets button index 1. The optional
            // buttons after it take the next indexes in the order they are added.
            Add(ButtonType.RecentFolders, recentFolders, string.Format("{0}:{1}", session.Alias, recentFolders), IMAGE_RecentFolders);
            // Each numeric preference id is read for visibility and caption, and paired with the
            // work-area list next to it. A hidden preference adds no button, and the buttons after
            // it move down one index.
            if (session.WorkArea.UserPreferences.GetVisibleByID((imPreferenceType)2))
            {
                // The caption comes from the user's preferences, not from local resources. The
                // location is the server object id of the list.
                Add(ButtonType.CheckedoutDocuments, session.WorkArea.UserPreferences.GetCaptionByID((imPreferenceType)2), session.WorkArea.CheckedOutList.ObjectID, IMAGE_CheckedoutDocuments);
            }
            if (session.WorkArea.UserPreferences.GetVisibleByID((imPreferenceType)1))
            {
                Add(ButtonType.DocumentWorklist, session.WorkArea.UserPreferences.GetCaptionByID((imPreferenceType)1), session.WorkArea.Worklist.ObjectID, IMAGE_DocumentWorklist);
            }
            if (session.WorkArea.UserPreferences.GetVisibleByID((imPreferenceType)6))
            {
                Add(ButtonType.MatterWorklist, session.WorkArea.UserPreferences.GetCaptionByID((imPreferenceType)6), session.WorkArea.RecentWorkspaces.ObjectID, IMAGE_MatterWorklist);
            }
            if (session.WorkArea.UserPreferences.GetVisibleByID((imPreferenceType)4))
            {
                Add(ButtonType.MyMatters, session.WorkArea.UserPreferences.GetCaptionByID((imPreferenceType)4), session.WorkArea.SubscriptionFolder.ObjectID, IMAGE_MyMatters);
            }
            if (session.WorkArea.UserPreferences.GetVisibleByID((imPreferenceType)5))
            {
                Add(ButtonType.MyFavorites, session.WorkArea.UserPreferences.GetCaptionByID((imPreferenceType)5), session.WorkArea.FavoritesFolder.ObjectID, IMAGE_MyFavorites);
            }
        }

        /// <summary>
        /// Add the button to the list of buttons
        /// </summary>
        /// <param name="type">button type</param>
        /// <param name="name">name</param>
        /// <param name="location">location</param>
        /// <param name="image">icon image</param>
        private void Add(ButtonType type, string name, string location, string image)
        {
            ButtonInfo bi;
            bi.type = type;
            bi.name = name;
            bi.location = location;
            bi.image = image;
            // Append order is the visible order and sets the 1-based ribbon index. Duplicates are
            // not checked.
            m_buttons.Add(bi);
        }

        /// <summary>
        /// Gets the control visible property in customui.xml file
        /// </summary>        
        /// <param name="ribbonControlId">ribbon control id</param>
        /// <param name="handled">out parameter</param>
        /// <returns>visible property</returns>
        internal bool GetControlVisible(string ribbonControlId, ref bool handled)
        {
            bool b = false;
            if (ribbonControlId.StartsWith(ID_grpWorkSiteOpenButton))
            {
                int i = 0;
                int.TryParse(ribbonControlId.Substring(ID_grpWorkSiteOpenButton.Length), out i);
                // Ribbon slots above the number of added buttons are hidden. Slot 0 and ids with a
                // bad suffix are hidden too.
                if ((i >= 1) && (i <= m_buttons.Count))
                {
                    b = true;
                }
                handled = true;
            }
            return b;
        }

        /// <summary>
        /// Returns action parameter on perform on a toolbutton click event
        /// </summary>
        /// <param name="ribbonControlId">contorl id</param>
        /// <param name="actionParams">wsactionParams</param>
        /// <param name="handled">out parameter</param>
        internal void OnControlAction(string ribbonControlId, ref WSBackstageViewActionParams actionParams, ref bool handled)
        {
            if (ribbonControlId.StartsWith(ID_grpWorkSiteOpenButton))
            {
                int i = 0;
                int.TryParse(ribbonControlId.Substring(ID_grpWorkSiteOpenButton.Length), out i);
                // If the index is out of range, actionParams is left as the caller passed it, but
                // handled is still set.
                if ((i >= 1) && (i <= m_buttons.Count))
                {
                    ButtonInfo bi = GetButton(i);

                    // Asks the backstage view to invalidate and open the location. No object id is
                    // given, so the location alone chooses what opens.
                    actionParams.ActionType = WSBackstageViewActions.WSBV_INVALIDATE;
                    actionParams.ActionId = ACTION_OPENFROM;
                    actionParams.Location = bi.location;
                    actionParams.ObjectId = string.Empty;
                }
                handled = true;
            }
        }

        /// <summary>
        /// Gets the specified button from the index i-1 in the list collection
        /// </summary>
        /// <param name="i">index of the item</param>
        /// <returns>button info</returns>
        private ButtonInfo GetButton(int i)
        {
            // Ribbon indexes are 1-based and the list is 0-based. Callers check 1 <= i <= Count
            // first, so this never goes out of range from within this class.
            return (ButtonInfo)m_buttons[i - 1];
        }

        /// <summary>
        /// Gets the image icon from the resource compiled in the image file
        /// </summary>
        /// <param name="ribbonControlId">ribbon control id</param>
        /// <param name="handled">out parameter</param>
        /// <returns>name of the image</returns>
        internal string GetControlImage(string ribbonControlId, ref bool handled)
        {
            string s = string.Empty;
            if (ribbonControlId.StartsWith(ID_grpWorkSiteOpenButton))
            {
                int i = 0;
                int.TryParse(ribbonControlId.Substring(ID_grpWorkSiteOpenButton.Length), out i);
                // Returns the image identifier from customui.xml, not a file path. It is empty for
                // slots with no button.
                if ((i >= 1) && (i <= m_buttons.Count))
                {
                    s = GetButton(i).image;
                }
                handled = true;
            }
            return s;
        }
    }
}
