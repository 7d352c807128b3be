/*
 * Holds per-work-area display preferences, one entry per preference type, loaded from the
 * session's registry settings. GetFor returns the object cached under <work area
 * moniker>!UserPreferences, or builds a new one. Populate empties the table and reads the
 * settings, optionally reloading them from the offline store by session alias. It then adds one
 * entry per setting and hides the favorites and matters entries when the session status lacks
 * them. The Get and Set methods check initialization and then read or change these entries in
 * memory. Refresh repopulates the table and then clears the work area's subscription and favorites
 * folder.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using RhinoLog;

namespace Com.Jaldenex.MobileMode
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisibleAttribute(true)]
    public partial class UserPreferences : IManObjectBase, Interfaces.IOSUserPreferences, Interfaces.IOSUserPreferences2, IManUserPreferences, IManObject
    {
        static UserPreferences()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imUSERPREFERENCES);
        }

        public string InternalWorkAreaCaption { get { return this.m_WorkAreaCaption; } set { m_WorkAreaCaption = value; } }

        public UserPreferenceData InternalItemByID(imPreferenceType preftype)
        {
            // An unknown type raises CollectionException naming the type and UserPreferences, so
            // any Get or Set call for a missing type throws instead of returning a default.
            if (!m_HashTable.ContainsKey(preftype))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, preftype.ToString(), "UserPreferences");
            return (UserPreferenceData)m_HashTable[preftype];
        }

        void InternalClear()
        {
            m_HashTable.Clear();
        }

        void InternalAdd(UserPreferenceData data)
        {
            // Duplicates are rejected before adding. If two settings share a caption ID, the
            // second one throws and Populate stops with only the earlier entries in the table.
            if (m_HashTable.ContainsKey(data.m_CaptionID))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            m_HashTable.Add(data.m_CaptionID, data);
        }

        public static UserPreferences GetFor(WorkArea wa)
        {
            string monikerstring = GetMonikerFor(wa);

            UserPreferences usrpref = (UserPreferences)(wa.Sessioned.DMS.Cache.Request(monikerstring));

            if (usrpref == null)
                usrpref = new UserPreferences(wa, monikerstring);

            return usrpref;
        }

        public static string GetMonikerFor(WorkArea wa)
        {
            StringBuilder monikerBuilder = new StringBuilder();

            monikerBuilder.AppendFormat("{0}!UserPreferences", wa.Moniker);

            return monikerBuilder.ToString();
        }

        private void PopulateFrom(UserPreferenceSettings userPreferenceSettings)
        {
            UserPreferenceData data = new UserPreferenceData();
            data.m_CaptionID = userPreferenceSettings.CaptionID;
            data.m_Caption = userPreferenceSettings.Caption;
            data.m_Visible = userPreferenceSettings.IsVisible;
            // File-server and external entries are always hidden, whatever IsVisible says in the
            // settings.
            if (data.m_CaptionID == imPreferenceType.imFILESERVER || data.m_CaptionID == imPreferenceType.imEXTERNAL)
                data.m_Visible = false;
            InternalAdd(data);
        }

        private void Populate(WorkArea wa, Boolean Reload)
        {
            // Clearing first makes Populate repeatable. Refresh depends on this: without it, the
            // second load would hit InternalAdd's duplicate check.
            InternalClear();
            SessionSettings s = wa.InternalSession.InternalDMS.GetRegistrySettings(wa.InternalSession);

            // Without session settings there is nothing to load, so the already cleared table
            // stays empty and ApplicationStateException is thrown.
            if (s == null)
            {
                if( log.IsDebugEnabled )
                    log.Debug( "sessionSettings is null, cannot  get user preferences" );

                throw new ApplicationStateException(ApplicationStateException.AppStates.SessionSettingsError2);
            }
            UserPreferencesSettings userPrefSett = s.UserPreferences;
            // With Reload, the settings are reloaded from the offline store for the session alias
            // before they are read; without it, the values already loaded are used.
            if (Reload)
                userPrefSett.LoadFromOffline(wa.Sessioned.Session.Alias);

            m_WorkAreaCaption = userPrefSett.WorkAreaCaption;
            foreach (UserPreferenceSettings iter in userPrefSett.UserPreferences)
            {
                PopulateFrom(iter);
            }
            OffSite.ImanDbUtils.MyMattersMyFavoritesStatus status = wa.InternalSession.InternalStatus;
            // A null status leaves visibility as the settings gave it. Otherwise the favorites and
            // matters entries are hidden when the session has none of them.
            if (status != null)
            {
                if (!status.HasMyFavorites && m_HashTable.ContainsKey(imPreferenceType.imMYFAVORITES))
                {
                    object visible = m_HashTable[imPreferenceType.imMYFAVORITES];
                    if (visible != null)
                    {
                        (visible as UserPreferenceData).m_Visible = false;
                    }
                }
                if (!status.HasMyMatters && m_HashTable.ContainsKey(imPreferenceType.imMYMATTERS))
                {
                    object visible = m_HashTable[imPreferenceType.imMYMATTERS];
                    if (visible != null)
                    {
                        (visible as UserPreferenceData).m_Visible = false;
                    }
                }
            }
        }
        //
        // Methods
        //
        public void Refresh()
        {
            this.AssertInitialized();
            // Because Populate rebuilds every entry, caption and visibility changes made through
            // the setters are lost here before the work area's subscription and favorites folder
            // is cleared.
            Populate(m_Sessioned.Session.InternalWorkArea, true);
            m_Sessioned.Session.InternalWorkArea.ClearSubscriptionAndFavoritesFolder();
        }

        public Boolean GetModifiableByID(imPreferenceType preftype)
        {
            this.AssertInitialized();
            return InternalItemByID(preftype).m_Modifiable;
        }

        public String GetCaptionByID(imPreferenceType preftype)
        {
            this.AssertInitialized();
            return InternalItemByID(preftype).m_Caption;
        }

        public void SetCaptionByID(imPreferenceType preftype, String cap)
        {
            this.AssertInitialized();
            // Changes only the in-memory entry; nothing is written back to the settings here.
            InternalItemByID(preftype).m_Caption = cap;
        }

        public Boolean GetVisibleByID(imPreferenceType preftype)
        {
            this.AssertInitialized();
            return InternalItemByID(preftype).m_Visible;
        }

        public void SetVisibleByID(imPreferenceType preftype, Boolean IsVisible)
        {
            this.AssertInitialized();
            InternalItemByID(preftype).m_Visible = IsVisible;
        }
        String Interfaces.IOSUserPreferences.WorkAreaCaption
        {
            // This interface accessor skips AssertInitialized, unlike the public WorkAreaCaption
            // below, and it also allows setting the caption.
            get { return InternalWorkAreaCaption; }
            set { InternalWorkAreaCaption = value; }
        }
        public String WorkAreaCaption
        {
            get
            {
                this.AssertInitialized();
                return InternalWorkAreaCaption;
            }
        }

        public void Update()
        {
        }
    } //UserPreferences
} //Com.Jaldenex.MobileMode
