using System;
using Microsoft.Win32;
using Interop.WSMAPIEx;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Represents a monitored outlook folder.  This class is useful for keeping track of
    /// external objects, such as RegistryKey references, while still honoring the
    /// outlook folder lifetime rules that mandate you MUST release a reference to a 
    /// MAPIExFolder object as soon as possible. 
    /// </summary>
    internal class MonitoredOutlookFolder
    {
        /// <summary>
        /// Set only by the registry-key constructor; read and written only when DefaultFolderType
        /// is Unknown, so a default-folder instance never touches it.
        /// </summary>
        private RegistryKey              m_rkFolderConfig         = null;
        /// <summary>
        /// Left at the enum's default by the registry-key constructor, and LastFilerDate tests it
        /// against Unknown to choose between the per-folder key and the shared Inbox/Sent values.
        /// </summary>
        private MAPIExDefaultFolders     DefaultFolderType;
        private weldaVo.Worksite.Common.EmailAssist.Debug           Log;

        // holding refs to this guy may get us in trouble, but we have to try/expect guard
        // every touch against it
        private MAPIExFolder             m_mxFolder       = null;
        private string                   m_sFolderName   = string.Empty;
        private string                   m_sFullFolderPath = string.Empty;
        private string                   m_sStoreEntryId  = string.Empty;
        private string                   m_sFolderEntryId = string.Empty;

        /// <summary>
        /// Starts true so a new instance counts as changed until a caller clears it.
        /// </summary>
        internal bool IsDirty                   = true;
        /// <summary>
        /// Starts true, so RegisterFolderEvents does nothing until a caller sets this false; a
        /// failed re-registration sets it false again so the next call retries.
        /// </summary>
        internal bool FolderEventsRegistered    = true;

        /// <summary>
        /// Public accessor that returns the folder name.
        /// </summary>
        internal string Name { get { return m_sFolderName; } }

        /// <summary>
        /// Public accessor that returns entryId
        /// </summary>
        internal string EntryId { get { return m_sFolderEntryId; } }

        /// <summary>
        /// Public accessor that returns store EntryId
        /// </summary>
        internal string StoreEntryId { get { return m_sStoreEntryId; } }

        /// <summary>
        /// Public accessor that returns this folder's full path.
        /// </summary>
        internal string FullFolderPath { get { return m_sFullFolderPath; } }

        /// <summary>
        /// Constructor for the MonitoredOutlookFolder class.
        /// The MAPIExFolder object comes in but remains 'private' inside this class. Address
        /// issues related to holding this object beyond its lifetime before opening this one
        /// up as a class variable.
        /// </summary>
        internal MonitoredOutlookFolder(MAPIExFolder mxFolder, MAPIExDefaultFolders mxDefFolderType  /* holds the def folder type for the folder being opened. Need this for writing to the registry.*/
            ,weldaVo.Worksite.Common.EmailAssist.Debug _Log)
        {
            m_mxFolder      = mxFolder;
            DefaultFolderType = mxDefFolderType;
            Log = _Log;

            // The name is cached here because later reads of the folder's Name can fail; a null
            // folder leaves the name empty.
            if ( m_mxFolder != null ) { m_sFolderName = m_mxFolder.Name; }
        }

        internal MonitoredOutlookFolder(MAPIExFolder mxFolder, RegistryKey rkFolderConfig, weldaVo.Worksite.Common.EmailAssist.Debug _Log)
        {
            m_mxFolder      = mxFolder;
            m_rkFolderConfig = rkFolderConfig;
            Log = _Log;

            if ( m_mxFolder != null ) { m_sFolderName = m_mxFolder.Name; }
        }

        /// <summary>
        /// Calls to this folder's MAPIExFolder object for 'Name' property can fail with
        /// ActiveX Control failure errors.
        /// </summary>
        internal void RefreshFolderName()
        {
            // This read can throw, and nothing here catches it, so the previous cached name
            // survives only if the caller catches the exception.
            if ( m_mxFolder != null ) { m_sFolderName = m_mxFolder.Name; } 
        }


        /// <summary>
        /// If this guy's being monitored, take the chance to force a 're-handshake' with the
        /// underlying MAPIExFolder object.
        /// </summary>
        /// <returns>
        /// <c>true</c> if re-handshake is successful; otherwise, <c>false</c>.
        /// </returns>
        internal bool RegisterFolderEvents()
        {
            try
            {
                // Skips the call when already registered or after the folder has been released
                // through the Folder setter, and then returns the current flag unchanged.
                if ( !FolderEventsRegistered && m_mxFolder != null )
                {
                    m_mxFolder.RegisterForEvents();
                    FolderEventsRegistered = true;
                }
            }
            catch { FolderEventsRegistered = false; }

            // False means either the registration threw or the flag was already false with no
            // folder to register.
            return FolderEventsRegistered;
        }

        /// <summary>
        /// This class's property for LastFilerRunDate.  Don't let this get too fat, best
        /// to let the common registry code read/write this guy's value.
        /// </summary>
        internal DateTime LastFilerDate
        {
            get
            {
                // MinValue is returned when the folder type matches none of the three branches,
                // when an Unknown folder has no config key, or when the registry read throws.
                DateTime dRetDate   = DateTime.MinValue;

                try
                {
                    // An Unknown type keeps its date under its own registry key; Inbox and Sent
                    // Mail share one value each, so two instances of the same default type read
                    // and write the same date.
                    if ( DefaultFolderType == MAPIExDefaultFolders.Unknown )
                    {
                        if ( m_rkFolderConfig != null ) { dRetDate = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.GetLastFilerRunDate(m_rkFolderConfig); }
                    }
                    else if ( MAPIExDefaultFolders.SentMail == DefaultFolderType )
                    {
                        dRetDate = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.GetLastSentFilerDate();
                    }
                    else if ( MAPIExDefaultFolders.Inbox  == DefaultFolderType )
                    {
                        dRetDate = weldaVo.Worksite.Common.EmailAssist.RegistryHandler.GetLastInboxFilerDate();
                    }
                }
                catch ( Exception Ex )
                {
                    // Errors are logged and swallowed so a registry failure yields MinValue
                    // instead of breaking the caller.
                    Log.Add( weldaVo.Worksite.Common.EmailAssist.LogType.Error, "Exception: " + Ex.Message + Ex.StackTrace, "MonitoredOutlookFolder.get_LastFilerDate" );
                }

                return dRetDate;
            }

            set
            {
                try
                {
                    if ( DefaultFolderType == MAPIExDefaultFolders.Unknown ) // weird, but true
                    {
                        // The date is stored through ToString() with the current culture's format,
                        // so reading it back depends on parsing under a matching culture.
                        if ( m_rkFolderConfig != null ) { weldaVo.Worksite.Common.EmailAssist.RegistryHandler.SetLastFilerRunDate(m_rkFolderConfig, value.ToString()); }
                    }
                    else if ( MAPIExDefaultFolders.SentMail == DefaultFolderType )
                    {
                        weldaVo.Worksite.Common.EmailAssist.RegistryHandler.SetLastSentFilerDate(value.ToString());
                    }
                    else if ( MAPIExDefaultFolders.Inbox  == DefaultFolderType )
                    {
                        weldaVo.Worksite.Common.EmailAssist.RegistryHandler.SetLastInboxFilerDate(value.ToString());
                    }
                }
                catch ( Exception Ex )
                {
                    // Write failures are logged only; the caller gets no indication that the date
                    // was not saved.
                    Log.Add( weldaVo.Worksite.Common.EmailAssist.LogType.Error, "Exception: " + Ex.Message + Ex.StackTrace, "MonitoredOutlookFolder.set_LastFilerDate" );
                }
            }
        }

        /// <summary>
        /// This method wraps around the MAPIExFolder object that's contained in 
        /// this object. OUTLOOK_FOLDER_LIFETIME_NOTES notes that once a
        /// MAPIExFolder object is instantiated, ALL references must be
        /// released at the earliest opportunity.
        /// Public accessor that gets/sets the Folder object.  The setter permits the 
        /// wrapped object to be released ('if (value == null)').  The return value
        /// can be null.
        /// </summary>
        internal MAPIExFolder Folder
        {
            get { return m_mxFolder; }
            // Only null is accepted; any other value is ignored, so the wrapped folder can be
            // released here but never replaced.
            set
            {
                // permit the underlying member object to be removed (released) if 
                // the parameter value is null.
                if ( value == null )
                {
                    m_mxFolder = null;
                }
            }
        }

    } // class MonitoredOutlookFolder
}
