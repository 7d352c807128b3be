/*
 * Connects to a running PowerPoint application as a COM event sink and passes its presentation
 * events to the shared WSCommandManager, which handles server connection, close requests, check-in
 * and UI refresh. SetupConnection must run first: it stores the Application in m_pptApp and
 * advises the events connection point, and RemoveConnection or Dispose unadvises it. Each event
 * handler calls EnterOfficeEventHandling at the start and LeaveOfficeEventHandling before it
 * returns normally, and releases the COM arguments it is handed through ComRelease. Window
 * captions are worked out per presentation and cached in m_captionHash by FullName;
 * UpdateWindowCaption and the protected-view handlers share that cache. The internal methods serve
 * command-manager requests such as opening files, inserting pictures and links, merging and the
 * save routes, which get a target path from the command manager, save through SaveDocumentAs and
 * then check the file in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Core;
using Jaldenex.Worksite.Common;
using Jaldenex.WorksiteExtern;
using Microsoft.Win32;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
using Com.weldaVo.WorkSiteOfficeAddins.PowerPointExtensions;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Ppt = Microsoft.Office.Interop.PowerPoint;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class ConnectPowerPoint : IPptEvents10, IDisposable
    {
        // PowerPoint presentation saveas format index
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION = 0;
        private const int POWERPOINTXPSAVEFORMATINDEX_WEB_ARCHIVE = 1;
        private const int POWERPOINTXPSAVEFORMATINDEX_POWER_POINT_7 = 2;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION_97_2002 = 3;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRES_FOR_REVIEW = 4;
        private const int POWERPOINTXPSAVEFORMATINDEX_TEMPLATE = 5;
        private const int POWERPOINTXPSAVEFORMATINDEX_SHOW = 6;

        // PowerPoint 2000 presentation saveas format index
        private const int POWERPOINT2000SAVEFORMATINDEX_PRESENTATION = 0;
        private const int POWERPOINT2000SAVEFORMATINDEX_POWER_POINT_7 = 1;
        private const int POWERPOINT2000SAVEFORMATINDEX_PRESENTATION_97_2000 = 2;
        private const int POWERPOINT2000SAVEFORMATINDEX_POWERPOINT_4 = 3;
        private const int POWERPOINT2000SAVEFORMATINDEX_TEMPLATE = 4;
        private const int POWERPOINT2000SAVEFORMATINDEX_SHOW = 5;
        private const int POWERPOINT2000SAVEFORMATINDEX_TIFF = 6;

        /// <summary>
        /// Positions in the twelve-entry arrays built by GetPowerPointPresentationSaveTypes.
        /// GetPowerPointPresentationSaveFormat maps the same positions, 0 to 11, to
        /// PpSaveAsFileType values. Reordering one of these without the others makes the dialog
        /// choice save in the wrong format.
        /// </summary>
        private const int POWERPOINT2007FORMATINDEX_PPTX = 0;
        private const int POWERPOINT2007FORMATINDEX_PPTM = 1;
        private const int POWERPOINT2007FORMATINDEX_972003PPT = 2;
        private const int POWERPOINT2007FORMATINDEX_POTX = 3;
        private const int POWERPOINT2007FORMATINDEX_POTM = 4;
        private const int POWERPOINT2007FORMATINDEX_972003POT = 5;
        private const int POWERPOINT2007FORMATINDEX_PPSX = 6;
        private const int POWERPOINT2007FORMATINDEX_PPSM = 7;
        private const int POWERPOINT2007FORMATINDEX_972003SHOW = 8;
        private const int POWERPOINT2007FORMATINDEX_XML = 9;
        private const int POWERPOINT2007FORMATINDEX_MHTML = 10;
        private const int POWERPOINT2007FORMATINDEX_HTML = 11;

        // File extension for PowerPoint presentation
        private const String PPT_EXTENSION_PPTX = "pptx";
        /// <summary>
        /// Lower-case extensions without a leading dot. IsActiveDocumentIn2007Format switches on
        /// them after ToLowerInvariant, and GetPowerPointPresentationSaveTypes compares them
        /// ignoring case, so the lower-case spelling matters for the switch only.
        /// </summary>
        private const String PPT_EXTENSION_PPTM = "pptm";
        private const String PPT_EXTENSION_PRESENTATION = "ppt";
        private const String PPT_EXTENSION_POTX = "potx";
        private const String PPT_EXTENSION_POTM = "potm";
        private const String PPT_EXTENSION_TEMPLATE = "pot";
        private const String PPT_EXTENSION_PPSX = "ppsx";
        private const String PPT_EXTENSION_PPSM = "ppsm";
        private const String PPT_EXTENSION_SHOW = "pps";
        private const String PPT_EXTENSION_XML = "xml";
        private const String PPT_EXTENSION_WEB_ARCHIVE_SHORT = "mht";
        private const String PPT_EXTENSION_WEB_ARCHIVE = "mhtml";
        private const String PPT_EXTENSION_HTML_SHORT = "htm";
        private const String PPT_EXTENSION_HTML = "html";

        // Maximum caption length for PowerPoint windows (without application name)
        private const int MAX_POWERPOINT_CAPTION = 200;

        #region Private Member Variables
        /// <summary>
        /// Set by SetupConnection and cleared by OnDisconnection. Apart from GetActivePresentation,
        /// the methods here use it without a null test, so they assume they run between those two
        /// calls.
        /// </summary>
        private Ppt.Application m_pptApp;

        /// <summary>
        /// The shared command manager that does the server-side work. The constructor dereferences
        /// it straight away, while the event handlers still test it for null before entering or
        /// leaving event handling.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        /// <summary>
        /// Decides whether a path is a WorkSite document and keeps the ShouldNotBeCheckedIn marks
        /// that InsertLink sets and PresentationOpen reads.
        /// </summary>
        private FileUtil _fileUtil;
        /// <summary>
        /// The PowerPoint events connection point this object is advised on. It is null until
        /// SetupConnection runs and is null again after RemoveConnection.
        /// </summary>
        private IConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// Advise cookie. Zero means not advised. SetupConnection returns early when it is
        /// non-zero, and RemoveConnection unadvises only when it is non-zero, so calling either one
        /// twice does no harm.
        /// </summary>
        private int m_Cookie;
        /// <summary>
        /// Taken from the command manager in the constructor. FileSaveOnClose fetches it again if
        /// it is null when a save on close starts.
        /// </summary>
        private MiscUtils _miscUtils = null;
        /// <summary>
        /// Read only by PresentationBeforeSave. While it is true, OnFileSaveDocument is not called
        /// for a save. The constructor sets it to false.
        /// </summary>
        private bool m_boolDocumentChangingNames;
        /// <summary>
        /// Maps a presentation FullName (the object key) to the caption text chosen for it, so
        /// OnOpenDocument is asked only once per name. UpdateWindowCaption removes the entry when
        /// the presentation closes. The protected-view handlers add entries in the same way.
        /// </summary>
        Hashtable m_captionHash;
        #endregion

        #region IRegisterWorkSiteCOMAddIn Implementation
        /// <summary>
        /// Copies the command manager and takes its MiscUtils at once, so cmdMgr must not be null
        /// here. No COM connection exists until SetupConnection is called.
        /// </summary>
        public ConnectPowerPoint(WSCommandManager cmdMgr)
        {
            m_oConnectionPoint = null;
            m_Cookie = 0;
            _wsCmdMgr = cmdMgr;
            _miscUtils = _wsCmdMgr.GetMiscUtils();
            _fileUtil = new FileUtil();
            m_boolDocumentChangingNames = false;
            m_captionHash = new Hashtable();
        }

        #endregion

        #region IPptEvents10 Implementation
        /// <summary>
        /// The DispId values must match the dispatch ids of the PowerPoint application events,
        /// because the connection point calls this sink through IDispatch by those ids. This
        /// handler only brackets the call and releases the Selection wrapper, so the PowerPoint
        /// object is not kept alive until garbage collection.
        /// </summary>
        [DispId(2001)]
        public virtual void WindowSelectionChange(Ppt.Selection Sel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Cancel is left as PowerPoint passed it, so the normal context menu appears. There is no
        /// COM argument to release.
        /// </summary>
        [DispId(2002)]
        public virtual void WindowBeforeRightClick(ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Like the selection handler: Cancel is left as passed and only the selection is released.
        /// </summary>
        [DispId(2003)]
        public virtual void WindowBeforeDoubleClick(Ppt.Selection Sel, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Runs as a presentation closes. It skips hidden or Word-embedded presentations that are
        /// unsaved. Otherwise it offers a save for never-saved or read-only ones, raises the
        /// properties-bar destroy event, refreshes the UI on older versions and resets the caption
        /// cache. The close cannot be cancelled from this event.
        /// </summary>
        [DispId(2004)]
        public virtual void PresentationClose(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Read before anything is released, because Pres is released at the end or on the
            // early return below.
            string strFileName = Pres.FullName;
            // bVisible starts as the application's visibility and is forced to msoFalse when the
            // presentation is found embedded in an open Word document. A hidden application
            // therefore takes the same path as an embedded presentation.
            MsoTriState bVisible = m_pptApp.Visible;
            if (bVisible == MsoTriState.msoTrue)
            {
                Word._Application wordApp = null;
                try
                {
                    // GetActiveObject throws when no Word instance is registered as running. The
                    // catch turns that into null, and the Word scan is skipped.
                    wordApp = Marshal.GetActiveObject("Word.Application") as Word._Application;
                }
                catch (Exception)
                {
                    wordApp = null;
                }
                if (wordApp != null)
                {
                    // Walks every inline shape of every open Word document. An embedded OLE object
                    // whose presentation has the same FullName (ordinal CompareTo) as the closing
                    // one marks this close as an embedded one.
                    foreach (Microsoft.Office.Interop.Word._Document doc in wordApp.Documents)
                    {
                        string docaName = doc.FullName;
                        foreach (Word.InlineShape oleShape in doc.InlineShapes)
                        {
                            Word.WdInlineShapeType shapeType = oleShape.Type;
                            if (shapeType == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
                            {
                                Word.OLEFormat oleFormat = oleShape.OLEFormat;
                                // Each presentation obtained from an embedded object is released,
                                // whether or not its name matched.
                                Ppt._Presentation pres = (Ppt._Presentation)oleFormat.Object;
                                if (pres != null)
                                {
                                    if (pres.FullName.CompareTo(strFileName) == 0)
                                    {
                                        bVisible = MsoTriState.msoFalse;
                                        ComRelease(pres);
                                        break;
                                    }
                                    else
                                        ComRelease(pres);
                                }
                            }
                        }
                        // Once a match has set bVisible to msoFalse, the loop over Word documents
                        // stops as well.
                        if (bVisible == MsoTriState.msoFalse)
                            break;
                    }
                }
            }
            // Outside passive mode, an unsaved presentation that is hidden or embedded ends the
            // handler here. It gets no save prompt, no destroy event and no caption reset.
            // Example: an edited presentation inside an open Word document closes without any
            // prompt from this handler.
            if (bVisible == MsoTriState.msoFalse
                && Pres.Saved == MsoTriState.msoFalse && !_miscUtils.IsPassiveMode())
            {
                ComRelease(Pres);
                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
                return;
            }

            // IsDocumentNew treats a name without a directory separator, such as "Presentation1",
            // as never saved. The prompt also covers files that are read-only on disk or open
            // read-only in PowerPoint.
            if (IsDocumentNew(strFileName) || FileReadOnly(Pres.FullName) == true)
            {
                if (Pres.Saved == MsoTriState.msoFalse && !_miscUtils.IsPassiveMode())
                {
                    // %1 in the resource text is replaced by the full name, which for a new
                    // presentation is only its window name.
                    string message = Properties.LocalizableResources.IDS_MSG_PROMPT_SAVETOWORKSITEONCLOSE.Replace("%1", strFileName);
                    DialogResult result = System.Windows.Forms.MessageBox.Show(message,
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    // cancel starts true and is set by FileSaveOnClose. This event has no Cancel
                    // parameter, so the presentation closes whatever the result.
                    bool cancel = true;
                    if (result == DialogResult.Yes)
                    {
                        // The connection is made before FileSaveOnClose so that the check-in it
                        // may start has a server session.
                        _wsCmdMgr.SnapConnect();
                        FileSaveOnClose(Pres, ref cancel);
                    }
                    else
                    {
                        cancel = false;
                        // Answering No marks the presentation saved, so PowerPoint does not raise
                        // its own unsaved-changes prompt afterwards.
                        Pres.Saved = MsoTriState.msoTrue;

                    }
                }
            }
            // RaiseDestroyEvent for properties bar in other solutions , 
            // so that those handlers will have chance to clean up .
            // RaiseDestroyEvent needs to be done after previous operation.
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseDestroyEvent(Pres);

            // Before PowerPoint 2010 the add-in UI refresh starts here. On later versions the
            // close path does not trigger it.
            if (!MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                _wsCmdMgr.OnStartUpdateUI();
            // bClose=true drops the cached caption for this FullName. It restores the default
            // application caption only when no other presentation with a window remains.
            UpdateWindowCaption(Pres, true);
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// After a save the caption is recomputed with bClose=false, so it reflects the cached or
        /// newly fetched text and the current read-only state.
        /// </summary>
        [DispId(2005)]
        public virtual void PresentationSave(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            UpdateWindowCaption(Pres, false);
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2006)]
        public virtual void PresentationOpen(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // The switch manager is suspended around the connect and close-request calls. It is
            // resumed after the catch, so an exception cannot leave it suspended.
            WSApplication wsApp = WSApplication.GetWSApplication();
            wsApp.SuspendSwitchManager();
            try
            {
                // Only a visible application, a presentation with a saved Path (Path is empty for
                // a never-saved one) and a full name that IsWorkSiteDocument accepts lead to the
                // server calls.
                if (m_pptApp.Visible == MsoTriState.msoTrue 
                    && Pres.Path != ""
                    && _fileUtil.IsWorkSiteDocument(Pres.FullName)
                    )
                {
                    _wsCmdMgr.SnapConnect();

                    // The session that matches the file's path is connected before the file is
                    // removed from the left-out list and before its close request is registered.
                    _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);

                    _wsCmdMgr.RemoveFileFromLeftoutFiles(Pres.FullName);
                    // Files marked with SetShouldNotBeCheckedIn get no close request. InsertLink
                    // sets that mark on a link target while AddOLEObject runs.
                    if (!_fileUtil.ShouldNotBeCheckedIn(Pres.FullName))
                    {
                        // Registers the close request with the read-only state from PowerPoint.
                        // The remaining flags are passed to the seven-argument RequestClose as
                        // written.
                        _wsCmdMgr.RequestClose(
                            Pres.FullName,
                            Pres.ReadOnly == MsoTriState.msoTrue,
                            false,
                            false,
                            false,
                            false,
                            true);
                    }

                    LogHelper.Debug(Properties.LocalizableResources.IDS_LOG_CLOSINGMESSAGE.Replace("%1", Pres.FullName));
                }
            }
            catch
            {
            }
            // Reached on every path, because the empty catch above swallows any exception from the
            // checks or the command manager.
            wsApp.ResumeSwitchManager();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Sets m_pptApp.Caption for one presentation. A null pres means the active presentation,
        /// which this method then releases itself. A pres supplied by the caller is not released
        /// here. Caption text comes from m_captionHash, or else from _wsCmdMgr.OnOpenDocument, with
        /// the presentation Name as the fallback.
        /// </summary>
        internal virtual void UpdateWindowCaption(Ppt._Presentation pres, bool bClose)
        {
            bool bSetActivePresentation = false;
            Ppt.Presentations presentations = m_pptApp.Presentations;
            // Starts as POWERPOINT2007FORMATINDEX_MHTML, which is 10, so a version string that
            // cannot be read falls into the below-15 branches further down.
            int pptVersion = POWERPOINT2007FORMATINDEX_MHTML;
            try
            {
                // Tried retrieving current version number from application object in HKLM by having "reader" permission
                // but facing "access-denied" exception
                string versionS = m_pptApp.Version;
                // The major version is the text before the first dot. For example "16.0" gives
                // index 2 and pptVersion 16. A string without a dot, or starting with one, keeps
                // the default, and non-numeric text throws into the empty catch.
                int index = versionS.IndexOf('.');
                if (index > 0)
                {
                    String strVersion = versionS.Substring(0, index);
                    pptVersion = (int)Convert.ChangeType(strVersion, typeof(int));
                }
            }
            catch { }
            // With no presentation open, the else branch at the end resets the caption instead.
            if (presentations.Count > 0)
            {
                if (pres == null)
                {
                    pres = m_pptApp.ActivePresentation;
                    if (pres == null)
                        return;

                    // Records that this method fetched the active presentation and so owns that
                    // reference and must release it.
                    bSetActivePresentation = true;
                }

                string strCaption = string.Empty;
                // The cache key is the FullName, so two presentations with the same name in
                // different folders get separate entries.
                Object key = pres.FullName;

                // last document will be 'closing' during onclose event,
                // at this point, m_pptApp.Visible is false, all documents
                // might be closed one after each other, so we use caption hashtable
                if (bClose)
                {
                    // On close, the cached caption is removed so that reopening the same file asks
                    // OnOpenDocument again.
                    if (m_captionHash.ContainsKey(key))
                        m_captionHash.Remove(key);

                    bool multipleInstances = false;
                    // Looks for a presentation with at least one window whose Name differs from
                    // the closing one. The first such presentation sets multipleInstances and ends
                    // the loop. Its window objects are released in finally on every iteration.
                    foreach (Ppt._Presentation p in presentations)
                    {
                        Ppt.DocumentWindows windows = null;
                        Ppt.DocumentWindow window = null;
                        try
                        {
                            windows = p.Windows;
                            if (windows.Count <= 0)
                                continue;

                            window = windows[1];
                            // If reading WindowState throws, the empty catch skips this
                            // presentation before its name is compared.
                            Ppt.PpWindowState windowState = window.WindowState;
                            if (string.Compare(pres.Name, p.Name) != 0)
                            {
                                multipleInstances = true;
                                break;
                            }
                        }
                        catch { }
                        finally
                        {
                            ComRelease(window);
                            ComRelease(windows);
                        }
                    }
                    // Only when the closing presentation is the last one with a window is the
                    // default application caption restored, and only on major versions below 15.
                    // Later versions keep their caption.
                    if (!multipleInstances)
                    {
                        if (pptVersion < 15)
                            m_pptApp.Caption = Properties.LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;
                    }
                }
                else
                {
                    // A cached entry is used first. Otherwise OnOpenDocument supplies the text,
                    // and an empty result falls back to Name. Either result is stored under the
                    // FullName key, so the next activation skips OnOpenDocument.
                    if (m_captionHash.ContainsKey(key))
                        strCaption = (string)m_captionHash[key];
                    else
                    {
                        // Called with true here, while the protected-view handlers pass false for
                        // the same argument.
                        strCaption = _wsCmdMgr.OnOpenDocument(pres.FullName, pres, true);
                        if (string.IsNullOrEmpty(strCaption))
                        {
                            strCaption = pres.Name;

                            Object val = pres.Name;
                            m_captionHash.Add(key, val);
                        }
                        else
                            m_captionHash.Add(key, strCaption);
                    }

                    // Example: a cached "Report" for a read-only file becomes "Report [read-only
                    // text]". It is then cut to MAX_POWERPOINT_CAPTION (200) characters. Below
                    // version 15, " - " and the default application caption are appended after the
                    // cut, so that suffix is never truncated.
                    if (!string.IsNullOrEmpty(strCaption))
                    {
                        // Add read-only indicator to window caption for read-only files
                        if (pres.ReadOnly == MsoTriState.msoTrue)
                            strCaption += " [" + Properties.LocalizableResources.IDS_READ_ONLY + "]";

                        // Limit the caption length
                        if (strCaption.Length > MAX_POWERPOINT_CAPTION)
                            strCaption = strCaption.Substring(0, MAX_POWERPOINT_CAPTION);

                        // Append default PowerPoint caption after document file name
                        if (pptVersion < 15)
                            strCaption += " - " + Properties.LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;

                        // From version 15 on, the caption is set without the application-name
                        // suffix.
                        m_pptApp.Caption = strCaption;
                    }
                }
            }
            else
            {
                // No presentation open: below version 15 the default caption is restored, and from
                // 15 on the caption is cleared to an empty string.
                if (pptVersion < 15)
                    m_pptApp.Caption = Properties.LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;
                else
                    m_pptApp.Caption = "";
            }

            // need to be sure to clean up the document pointer
            if (bSetActivePresentation)
                ComRelease(pres);
            // The Presentations collection fetched at the top is released here.
            ComRelease(presentations);
        }

        /// <summary>
        /// Only releases the argument. The UI work for a new presentation is done in
        /// AfterNewPresentation.
        /// </summary>
        [DispId(2007)]
        public virtual void NewPresentation(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Only releases the new slide's wrapper.
        /// </summary>
        [DispId(2008)]
        public virtual void PresentationNewSlide(Ppt.Slide Sld)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sld);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// On activation the properties bar is notified, WorkSite presentations are connected to
        /// their session, and the caption is refreshed from the cache.
        /// </summary>
        [DispId(2009)]
        public virtual void WindowActivate(Ppt._Presentation Pres, Ppt.DocumentWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Raised for every activated presentation, WorkSite or not, before any connection is
            // made.
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseActivateEvent(Pres);
            // Bug 44427 - RFC 2891 - Powerpoint: After saving Worksite Document as New Version ,  extra URLS inserted as 2nd entry to the list of recent Files
            if (m_pptApp.Visible == MsoTriState.msoTrue
                && Pres.Path != ""
                && _fileUtil.IsWorkSiteDocument(Pres.FullName)
                )
            {
                // Same visible, saved and IsWorkSiteDocument test as PresentationOpen, but here
                // only the session is connected. No close request is registered on activation.
                _wsCmdMgr.SnapConnect();
                _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);
            }
            // Refreshing on every activation makes the caption follow the active window, using the
            // entry cached for that presentation's FullName.
            UpdateWindowCaption(Pres, false);
            ComRelease(Pres);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }
        
        /// <summary>
        /// Only releases both arguments. Deactivation does not change the caption.
        /// </summary>
        [DispId(2010)]
        public virtual void WindowDeactivate(Ppt._Presentation Pres, Ppt.DocumentWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// The slide-show handlers do nothing but release the window wrapper as soon as the event
        /// returns.
        /// </summary>
        [DispId(2011)]
        public virtual void SlideShowBegin(Ppt.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2012)]
        public virtual void SlideShowNextBuild(Ppt.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2013)]
        public virtual void SlideShowNextSlide(Ppt.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2014)]
        public virtual void SlideShowEnd(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Takes over printing of a visible, non-embedded WorkSite presentation when the command
        /// manager says the job needs handling. Before-print extensibility hooks run first, and
        /// then FilePrintOut prints the file by path.
        /// </summary>
        [DispId(2015)]
        public virtual void PresentationPrint(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // In a hidden application nothing is printed by this handler. Only the argument is
            // released.
            if (m_pptApp.Visible == MsoTriState.msoTrue)
            {
                // A presentation hosted in another container (Container not null) is left to
                // PowerPoint's own printing.
                if (IsOperatingInsideOtherContainer(Pres))
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                // done and done2 go by reference to both before-print hooks. cancel goes to
                // IsHandlePrintJobRequired and is not read afterwards.
                bool done = false;
                bool done2 = false;
                bool cancel = true;

                // Presentations that are not WorkSite documents print normally, without the hooks.
                if (!_fileUtil.IsWorkSiteDocument(Pres.FullName))
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                // Call WSCommandManager to determine if I need to handle the print job
                if (!_wsCmdMgr.IsHandlePrintJobRequired(Pres, true, ref cancel))
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                // The switch manager is resumed after the catch, so a failing hook or print call
                // does not leave it suspended.
                WSApplication wsApp = WSApplication.GetWSApplication();
                wsApp.SuspendSwitchManager();
                try
                {
                    // The plain hook fires first and the variant that receives options and global
                    // cache fires second. Both share the same done flags.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(Pres, ref done, ref done2);

                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(Pres, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref done, ref done2);

                    String pathString = Pres.FullName;

                    // On PowerPoint 2010 and later the file is printed whatever the hooks set, and
                    // done is then set so the call below is skipped. On earlier versions printing
                    // happens only if neither hook set done.
                    if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                    {
                        _wsCmdMgr.FilePrintOut(pathString, 0);
                        done = true;
                    }

                    if (done == false)
                    {
                        _wsCmdMgr.FilePrintOut(pathString, 0);
                    }
                }
                catch
                {
                }
                wsApp.ResumeSwitchManager();
            }
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        /// <summary>
        /// Only releases the slide range.
        /// </summary>
        [DispId(2016)]
        public virtual void SlideSelectionChanged(Ppt.SlideRange SldRange)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(SldRange);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2017)]
        public virtual void ColorSchemeChanged(Ppt.SlideRange SldRange)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(SldRange);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }
       
        /// <summary>
        /// Before a save, a WorkSite or never-saved presentation in a visible application is
        /// reported to OnFileSaveDocument. Cancel is not touched, so PowerPoint's save goes ahead.
        /// </summary>
        [DispId(2018)]
        public virtual void PresentationBeforeSave(Ppt._Presentation Pres, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (m_pptApp.Visible == MsoTriState.msoTrue)
            {
                // An empty Path means the presentation has never been saved, so new presentations
                // are handled here as well as WorkSite ones.
                if (_fileUtil.IsWorkSiteDocument(Pres.FullName) || Pres.Path == "")
                {
                    WSApplication wsApp = WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();
                    // OnFileSaveDocument runs only when OLE linking is enabled and
                    // m_boolDocumentChangingNames is false. The switch manager is suspended around
                    // it either way.
                    if (m_boolDocumentChangingNames != true && _miscUtils.IsOLELinkingEnabled())
                        _wsCmdMgr.OnFileSaveDocument(Pres.FullName, Pres);
                    wsApp.ResumeSwitchManager();
                }
            }

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Releases both the window and the effect wrappers.
        /// </summary>
        [DispId(2019)]
        public virtual void SlideShowNextClick(Ppt.SlideShowWindow Wn, Ppt.Effect nEffect)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);
            ComRelease(nEffect);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Marks a newly created presentation as saved and starts the UI refresh.
        /// </summary>
        [DispId(2020)]
        public virtual void AfterNewPresentation(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            object builtIndocuments = Pres.BuiltInDocumentProperties;
            // Marking it saved means that closing it untouched raises no prompt, either from
            // PowerPoint or from CloseBlankDocument, which returns early for saved documents.
            Pres.Saved = MsoTriState.msoTrue;
            _wsCmdMgr.OnStartUpdateUI();
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Only refreshes the add-in UI. Connection and close-request work for opened files is done
        /// in PresentationOpen.
        /// </summary>
        [DispId(2021)]
        public virtual void AfterPresentationOpen(Ppt._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            _wsCmdMgr.OnStartUpdateUI();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Only releases the presentation. The sync event type is not used.
        /// </summary>
        [DispId(2022)]
        public virtual void PresentationSync(Ppt.Presentation Pres, Microsoft.Office.Core.MsoSyncEventType SyncEventType)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2023)]
        public virtual void SlideShowOnNext(Ppt.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2024)]
        public virtual void SlideShowOnPrevious(Ppt.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Before a close: a presentation still in review merge mode must end its review or the
        /// close is cancelled. Then its name is removed from the recent-files list.
        /// </summary>
        [DispId(2025)]
        public virtual void PresentationBeforeClose(
            Ppt.Presentation Pres, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Answering Yes calls EndReview and lets the close continue. Any other answer sets
            // Cancel, and PowerPoint keeps the presentation open.
            if (Pres.InMergeMode)
            {
                string message = Properties.LocalizableResources.IDS_ENDREVIEW.Replace("%1", Pres.Name);
                if (MessageBox.Show(message, Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                     MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Pres.EndReview();
                }
                else
                {
                    Cancel = true;
                }
            }

            // Holds Pres.Name, the file name without folder, read before Pres is released. That
            // name is what RemoveRecentFiles receives.
            string fullName = Pres.Name;
            ComRelease(Pres);
            try
            {
                // Runs even when Cancel was set above. A failure here is only logged and does not
                // affect the close.
                _miscUtils.RemoveRecentFiles(fullName);
            }
            catch (Exception ex)
            {
                LogHelper.Debug(ex.Message);
                LogHelper.Debug("_miscUtils.RemoveRecentFiles error");
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// When a file opens in protected view, a WorkSite presentation is connected to its session
        /// and the window caption gets the cached or fetched text plus a protected-view marker.
        /// </summary>
        [DispId(2026)]
        public virtual void ProtectedViewWindowOpen(Ppt.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Before startup has completed, the window is only released.
            if (_wsCmdMgr.IsStartupCompleted() == true)
            {
                Ppt.Presentation Pres = ProtViewWindow.Presentation;
                // Embedded presentations and a pending logoff get no caption work. The
                // presentation reference is still released.
                if (IsOperatingInsideOtherContainer(Pres)
                    || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eLogoffPending)
                {
                    ComRelease(Pres);
                }
                else
                {
                    // The switch manager is suspended only on this WorkSite branch and resumed at
                    // its end.
                    if (_fileUtil.IsWorkSiteDocument(Pres.FullName))
                    {
                        WSApplication wsApp = WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();

                        _wsCmdMgr.SnapConnect();

                        _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);

                        string strCaption;

                        // view-watch API changes caption/application state
                        // in order to restore our changes, use calling function
                        object key = Pres.FullName;
                        // Same cache lookup as UpdateWindowCaption, so an entry made here is
                        // reused when the file later leaves protected view.
                        if (m_captionHash.ContainsKey(key))
                            strCaption = (string)m_captionHash[key];
                        else
                        {
                            // false is passed here, where UpdateWindowCaption passes true.
                            strCaption = _wsCmdMgr.OnOpenDocument(Pres.FullName, Pres, false);
                            if (string.IsNullOrEmpty(strCaption))
                            {
                                strCaption = Pres.Name;

                                Object val = Pres.Name;
                                m_captionHash.Add(key, val);
                            }
                            else
                                m_captionHash.Add(key, strCaption);
                        }

                        // The protected-view marker is added to the displayed caption only, after
                        // the plain text has been cached, so a later UpdateWindowCaption shows the
                        // caption without the marker.
                        if (!string.IsNullOrEmpty(strCaption))
                        {
                            // Add the protected indicator 
                            strCaption += " [" + Properties.LocalizableResources.IDS_PROTECTED_VIEW + "]";

                            ProtViewWindow.Application.Caption = strCaption;
                        }

                        wsApp.ResumeSwitchManager();
                    }

                    ComRelease(Pres);
                }
            }

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// When the user asks to edit a protected-view presentation, the command manager decides
        /// through EditWSProtectedFile whether WorkSite editing may go ahead. If Cancel stays
        /// false, the caption is restored without the protected-view marker. Errors are logged and
        /// shown, and the switch manager is resumed afterwards.
        /// </summary>
        [DispId(2027)]
        public virtual void ProtectedViewWindowBeforeEdit(
            Ppt.ProtectedViewWindow ProtViewWindow, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // A Cancel that is already true is only logged. The WorkSite handling below still runs
            // and may change it.
            if (Cancel)
            {
                LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
            }

            Ppt.Presentation Pres = ProtViewWindow.Presentation;
            WSApplication wsApp = null;
            try
            {
                // Skipped while logoff is pending, after a failed server connection, and for
                // non-WorkSite files. Cancel then reaches PowerPoint as it arrived.
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.eLogoffPending
                    && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.eServerConnectionFailed
                    && _fileUtil.IsWorkSiteDocument(Pres.FullName))
                {
                    wsApp = WSApplication.GetWSApplication();
                    wsApp.SuspendSwitchManager();

                    _wsCmdMgr.SnapConnect();
                    _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);

                    // The command manager reports through Cancel whether editing may go ahead.
                    // Only a false result leads to the caption update.
                    _wsCmdMgr.EditWSProtectedFile(Pres.FullName, Pres, ref Cancel);
                    if (!Cancel)
                    {
                        string strCaption;

                        // view-watch API changes caption/application state
                        // in order to restore our changes, use calling function
                        // Use own application instance here, do not take things from _wsCmdMgr for now
                        object key = Pres.FullName;
                        if (m_captionHash.ContainsKey(key))
                            strCaption = (string)m_captionHash[key];
                        else
                        {
                            strCaption = _wsCmdMgr.OnOpenDocument(Pres.FullName, Pres, false);
                            if (string.IsNullOrEmpty(strCaption))
                            {
                                strCaption = Pres.Name;

                                Object val = Pres.Name;
                                m_captionHash.Add(key, val);
                            }
                            else
                                m_captionHash.Add(key, strCaption);
                        }

                        // The caption is set without the protected-view marker, using the text
                        // cached under the FullName.
                        if (!string.IsNullOrEmpty(strCaption))
                            ProtViewWindow.Application.Caption = strCaption;
                    }
                }
            }
            catch (COMException comE)
            {

                // COM failures and other exceptions are logged and shown in the same way. Cancel
                // keeps whatever value it had when the exception was thrown.
                LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(comE.GetType().ToString(),
                        comE.Message,
                        ExceptionHelper.GetCompleteStackTrace(comE));
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.eLo, e, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(e.GetType().ToString(),
                        e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            // Resumed after the catches, so a failed connect or edit does not leave it suspended.
            if (wsApp != null)
                wsApp.ResumeSwitchManager();

            ComRelease(Pres);
            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// When a protected-view window closes, a read-only WorkSite presentation is queued for
        /// cleanup at shutdown, and the caption and cache are reset as for a normal close.
        /// </summary>
        [DispId(2028)]
        public virtual void ProtectedViewWindowBeforeClose(
            Ppt.ProtectedViewWindow ProtViewWindow, 
            Ppt.PpProtectedViewCloseReason ProtectedViewCloseReason, 
            [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (Cancel)
            {
                LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
            }

            Ppt.Presentation Pres = ProtViewWindow.Presentation;

            // Pres is tested for null first because it is used in every later condition. Embedded
            // presentations and a pending logoff are excluded.
            if (Pres != null
                && !IsOperatingInsideOtherContainer(Pres)
                && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.eLogoffPending
                && _fileUtil.IsWorkSiteDocument(Pres.FullName)
                && Pres.ReadOnly == MsoTriState.msoTrue)
            {
                // The close reason enum is passed as its integer value.
                _wsCmdMgr.AddFileToCleanupOnShutdownList(Pres.FullName, (int)ProtectedViewCloseReason);
            }

            // Pres may be null here. UpdateWindowCaption then works on the active presentation
            // instead.
            UpdateWindowCaption(Pres, true);

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2029)]
        public virtual void ProtectedViewWindowActivate(Ppt.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2030)]
        public virtual void ProtectedViewWindowDeactivate(Ppt.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Only releases the presentation. Close-time work is done in PresentationBeforeClose and
        /// PresentationClose.
        /// </summary>
        [DispId(2031)]
        public virtual void PresentationCloseFinal(Ppt.Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// The drop coordinates are not used. Only the slide is released.
        /// </summary>
        [DispId(2032)]
        public virtual void AfterDragDropOnSlide(Ppt.Slide Sld, int x, int y)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sld);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

        }

        [DispId(2033)]
        public virtual void AfterShapeSizeChange(Ppt.Shape shp)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(shp);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();

        }

        #endregion

        /// <summary>
        /// Stores the application and subscribes this object to its events through the
        /// connection-point container. While a cookie is held, a second call returns at once and
        /// keeps the first application, even if a different one is passed.
        /// </summary>
        public virtual void SetupConnection(Ppt.Application app)
        {
            if (m_Cookie != 0)
                return;

            m_pptApp = app;

            // The GUID of the events interface selects the connection point, and Advise returns
            // the cookie that RemoveConnection later hands to Unadvise.
            System.Guid guid = typeof(Ppt.EApplication).GUID;
            // The as cast gives null if app does not expose IConnectionPointContainer, and the
            // next line then throws.
            IConnectionPointContainer ccp = app as IConnectionPointContainer;

            ccp.FindConnectionPoint(ref guid, out m_oConnectionPoint);
            m_oConnectionPoint.Advise(this, out m_Cookie);
        }

        /// <summary>
        /// Unadvises with the stored cookie, releases the connection point and zeroes the cookie so
        /// SetupConnection can subscribe again. m_pptApp stays set. OnDisconnection clears it.
        /// </summary>
        public virtual void RemoveConnection()
        {
            if (m_Cookie != 0)
            {
                m_oConnectionPoint.Unadvise(m_Cookie);

                ComRelease(m_oConnectionPoint);
                m_oConnectionPoint = null;
                m_Cookie = 0;
            }
        }

        #region ComRelease
        /// <summary>
        /// Releases one reference of a runtime callable wrapper through Marshal.ReleaseComObject.
        /// Null is ignored, and any exception, such as the one for a non-COM object, is swallowed.
        /// Callers must not use the same wrapper afterwards.
        /// </summary>
        internal virtual void ComRelease(Object o)
        {
            try
            {
                if (o != null)
                    Marshal.ReleaseComObject(o);
            }
            catch { }
            finally
            {
                o = null;
            }
        }
        #endregion

        /// <summary>
        /// Only disconnects the event sink. The application reference and the other fields are left
        /// as they are.
        /// </summary>
        public virtual void Dispose()
        {
            RemoveConnection();
        }



        #region EnableSaveActivePresentation
        ///--------------------------------------------------------------------------------
        /// <summary>
        ///     Check if there is an active document and enable it to be saved.  </summary>
        ///--------------------------------------------------------------------------------
        internal virtual int EnableSaveActivePresentation()
        {
            // Passes the active presentation, or null when none is open or it cannot be read.
            return EnableSaveActivePresentation(GetActivePresentation as Ppt._Presentation);
        }
        /// <summary>
        /// Returns 1 when nothing is open or the active presentation saved cleanly. Returns 0 when
        /// it cannot be saved in place because it was never saved or is read-only. Returns -1 when
        /// Save left it unsaved or threw. FileSaveOnClose sends 0 to a new-document check-in and
        /// cancels on -1.
        /// </summary>
        internal virtual int EnableSaveActivePresentation(Ppt._Presentation Pres)
        {
            Ppt._Presentation activePres = null;
            try
            {
                //If no presentation is open, return 1.
                if (m_pptApp.Presentations.Count == 0)
                    return 1;
                else
                {
                    activePres = m_pptApp.ActivePresentation;
                    //Try to save the active presentation.
                    //If save is impossible, return 0;
                    //If save is possible, but failed, return -1; 
                    //Otherwise, return 1.
                    if ((activePres.Path == "" || activePres.ReadOnly == MsoTriState.msoTrue))
                        return 0;
                    else
                    {
                        // Alerts are switched on so any prompt PowerPoint raises during Save
                        // reaches the user.
                        m_pptApp.DisplayAlerts = Ppt.PpAlertLevel.ppAlertsAll;
                        activePres.Save();
                        // Saved is read again after Save. If it is still msoFalse the save did not
                        // complete, and the result is -1.
                        return activePres.Saved == MsoTriState.msoTrue ? 1 : -1;
                    }
                }
            }
            catch (Exception exp)
            {
                 LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                 // activePres is still null if the failure came before it was fetched, and the
                 // message then gets an empty name.
                 string message = Properties.LocalizableResources.ERROR_DOCSAVE.Replace("%1", activePres == null ? String.Empty : activePres.FullName);
                 using (new EnableThemingInScope(true))
                 {
                     WSMessageBox.Show(message + Environment.NewLine,
                         exp.GetType().ToString() + Environment.NewLine + exp.Message,
                         ExceptionHelper.GetCompleteStackTrace(exp));
                 }
            }
            return -1;
        }
        #endregion

        #region FileReadOnly
        /// <summary>
        /// Returns true if the file is read-only on disk according to _fileUtil.IsReadOnly, or if
        /// it is open in this PowerPoint with ReadOnly set. A writable file that is not open here
        /// gives false.
        /// </summary>
        internal virtual bool FileReadOnly(String filePathToCheck)
        {
            // Starts true, so a failure inside IsReadOnly leaves true as the result after the
            // error dialog.
            bool bStatus = true;
            try
            {
                bStatus = _fileUtil.IsReadOnly(filePathToCheck) == true ? true : false;
                if (bStatus == false)
                {
                    Ppt._Presentation pp = null;
                    try
                    {
                        // Indexing Presentations with a path throws when that file is not open
                        // here. The catch turns that into null, which counts as not read-only.
                        pp = m_pptApp.Presentations[filePathToCheck];
                    }
                    catch
                    {
                        pp = null;
                    }
                    if (pp != null)
                    {
                        if (pp.ReadOnly == MsoTriState.msoTrue)
                        {
                            bStatus = true;
                        }
                        else
                        {
                            bStatus = false;
                        }
                    }
                    else
                    {
                        bStatus = false;
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                string message = Properties.LocalizableResources.ERROR_FILEREADONLY.Replace("%1", filePathToCheck);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(message + Environment.NewLine,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return bStatus;
        }
        #endregion

        #region OpenFiles
        /// <summary>
        /// Opens each listed file in PowerPoint unless an extensibility hook takes it over, then
        /// brings up its window and handles presentations marked Final. The loop ends at the first
        /// file whose Open returns null or at the first exception. After an exception the error is
        /// shown and a writable WorkSite file that exists on disk is released.
        /// </summary>
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType,
            ref bool CancelDefault)
        {
            if (saFiles == null || saFiles.Count == 0)
                return;

            #region Declarations

            String origFileName = "";
            String displayFileName = "";
            MsoTriState ReadOnly = MsoTriState.msoFalse;
            // Files are opened without a window. PPTDoc.NewWindow() below then creates one.
            MsoTriState Untitled = MsoTriState.msoFalse; // will be a parameter
            MsoTriState WithWindow = MsoTriState.msoFalse;

            #endregion

            try
            {
                // eReadOnlyFile opens every file in the batch read-only. Any other open type opens
                // them all writable.
                if (wsOpenType == EnumFileOpenType.eReadOnlyFile)
                    ReadOnly = MsoTriState.msoTrue;
                else
                    ReadOnly = MsoTriState.msoFalse;

                // ItemByIndex is zero-based here, unlike PowerPoint's own one-based collections.
                for (int ii = 0; ii < saFiles.Count; ii++)
                {
                    origFileName = saFiles.ItemByIndex(ii).FullName;
                    displayFileName = saFiles.ItemByIndex(ii).Name;

                    // Entries with an empty full name are skipped.
                    if (origFileName.Length > 0)
                    {
                        bool doActionDefault = false;
                        // Both hooks share doActionDefault. If it is true after the second hook,
                        // PowerPoint does not open this file here.
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(origFileName,
                            ref doActionDefault);

                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(origFileName, 
                            _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), 
                            ref doActionDefault);

                        if (!doActionDefault)
                        {
                            // Opened with the batch read-only flag, Untitled false and no window.
                            Ppt._Presentation PPTDoc = m_pptApp.Presentations.Open(origFileName,
                                ReadOnly,
                                Untitled,
                                WithWindow);
                            if (PPTDoc == null)
                                break;

                            PPTDoc.NewWindow();

                            // Every protected-view window in the application gets this SendMessage
                            // call with its HWND, not only a window for the file just opened.
                            foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow window
                                in m_pptApp.ProtectedViewWindows)
                            {
                                NativeMethods.SendMessage(window.HWND, 274, 61536, 0);
                            }
                            // For a presentation marked Final on 2010 and later, answering Yes
                            // clears Final so the file can be edited. On earlier versions only a
                            // notice is shown and Final is set true again.
                            if (PPTDoc.Final == true)
                            {
                                // The resource text stores line breaks as a backslash followed by
                                // n. These become real newlines, and %1 becomes the word for a
                                // presentation.
                                string rdString = Properties.LocalizableResources.MARKED_AS_FINAL
                                   .Replace("\\n", Environment.NewLine)
                                   .Replace("%1", Properties.LocalizableResources.IDS_PRESENTATION);
                                if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                                {
                                    if (MessageBox.Show(rdString + Properties.LocalizableResources.FINAL_EDIT_ANYWAY.Replace
                                        ("\\n", Environment.NewLine),
                                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)
                                        == DialogResult.Yes)
                                    {
                                        PPTDoc.Final = false;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(rdString,
                                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    PPTDoc.Final = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (COMException comE)
            {
                // This one error code is reported with the wrong-file-type message, formatted with
                // the display name. A writable WorkSite file is released, and the method returns
                // without the generic error dialog.
                if (comE.ErrorCode == -2147467259)
                {
                    MessageBox.Show(
                        String.Format(Properties.LocalizableResources.IDS_PPT_OPEN_WRONG_FILETYPE, displayFileName),
                        Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    // Per RFC3327, since opening file failed at the 1st place
                    // and WorksiteToLocal mapping has been done in the DcumentBeforeOpen2 event
                    // notification, should remove it now.
                    if (File.Exists(origFileName))
                    {
                        // The release is limited to files that exist on disk and were being opened
                        // writable as WorkSite documents. Read-only opens are left alone.
                        if (ReadOnly == MsoTriState.msoFalse
                            && _fileUtil.IsWorkSiteDocument(origFileName))
                            _wsCmdMgr.ReleaseWorkSiteDocument(origFileName.ToString());
                    }

                    return;
                }

                // Every other COM error gets the generic open-failure dialog naming the file being
                // processed, followed by the same release rule.
                LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                string message = Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", origFileName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(message,
                        comE.GetType().ToString() + Environment.NewLine + comE.Message,
                        ExceptionHelper.GetCompleteStackTrace(comE));
                }

                // Per RFC3327, since opening file failed at the 1st place
                // and WorksiteToLocal mapping has been done in the DcumentBeforeOpen2 event
                // notification, should remove it now.
                if (File.Exists(origFileName))
                {
                    if (ReadOnly == MsoTriState.msoFalse
                        && _fileUtil.IsWorkSiteDocument(origFileName))
                        _wsCmdMgr.ReleaseWorkSiteDocument(origFileName.ToString());
                }

            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                string message = Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", origFileName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }


                // Per RFC3327, since opening file failed at the 1st place
                // and WorksiteToLocal mapping has been done in the DcumentBeforeOpen2 event
                // notification, should remove it now.
                if (File.Exists(origFileName))
                {
                    if (ReadOnly == MsoTriState.msoFalse
                        && _fileUtil.IsWorkSiteDocument(origFileName))
                        _wsCmdMgr.ReleaseWorkSiteDocument(origFileName.ToString());
                }
            }
        }
        #endregion


        /// <summary>
        /// Clears m_pptApp only, and the event subscription stays with RemoveConnection. Afterwards
        /// GetActivePresentation returns null, while methods that use m_pptApp directly throw
        /// NullReferenceException.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            m_pptApp = null;
        }

        /// <summary>
        /// Returns null when there is no application or no presentation, or when reading
        /// ActivePresentation throws.
        /// </summary>
        internal virtual object GetActivePresentation
        {
            get
            {
                try
                {
                    if (m_pptApp != null && m_pptApp.Presentations.Count > 0)
                        return m_pptApp.ActivePresentation;
                }
                catch
                {
                }
                return null;
            }
        }

        /// <summary>
        /// A presentation counts as empty when it has no slides, or when the slide shown in
        /// pp.Application.ActiveWindow has no shapes. A null argument throws ArgumentNullException.
        /// </summary>
        internal bool IsPresEmpty(Ppt.Presentation pp)
        {
            bool Empty = false;
            if (pp == null)
                throw new ArgumentNullException();

            int slideCount = pp.Slides.Count;
            if (slideCount < 1)
                Empty = true;
            else
            {
                try
                {
                    // Empty is set to true before the view checks, so a missing view, a view whose
                    // Slide is not a Slide, or any exception all leave the result true.
                    Empty = true;
                    Ppt.View activeview = pp.Application.ActiveWindow.View;
                    if (activeview != null)
                    {
                        // In a view without a current slide, Slide may be null, and the result
                        // then stays empty.
                        object objSlide = activeview.Slide;
                        if (objSlide != null)
                        {
                            Ppt.Slide currSlide = objSlide as Ppt.Slide;
                            if (currSlide.Shapes.Count > 0)
                                Empty = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return Empty;
        }

        /// <summary>
        /// Writes a copy of the presentation to newFileName and returns true on success. Failures
        /// are shown and give false. A saved, non-empty presentation with a path is copied from its
        /// file, except full names starting with http or https, which try SaveCopyAs first. Every
        /// other case uses SaveCopyAs, and falls back to Save plus File.Copy if that throws.
        /// </summary>
        internal virtual bool SavePresentationCopyAs(Object objPresentation, string newFileName)
        {
            bool saveStatus = false;
            try
            {
                Ppt.Presentation pptDoc = objPresentation as Ppt.Presentation;
                // A null or non-presentation argument throws here and ends in the generic catch,
                // so the result is false.
                if (pptDoc == null)
                    throw new ArgumentNullException();

                string strFileName = GetDocumentFullNameFromObject(pptDoc);
                if ((pptDoc.Saved == MsoTriState.msoTrue
                    && !String.IsNullOrEmpty(pptDoc.Path)
                    && !IsPresEmpty(pptDoc)))
                {
                    if (!string.IsNullOrEmpty(strFileName))
                    {
                        // Full names starting with "https:" or "http:" are matched after
                        // lower-casing, so "HTTP:" is treated the same way.
                        if (strFileName.ToLower().StartsWith("https:")
                            || strFileName.ToLower().StartsWith("http:"))
                        {
                            try
                            {
                                // msoTriStateMixed is passed for the EmbedTrueTypeFonts argument
                                // of SaveCopyAs.
                                Microsoft.Office.Core.MsoTriState embedTrueTypeSetTo = 
                                                Microsoft.Office.Core.MsoTriState.msoTriStateMixed;

                                pptDoc.SaveCopyAs(newFileName, 
                                    Ppt.PpSaveAsFileType.ppSaveAsDefault,
                                    embedTrueTypeSetTo);
                            }
                            catch
                            {
                                // try another way
                                pptDoc.Save();
                                File.Copy(strFileName, newFileName, true);
                                // The copy's attributes are reset to Normal, so a read-only source
                                // file does not give a read-only copy.
                                System.IO.File.SetAttributes(newFileName, FileAttributes.Normal);
                            }
                        }
                        else
                        {
                            File.Copy(strFileName, newFileName, true);
                            System.IO.File.SetAttributes(newFileName, FileAttributes.Normal);
                        }
                    }
                    else
                    {
                        File.Copy(strFileName, newFileName, true);
                        System.IO.File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
                else
                {
                    // Unsaved, never-saved or empty presentations are written from memory with
                    // SaveCopyAs, so the copy includes unsaved edits. The fallback saves first and
                    // then copies the file on disk.
                    try
                    {
                        Microsoft.Office.Core.MsoTriState embedTrueTypeSetTo = Microsoft.Office.Core.MsoTriState.msoTriStateMixed;

                        pptDoc.SaveCopyAs(newFileName, Ppt.PpSaveAsFileType.ppSaveAsDefault, embedTrueTypeSetTo);
                    }
                    catch 
                    {
                        // try another way
                        pptDoc.Save();
                        File.Copy(strFileName, newFileName, true);
                        System.IO.File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
                saveStatus = true;
            }
            catch (COMException comE)
            {
                LogHelper.PublishException(ExceptionType.eNo, comE, "SavePresentationCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(comE.Message,
                      comE.GetType() + Environment.NewLine + comE.Message,
                      "SavePresentationCopyAs");
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eNo, exp, "SavePresentationCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(exp.GetType() + Environment.NewLine + exp.Message,
                      "SavePresentationCopyAs");
                }
            }
            return saveStatus;
        }

        internal virtual void OnBeginShutdown()
        {
        }

        #region PowerPoint File Format Utilities
        /// <summary>
        /// Reads DefaultFormat from the current user's PowerPoint Options key for the running
        /// version and maps it to an extension: 27 gives pptx, 28 pptm, 0 ppt, and any other value
        /// pptx. A missing key, a missing value or any error keeps pptx.
        /// </summary>
        protected virtual string GetDefaultPowerPointSaveFormatExtension()
        {
            // Values of the DefaultFormat registry option
            const int DEFAULTFORMAT_PPTX = 27;
            const int DEFAULTFORMAT_PPTM = 28;
            const int DEFAULTFORMAT_PPT = 0;

            string pptExtension = PPT_EXTENSION_PPTX;
            int saveExtensionIndex = DEFAULTFORMAT_PPTX;
            try
            {
                // The key path contains m_pptApp.Version as it stands. For example "16.0" gives
                // Software\Microsoft\Office\16.0\PowerPoint\Options.
                string strSubKey = string.Format(@"Software\Microsoft\Office\{0}\PowerPoint\Options",
                    m_pptApp.Version);

                string strKeyName = "DefaultFormat";
                using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(strSubKey, false))
                {
                    if (subKey != null)
                    {
                        // GetValue returns the supplied default, 27, when the value is absent.
                        // Convert.ChangeType turns a DWORD or numeric string into int and throws
                        // on anything else, which is logged as a warning.
                        object bitOption = subKey.GetValue(strKeyName, saveExtensionIndex);
                        if (bitOption != null)
                            saveExtensionIndex = (int)Convert.ChangeType(bitOption, typeof(int));
                    }
                }

                switch (saveExtensionIndex)
                {
                    case DEFAULTFORMAT_PPTX:
                        pptExtension = PPT_EXTENSION_PPTX;
                        break;
                    case DEFAULTFORMAT_PPTM:
                        pptExtension = PPT_EXTENSION_PPTM;
                        break;
                    case DEFAULTFORMAT_PPT:
                        pptExtension = PPT_EXTENSION_PRESENTATION;
                        break;
                    default:
                        pptExtension = PPT_EXTENSION_PPTX;
                        break;
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eWarning, exp, "GetDefaultPowerPointSaveFormatExtension");
            }
            return pptExtension;
        }

        /// <summary>
        /// Get the file type names supported by power point, if the file type is
        /// already specified, return the corresponding index.
        /// </summary>
        /// <param name="fileFullName">The full file path</param>
        /// <param name="extensions">The file type extension names</param>
        /// <param name="lSaveAsTypesIndex">
        /// The corresponding index of it in extension array
        /// </param>
        /// <param name="bEnableSaveAsType">
        /// Indicates if user can select save as type
        /// </param>
        internal virtual string[] GetPowerPointPresentationSaveTypes(String FileFullName, 
            ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            // bEnableSaveAsType is set to true on every call. The caller's value is not kept.
            bEnableSaveAsType = true;

            // Twelve entries: POWERPOINT2007FORMATINDEX_HTML, which is 11, plus one.
            int formatMapSize = POWERPOINT2007FORMATINDEX_HTML + 1;

            string[] lpsaSaveAsTypes = new string[formatMapSize];
            extensions = new string[formatMapSize];

            // The display names and the extensions below are filled in the same order. That order
            // must match the cases in GetPowerPointPresentationSaveFormat.
            lpsaSaveAsTypes[0] = Properties.LocalizableResources.PP_PRESENTATION_12;
            lpsaSaveAsTypes[1] = Properties.LocalizableResources.PP_MACRO_PRESENTATION_12;
            lpsaSaveAsTypes[2] = Properties.LocalizableResources.PP_PRESENTATION_97;
            lpsaSaveAsTypes[3] = Properties.LocalizableResources.PP_TEMPLATE_12;
            lpsaSaveAsTypes[4] = Properties.LocalizableResources.PP_MACRO_TEMPLATE_12;
            lpsaSaveAsTypes[5] = Properties.LocalizableResources.PP_TEMPLATE_97;
            lpsaSaveAsTypes[6] = Properties.LocalizableResources.PP_SHOW_12;
            lpsaSaveAsTypes[7] = Properties.LocalizableResources.PP_MACRO_SHOW_12;
            lpsaSaveAsTypes[8] = Properties.LocalizableResources.PP_SHOW_97;
            lpsaSaveAsTypes[9] = Properties.LocalizableResources.PP_XML_12;
            lpsaSaveAsTypes[POWERPOINT2007FORMATINDEX_MHTML] = Properties.LocalizableResources.WD_SINGLE_WEBPAGE;
            lpsaSaveAsTypes[POWERPOINT2007FORMATINDEX_HTML] = Properties.LocalizableResources.PP_HTML;

            extensions[0] = PPT_EXTENSION_PPTX;
            extensions[1] = PPT_EXTENSION_PPTM;
            extensions[2] = PPT_EXTENSION_PRESENTATION;
            extensions[3] = PPT_EXTENSION_POTX;
            extensions[4] = PPT_EXTENSION_POTM;
            extensions[5] = PPT_EXTENSION_TEMPLATE;
            extensions[6] = PPT_EXTENSION_PPSX;
            extensions[7] = PPT_EXTENSION_PPSM;
            extensions[8] = PPT_EXTENSION_SHOW;            
            extensions[9] = PPT_EXTENSION_XML;
            extensions[POWERPOINT2007FORMATINDEX_MHTML] = PPT_EXTENSION_WEB_ARCHIVE;
            extensions[POWERPOINT2007FORMATINDEX_HTML] = PPT_EXTENSION_HTML;

            // A caller that already has an index of 0 or more keeps it. Only a negative index is
            // worked out here.
            if (lSaveAsTypesIndex < 0)
            {
                Ppt.Presentation objPres = null;

                // Find out the default extension from registry
                string defaultExtension = GetDefaultPowerPointSaveFormatExtension();

                // Get the extension from the current active object
                try
                {
                    // The active presentation's own extension takes priority over the registry
                    // default. A failure to read it keeps the registry value.
                    objPres = m_pptApp.ActivePresentation;
                }
                catch
                {
                }
                if (objPres != null)
                {
                    // The extension is the text after the first dot of Name: "Deck.pptm" gives
                    // "pptm" and index 1. A name with no dot, or one starting with a dot, keeps
                    // the registry value.
                    string fileName = m_pptApp.Presentations.Count > 0 ? objPres.Name : "";
                    if (fileName != null && fileName.IndexOf(".") > 0)
                        defaultExtension = fileName.Substring(fileName.IndexOf(".") + 1);
                }

                // find out the corresponding index in the file type array according to the extension
                if (string.Compare(defaultExtension, PPT_EXTENSION_PPTX, true) == 0)
                {
                    // Comparisons ignore case, so "PPTX" also selects 0. Both the short and the
                    // long spellings of the web archive and HTML extensions are accepted, and an
                    // unknown extension falls to 0.
                    lSaveAsTypesIndex = 0;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_PPTM, true) == 0)
                {
                    lSaveAsTypesIndex = 1;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_PRESENTATION, true) == 0)
                {
                    lSaveAsTypesIndex = 2;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_POTX, true) == 0)
                {
                    lSaveAsTypesIndex = 3;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_POTM, true) == 0)
                {
                    lSaveAsTypesIndex = 4;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_TEMPLATE, true) == 0)
                {
                    lSaveAsTypesIndex = 5;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_PPSX, true) == 0)
                {
                    lSaveAsTypesIndex = 6;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_PPSM, true) == 0)
                {
                    lSaveAsTypesIndex = 7;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_SHOW, true) == 0)
                {
                    lSaveAsTypesIndex = 8;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_XML, true) == 0)
                {
                    lSaveAsTypesIndex = 9;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_WEB_ARCHIVE_SHORT, true) == 0
                        || string.Compare(defaultExtension, PPT_EXTENSION_WEB_ARCHIVE, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_MHTML;
                }
                else if (string.Compare(defaultExtension, PPT_EXTENSION_HTML_SHORT, true) == 0
                        || string.Compare(defaultExtension, PPT_EXTENSION_HTML, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_HTML;
                }
                else
                {
                    // Otherwise, use the first type as default
                    lSaveAsTypesIndex = 0;
                }
            }

            // The matching extensions are returned through the ref parameter, and the index
            // through lSaveAsTypesIndex.
            return lpsaSaveAsTypes;
        }

        /// <summary>
        /// Get the corresponding save format according to the selected type in dialog.
        /// </summary>
        /// <param name="lIndex">the user selected index </param>
        /// <returns>save formal type</returns>
        internal virtual int GetPowerPointPresentationSaveFormat(int lIndex, string fileType)
        {
            // Maps a dialog index to a PpSaveAsFileType and returns it as int. The save routines
            // cast it back in SaveDocumentAs. Any index outside 0 to 11, such as -1, gives the
            // Open XML presentation format.
            Ppt.PpSaveAsFileType lFormat;
            switch (lIndex)
            {
                case 0:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                    break;
                case 1:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled;
                    break;
                case 2:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsPresentation;
                    break;
                case 3:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLTemplate;
                    break;
                case 4:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled;
                    break;
                case 5:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsTemplate;
                    break;
                case 6:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLShow;
                    break;
                case 7:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLShowMacroEnabled;
                    break;
                case 8:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsShow;
                    break;
                case 9:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsXMLPresentation;
                    break;
                case 10:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsWebArchive;
                    break;
                case 11:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsHTML;
                    break;
                default:
                    lFormat = Ppt.PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                    break;
            }
            return (int)lFormat;
        }

        /// <summary>
        /// Returns the number of open presentations. When there are none and a message is supplied,
        /// %1 is replaced by the word for a presentation, the warning is shown, and 0 is returned.
        /// </summary>
        internal virtual int GetPresentationCount(string NoDocumentOpenedMeg)
        {
            if (m_pptApp.Presentations.Count > 0)
                return m_pptApp.Presentations.Count;

            if (NoDocumentOpenedMeg != null
                && NoDocumentOpenedMeg.Length > 0)
            {
                MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", Properties.LocalizableResources.IDS_PRESENTATION),
                    Properties.LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            return 0;
        }

        /// <summary>
        /// Checks the active presentation. With nothing open, or on any error, the answer is false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (m_pptApp.Presentations.Count == 0)
                return false;

            try
            {
                return IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// A presentation is inside another container when its Container property is not null. A
        /// null argument means the active presentation. Any exception gives false.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(Ppt._Presentation oPresentation)
        {
            if (oPresentation == null && m_pptApp.Presentations.Count == 0)
                return false;

            try
            {
                if (oPresentation == null)
                    oPresentation = m_pptApp.ActivePresentation;

                if (oPresentation.Container != null)
                    return true;
            }
            catch
            {
            }

            return false;
        }
        #endregion
        ///=====================================================================
        /// <summary>
        ///		Merges a powerpoint doc and a given workzsite document 
        ///		together.  Active document is used as the first in the
        ///		Merge operation.. This function will or will not allow
        ///		Merge to be completed, depending upon format of the 
        ///		files.</summary>
        /// <returns>
        ///		TRUE -- Merge successfully done
        ///		FALSE -- Merge not done or was not allowd</returns>
        ///=====================================================================
        internal virtual bool CompareMergePresentation(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // Merges the WorkSite file into the active presentation for the compare operation,
            // after extensibility hooks may take over. Returns true when merge mode was entered,
            // or for any other operation that passes the checks.
            if (wsFile == null)
                return false;

            // A file missing on disk is reported, and nothing is merged.
            if (!System.IO.File.Exists(wsFile.FullName))
            {
                MessageBox.Show(
                    Properties.LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName),
                    Properties.LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // The same file-not-found message is reused when no active presentation is returned.
            Ppt._Presentation activePres = m_pptApp.ActivePresentation;
            if (activePres == null)
            {
                 MessageBox.Show(
                    Properties.LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName),
                    Properties.LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            bool isMergeOn = activePres.InMergeMode;
            bool bResult = false;

            try
            {
                bool done = false;
                // A hook that sets done has taken over the operation, so false is returned without
                // merging.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments(activePres, wsFile.FullName, (int)enumAttemptFileOperation, ref done);
                if (done)
                    return false;

                // Only eComparePresentation calls Merge. Any other operation value goes straight
                // to a true result without changing the presentation.
                if(enumAttemptFileOperation == EnumAttemptFileOperation.eComparePresentation)
                {
                    activePres.Merge(wsFile.FullName);

                    // When Merge finds no differences the presentation does not enter merge mode,
                    // and that is reported with a false result.
                    if (!activePres.InMergeMode)
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_PPT_MERGE_NOCHANGE,
                            Properties.LocalizableResources._WORKSITE,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return false;
                    }
                }

                bResult = true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                string message = Properties.LocalizableResources.ERROR_DOCCOMPAREMERGE.Replace("%1", wsFile.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return bResult;
        }

        ///=================================================================
        /// <summary>
        ///		Inserts a given picture file into the current slide,
        ///		centered and no larger than the slide.
        /// </summary>
        ///=================================================================
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            // Adds the picture to the active window's selected slide range, sized to its pixel
            // dimensions where those fit inside the slide. Nothing happens for a null file, no
            // open presentation, a file missing on disk, or an operation other than
            // eInsertPicture.
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    // The slide size in points is the bound on each axis. A smaller picture keeps
                    // its size and is centred on that axis; a larger one is stretched to the full
                    // slide dimension from 0. Example: slide 720 by 540 and picture 400 by 600
                    // give width 400, left 160, height 540, top 0.
                    float pptHeight = m_pptApp.ActivePresentation.PageSetup.SlideHeight;
                    float pptWidth = m_pptApp.ActivePresentation.PageSetup.SlideWidth;
                    Ppt.Shape shape = null;
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.eInsertPicture)
                    {
                        float left = 0;
                        float top = 0;
                        float width = pptWidth;
                        float height = pptHeight;
                        // The image is loaded only to read its size and is disposed before
                        // AddPicture opens the file.
                        using (Image pic = Image.FromFile(wsFile.FullName))
                        {
                            if (pic.Width < pptWidth)
                            {
                                width = pic.Width;
                                left = (pptWidth - pic.Width) / 2;
                            }

                            if (pic.Height < pptHeight)
                            {
                                height = pic.Height;
                                top = (pptHeight - pic.Height) / 2;
                            }
                        }
                        // LinkToFile msoFalse and SaveWithDocument msoTrue embed the picture in
                        // the presentation instead of linking it.
                        shape = m_pptApp.ActiveWindow.Selection.SlideRange.Shapes.AddPicture(wsFile.FullName, MsoTriState.msoFalse, MsoTriState.msoTrue, left, top, width, height);
                    }

                }
                catch (System.ArgumentException )
                {
                    // An ArgumentException from loading the file is reported as "not a picture".
                    // COM errors and other exceptions get their own messages.
                    MessageBox.Show(Properties.LocalizableResources.IDS_NOTAPICTURE, 
                        Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Runtime.InteropServices.COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    MessageBox.Show(Properties.LocalizableResources.IDS_ERR_INSERTNG_PICTURE.Replace("%1", Path.GetFileName(wsFile.FullName.ToString())),
                                    Properties.LocalizableResources._WORKSITE,
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Warning);
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            exp.GetType().ToString() + Environment.NewLine + exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }


        #region SavePresentationWatchFormatInstalled
        internal virtual bool SavePresentationWatchFormatInstalled(
            String NewFileName, int fileFormat)
        {
            return SavePresentationWatchFormatInstalled(null, NewFileName, fileFormat);
        }

        /// <summary>
        /// Saves objDocument, or the active presentation when objDocument is not a Presentation,
        /// under NewFileName in the given format. Returns true on success and false after showing
        /// the error.
        /// </summary>
        internal virtual bool SavePresentationWatchFormatInstalled(
            Object objDocument, String NewFileName, int fileFormat)
        {
            bool saveStatus = false;
            try
            {
                Ppt.Presentation pptDoc = objDocument as Ppt.Presentation;
                if (pptDoc == null)
                    pptDoc = m_pptApp.ActivePresentation;

                // A target name equal to the current one, ignoring case, means a plain Save, and
                // fileFormat is then not applied.
                if (string.Compare(pptDoc.FullName, NewFileName, true) == 0)  // ignore case
                {
                    pptDoc.Save();
                }
                else
                {
                    // fileFormat is the int from GetPowerPointPresentationSaveFormat, cast back to
                    // PpSaveAsFileType.
                    pptDoc.SaveAs(NewFileName, (Ppt.PpSaveAsFileType)fileFormat, MsoTriState.msoTriStateMixed);


                    // RFC 2724, SaveAs to different name would not change the links inside the document
                    // So do it manually. SaveAs should have probably modified names of objects embedded
                    // inside Word, but it does not seem to
                    pptDoc.UpdateLinks();

                    // A second Save runs only when Saved is still msoFalse after SaveAs and
                    // UpdateLinks.
                    if (pptDoc.Saved == MsoTriState.msoFalse) // this should never happen
                        pptDoc.Save();

                    // The caption is refreshed for the new FullName, which adds a cache entry
                    // under that name.
                    UpdateWindowCaption(pptDoc, false);
                }

                saveStatus = true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    string message = Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return saveStatus;
        }
        #endregion

        ///--------------------------------------------------------------------------------
        /// <summary>
        ///     Get Active Document Path.  </summary>
        /// <param name="strFileName">The file full name with path.</param>
        /// <param name="oFile">The active presentation object.</param>
        ///--------------------------------------------------------------------------------
        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            // strFileName stays empty when ActivePresentation returns null. oFile gets the
            // presentation object itself.
            strFileName = "";
            oFile = m_pptApp.ActivePresentation;
            if (oFile != null)
                strFileName = m_pptApp.ActivePresentation.FullName;
        }

        /// <summary>
        ///     Gets the FullName of a powerpoint document from a VBA object passed in.
        /// </summary>
        /// <param name="doc">VBA object to file -- cast into the proper MS Powerpoint 
        ///                     object.
        /// </param>
        /// <returns>
        ///     The Full path/Name of the document.  Empty else
        /// </returns>
        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            // Returns an empty string, not null, for anything that is not a presentation.
            string retString = "";
            Ppt._Presentation pptDoc = doc as Ppt._Presentation;

            if (pptDoc == null)
                return retString;

            retString = pptDoc.FullName;
            return retString;
        }
        ///--------------------------------------------------------------------------------
        /// <summary>
        ///     Get the path of the first opened WorkSite presentation.  </summary>
        ///--------------------------------------------------------------------------------
        internal virtual string GetFirstOpenWorkSitePresentationName()
        {
            try
            {
                if (m_pptApp.Presentations.Count > 0)
                {
                    // Presentations is one-based, and the index is boxed for the indexer. The
                    // first presentation, in collection order, whose FullName IsWorkSiteDocument
                    // accepts is returned. null is returned when none match or after an error is
                    // shown.
                    for (int i = 1; i <= m_pptApp.Presentations.Count; i++)
                    {
                        object loop = i;
                        Ppt._Presentation pptDoc = m_pptApp.Presentations[loop];

                        String activeFileFullPath = pptDoc.FullName;
                        if (_fileUtil.IsWorkSiteDocument(activeFileFullPath))
                            return activeFileFullPath;
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    string message = Properties.LocalizableResources.ERROR_WORKSITEDOCOPEN;
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return null;
        }

        /// <summary>
        ///     Gets active document's default description. </summary>
        /// <returns>
        ///		Document's default description, else null.     </returns>
        internal virtual string GetActiveDocumentDefaultDescription()
        {
            // Returns the active presentation's Name without its last extension: "Board.Deck.pptx"
            // gives "Board.Deck". With no active presentation it returns an empty string. After an
            // error it returns whatever was set before the failure, which may be null.
            string strDescription = null;
            try
            {
                Ppt._Presentation activeDoc = GetActivePresentation as Ppt._Presentation;
                if (activeDoc == null)
                    return String.Empty;

                strDescription = activeDoc.Name;

                // remove the extension (doc, xls) from the default description
                int loc = strDescription.LastIndexOf(".");
                // loc > 0 keeps names that start with a dot, such as ".pptx", unchanged.
                if (loc > 0)
                    strDescription = strDescription.Substring(0, loc);

            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    string message = Properties.LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return strDescription;
        }

        internal virtual bool IsActiveDocumentIn2007Format()
        {
            // With nothing open the answer is true.
            if (m_pptApp.Presentations.Count == 0)
                return true;

            try
            {
                // Extension of the active presentation, lower-cased and without its dot:
                // "Deck.PPTX" gives "pptx" and true, while "Deck.ppt" gives false. Any error also
                // gives false.
                string ext = System.IO.Path.GetExtension(m_pptApp.ActivePresentation.FullName).TrimStart('.').ToLowerInvariant();

                switch (ext)
                {
                    case PPT_EXTENSION_PPTX:
                    case PPT_EXTENSION_PPTM:
                    case PPT_EXTENSION_POTX:
                    case PPT_EXTENSION_POTM:
                    case PPT_EXTENSION_PPSX:
                    case PPT_EXTENSION_PPSM:
                    case "ppam":
                        return true;
                    default:
                        return false;
                }
            }
            catch
            {
            }
            return false;
        }

        internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    // Only eInsertObjectIcon does anything here, and the active presentation must
                    // itself be a WorkSite document, or a message is shown instead.
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.eInsertObjectIcon)
                    {
                        if (!_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName))
                        {
                            MessageBox.Show(
                                Properties.LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                            return;
                        }

                        //Set the link
                        object linkObject = wsFile.FullName;

                        // The link helper returns the icon file and icon index used for the OLE
                        // icon.
                        Com.Jaldenex.WorkSite.LinkHelper linkHelper = new Com.Jaldenex.WorkSite.LinkHelperClass();
                        string path;
                        int index;
                        linkHelper.GetIconFilePath(wsFile.FullName, out path, out index);

                        // The icon label is built from the last two path segments. For a path
                        // ending in \Folder\1234_5.pptx it is "Folder,1234": the folder name, a
                        // comma, and the file-name text before the first underscore.
                        string toolTip = null;
                        try
                        {
                            string strLink = wsFile.FullName;
                            // With fewer than two path segments the lookup throws. The error is
                            // shown, and the insert still goes ahead with a null label.
                            string[] linkTemp = strLink.Split(Convert.ToChar(@"\"));
                            object obj = linkTemp.GetValue(linkTemp.GetUpperBound(0) - 1);
                            String strFolderName = (String)obj;
                            obj = linkTemp.GetValue(linkTemp.GetUpperBound(0));
                            String str2 = (String)obj;
                            String[] linkTemp2 = str2.Split(Convert.ToChar("_"));
                            obj = (linkTemp2.GetValue(linkTemp2.GetLowerBound(0)));
                            String strDocID = (String)obj;
                            toolTip = strFolderName + "," + strDocID;
                        }
                        catch (Exception exp)
                        {
                            using (new EnableThemingInScope(true))
                            {
                                string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(message,
                                    exp.GetType().ToString() + Environment.NewLine + exp.Message,
                                    ExceptionHelper.GetCompleteStackTrace(exp));
                            }
                        }

                        try
                        {
                            // Arguments are Left, Top, Width, Height, ClassName, FileName,
                            // DisplayAsIcon, IconFileName, IconIndex, IconLabel and Link. This
                            // gives a linked object shown as an icon and labelled with the text
                            // built above.
                            m_pptApp.ActiveWindow.Selection.SlideRange.Shapes.AddOLEObject(0, 0, 0,
                                0, "", wsFile.FullName, MsoTriState.msoTrue, path, index, toolTip, MsoTriState.msoTrue);
                        }
                        catch (System.Runtime.InteropServices.COMException comE)
                        {
                            // Only this one error code gets the insert-link warning. Other COM
                            // errors from this call are caught here without a message.
                            if (comE.ErrorCode == -2147467259)
                            {
                                MessageBox.Show(
                                     Properties.LocalizableResources.POWERPOINT_INSERTLINK_ERROR.Replace("%1", wsFile.FullName),
                                    Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, 
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            comE.GetType().ToString() + Environment.NewLine + comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            exp.GetType().ToString() + Environment.NewLine + exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.eInsertObject)
                    {
                        // Inserts a linked OLE object for the file onto the selected slide range,
                        // restores it to natural size, centres it on the slide and selects it. The
                        // active presentation must be a WorkSite document.
                        Ppt._Presentation activePres = m_pptApp.ActivePresentation;
                        if (activePres == null)
                        {
                            MessageBox.Show(
                                 Properties.LocalizableResources.IDS_MUST_SAVE_PRESENTATION,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }

                        // OLE links are only offered inside WorkSite presentations. Otherwise a
                        // message is shown and nothing is inserted.
                        if (!_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName))
                        {
                            MessageBox.Show(
                                Properties.LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                            return;
                        }


                        //Set the link
                        object linkObject = wsFile.FullName;

                        // The target is marked before AddOLEObject and unmarked right after, so
                        // PresentationOpen registers no close request for the file if it fires for
                        // it meanwhile.
                        _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);
                        Ppt.DocumentWindow activeWindow = m_pptApp.ActiveWindow;
                        Ppt.Shape shape = null;
                        try
                        {
                            // Link msoTrue with DisplayAsIcon msoFalse gives a linked object shown
                            // as content, with no icon file or label.
                            shape = activeWindow.Selection.SlideRange.Shapes.AddOLEObject(0, 0, 0, 0, "", wsFile.FullName,
                             MsoTriState.msoFalse, "", 0, "", MsoTriState.msoTrue);
                        }
                        catch (System.Runtime.InteropServices.COMException comE)
                        {
                            if (comE.ErrorCode == -2147467259)
                            {
                                MessageBox.Show(
                                    Properties.LocalizableResources.POWERPOINT_INSERTLINK_ERROR.Replace("%1", wsFile.FullName),
                                    Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                        }
                        // The mark is cleared whether AddOLEObject succeeded or failed with a COM
                        // error.
                        _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);


                        if (shape != null && activeWindow != null)
                        {
                            float pptHeight = m_pptApp.ActivePresentation.PageSetup.SlideHeight;
                            float pptWidth = m_pptApp.ActivePresentation.PageSetup.SlideWidth;

                            // A scale factor of 1 relative to the original size gives the object
                            // its natural size. The aspect ratio is then locked and the shape
                            // centred. Example: on a 720 by 540 slide, a 200 by 100 object gets
                            // Left 260 and Top 220.
                            shape.ScaleHeight(1, MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromBottomRight);
                            shape.ScaleWidth(1, MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromBottomRight);
                            shape.LockAspectRatio = MsoTriState.msoTrue;
                            shape.Left = pptWidth / 2 - shape.Width / 2;
                            shape.Top = pptHeight / 2 - shape.Height / 2;
                            shape.Select(MsoTriState.msoTrue);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            comE.GetType().ToString() + Environment.NewLine + comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            exp.GetType().ToString() + Environment.NewLine + exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            // A non-empty ParentName is required because it becomes the hyperlink address. The
            // file itself need not exist on disk.
            if (wsFile.ParentName.Length > 0)
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.eInsertObjectHyperLink)
                    {
                        //If the Selection is a shape or text
                        Ppt.PpSelectionType SelType = m_pptApp.ActiveWindow.Selection.Type;
                        // The non-short-circuit | evaluates both comparisons. Text selections and
                        // empty selections take the text path, selected shapes take the shape
                        // path, and any other selection type gets no link.
                        if (SelType == Ppt.PpSelectionType.ppSelectionText | SelType == Ppt.PpSelectionType.ppSelectionNone)
                        {
                            //If the Selection is a Cursor Point, Insert the Folder Name where the insertion point is.
                            if (m_pptApp.ActiveWindow.Selection.TextRange.Text == "")
                                m_pptApp.ActiveWindow.Selection.TextRange.InsertAfter(wsFile.RootFolderName).Select();

                            // If the text range is empty (just a cursor), RootFolderName is first
                            // inserted after it and selected, so the link has visible text. The
                            // mouse-click action then becomes a hyperlink.
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Action = Ppt.PpActionType.ppActionHyperlink;
                            // Address and SubAddress both get ParentName. The file Name becomes
                            // the screen tip, which is set on every call.
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Hyperlink.Address = wsFile.ParentName;
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Hyperlink.SubAddress = wsFile.ParentName;
                            //PowerPoint seems to require the ScreenTip to be unconditionally set.
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Hyperlink.ScreenTip = wsFile.Name;

                            //PowerPointXP is known to have the following bug in RC1.
                            //When text in the title is selected and the title is an animating object with
                            //effects applied, the first click (of a single click) on the selected text does not 
                            //take you to the Word document concerned (but if you click again at any time thereafter to
                            //activate the link, you get to the Word document). 
                            //Using Preview (the PowerPoint animation feature), we found that the duration of the animation for 
                            //each application's default slide transition to be equal to the mouse latency.The first click starts and 
                            //finishes the transition; the next, single click does not follow-up and activate the link.
                        }
                        else if (SelType == Ppt.PpSelectionType.ppSelectionShapes)
                        {
                            // For selected shapes the click action of the whole shape range
                            // becomes the hyperlink, with Address and ScreenTip only and no
                            // SubAddress.
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Action = Ppt.PpActionType.ppActionHyperlink;
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Hyperlink.Address = wsFile.ParentName;
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[Ppt.PpMouseActivation.ppMouseClick].Hyperlink.ScreenTip = wsFile.Name;
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            comE.GetType().ToString() + Environment.NewLine + comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        string message = Properties.LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(message,
                            exp.GetType().ToString() + Environment.NewLine + exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comE.GetType().ToString(),
                            comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exp.GetType().ToString(),
                            exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comE.GetType().ToString(),
                            comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exp.GetType().ToString(),
                            exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
                return;

            if (m_pptApp.Presentations.Count == 0)
                return;

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (COMException comE)
                {
                    LogHelper.PublishException(ExceptionType.eLo, comE, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comE.GetType().ToString(),
                            comE.Message,
                            ExceptionHelper.GetCompleteStackTrace(comE));
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(exp.GetType().ToString(),
                            exp.Message,
                            ExceptionHelper.GetCompleteStackTrace(exp));
                    }
                }
            }
        }

        internal virtual object GetOfficeObjectByFileName(string fileName)
        {
            // Returns the open presentation whose FullName matches fileName ignoring case. It
            // returns null for a null or empty name or when nothing matches. The returned wrapper
            // is not released here.
            Ppt.Presentation objDoc = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                foreach (Ppt.Presentation pptDoc in m_pptApp.Presentations)
                {
                    if (string.Compare(pptDoc.FullName, fileName, true) == 0)
                    {
                        objDoc = pptDoc;
                        break;
                    }
                }
            }
            return objDoc;
        }

        ///--------------------------------------------------------------------------------
        /// <summary>
        /// Check if the document is a new document  
        /// </summary>
        /// <param name="strFileName"></param>
        /// ---------------------------------------------------------------------------------
        private bool IsDocumentNew(String strFileName)
        {
            // "Presentation1" has no directory separator and counts as new. "C:\Docs\a.pptx" does
            // not.
            bool bIsNewDoc = false;
            if (strFileName.IndexOf(System.IO.Path.DirectorySeparatorChar) >= 0)
                bIsNewDoc = false;
            else
                bIsNewDoc = true;

            return bIsNewDoc;
        }

        private void FileSaveOnClose(Ppt._Presentation Pres, ref bool Cancel)
        {
            // Tries to save the active presentation in place. If that is impossible (result 0),
            // the document goes to SaveToWorkSiteOnClose as a new document to check in. If the
            // save failed (-1), a warning is shown and Cancel is set. Result 1 needs nothing more.
            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils(); // was null because of showing PowerPoint Login dialog

            WSFile wsCurrentFile = new WSFile();
            wsCurrentFile.FullName = Pres.FullName;
            // ReadOnly is false only for msoFalse. Every other tri-state value counts as
            // read-only.
            wsCurrentFile.ReadOnly = Pres.ReadOnly == MsoTriState.msoFalse ? false : true;
            wsCurrentFile.Object = Pres;

            Cancel = false;

            // Result 0 means the presentation was never saved or is read-only, so it cannot be
            // saved in place.
            int saveResult = EnableSaveActivePresentation(Pres);
            if (saveResult == 0)
            {
                bool readOnlyFlag = false;
                // readOnlyFlag is a local that receives the call's output. Cancel is passed
                // straight through, so the call decides its final value.
                _wsCmdMgr.SaveToWorkSiteOnClose(
                   wsCurrentFile,
                   EnumCheckinDisposition.eNewDocument,
                   EnumCheckinOption.eCheckIn,
                   null,
                   -1,
                   ref readOnlyFlag,
                   ref Cancel);

                if (LogHelper.IsDebugEnabled)
                    LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite", wsCurrentFile.FullName));
            }
            else if (saveResult == -1)
            {
                // After a failed in-place save, the user is warned and Cancel becomes true.
                MessageBox.Show(Properties.LocalizableResources.IDS_FILE_CLOSE_WARNING,
                            Properties.LocalizableResources._WORKSITE,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cancel = true;

                if (LogHelper.IsDebugEnabled)
                    LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", wsCurrentFile.FullName));
            }
        }

        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            // On 2010 and later, protected view is checked first by IsSaveAllowedIn2010. Earlier
            // versions only need at least one open presentation, and GetPresentationCount shows
            // the message otherwise.
            if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);

            if (GetPresentationCount(msgNoDocumentOpened) <= 0)
                return false;
            return true;
        }

        protected virtual bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            // In protected view, saving is allowed only when promptEnableEditing is true, the user
            // answers OK, and the patcher manages to enable saving. With promptEnableEditing false
            // the answer is false without a prompt. Outside protected view the usual
            // open-presentation check applies.
            bool ret = true;

            // Check whether protected view is activated 
            if (PowerPointO14Patcher.IsProtectedViewActivated(m_pptApp))
            {
                if (promptEnableEditing == true
                    && MessageBox.Show(Properties.LocalizableResources.IDS_PROTECTEDVIEW_SAVE,
                        Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    // Prompt user to enable the editing of the document on Protected View
                    if (PowerPointO14Patcher.EnableSaving(m_pptApp) == false)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                if (GetPresentationCount(msgNoDocumentOpened) == 0)
                    ret = false;
            }
            return ret;
        }

        internal virtual int IsActiveDocument(Object objDocument)
        {
            const int NOTACTIVEDOCUMENT = -1;
            const int ACTIVEDOCUMENT_NONE = 0;
            const int ACTIVEDOCUMENT = 1;
            // Returns 1 if objDocument is the active presentation, 0 if it is another
            // presentation, and -1 if it is not a presentation or reading the active one throws.
            int bDocReturn = NOTACTIVEDOCUMENT;
            try
            {
                Ppt.Presentation pptDoc = objDocument as Ppt.Presentation;
                if (pptDoc != null)
                {
                    Ppt._Presentation activePres = m_pptApp.ActivePresentation;
                    if (activePres == pptDoc)
                        bDocReturn = ACTIVEDOCUMENT;
                    else
                        bDocReturn = ACTIVEDOCUMENT_NONE;
                }

            }
            catch { }
            return bDocReturn;
        }

        #region WS Events

        #region OnEndReview
        internal virtual void OnEndReview()
        {
            // Asks, naming the active presentation, whether to end its review, and calls EndReview
            // on Yes. The message box shows inside a theming scope.
            if (m_pptApp.ActivePresentation == null)
                return;

            using (new EnableThemingInScope(true))
            {
                string message = Properties.LocalizableResources.IDS_ENDREVIEW
                    .Replace("%1", m_pptApp.ActivePresentation.Name);
                if (MessageBox.Show(message, Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    m_pptApp.ActivePresentation.EndReview();
                }
            }
        }
        #endregion

        #region OnFileSave (Ctrl + S)
        internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            // Handles Save for the active presentation. Protected view, no presentations, an
            // embedded presentation, passive mode or a pending logoff return with CancelDefault
            // and handled as the caller passed them. A never-saved presentation goes to
            // SaveBlankToWorkSite and a read-only one to SaveLocalToWorkSite. A writable saved one
            // is also left to the caller. Exceptions are swallowed.
            try
            {
                if (IsProtectedViewActivated() == true)
                    return;

                if (m_pptApp.Presentations.Count == 0)
                    return;

                if (IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation))
                    return;

                if (_miscUtils.IsPassiveMode())
                    return;

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eLogoffPending)
                    return;

                if (String.IsNullOrEmpty(m_pptApp.ActivePresentation.Path))
                    SaveBlankToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                else if (m_pptApp.ActivePresentation.ReadOnly == MsoTriState.msoTrue)
                    SaveLocalToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
            }
            catch
            {
            }
        }
        #endregion

        #region SaveBlankToWorkSite
        internal virtual bool SaveBlankToWorkSite(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            // Both flags start true, so every path below that leaves them alone reports the save
            // as taken over.
            handled = true;
            CancelDefault = true;

            try
            {
                // Without a normal connection, both flags go back to false and the method returns
                // false.
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;

                    return false;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                WSFile wsNewFile = new WSFile();
                bool theAddinIsInPassiveMode = false;

                // A false return means no target was chosen. Passive mode reported by the call
                // also aborts. handled becomes false and CancelDefault takes the passive flag:
                // true when passive mode was reported, false when the request was only declined.
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref wsNewFile, ref theAddinIsInPassiveMode)
                  ||
                    theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    handled = false;
                    CancelDefault = theAddinIsInPassiveMode;
                    return false;
                }

                // save
                int fileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // The index chosen through GetFilePathForNewDocument selects the format.
                // SaveDocumentAs saves under the new path and refreshes the caption.
                // wsCurrentFile.Object is cleared afterwards so the WSFile no longer refers to the
                // presentation.
                bool doneOne = SaveDocumentAs(document, wsNewFile.FullName, fileFormat);

                wsCurrentFile.Object = null;

                if (!doneOne)
                    return false;

                // checkin
                theAddinIsInPassiveMode = false;
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                // On a failed check-in, the auxiliary files for the new path are deleted and an
                // error is shown. The presentation stays saved locally under the new path.
                bool checkInStatus = wsCheckinDoc2.CheckinNewDocument(ref theAddinIsInPassiveMode);
                if (!checkInStatus)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                    System.Windows.Forms.MessageBox.Show(
                        "Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // After check-in, the checkin object points at the new file, a close request is
                // registered for it, the UI is refreshed, the status flag is cleared and the
                // object's cache is merged into the global cache.
                wsCheckinDoc.ActiveFile = wsNewFile;
                _wsCmdMgr.RequestClose(wsNewFile.FullName, wsNewFile.ReadOnly, false, false, false);
                _wsCmdMgr.OnStartUpdateUI();

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region SaveLocalToWorkSite
        internal virtual bool SaveLocalToWorkSite(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            // Entry point for a saved presentation that goes to WorkSite as a new document. It
            // builds the WSFile with the current name and read-only state and passes a null
            // checkin object and index -1 to the overload, which gets both from
            // GetFilePathForNewDocument.
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;

                    return false;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveLocalToWorkSite(document, wsCurrentFile,
                    wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }

        /// <summary>
        /// Same save and check-in sequence as SaveBlankToWorkSite, plus SetLastLocalSavedTime for
        /// the new file. When the path request is declined or passive mode is reported, it returns
        /// false with handled and CancelDefault left true.
        /// </summary>
        internal virtual bool SaveLocalToWorkSite(Ppt.Presentation document,
            WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // Find out if this should be saved locally or to the WorkSite
                WSFile wsNewFile = new WSFile();
                bool theAddinIsInPassiveMode = false;

                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref wsNewFile, ref theAddinIsInPassiveMode)
                    ||
                    theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // save
                int fileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                bool doneOne = SaveDocumentAs(document, wsNewFile.FullName, fileFormat);
                wsCurrentFile.Object = null;

                if (!doneOne)
                    return false;

                // checkin
                theAddinIsInPassiveMode = false;
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                bool checkInStatus = wsCheckinDoc2.CheckinNewDocument(ref theAddinIsInPassiveMode);
                if (!checkInStatus)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                    System.Windows.Forms.MessageBox.Show(
                        "Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                wsCheckinDoc.ActiveFile = wsNewFile;
                _wsCmdMgr.RequestClose(wsNewFile.FullName, wsNewFile.ReadOnly, false, false, false);
                _wsCmdMgr.OnStartUpdateUI();

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region SaveWorkSiteAsNewDocument
        internal virtual bool SaveWorkSiteAsNewDocument(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            // Entry point for saving a WorkSite presentation as a new document. It checks the
            // connection and builds the WSFile, then hands over to the overload with a null
            // checkin object and index -1.
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;

                    return false;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewDocument(document, wsCurrentFile,
                    wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves under a new-document path and checks it in. It re-registers the close request for
        /// the original file according to the version rules, and registers the new file only if
        /// check-in succeeded.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Ppt.Presentation document,
           WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // get the new document file details 
                WSFile wsNewFile = new WSFile();
                bool theAddinIsInPassiveMode = false;
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref wsNewFile, ref theAddinIsInPassiveMode)
                    ||
                    theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // save
                int fileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool doneOne = SaveDocumentAs(document, wsNewFile.FullName, fileFormat);
                wsCurrentFile.Object = null;

                if (!doneOne)
                    return false;

                // checkin
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                theAddinIsInPassiveMode = false;
                // The check-in result is kept and used only after the bookkeeping below, which
                // runs either way.
                bool checkInStatus = wsCheckinDoc2.CheckinNewDocument(ref theAddinIsInPassiveMode);

                // should do the following operations, whether check-in status is true or not
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                // The original file's close request is dropped and registered again below, with
                // the third RequestClose flag chosen by the version rules.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // The flag is true when the version control info for the original is 1, when
                // preserve-old-version is 2, or when preserve-old-version is 1 and either the file
                // is unmodified (0) or the new-version flag is on. Example: preserve 1, modified
                // (1) and flag off give false.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1
                        && (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0
                            || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }

                // At this point document.FullName is already the new path, because SaveDocumentAs
                // renamed the presentation. The auxiliary files removed are therefore those of the
                // new local file, and the message quotes its Name.
                if (!checkInStatus)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string message = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(message, document.Name),
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = wsNewFile;
                _wsCmdMgr.RequestClose(wsNewFile.FullName, wsNewFile.ReadOnly, false, false, false);
                _wsCmdMgr.OnStartUpdateUI();

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region SaveWorkSiteAsNewVersion
        internal virtual bool SaveWorkSiteAsNewVersion(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;

                    return false;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewVersion(document, wsCurrentFile,
                    wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }

        /// <summary>
        /// Same flow as SaveWorkSiteAsNewDocument, but with GetFilePathForNewVersion and
        /// CheckinNewVersion, preceded by the conditional replace-original step.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Ppt.Presentation document,
            WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // With preserve-old-version 1, a modified file and the new-version flag off, the
                // current content first replaces the original on the server. If that fails, no
                // version is created. The entry point without a checkin object gets one set up
                // here as for replacing the original.
                if (_miscUtils.GetPreserveOldVersionInfo() == 1
                    && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 1
                    && _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)
                    && ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.eReplaceOriginal)
                        || !SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc,
                        ref CancelDefault, ref handled)))
                    return false;

                WSFile wsNewFile = new WSFile();
                bool theAddinIsInPassiveMode = false;
                // wsCheckinDoc may already be set by the replace-original step above, through the
                // ref argument of GetDocumentReplaceOriginalOption.
                if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref wsNewFile, ref theAddinIsInPassiveMode)
                    ||
                    theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // save
                int fileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                bool doneOne = SaveDocumentAs(document, wsNewFile.FullName, fileFormat);
                wsCurrentFile.Object = null;

                if (!doneOne)
                    return false;

                // checkin
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                theAddinIsInPassiveMode = false;
                // The close request for the original file is re-registered whatever this returns,
                // following the same rules as for a new document.
                bool checkInStatus = wsCheckinDoc2.CheckinNewVersion(ref theAddinIsInPassiveMode);

                // should do the following operations, whether check-in status is true or not
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1
                        && (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0
                            || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }

                // Here too document.FullName is the new version's local path, so its auxiliary
                // files are removed and its Name is quoted.
                if (!checkInStatus)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);

                    string message = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                   
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(message, document.Name),
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = wsNewFile;
                _wsCmdMgr.RequestClose(wsNewFile.FullName, wsNewFile.ReadOnly, false, false, false);
                _wsCmdMgr.OnStartUpdateUI();

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region SaveWorkSiteReplaceOriginal
        /// <summary>
        /// Entry point for saving over the checked-out original. The command manager must answer
        /// eReplaceOriginal; any other disposition returns false with handled and CancelDefault
        /// left true.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;

                EnumCheckinDisposition enumCheckinDisposition =
                   _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc);

                if (enumCheckinDisposition != EnumCheckinDisposition.eReplaceOriginal)
                {
                    return false;
                }

                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc,
                    ref CancelDefault, ref handled);
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }

        /// <summary>
        /// bSaveDoc false skips the local Save. SaveWorkSiteAsNewVersion passes false, while the
        /// entry point above and SaveWorkSiteDocumentAs pass true. On success, the local save time
        /// is recorded and the cache merged.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Ppt.Presentation document, bool bSaveDoc,
            IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                if (bSaveDoc)
                    document.Save();

                // Both the check-in option and the disposition are set on the checkin object
                // before CheckinReplaceOriginal is called.
                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.eReplaceOriginalCheckout;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.eReplaceOriginal;


                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                bool theAddinIsInPassiveMode = false;
                bool checkInStatus = wsCheckinDoc2.CheckinReplaceOriginal(ref theAddinIsInPassiveMode);
                if (!checkInStatus)
                {
                    System.Windows.Forms.MessageBox.Show(
                        "Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Recorded for the unchanged full name, since replacing the original keeps the
                // same local path.
                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region OnFileSaveAs (Ctrl + Shift + S)
        /// <summary>
        /// True when any protected-view window reports Active. The save and close entry points
        /// return early in that case.
        /// </summary>
        internal virtual bool IsProtectedViewActivated()
        {
            bool retval = false;

            foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow window
              in m_pptApp.ProtectedViewWindows)
            {
                if (window.Active == MsoTriState.msoTrue)
                {
                    retval = true;
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Routes Save As: never-saved presentations to SaveBlankToWorkSite, and WorkSite documents
        /// to SaveWorkSiteDocumentAs. Other local files go to SaveLocalDocumentAs when new
        /// documents may be saved as new versions, and to SaveLocalToWorkSite otherwise. The early
        /// returns match OnFileSave, and exceptions are only logged.
        /// </summary>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            try
            {
                if (IsProtectedViewActivated() == true)
                    return;

                if (m_pptApp.Presentations.Count == 0)
                    return;

                if (IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation))
                    return;

                if (_miscUtils.IsPassiveMode())
                    return;

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eLogoffPending)
                    return;



                if (String.IsNullOrEmpty(m_pptApp.ActivePresentation.Path))
                    SaveBlankToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                else if (_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName)) // Workisite-aware
                    SaveWorkSiteDocumentAs(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                else if (_miscUtils.AllowSaveNewDocumentsAsNewVersions())
                    SaveLocalDocumentAs(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                else
                    SaveLocalToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
            }
            catch (Exception exp)
            {

                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
        }

        /// <summary>
        /// GetDocumentSaveAsOption returns the disposition and fills in the checkin object and
        /// format index, which go on to the matching save routine. Passive mode returns at once. A
        /// disposition other than new document, replace original or version leads to no save, with
        /// handled and CancelDefault left true.
        /// </summary>
        internal virtual void SaveWorkSiteDocumentAs(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                bool theAddinIsInPassiveMode = false;

                EnumCheckinDisposition enumCheckinDisposition =
                   _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref theAddinIsInPassiveMode);

                if (theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (enumCheckinDisposition == EnumCheckinDisposition.eNewDocument)
                {
                    SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                        ref CancelDefault, ref handled);
                }
                else if (enumCheckinDisposition == EnumCheckinDisposition.eReplaceOriginal)
                {
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc,
                        ref CancelDefault, ref handled);
                }
                else if (enumCheckinDisposition == EnumCheckinDisposition.eVersion)
                {
                    SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                        ref CancelDefault, ref handled);
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
        }

        /// <summary>
        /// For a local, non-WorkSite file only new-document and version dispositions lead to a
        /// save. Any other result, including replace original, falls through with both flags left
        /// true.
        /// </summary>
        internal virtual void SaveLocalDocumentAs(Ppt.Presentation document,
            ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
                if (connectMode != EnumApplicationMode.eNormalConnect)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                // Find out if this should be saved locally or to the WorkSite
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                bool theAddinIsInPassiveMode = false;

                // Find out if this should be saved locally or to the WorkSite
                EnumCheckinDisposition enumCheckinDisposition =
                   _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref theAddinIsInPassiveMode);
                if (theAddinIsInPassiveMode)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (enumCheckinDisposition == EnumCheckinDisposition.eNewDocument)
                {
                    SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                        ref CancelDefault, ref handled);
                }
                else if (enumCheckinDisposition == EnumCheckinDisposition.eVersion)
                {
                    SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex,
                        ref CancelDefault, ref handled);
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
        }

        /// <summary>
        /// Unlike SaveWorkSiteAsNewVersion, no replace-original step runs here and the original
        /// file's close request is not changed. Only the new file is registered, after a successful
        /// check-in.
        /// </summary>
        internal virtual bool SaveLocalAsNewVersion(Ppt.Presentation document,
            WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile wsNewFile = new WSFile();
                bool theAddinIsInPassiveMode = false;
                // The path request is evaluated before wsCurrentFile.Object is cleared, because
                // the request may still need the presentation object.
                bool success =
                    _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc,
                        ref lSaveAsTypesIndex, ref wsNewFile, ref theAddinIsInPassiveMode);
                wsCurrentFile.Object = null; // release ref count
                if (!success || theAddinIsInPassiveMode)
                    return false;

                // save
                int fileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                bool doneOne = SaveDocumentAs(document, wsNewFile.FullName, fileFormat);
                wsCurrentFile.Object = null; // release ref count

                if (!doneOne)
                    return false;

                // checkin
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                theAddinIsInPassiveMode = false;
                bool checkInStatus = wsCheckinDoc2.CheckinNewVersion(ref theAddinIsInPassiveMode);
                if (!checkInStatus)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string message =  "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(message, document.Name),
                        Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                wsCheckinDoc.ActiveFile = wsNewFile;
                _wsCmdMgr.RequestClose(wsNewFile.FullName, wsNewFile.ReadOnly, false, false, false);
                _wsCmdMgr.OnStartUpdateUI();

                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
            }
            return false;
        }
        #endregion

        #region OnCloseDocument
        /// <summary>
        /// Decides what happens to unsaved work when a presentation closes. handled starts true, so
        /// early returns for protected view, no presentations or an embedded presentation report
        /// the close as handled without changing CancelClose. Passive mode and a pending logoff
        /// report it as unhandled. Any exception cancels the close.
        /// </summary>
        internal virtual void OnCloseDocument(Ppt._Presentation Doc,
            ref bool CancelClose, ref bool handled)
        {
            handled = true;

            try
            {
                if (IsProtectedViewActivated() == true)
                    return;

                if (m_pptApp.Presentations.Count == 0)
                    return;

                if (IsOperatingInsideOtherContainer(Doc))
                    return;

                if (_miscUtils.IsPassiveMode())
                {
                    handled = false;
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eLogoffPending)
                {
                    handled = false;
                    return;
                }

                // RFC1064 - ignore cancelled slidesshow or unsaved template document
                if (!IsDocumentVisible(Doc))
                    return;

                // Order matters. An empty Path is checked first, so a never-saved presentation is
                // treated as blank even if it is read-only. A writable local non-WorkSite file
                // matches no branch and closes with handled still true.
                if (String.IsNullOrEmpty(Doc.Path))
                    CloseBlankDocument(Doc, ref CancelClose, ref handled);
                else if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                    CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
                else if (Doc.ReadOnly == MsoTriState.msoTrue)
                    CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
            }
            catch
            {
                // Any failure keeps the presentation open instead of risking lost work.
                CancelClose = true;
            }
        }

        /// <summary>
        /// Visibility is that of the whole application, not of one window.
        /// </summary>
        internal virtual bool IsDocumentVisible(Ppt._Presentation Doc)
        {
            if (Doc.Application.Visible != MsoTriState.msoTrue)
                return false;

            return true;
        }

        /// <summary>
        /// An already-saved blank presentation closes with nothing further. Otherwise, with a
        /// normal connection, No discards the changes by marking it saved, and Yes saves it to
        /// WorkSite and cancels the close if that fails. Any other answer changes nothing.
        /// </summary>
        internal virtual void CloseBlankDocument(Ppt._Presentation Doc,
            ref bool CancelClose, ref bool handled)
        {
            if (Doc.Saved == MsoTriState.msoTrue)
                return;

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
            if (connectMode != EnumApplicationMode.eNormalConnect)
            {
                handled = false;
                return;
            }

            // Prompt to saved to WorkSite or locally
            DialogResult iDialogResult = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);
            if (iDialogResult == DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (iDialogResult == DialogResult.Yes)
            {
                // A local cancel flag takes SaveBlankToWorkSite's CancelDefault, so only the
                // boolean result decides CancelClose. handled is passed through and may be set to
                // false.
                bool cancel = false;
                if (!SaveBlankToWorkSite(Doc as Ppt.Presentation, ref cancel, ref handled))
                {
                    CancelClose = true;
                }
            }
        }

        /// <summary>
        /// Same prompt and flags as CloseBlankDocument, but Yes saves through SaveLocalToWorkSite
        /// to a new WorkSite document.
        /// </summary>
        internal virtual void CloseReadonlyDocument(Ppt._Presentation Doc,
            ref bool CancelClose, ref bool handled)
        {
            if (Doc.Saved == MsoTriState.msoTrue)
                return;

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
            if (connectMode != EnumApplicationMode.eNormalConnect)
            {
                handled = false;
                return;
            }


            // Prompt to saved to WorkSite or locally
            DialogResult iDialogResult = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);
            if (iDialogResult == DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (iDialogResult == DialogResult.Yes)
            {
                bool cancel = false;
                if (!SaveLocalToWorkSite(Doc as Ppt.Presentation, ref cancel, ref handled))
                {
                    CancelClose = true;
                }
            }
        }

        /// <summary>
        /// The connection is checked before Saved, so without a normal connection even an
        /// unmodified WorkSite document reports the close as unhandled.
        /// </summary>
        internal virtual void CloseWorkSiteDocument(Ppt._Presentation Doc,
            ref bool CancelClose, ref bool handled)
        {
            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectMode = _wsCmdMgr.GetConnectionMode();
            if (connectMode != EnumApplicationMode.eNormalConnect)
            {
                handled = false;
                return;
            }

            if (Doc.Saved != MsoTriState.msoTrue)
                CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
        }

        /// <summary>
        /// Yes chooses the save route: read-only goes to a new document; preserve-old-version 1
        /// with the new-version flag on goes to a new version; anything else is a plain Save in
        /// place. A failed WorkSite save cancels the close, and No marks the presentation saved.
        /// </summary>
        internal virtual void CloseModifiedWorkSiteDocument(Ppt._Presentation Doc,
            ref bool CancelClose, ref bool handled)
        {
            // Prompt to saved to WorkSite or locally
            DialogResult iDialogResult = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);
            if (iDialogResult == DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (iDialogResult == DialogResult.Yes)
            {
                if (Doc.ReadOnly == MsoTriState.msoTrue)
                {
                    bool cancel = false;
                    if (!SaveWorkSiteAsNewDocument(Doc as Ppt.Presentation, ref cancel, ref handled))
                    {
                        CancelClose = true;
                    }
                }
                else if (_miscUtils.GetPreserveOldVersionInfo() == 1
                    && !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
                {
                    bool cancel = false;
                    if (!SaveWorkSiteAsNewVersion(Doc as Ppt.Presentation, ref cancel, ref handled))
                    {
                        CancelClose = true;
                    }
                }
                else
                {
                    Doc.Save();
                }
            }
        }
        #endregion

        #region OnPostActionConvert
        /// <summary>   
        ///     The PostActionConvert event occurs after the user converts a Word 6.0 
        ///     or Word 95 macro/add-in project or a Word 2 or Word 6.0 document, template, 
        ///     workbook, or template to a 2007 Office system format. 
        /// </summary> 
        internal virtual void OnPostActionConvert()
        {
            // For a WorkSite presentation with preserve-old-version 1 and the new-version flag on,
            // the converted file is saved as a new version. Any exception is swallowed.
            try
            {
                if (_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName)
                   && _miscUtils.GetPreserveOldVersionInfo() == 1
                   && !_miscUtils.IsNewVersionFlagOff(m_pptApp.ActivePresentation.FullName)
                   )
                {
                    bool CancelDefault = true;
                    bool Handled = true;
                    SaveWorkSiteAsNewVersion(m_pptApp.ActivePresentation, ref CancelDefault, ref Handled);
                }
            }
            catch { }
        }
        #endregion
        #endregion


        /// <summary>
        /// Shared by the save routines. A target equal to the current name, ignoring case, is
        /// simply saved. Any other target goes through SaveAs in the given format, a link update, a
        /// second Save and a caption refresh. Returns false after showing the error if any step
        /// throws.
        /// </summary>
        internal virtual bool SaveDocumentAs(Ppt.Presentation document, String NewFileName, int fileFormat)
        {
            bool saveStatus = false;
            try
            {
                // fileFormat is ignored for a same-name save, so the presentation keeps its
                // current format.
                if (string.Compare(document.FullName, NewFileName, true) == 0)  // ignore case
                {
                    document.Save();
                }
                else
                {
                    document.SaveAs(NewFileName, (Ppt.PpSaveAsFileType)fileFormat, MsoTriState.msoTriStateMixed);


                    // RFC 2724, SaveAs to different name would not change the links inside the document
                    // So do it manually. SaveAs should have probably modified names of objects embedded
                    // inside Word, but it does not seem to
                    document.UpdateLinks();

                    document.Save();    // workaround for SaveAs (CTRL+SHIFT+S) sometimes doesn't save the doc

                    // Refreshes the caption for the new FullName, which caches the caption under
                    // that name. The entry for the old name is left in place.
                    UpdateWindowCaption(document, false);
                }

                saveStatus = true;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.eLo, exp, String.Empty);
                using (new EnableThemingInScope(true))
                {
                    string message = Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(message,
                        exp.GetType().ToString() + Environment.NewLine + exp.Message,
                        ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return saveStatus;
        }
    }
}
