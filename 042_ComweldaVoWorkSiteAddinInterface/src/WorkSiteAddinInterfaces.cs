using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// This contract is hidden from COM and internal to the assembly, so extenders never implement
    /// or call it. Changing a member affects only the code in this assembly that fires the events.
    /// </summary>
    [ComVisible(false)]
    internal interface IWorkSiteExtensibility
    {
        ///<summary>Called by weldaVo WorkSite Integration to fire the OnCreateNewProfile event</summary>
        void FireOnCreateNewProfile(Object objImportCmd);

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnCreateNewVersion event</summary>
        void FireOnCreateNewVersion(Object objNewVersionCmd);

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnEditProfile event</summary>
        void FireOnEditProfile(Object objEditProfileCmd);

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnFileOpen event</summary>
        void FireOnFileOpen(Object objDocOpenDlg);

        ///<summary>Called by weldaVo WorkSite Integration to fire the BeforePrintDialog event</summary>
        void FireBeforePrintDialog();

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnSwitchConnectMode event</summary>
        void FireOnSwitchConnectMode();

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentBeforePrint event</summary>
        void FireDocumentBeforePrint(Object Doc, ref bool IgnoreWeldaVoPrint, ref bool Cancel);

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentBeforeClose event</summary>
        void FireDocumentBeforeClose(Object Doc, ref bool Cancel);

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentBeforeOpen event</summary>
        void FireDocumentBeforeOpen(string FileName, ref bool Cancel );

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentBeforeSaveAsOptions event</summary>
        void FireDocumentBeforeSaveAsOptions(Object Doc,  ref bool IgnoreWeldaVoSave);

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentBeforeClose2 event</summary>
        void FireDocumentBeforeClose2(Object Doc,  ref bool IgnoreWeldaVoClose, ref bool Cancel);

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnDoCheckout event</summary>
        void FireOndoCheckout(object objUndoCheckoutCmd);

        ///<summary>Called by weldaVo WorkSite Integration to fire the OnIManFileSave event</summary>
        void FireOnIManFileSave(object objIManFileSaveCmd);

        ///<summary>Called by weldaVo WorkSite Integration to fire the DocumentCloseSources event</summary>
        void FireDocumentCloseSources(object objDocumentToCloseSources);
        
        ///<summary>Called by weldaVo WorkSite Integration to fire the BeforeLocalSaveAs event</summary>
        void FireBeforeLocalSaveAs(object objDocumentToSave);
       
        ///<summary>Called by weldaVo WorkSite Integration to fire the AfterLocalSaveAs event</summary>
        void FireAfterLocalSaveAs(object objDocument);

        ///<summary>Called by weldaVo WorkSite Integration to fire the MergeDocuments event</summary>
        void FireMergeDocuments(object objCurrentDocument, string strSelectedDocumentFileName, int intCompareMergeOption, ref bool Cancel);

        /// <summary>
        /// The flags are passed by ref, so the caller reads IgnoreWorkSiteDocumentOps and Cancel
        /// after the call to decide what to do next. A handler must set them before returning.
        /// </summary>
        void FireDocumentBeforePrint2(object File, 
            WSOptions wsOptions, 
            WSCache wsCache,
            ref bool IgnoreWorkSiteDocumentOps,
            ref bool Cancel);

        /// <summary>
        /// Same ref contract as FireDocumentBeforePrint2. Options and cache are passed alongside
        /// the file so the handler does not need to read the WSOptions and WSCache properties.
        /// </summary>
        void FireDocumentBeforeClose3(object File,
            WSOptions wsOptions, 
            WSCache wsCache, 
            ref bool IgnoreWorkSiteDocumentOps, 
            ref bool Cancel);

        /// <summary>
        /// The handler may replace newFileFullName. The caller sees the assigned string after
        /// return because it is passed by ref.
        /// </summary>
        void FireDocumentBeforeAutoVersioning(object File, 
            WSOptions wsOptions, 
            WSCache wsCache,
            ref string newFileFullName,
            ref bool Cancel);

        /// <summary>
        /// Only a file name is available here, because the document is not open yet. Cancel is read
        /// back by the caller.
        /// </summary>
        void FireDocumentBeforeOpen2(string FileName, 
            WSOptions wsOptions, 
            WSCache wsCache, 
            ref bool Cancel);

        /// <summary>
        /// Same ref contract as FireDocumentBeforePrint2.
        /// </summary>
        void FireDocumentBeforeSaveAsOptions2(object File, 
            WSOptions wsOptions, 
            WSCache wsCache,
            ref bool IgnoreWorkSiteDocumentOps, 
            ref bool Cancel);

        /// <summary>
        /// Typed as object, so members reached through it are late-bound and are not checked by the
        /// compiler.
        /// </summary>
        object DMS {get; set;}

        /// <summary>
        /// Write-only. This interface gives no way to read the name back.
        /// </summary>
        string ApplicationName { set;}

        /// <summary>
        /// Typed as object here, while the Fire methods above take the WSCache type.
        /// </summary>
        object WSCache {get; set;}
        
        /// <summary>
        /// Called as a pair around a change to the application menu.
        /// </summary>
        void FireApplicationMenuPreChange();

        void FireApplicationMenuPostChange();

        /// <summary>
        /// The command is passed as the base interface, so the handler must cast it to the
        /// command-specific interface.
        /// </summary>
        void FireCommandPreExecution(IWSBaseInterface wsBaseInterface);

        void FireCommandPostOnOK(IWSBaseInterface wsBaseInterface);

        void FireCommandPostOnCancel(IWSBaseInterface wsBaseInterface);

        void FireCommandPreGetFileCheckinPath(IWSBaseInterface wsBaseInterface);

        void FireCommandPostGetFileCheckinPathOnOK(IWSBaseInterface wsBaseInterface);

        void FireCommandPostGetFileCheckinPathOnCancel(IWSBaseInterface wsBaseInterface);

        /// <summary>
        /// Pre and post commit pairs wrap the commit of a new document or version. The command
        /// object is passed with the document.
        /// </summary>
        void FireNewDocumentPreCommit(IWSBaseInterface objCheckinWSDocumentCmd, object Doc);

        void FireNewDocumentPostCommit(IWSBaseInterface objCheckinWSDocumentCmd, object Doc);

        void FireNewVersionPreCommit(IWSBaseInterface objCheckinWSDocumentCmd, object Doc);

        void FireNewVersionPostCommit(IWSBaseInterface objCheckinWSDocumentCmd, object Doc);

        /// <summary>
        /// Write-only window handle stored as int.
        /// </summary>
        int ParentWindowHandle { set;}

        /// <summary>
        /// Fully qualified because WSOptions is also the name of a parameter in the methods above.
        /// </summary>
        Com.weldaVo.WorkSiteAddinInterfaces.WSOptions WSOptions {get; set;}

        /// <summary>
        /// Context values are keyed by string. The code here does not define what happens when a
        /// key already exists.
        /// </summary>
        void SetContextItem(string strContextKey, object oContextValue);

        /// <summary>
        /// Removes the value stored under the key given to SetContextItem.
        /// </summary>
        void RemoveContextItem(string strContextKey);
    }

    /// <summary>
    /// WorkSite Backstage View supported actions
    /// </summary>
    [Guid("E40E7ED3-49E2-40DD-B0E2-32BD6AEFCD1E")]
    [ComVisible(true)]
    public enum WSBackstageViewActions
    {
        /// <summary>
        /// Unknown action
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// WorkSite open action in Open menu
        /// </summary>
        Open,
        /// <summary>
        /// Where used action in Save menu
        /// </summary>
        WhereUsed,
        /// <summary>
        /// WorkSite save action in Save menu
        /// </summary>
        Save,

        // Names the callers (parts 050, 051) use.
        Edit,
        ManageDocument,
        WSBV_INVALIDATE,
        OpenDocument = Open,
        WSBackstageViewActions_None = Unknown,
        WS_BV_NONE = Unknown,
    }

    /// <summary>
    /// Detailed description of Backstage View action
    /// </summary>
    [Guid("4251A431-5B51-491B-A097-DBDB6CCCACA3")]
    [ComVisible(true)]
    public struct WSBackstageViewActionParams
    {
        /// <summary>
        /// Action type
        /// </summary>
        public WSBackstageViewActions ActionType;

        /// <summary>
        /// Action id in Backstage menu
        /// </summary>
        public string ActionId;

        /// <summary>
        /// Document location in WorkSite
        /// </summary>
        public string Location;

        /// <summary>
        /// Object id in WorkSite
        /// </summary>
        public string ObjectId;
    }

    /// <summary>
    /// These delegates are COM-visible so COM clients can subscribe to the matching events.
    /// </summary>
    [ComVisible(true)]
    public delegate void OnCreateNewProfileHandler(object objImportCmd);

    [ComVisible(true)]
    public delegate void OnCreateNewVersionHandler(object objNewVersionCmd);

    [ComVisible(true)]
    public delegate void OnEditProfileHandler(object objEditProfileCmd);

    [ComVisible(true)]
    public delegate void OnFileOpenHandler(object objDocOpenDlg);

    [ComVisible(true)]
    public delegate void OnSwitchConnectModeHandler();

    [ComVisible(true)]
    public delegate void OnUndoCheckoutHandler(object objUndoCheckoutCmd);

    [ComVisible(true)]
    public delegate void OnIManFileSaveHandler(object objIManFileSaveCmd);
 
    /// <summary>
    /// Cancel is passed by ref so a COM subscriber can stop the merge. FireMergeDocuments has the
    /// same signature and is meant to forward it.
    /// </summary>
    [ComVisible(true)]
    public delegate void MergeDocumentsHandler(object objCurrentDocument, string strSelectedDocumentFileName, int intCompareMergeOption, ref bool Cancel);

    /// <summary>
    /// The sender parameter corresponds to the command object passed to FireNewDocumentPreCommit.
    /// </summary>
    [ComVisible(true)]
    public delegate void NewDocumentPreCommitHandler(object sender, Object Doc);

    [ComVisible(true)]
    public delegate void NewDocumentPostCommitHandler(object sender, Object Doc);

    [ComVisible(true)]
    public delegate void NewVersionPreCommitHandler(object sender, Object Doc);

    [ComVisible(true)]
    public delegate void NewVersionPostCommitHandler(object sender, Object Doc);
}
