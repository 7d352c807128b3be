namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IUsrGrpSecurityDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IUsrGrpSecurityDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    public enum enumAppMode
    {
        /// <summary>
        /// Members take their values from declaration order starting at zero, so reordering or
        /// inserting here changes what the COM side receives.
        /// </summary>
        nrDontCare,
        nrOnline,
        nrOffline,
        nrOffSite,
        // Names other client libraries give the same modes. Restricted/collaborative is the mode
        // in which callers go on to ask whether the DMS is a portable (off-site) one.
        APP_MODE_OFFSITE = nrOffSite,
        enumAppMode_OffSite = nrOffSite,
        APP_MODE_RESTRICTED = nrOffline,
        enumAppMode_Collaborative = nrOffline,
        ONLINE = nrOnline, OFFLINE_CACHED = nrOffline, MOBILE = nrOffSite,
        nrOnlineMode = nrOnline, nrOfflineMode = nrOffline, nrPortableMode = nrOffSite,
        imDesktopMode = nrOnline, imPortable = nrOffSite,
        amOnline = nrOnline, amOffline = nrOffline,
        emOnline = nrOnline, emOffline = nrOffline,
        ProjectMode = nrOnline, OfflineMode = nrOffline,
        appnone = nrDontCare, appoffline = nrOffline, appmobile = nrOffSite, mobileMode = nrOffSite,
        enumAppMode_DeskSiteOrInteractive = nrOnline, enumAppMode_Mobile = nrOffSite,
        enumAppModeWeldaVo = nrOnline, enumAppModeWeldaVoFromWeldaVoPortable = nrOffSite, enumAppModePortable = nrOffSite,
        // States of their own in other client libraries (no host mode above equals them).
        enumAppMode_Local = 4, enumAppMode_LocalOnline = 5, enumAppMode_LocalOffline = 6,
        enumAppModeWeldaVoFromDetachedHost = 7, appqautohome = 8,
        amDisconnectedOnline = 9, amConnectedOffline = 10,
        enumAppModeClickOnce = 11, emOnlineVDisabled = 12, emOfflineVDisabled = 13,
        online = nrOnline, kONLINE = nrOnline, Server = nrOnline, OFFLINE = nrOffline, kPORTABLE = nrOffSite,
        // The e-mail module manages mail (its inbox filer runs) while the DMS is online.
        ONLINE_LOCAL = enumAppMode_LocalOnline, MANAGE = nrOnline, MANAGE_NO_VISUAL = 15
    }

    public enum enumAppModeExec
    {
        nrQueryAppMode,
        nrCreateOnlineAppModeWindow,
        nrCreateOfflineAppModeWindow,
        nrDestroyAppModeWindow
    }

    public enum enumNWConnectionStatus
    {
        imNWNotConnected,
        imNWConnected,
        imNWUnknown,
        imEMNWConnectionStatus_CONNECTED = imNWConnected
    }

    public enum imSynchronizeOption
    {
        imQuickSynch,
        imFullSynch,
        imSynchItem
    }

    public enum tagSaveAsDisposition
    {
        /// <summary>
        /// Cancel is -1 so that every real disposition is zero or greater and a cancelled save can
        /// be told apart with a sign test.
        /// </summary>
        imCancel = -1,
        imNewVersion,
        imNewDocument,
        imReplaceOriginal,
        imReplaceDocumentOnly,
        /// <summary>
        /// The value 9 is set explicitly, so the values are not contiguous; code that range-checks
        /// or indexes by this enum has to allow for the gap after imReplaceDocumentOnly.
        /// </summary>
        imLocal = 9
    }
}
