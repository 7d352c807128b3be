/*
 * Connects to a running PowerPoint application as a COM event sink and links each presentation's
 * life cycle to the document store reached through WSCommandManager. SetupConnection must run
 * first: it stores the application in m_pptApp, which nearly every other member reads, and advises
 * the connection point so the DispId-tagged handlers start receiving events. Each handler brackets
 * its work between EnterOfficeEventHandling and LeaveOfficeEventHandling and releases the COM
 * arguments it was given. Open, activate, save and close events connect sessions, register close
 * requests and keep window captions cached in m_captionHash by full path. The internal Save*,
 * Close* and Insert* methods route the user's save, save-as, close and insert commands through
 * dialogs and checkin objects from the command manager, then hand the saved file back with
 * RequestClose.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
    using Com.weldaVo.WorkSiteOfficeAddins.Properties;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Win32;
    using System.Linq;

    /// <summary>
    /// Receives PowerPoint application events and carries out save, close, open and insert commands
    /// for the current PowerPoint instance; Dispose only removes the event advise and leaves
    /// m_pptApp to OnDisconnection.
    /// </summary>
    public class ConnectPowerPoint : IPptEvents10, IDisposable
    {
        /// <summary>
        /// Application being watched. It is set in SetupConnection and cleared in OnDisconnection,
        /// so SetupConnection must come before, and OnDisconnection after, any member that
        /// dereferences it without a null check.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Application m_pptApp;

        /// <summary>
        /// Command manager passed to the constructor; it supplies connection mode, session
        /// connection, save-path dialogs, close requests, extensibility events and UI refresh for
        /// everything below.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        /// <summary>
        /// Helper that answers per-path questions: whether a path is a recognised document
        /// (IsWorkSiteDocument), whether it is read-only, and the should-not-be-checked-in mark
        /// that InsertLink sets and PresentationOpen reads.
        /// </summary>
        private FileUtil _fileUtil;
        /// <summary>
        /// Connection point for the application's event interface, found in SetupConnection and
        /// released and nulled in RemoveConnection.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// Advise cookie from Advise; zero means not connected. SetupConnection returns early when
        /// it is non-zero and RemoveConnection does nothing when it is zero, so repeated calls of
        /// either are harmless.
        /// </summary>
        int m_Cookie;

        /// <summary>
        /// Settings helper taken from the command manager: passive mode, version-preservation
        /// setting, new-version flag, save prompts and auxiliary-file cleanup. FileSaveOnClose
        /// fetches it again if it is null.
        /// </summary>
        private MiscUtils _miscUtils;
        /// <summary>
        /// While true, PresentationBeforeSave skips OnFileSaveDocument; the constructor starts it
        /// at false.
        /// </summary>
        private bool m_boolDocumentChangingNames;

        /// <summary>
        /// Caption text per presentation, keyed by FullName, so OnOpenDocument is asked only once
        /// per path. UpdateWindowCaption and the two protected-view handlers add entries; only
        /// UpdateWindowCaption with bClose removes them. After a SaveAs to a new path, the new
        /// FullName gets its own entry the next time the caption is built.
        /// </summary>
        private Hashtable m_captionHash;

        // WorkSite PowerPoint PowerPointSaveAsTypes dropdown box index
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION = 0;
        private const int POWERPOINTXPSAVEFORMATINDEX_WEB_ARCHIVE = 1;

        private const int POWERPOINTXPSAVEFORMATINDEX_POWER_POINT_7 = 2;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRESENTATION_97_2002 = 3;
        private const int POWERPOINTXPSAVEFORMATINDEX_PRES_FOR_REVIEW = 4;

        private const int POWERPOINTXPSAVEFORMATINDEX_TEMPLATE = 5;
        private const int POWERPOINTXPSAVEFORMATINDEX_SHOW = 6;

        private const int POWERPOINT2000SAVEFORMATINDEX_PRESENTATION = 0;
        private const int POWERPOINT2000SAVEFORMATINDEX_POWER_POINT_7 = 1;
        private const int POWERPOINT2000SAVEFORMATINDEX_PRESENTATION_97_2000 = 2;
        private const int POWERPOINT2000SAVEFORMATINDEX_POWERPOINT_4 = 3;
        private const int POWERPOINT2000SAVEFORMATINDEX_TEMPLATE = 4;
        private const int POWERPOINT2000SAVEFORMATINDEX_SHOW = 5;
        private const int POWERPOINT2000SAVEFORMATINDEX_TIFF = 6;

        /// <summary>
        /// Positions in the twelve-entry Save-as-type list built by
        /// GetPowerPointPresentationSaveTypes. GetPowerPointPresentationSaveFormat maps each
        /// position back to a PpSaveAsFileType, so the labels, the extensions and this numbering
        /// must stay in the same order.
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

        /// <summary>
        /// Extensions without the leading dot. GetPowerPointPresentationSaveTypes compares them
        /// ignoring case; the short mht and htm forms are only accepted as input there, while
        /// extensions[] always holds the long forms.
        /// </summary>
        private const string PPT_EXTENSION_PPTX = "pptx";
        private const string PPT_EXTENSION_PPTM = "pptm";
        private const string PPT_EXTENSION_PRESENTATION = "ppt";
        private const string PPT_EXTENSION_POTX = "potx";
        private const string PPT_EXTENSION_POTM = "potm";
        private const string PPT_EXTENSION_TEMPLATE = "pot";
        private const string PPT_EXTENSION_PPSX = "ppsx";
        private const string PPT_EXTENSION_PPSM = "ppsm";
        private const string PPT_EXTENSION_SHOW = "pps";
        private const string PPT_EXTENSION_XML = "xml";
        private const string PPT_EXTENSION_WEB_ARCHIVE_SHORT = "mht";
        private const string PPT_EXTENSION_WEB_ARCHIVE = "mhtml";
        private const string PPT_EXTENSION_HTML_SHORT = "htm";
        private const string PPT_EXTENSION_HTML = "html";

        /// <summary>
        /// Caption length cap used by UpdateWindowCaption. The read-only suffix is added before the
        /// cap is applied, and the application-name suffix after it.
        /// </summary>
        private const int MAX_POWERPOINT_CAPTION = 200;

        /// <summary>
        /// Only gathers helpers and starts with empty state; nothing is wired to PowerPoint until
        /// SetupConnection is called with the application.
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

        #region IPptEvents10 Members

        /// <summary>
        /// Each handler carries the DispId of the matching event on PowerPoint's application event
        /// interface, which is how the connection point dispatches to it. Handlers with no work of
        /// their own still bracket the call with Enter/LeaveOfficeEventHandling and release every
        /// COM argument. That way its runtime callable wrapper does not hold the PowerPoint object
        /// until garbage collection.
        /// </summary>
        [DispId(2001)]
        public virtual void WindowSelectionChange(Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// This event passes no COM object, so only the event-handling bracket runs.
        /// </summary>
        [DispId(2002)]
        public virtual void WindowBeforeRightClick(ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2003)]
        public virtual void WindowBeforeDoubleClick(Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Runs as a presentation closes. It decides whether to skip the close entirely, offers to
        /// store untitled or read-only presentations with unsaved changes, then raises the
        /// properties-bar destroy event, refreshes the UI on older versions and updates the caption
        /// with the close flag set.
        /// </summary>
        [DispId(2004)]
        public virtual void PresentationClose(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // FullName is read up front because the Word scan compares against it and the prompt
            // shows it.
            string strPresName = Pres.FullName;

            // Starts as the application's visibility. A hidden PowerPoint leaves it msoFalse; a
            // visible one keeps msoTrue unless the scan below finds this presentation embedded in
            // an open Word document.
            MsoTriState preventdeletingFile = m_pptApp.Visible;

            if (preventdeletingFile == MsoTriState.msoTrue)
            {
                Microsoft.Office.Interop.Word._Application wordApp = null;
                try
                {
                    // GetActiveObject throws when no Word instance is registered as running; the
                    // catch turns that into null and the scan is skipped.
                    wordApp = (Microsoft.Office.Interop.Word._Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Word.Application");
                }
                catch (Exception)
                {
                    wordApp = null;
                }

                if (wordApp != null)
                {
                    // Looks through every open Word document's inline shapes for an embedded OLE
                    // object whose presentation has exactly the same FullName (case-sensitive
                    // CompareTo) as the one closing.
                    foreach (Microsoft.Office.Interop.Word._Document WordDoc in wordApp.Documents)
                    {
                        string strDocFullName = WordDoc.FullName;
                        foreach (Microsoft.Office.Interop.Word.InlineShape oleObject in WordDoc.InlineShapes)
                        {
                            Microsoft.Office.Interop.Word.WdInlineShapeType shapeType = oleObject.Type;
                            if (shapeType == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
                            {
                                Microsoft.Office.Interop.Word.OLEFormat wordOleFormat = oleObject.OLEFormat;
                                Microsoft.Office.Interop.PowerPoint._Presentation doc = wordOleFormat.Object as Microsoft.Office.Interop.PowerPoint._Presentation;
                                if (doc != null)
                                {
                                    if (doc.FullName.CompareTo(strPresName) == 0)
                                    {
                                        preventdeletingFile = MsoTriState.msoFalse;
                                        ComRelease(doc);
                                        // This break only leaves the shape loop; the check below
                                        // then leaves the document loop, so the scan stops at the
                                        // first match.
                                        break;
                                    }

                                    ComRelease(doc);
                                }
                            }
                        }

                        if (preventdeletingFile == MsoTriState.msoFalse)
                        {
                            break;
                        }
                    }
                }
            }

            // In active mode, an unsaved presentation that is hidden or embedded in Word is
            // released and the handler returns here. It is not prompted, no destroy event is
            // raised and the caption is left alone. Example: Visible false and Saved false, not
            // passive, means return here.
            if (preventdeletingFile == MsoTriState.msoFalse && Pres.Saved == MsoTriState.msoFalse && !_miscUtils.IsPassiveMode())
            {
                ComRelease(Pres);
                if (_wsCmdMgr != null)
                    _wsCmdMgr.LeaveOfficeEventHandling();
                return;
            }

            // A name with no path separator counts as untitled (IsDocumentNew). An untitled or
            // read-only presentation cannot be saved in place, so if it has changes the user is
            // asked whether to store it.
            if (IsDocumentNew(strPresName) || FileReadOnly(Pres.FullName))
            {
                if (Pres.Saved == MsoTriState.msoFalse && !_miscUtils.IsPassiveMode())
                {
                    DialogResult result = MessageBox.Show(LocalizableResources.IDS_MSG_PROMPT_SAVETOWORKSITEONCLOSE.Replace("%1", strPresName), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    bool Cancel = true;
                    if (result == DialogResult.Yes)
                    {
                        // The connection is made before FileSaveOnClose, whose zero result means
                        // storing the presentation as a new document.
                        _wsCmdMgr.SnapConnect();
                        FileSaveOnClose(Pres, ref Cancel);
                    }
                    else
                    {
                        // Answering No marks the presentation as saved, so it no longer counts as
                        // having pending changes.
                        Pres.Saved = MsoTriState.msoTrue;
                    }
                }
            }



            // Reached for every close not cut short above, whatever the prompt answer was.
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseDestroyEvent(Pres);

            // Only versions before 2010, as reported by MiscUtils.IsPowerPoint2010OrLater, get the
            // UI refresh on close.
            if (!MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
            {
                _wsCmdMgr.OnStartUpdateUI();
            }

            // The close flag removes this path's cached caption and may put the application
            // caption back to its default.
            UpdateWindowCaption(Pres, true);

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2005)]
        public virtual void PresentationSave(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Rebuilds the caption after a save so the read-only marker and any new name show; an
            // unchanged path reuses its cached text.
            UpdateWindowCaption(Pres, false);

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// For a visible application and a presentation with a path that IsWorkSiteDocument
        /// accepts, this connects the session for that path, removes it from the left-out files and
        /// registers a close request.
        /// </summary>
        [DispId(2006)]
        public virtual void PresentationOpen(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            // Switching stays suspended until ResumeSwitchManager below. That call runs after the
            // try even on failure, because the empty catch swallows every exception.
            wsApp.SuspendSwitchManager();

            try
            {
                // Untitled presentations and a hidden application are skipped; only a visible
                // application and a presentation with a saved location go further.
                if (m_pptApp.Visible == MsoTriState.msoTrue && Pres.Path != "")
                {
                    bool isWSDoc = _fileUtil.IsWorkSiteDocument(Pres.FullName);
                    if (isWSDoc)
                    {
                        _wsCmdMgr.SnapConnect();
                        _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);
                        _wsCmdMgr.RemoveFileFromLeftoutFiles(Pres.FullName);

                        // Paths marked by SetShouldNotBeCheckedIn, as InsertLink marks its link
                        // source, get no close request. The others are registered, with the
                        // presentation's read-only state as the second argument.
                        if (!_fileUtil.ShouldNotBeCheckedIn(Pres.FullName))
                        {
                            _wsCmdMgr.RequestClose(Pres.FullName, (Pres.ReadOnly == MsoTriState.msoTrue) ? true : false, false, false, false, false, true);
                        }

                        LogHelper.Debug(LocalizableResources.IDS_LOG_CLOSINGMESSAGE.Replace("%1", Pres.FullName));
                    }
                }
            }
            catch { }
            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        /// <summary>
        /// Sets Application.Caption for pres, or for the active presentation when pres is null; a
        /// presentation fetched here is released at the end. With bClose it forgets the cached
        /// caption and, below major version 15, restores the default caption once no other
        /// presentation has a window. Otherwise it builds the caption from the cache or from
        /// OnOpenDocument.
        /// </summary>
        internal virtual void UpdateWindowCaption(Microsoft.Office.Interop.PowerPoint._Presentation pres, bool bClose)
        {
            bool releasePresObjetc = false;

            Microsoft.Office.Interop.PowerPoint.Presentations presentations = m_pptApp.Presentations;

            int officeVersionPowerPoint = POWERPOINT2007FORMATINDEX_MHTML;
            try
            {
                // Only the text before the first dot is converted. A Version of "15.0" gives 15; a
                // string with no dot, or text that does not convert, leaves the initial value.
                String version = m_pptApp.Version;

                int sep = version.IndexOf('.');
                if (sep > 0)
                {
                    string majorVersion = version.Substring(0, sep);
                    officeVersionPowerPoint = (int)Convert.ChangeType(majorVersion, typeof(int));
                }
            }
            catch { }

            // With presentations open the caption is derived from one of them. With none open it
            // is the default text below version 15 and empty from 15 on.
            if (presentations.Count > 0)
            {
                if (pres == null)
                {
                    // Falls back to the active presentation; if there is none, the caption is left
                    // unchanged.
                    pres = m_pptApp.ActivePresentation;
                    if (pres != null)
                    {
                        releasePresObjetc = true;
                    }
                    else
                    {
                        return;
                    }
                }

                string worksiteCaption = string.Empty;

                // FullName is the cache key, so two open presentations with the same file name in
                // different folders keep separate captions.
                object key = pres.FullName;

                if (bClose)
                {
                    if (m_captionHash.ContainsKey(key))
                    {
                        m_captionHash.Remove(key);
                    }

                    bool hasVisiblePres = false;

                    // Searches for any other open presentation that has at least one window.
                    // Presentations are told apart by Name, case-sensitively, and the first one
                    // found ends the search.
                    foreach (Microsoft.Office.Interop.PowerPoint._Presentation presTemp in presentations)
                    {
                        Microsoft.Office.Interop.PowerPoint.DocumentWindows tempWindows = null;
                        Microsoft.Office.Interop.PowerPoint.DocumentWindow tempWin = null;

                        try
                        {
                            tempWindows = presTemp.Windows;

                            if (tempWindows.Count > 0)
                            {
                                tempWin = tempWindows[1];

                                Microsoft.Office.Interop.PowerPoint.PpWindowState presState = tempWin.WindowState;
                                if (0 != string.Compare(pres.Name, presTemp.Name))
                                {
                                    hasVisiblePres = true;
                                    break;
                                }
                            }
                        }
                        catch
                        { }
                        finally
                        {
                            // Window objects are released for each presentation visited, including
                            // when reading them threw.
                            ComRelease(tempWin);
                            ComRelease(tempWindows);
                        }
                    }

                    // The default caption comes back only when no other windowed presentation
                    // remains and the major version is below 15.
                    if (!hasVisiblePres && officeVersionPowerPoint < 15)
                    {
                        m_pptApp.Caption = LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;
                    }
                }
                else
                {
                    // A cached caption is reused. Otherwise OnOpenDocument is asked (third
                    // argument true here, false in the protected-view handlers), and its answer is
                    // cached, or pres.Name when it returns null or empty.
                    if (m_captionHash.ContainsKey(key))
                    {
                        worksiteCaption = m_captionHash[key].ToString();
                    }
                    else
                    {
                        worksiteCaption = _wsCmdMgr.OnOpenDocument(pres.FullName, pres, true);
                        if (string.IsNullOrEmpty(worksiteCaption))
                        {
                            worksiteCaption = pres.Name;
                            object value = pres.Name;
                            m_captionHash.Add(key, value);
                        }
                        else
                        {
                            m_captionHash.Add(key, worksiteCaption);

                        }
                    }

                    if (!string.IsNullOrEmpty(worksiteCaption))
                    {
                        if (pres.ReadOnly == MsoTriState.msoTrue)
                        {
                            // The localized read-only marker is appended in brackets before the
                            // length cap is applied.
                            worksiteCaption = worksiteCaption + " [" + LocalizableResources.IDS_READ_ONLY + "]";
                        }

                        // Example: a 195-character caption plus a read-only marker longer than
                        // five characters is cut back to 200, so part of the marker is lost.
                        if (worksiteCaption.Length > MAX_POWERPOINT_CAPTION)
                        {
                            worksiteCaption = worksiteCaption.Substring(0, MAX_POWERPOINT_CAPTION);
                        }

                        // From version 15 on the caption is the document text alone; earlier
                        // versions also get " - " and the default application caption, added after
                        // the cap so it is never cut.
                        if (officeVersionPowerPoint < 15)
                        {
                            worksiteCaption = worksiteCaption + " - " + LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;
                        }
                        m_pptApp.Caption = worksiteCaption;
                    }
                }
            }
            else if (officeVersionPowerPoint < 15)
            {
                m_pptApp.Caption = LocalizableResources.POWERPOINT_DEFAULT_APPLICATION_CAPTION;
            }
            else
            {
                m_pptApp.Caption = "";
            }

            // Only a presentation fetched from ActivePresentation here is released; one passed in
            // by the caller is left to the caller.
            if (releasePresObjetc)
            {
                ComRelease(pres);
            }

            ComRelease(presentations);
        }

        [DispId(2007)]
        public virtual void NewPresentation(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2008)]
        public virtual void PresentationNewSlide(Microsoft.Office.Interop.PowerPoint.Slide Sld)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sld);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Raises the properties-bar activate event, then for a visible application and a saved
        /// presentation that IsWorkSiteDocument accepts, connects the session for its path, and
        /// finally refreshes the caption.
        /// </summary>
        [DispId(2009)]
        public virtual void WindowActivate(Microsoft.Office.Interop.PowerPoint._Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Raised before the visibility and path checks, so hidden or untitled presentations
            // also reach the properties bar.
            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseActivateEvent(Pres);

            MsoTriState visible = m_pptApp.Visible;

            // Untitled presentations and a hidden application skip session connection but still
            // get a caption update.
            if (visible == MsoTriState.msoTrue && Pres.Path != "")
            {
                if (_fileUtil.IsWorkSiteDocument(Pres.FullName))
                {
                    _wsCmdMgr.SnapConnect();
                    _wsCmdMgr.ConnectAnyRegisteredSession(Pres.FullName);
                }
            }

            UpdateWindowCaption(Pres, false);

            ComRelease(Pres);
            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2010)]
        public virtual void WindowDeactivate(Microsoft.Office.Interop.PowerPoint._Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
		{
			if (_wsCmdMgr != null)
				_wsCmdMgr.EnterOfficeEventHandling();

            // Deactivation needs no work beyond releasing the presentation and window wrappers.
            ComRelease(Pres);
            ComRelease(Wn);

			if (_wsCmdMgr != null)
				_wsCmdMgr.LeaveOfficeEventHandling();
		}

        [DispId(2011)]
        public virtual void SlideShowBegin(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Slide-show events are not handled; only their window or presentation arguments are
            // released.
            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2012)]
        public virtual void SlideShowNextBuild(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2013)]
        public virtual void SlideShowNextSlide(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2014)]
        public virtual void SlideShowEnd(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Sends printing of a recognised presentation through the command manager and the
        /// extensibility before-print events, under a suspended switch manager.
        /// </summary>
        [DispId(2015)]
        public virtual void PresentationPrint(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            MsoTriState visible = m_pptApp.Visible;

            if (visible == MsoTriState.msoTrue)
            {
                // A presentation embedded in another container keeps PowerPoint's own print
                // handling, as do unrecognised ones and those the command manager says need no
                // print handling.
                if (IsOperatingInsideOtherContainer(Pres))
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                bool docProcessed = false;
                bool bCancelDefault = false;
                bool useAltPrint = true;

                bool isWSDoc = _fileUtil.IsWorkSiteDocument(Pres.FullName);
                if (!isWSDoc)
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                // IsHandlePrintJobRequired may also change useAltPrint through its ref argument.
                if (!_wsCmdMgr.IsHandlePrintJobRequired(Pres, true, ref useAltPrint))
                {
                    if (_wsCmdMgr != null)
                        _wsCmdMgr.LeaveOfficeEventHandling();
                    return;
                }

                global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                wsApp.SuspendSwitchManager();

                try
                {
                    // Both before-print events share docProcessed and bCancelDefault, so a handler
                    // of either event can mark the job as done.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(Pres, ref docProcessed, ref bCancelDefault);
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(Pres, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref docProcessed, ref bCancelDefault);

                    string path = Pres.FullName;
                    // From 2010 on, FilePrintOut always runs and docProcessed is then set, so the
                    // check below does not print again. Before 2010, FilePrintOut runs only when
                    // no extension processed the job. Example: a pre-2010 extension sets
                    // docProcessed to true, so FilePrintOut is not called.
                    if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                    {
                        _wsCmdMgr.FilePrintOut(path, 0);
                        docProcessed = true;
                    }
                    
                    if (!docProcessed)
                    {
                        _wsCmdMgr.FilePrintOut(path, 0);
                    }
                }
                catch { }

                // Resumed after the empty catch, so a failed print still lets switching resume.
                wsApp.ResumeSwitchManager();
            }

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2016)]
        public virtual void SlideSelectionChanged(Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(SldRange);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2017)]
        public virtual void ColorSchemeChanged(Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(SldRange);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Before a visible application saves a recognised or untitled presentation, tells the
        /// command manager about the save, so long as names are not changing and OLE linking is
        /// enabled.
        /// </summary>
        [DispId(2018)]
        public virtual void PresentationBeforeSave(Microsoft.Office.Interop.PowerPoint._Presentation Pres, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            MsoTriState visible = m_pptApp.Visible;

            if (visible == MsoTriState.msoTrue)
            {
                // Untitled presentations are included as well as those IsWorkSiteDocument accepts.
                if (_fileUtil.IsWorkSiteDocument(Pres.FullName) || Pres.Path == "")
                {
                    // Suspend switch manager switching while handling the save
                    global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                    // Switching is suspended around the notification and resumed just after it;
                    // the notification has no try block of its own here.
                    wsApp.SuspendSwitchManager();

                    if ((!m_boolDocumentChangingNames) && _miscUtils.IsOLELinkingEnabled())
                    {
                        _wsCmdMgr.OnFileSaveDocument(Pres.FullName, Pres);
                    }

                    wsApp.ResumeSwitchManager();
                }
            }

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2019)]
        public virtual void SlideShowNextClick(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn, Microsoft.Office.Interop.PowerPoint.Effect nEffect)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);
            ComRelease(nEffect);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2020)]
        public virtual void AfterNewPresentation(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            object builtInProperties = Pres.BuiltInDocumentProperties;

            // A new presentation starts out marked as saved. Closing it untouched then needs no
            // save prompt, and the close handlers' Saved checks let it through.
            Pres.Saved = MsoTriState.msoTrue;

            // Each new presentation refreshes the UI, whatever the version.
            _wsCmdMgr.OnStartUpdateUI();
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2021)]
        public virtual void AfterPresentationOpen(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Only refreshes the UI; per-presentation work for opens happens in PresentationOpen.
            _wsCmdMgr.OnStartUpdateUI();
            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2022)]
        public virtual void PresentationSync(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Core.MsoSyncEventType SyncEventType)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2023)]
        public virtual void SlideShowOnNext(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2024)]
        public virtual void SlideShowOnPrevious(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Before a close, offers to end a pending review and removes the presentation's name from
        /// the recent-files list.
        /// </summary>
        [DispId(2025)]
        public virtual void PresentationBeforeClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // A presentation in merge mode must have its review ended: Yes ends it and the close
            // goes on, No sets Cancel and the close is stopped.
            if (Pres.InMergeMode)
            {
                string strEndReview = LocalizableResources.IDS_ENDREVIEW.Replace("%1", Pres.Name);

                if (MessageBox.Show(strEndReview, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Pres.EndReview();
                }
                else
                {
                    Cancel = true;
                }
            }

            // The name is read before the release because Pres must not be used once its wrapper
            // is released.
            String presName = Pres.Name;

            ComRelease(Pres);

            try
            {
                // Recent-file removal runs even when the close was cancelled above; failures are
                // only logged.
                _miscUtils.RemoveRecentFiles(presName);
            }
            catch (Exception e)
            {
                LogHelper.Debug(e.Message);
                LogHelper.Debug("_miscUtils.RemoveRecentFiles error");
            }

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// When a recognised presentation opens in Protected View, connects its session and puts
        /// its caption, marked as protected, on the application.
        /// </summary>
        [DispId(2026)]
        public virtual void ProtectedViewWindowOpen(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Ignored until the command manager reports that startup has completed; only the
            // window wrapper is released.
            if (_wsCmdMgr.IsStartupCompleted())
            {
                Microsoft.Office.Interop.PowerPoint.Presentation pres = ProtViewWindow.Presentation;
                // Embedded presentations and passive connection mode are released without any
                // further work.
                if ( IsOperatingInsideOtherContainer(pres) || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Passive )
                {
                    ComRelease(pres);
                } else {

                    if (_fileUtil.IsWorkSiteDocument(pres.FullName))
                    {
                        global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();

                        _wsCmdMgr.SnapConnect();
                        _wsCmdMgr.ConnectAnyRegisteredSession(pres.FullName);

                        string worksiteCaption = string.Empty;

                        // Same lookup and caching as UpdateWindowCaption, but OnOpenDocument gets
                        // false as its third argument.
                        object key = pres.FullName;

                        if (m_captionHash.ContainsKey(key))
                        {
                            worksiteCaption = m_captionHash[key].ToString();
                        }
                        else
                        {
                            worksiteCaption = _wsCmdMgr.OnOpenDocument(pres.FullName, pres, false);
                            if (string.IsNullOrEmpty(worksiteCaption))
                            {
                                worksiteCaption = pres.Name;
                                object value = pres.Name;
                                m_captionHash.Add(key, value);
                            }
                            else
                            {
                                m_captionHash.Add(key, worksiteCaption);
                            }
                        }

                        // The protected-view marker is appended without the 200-character cap or
                        // the application-name suffix that UpdateWindowCaption applies.
                        if (!string.IsNullOrEmpty(worksiteCaption))
                        {
                            worksiteCaption = worksiteCaption + " [" + LocalizableResources.IDS_PROTECTED_VIEW + "]";
                            ProtViewWindow.Application.Caption = worksiteCaption;
                        }

                        // Resumed only on the path that suspended it; the other branches never
                        // suspend switching.
                        wsApp.ResumeSwitchManager();
                    }

                    ComRelease(pres);
                }
            }

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// When the user asks to edit a protected-view presentation that IsWorkSiteDocument
        /// accepts, lets the command manager decide through Cancel. If editing goes ahead, the
        /// caption is set without the protected-view marker.
        /// </summary>
        [DispId(2027)]
        public virtual void ProtectedViewWindowBeforeEdit(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Cancel may already be true on arrival; that is only logged and the checks below
            // still run.
            if (Cancel)
            {
                LogHelper.Debug(@"ProtectedViewWindowBeforeEdit will be cancelled");
            }

            Microsoft.Office.Interop.PowerPoint.Presentation pres = ProtViewWindow.Presentation;
            global::Jaldenex.Worksite.Common.WSApplication wsApp = null;
            try
            {
                // Passive and offline-locked modes leave the edit decision to PowerPoint.
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.Passive && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.OfflineLocked )
                {
                    if (_fileUtil.IsWorkSiteDocument(pres.FullName))
                    {
                        wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                        wsApp.SuspendSwitchManager();

                        _wsCmdMgr.SnapConnect();
                        _wsCmdMgr.ConnectAnyRegisteredSession(pres.FullName);

                        // EditWSProtectedFile decides through Cancel; the caption is updated only
                        // when Cancel stays false.
                        _wsCmdMgr.EditWSProtectedFile(pres.FullName, pres, ref Cancel);

                        if (!Cancel)
                        {
                            string worksiteCaption = string.Empty;

                            object key = pres.FullName;

                            if (m_captionHash.ContainsKey(key))
                            {
                                worksiteCaption = m_captionHash[key].ToString();
                            }
                            else
                            {
                                worksiteCaption = _wsCmdMgr.OnOpenDocument(pres.FullName, pres, false);
                                if (string.IsNullOrEmpty(worksiteCaption))
                                {
                                    worksiteCaption = pres.Name;
                                    object value = pres.Name;
                                    m_captionHash.Add(key, value);
                                }
                                else
                                {
                                    m_captionHash.Add(key, worksiteCaption);
                                }
                            }

                            if (!string.IsNullOrEmpty(worksiteCaption))
                            {
                                // No protected-view marker here, since the window is about to
                                // become editable.
                                ProtViewWindow.Application.Caption = worksiteCaption;
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                // COM and other exceptions are both logged as fatal and shown in a dialog; Cancel
                // keeps whatever value it had when the exception was thrown.
                LogHelper.PublishException(ExceptionType.Fatal, ce);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(ce.GetType().ToString(), ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Fatal, e);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(e.GetType().ToString(), e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            // Resumed after the catches, so a failed connect or edit does not leave it suspended.
            if (wsApp != null)
                wsApp.ResumeSwitchManager();

            ComRelease(pres);

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// As a protected-view window closes, queues a read-only recognised presentation for
        /// cleanup at shutdown and refreshes the caption as for a close.
        /// </summary>
        [DispId(2028)]
        public virtual void ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, Microsoft.Office.Interop.PowerPoint.PpProtectedViewCloseReason ProtectedViewCloseReason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // Only logged; the checks below run whatever Cancel is.
            if (Cancel)
            {
                LogHelper.Debug(@"ProtectedViewWindowBeforeEdit will be cancelled");
            }

            Microsoft.Office.Interop.PowerPoint.Presentation pres = ProtViewWindow.Presentation;

            // Each condition must hold: presentation present, not embedded, not passive, accepted
            // by IsWorkSiteDocument and read-only. The close reason is passed on as its integer
            // value.
            if ( pres != null && !IsOperatingInsideOtherContainer(pres) && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.Passive && 
                 _fileUtil.IsWorkSiteDocument(pres.FullName) && pres.ReadOnly == MsoTriState.msoTrue)
            {
                _wsCmdMgr.AddFileToCleanupOnShutdownList(pres.FullName, (int)ProtectedViewCloseReason);
            }

            // With a null pres, UpdateWindowCaption works on the active presentation instead.
            UpdateWindowCaption(pres, true);

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2029)]
        public virtual void ProtectedViewWindowActivate(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }


        [DispId(2030)]
        public virtual void ProtectedViewWindowDeactivate(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(ProtViewWindow);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2031)]
        public virtual void PresentationCloseFinal(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Pres);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2032)]
        public virtual void AfterDragDropOnSlide(Microsoft.Office.Interop.PowerPoint.Slide Sld, int x, int y)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(Sld);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        [DispId(2033)]
        public virtual void AfterShapeSizeChange(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(shp);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        #endregion

        /// <summary>
        /// Stores the application and advises this object on its connection point for the
        /// EApplication event interface. m_pptApp is set before Advise so that handlers can use it
        /// as soon as events arrive; the non-zero cookie guard turns a second call into a no-op.
        /// </summary>
        public virtual void SetupConnection(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            if (m_Cookie != 0)
                return;

            m_pptApp = app;

            Guid guidSink = typeof(Microsoft.Office.Interop.PowerPoint.EApplication).GUID;
            // The application object is cast to IConnectionPointContainer, and the connection
            // point is looked up by the event interface's GUID.
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer container = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)app;
            container.FindConnectionPoint(ref guidSink, out m_oConnectionPoint);
            m_oConnectionPoint.Advise(this, out m_Cookie);
        }

        public virtual void RemoveConnection()
        {
            // Unadvise uses the saved cookie, then the connection point is released and both
            // fields are reset, so SetupConnection can later connect again.
            if (m_Cookie != 0)
            {
                m_oConnectionPoint.Unadvise(m_Cookie);
                ComRelease(m_oConnectionPoint);
                m_oConnectionPoint = null;
                m_Cookie = 0;
            }
        }

        /// <summary>
        /// Decrements the wrapper's reference count once through Marshal.ReleaseComObject. Null is
        /// ignored and any exception, such as the ArgumentException for a non-COM object, is
        /// swallowed. Values such as FullName must be read before the wrapper is released.
        /// </summary>
        internal virtual void ComRelease(object o)
        {
            try
            {
                if (o != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
            }
            catch { }
            finally
            {
                o = null;
            }
        }

        public virtual void Dispose()
        {
            // Disposal only ends the event connection; it does not clear m_pptApp, which
            // OnDisconnection does.
            RemoveConnection();
        }

        internal virtual int EnableSaveActivePresentation()
        {
            // The active presentation comes from GetActivePresentation, which gives null when
            // nothing can be read.
            return (EnableSaveActivePresentation(GetActivePresentation as Microsoft.Office.Interop.PowerPoint._Presentation));
        }

        /// <summary>
        /// Saves a presentation in place and reports the result as a code. It returns 1 when no
        /// presentation is open or the save left it saved, 0 when it is untitled or read-only and
        /// so cannot be saved in place, and -1 when Save left it unsaved or something threw.
        /// FileSaveOnClose turns 0 into a store-as-new-document request and -1 into a cancelled
        /// close.
        /// </summary>
        internal virtual int EnableSaveActivePresentation(Microsoft.Office.Interop.PowerPoint._Presentation Pres)
        {
            Microsoft.Office.Interop.PowerPoint._Presentation activeDoc = null;

            try
            {
                if (m_pptApp.Presentations.Count == 0)
                {
                    return 1;
                }

                activeDoc = Pres;
                if (activeDoc.Path == "" || activeDoc.ReadOnly == MsoTriState.msoTrue)
                {
                    return 0;
                }
                // Alerts are set to all before Save so PowerPoint's own messages can appear during
                // the save; the setting is not changed back here.
                m_pptApp.DisplayAlerts = Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsAll;

                activeDoc.Save();

                // Save can return without throwing and still leave the presentation unsaved; that
                // counts as -1, the same as an exception.
                return (activeDoc.Saved == MsoTriState.msoTrue) ? 1 : -1;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                string errmsg = LocalizableResources.ERROR_DOCSAVE.Replace("%1", (activeDoc == null) ? string.Empty : activeDoc.FullName);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errmsg + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns true when the file system reports the path as read-only, or when an open
        /// presentation with that name is ReadOnly. It returns false when neither holds, including
        /// when no open presentation matches. Any other exception shows an error and returns the
        /// initial true.
        /// </summary>
        internal virtual bool FileReadOnly(string filePathToCheck)
        {
            bool bRetVal = true;

            try
            {
                if (_fileUtil.IsReadOnly(filePathToCheck))
                {
                    bRetVal = true;
                }
                else
                {
                    Microsoft.Office.Interop.PowerPoint._Presentation currentOpenedPresentation = null;

                    try
                    {
                        // The Presentations indexer throws for a name that is not open; the catch
                        // treats that as no match.
                        currentOpenedPresentation = m_pptApp.Presentations[filePathToCheck];
                    }
                    catch
                    {
                        currentOpenedPresentation = null;
                    }

                    if (currentOpenedPresentation != null)
                    {
                        if (currentOpenedPresentation.ReadOnly == MsoTriState.msoTrue)
                        {
                            bRetVal = true;
                        }
                        else
                        {
                            bRetVal = false;
                        }
                    }
                    else
                    {
                        bRetVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                string errmsg = LocalizableResources.ERROR_FILEREADONLY.Replace("%1", filePathToCheck);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errmsg + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Opens each file in the list in PowerPoint unless an extensibility handler already
        /// processed it, gives it a window, closes protected-view windows and deals with
        /// presentations marked as final. An empty or null list does nothing.
        /// </summary>
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            if (saFiles == null || saFiles.Count == 0)
            {
                return;
            }

            string strUServerUrl = "";
            string strUserdFilePath = "";
            MsoTriState readOnly = MsoTriState.msoFalse;
            MsoTriState addToRecentFiles = MsoTriState.msoFalse;
            MsoTriState formatConversion = MsoTriState.msoFalse;

            try
            {
                // Only the read-only open type opens files read-only; every other open type opens
                // them for editing.
                if (wsOpenType == EnumFileOpenType.ReadOnlyDoc)
                {
                    readOnly = MsoTriState.msoTrue;
                }
                else
                {
                    readOnly = MsoTriState.msoFalse;
                }

                for (int index = 0; index < saFiles.Count; index++)
                {
                    strUServerUrl = saFiles.ItemByIndex(index).FullName;
                    strUserdFilePath = saFiles.ItemByIndex(index).Name;

                    if (strUServerUrl.Length > 0)
                    {
                        bool alreadyProcessed = false;
                        // Both before-open events share alreadyProcessed; if either handler takes
                        // care of the file, PowerPoint's Open is skipped for it.
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(strUServerUrl, ref alreadyProcessed);
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(strUServerUrl, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref alreadyProcessed);
                        if (!alreadyProcessed)
                        {
                            Microsoft.Office.Interop.PowerPoint._Presentation pres;
                            // Presentations.Open's third and fourth parameters are Untitled and
                            // WithWindow, whatever the local names say. Both are msoFalse here, so
                            // the presentation keeps its file name and opens without a window;
                            // NewWindow below gives it one.
                            pres = m_pptApp.Presentations.Open(strUServerUrl, readOnly, addToRecentFiles, formatConversion);

                            // A null result stops the loop and leaves the remaining files
                            // unopened.
                            if (pres == null)
                            { break; }

                            pres.NewWindow();

                            // Every protected-view window in the application gets a close system
                            // command, not only one showing this file.
                            foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow vw in m_pptApp.ProtectedViewWindows)
                            {
                                NativeMethods.SendMessage(vw.HWND, NativeMethods.WM_SYSCOMMAND, NativeMethods.SC_CLOSE, 0);
                            }

                            // A presentation marked as final is reported. From 2010 the user may
                            // clear the mark by answering Yes; earlier versions only inform and
                            // keep Final set.
                            if (pres.Final)
                            {
                                string msgFinal = LocalizableResources.MARKED_AS_FINAL.Replace("\\n", Environment.NewLine).Replace("%1", LocalizableResources.IDS_PRESENTATION);

                                if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
                                {
                                    if (MessageBox.Show(msgFinal + LocalizableResources.FINAL_EDIT_ANYWAY.Replace("\\n", Environment.NewLine), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                                    {
                                        pres.Final = false;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(msgFinal, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    pres.Final = true;
                                }
                            }
                        }
                    }
                }

            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                // One specific COM error code is shown as a wrong-file-type message naming the
                // file's Name; any other COM error gets the general open-failure dialog with stack
                // trace.
                if (ce.ErrorCode == -2147467259)
                {
                    MessageBox.Show(string.Format(LocalizableResources.IDS_PPT_OPEN_WRONG_FILETYPE, strUserdFilePath), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Only files opened for editing that exist on disk are released back to the
                    // command manager; read-only opens skip the release.
                    if (File.Exists(strUServerUrl) && readOnly == MsoTriState.msoFalse)
                    {
                        if (_fileUtil.IsWorkSiteDocument(strUServerUrl))
                        {
                            _wsCmdMgr.ReleaseWorkSiteDocument(strUServerUrl.ToString());
                        }
                    }
                }
                else
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);

                    string errmsg = LocalizableResources.ERROR_DOCOPEN.Replace("%1", strUServerUrl);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errmsg, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }

                    if (File.Exists(strUServerUrl) && readOnly == MsoTriState.msoFalse)
                    {
                        if (_fileUtil.IsWorkSiteDocument(strUServerUrl))
                        {
                            _wsCmdMgr.ReleaseWorkSiteDocument(strUServerUrl.ToString());
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                string errmsg = LocalizableResources.ERROR_DOCOPEN.Replace("%1", strUServerUrl);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errmsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

                if (File.Exists(strUServerUrl) && readOnly == MsoTriState.msoFalse)
                {
                    if (_fileUtil.IsWorkSiteDocument(strUServerUrl))
                    {
                        _wsCmdMgr.ReleaseWorkSiteDocument(strUServerUrl.ToString());
                    }
                }
            }
        }

        internal virtual void OnDisconnection()
        {
            // Clears only the application reference; the event advise is removed separately by
            // RemoveConnection or Dispose.
            m_pptApp = null;
        }

        /// <summary>
        /// Null when disconnected, when no presentation is open, or when reading ActivePresentation
        /// throws; callers cast the result to a presentation type.
        /// </summary>
        internal virtual object GetActivePresentation
        {
            get
            {
                try
                {
                    if (m_pptApp != null)
                    {
                        if (m_pptApp.Presentations.Count > 0)
                        {
                            return m_pptApp.ActivePresentation;
                        }
                    }
                }
                catch { }

                return null;
            }
        }

        /// <summary>
        /// Returns true for a presentation with no slides, or when the slide shown in the
        /// application's active window has no shapes; any exception while looking also leaves true.
        /// Only that one slide is examined, so a presentation whose current slide is blank counts
        /// as empty even if other slides have content. A null argument throws
        /// ArgumentNullException.
        /// </summary>
        internal bool IsPresEmpty(Microsoft.Office.Interop.PowerPoint.Presentation pp)
        {
            bool Isfullpresentation = false;

            if (pp == null)
                throw new System.ArgumentNullException();
            int np = pp.Slides.Count;
            if (np < 1)
                Isfullpresentation = true;
            else
            {
                try
                {
                    Isfullpresentation = true;
                    Microsoft.Office.Interop.PowerPoint.View ppView = pp.Application.ActiveWindow.View;
                    if (ppView != null)
                    {
                        object slide = ppView.Slide;

                        if (slide != null)
                        {
                            Microsoft.Office.Interop.PowerPoint.Slide singleSlide = slide as Microsoft.Office.Interop.PowerPoint.Slide;

                            if (singleSlide.Shapes.Count > 0)
                            {
                                Isfullpresentation = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            return Isfullpresentation;
        }

        /// <summary>
        /// Writes a copy of a presentation to newFileName and returns true if no exception escaped.
        /// Errors are logged and shown, and the result is then false; a non-presentation argument
        /// ends up there through ArgumentNullException.
        /// </summary>
        internal virtual bool SavePresentationCopyAs(object objPresentation, string newFileName)
        {
            bool bRetVal = false;

            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation pres = objPresentation as Microsoft.Office.Interop.PowerPoint.Presentation;
                if (pres == null)
                    throw new System.ArgumentNullException();

                string strSourceFileName = GetDocumentFullNameFromObject(pres);

                // A saved presentation with a path and content can be copied as a file; any other
                // presentation must go through SaveCopyAs so its unsaved state is included.
                if (pres.Saved == MsoTriState.msoTrue && !string.IsNullOrEmpty(pres.Path) && !IsPresEmpty(pres))
                {
                    // A FullName beginning with http: or https:, compared in lower case, is first
                    // copied with SaveCopyAs. Only if that throws is the presentation saved and
                    // its FullName copied as a file.
                    if ( !string.IsNullOrEmpty(strSourceFileName) && (strSourceFileName.ToLower().StartsWith("https:") || (strSourceFileName.ToLower().StartsWith("http:")) ) )
                    {
                        // Copy it with VBA
                        try
                        {
                            pres.SaveCopyAs(newFileName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                        }
                        catch
                        {
                            // Copy it on our own if the presentations is downloaded from remote
                            pres.Save();
                            System.IO.File.Copy(strSourceFileName, newFileName, true);
                            // Setting Normal clears attributes such as read-only that File.Copy
                            // carries over, so the copy can be written later.
                            System.IO.File.SetAttributes( newFileName, System.IO.FileAttributes.Normal);
                        }
                    }
                    else
                    {
                        // Copy the document with the OS
                        System.IO.File.Copy(strSourceFileName, newFileName, true);
                        System.IO.File.SetAttributes(newFileName, System.IO.FileAttributes.Normal);
                    }
                }
                else
                {
                    // Copy it with VBA
                    try
                    {
                        // Unsaved, untitled or empty presentations use SaveCopyAs first; the
                        // fallback saves the presentation and then copies the saved file.
                        pres.SaveCopyAs(newFileName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                    }
                    catch
                    {
                        // Copy it on our own if the presentations is unsaved
                        pres.Save();
                        System.IO.File.Copy(strSourceFileName, newFileName, true);
                        System.IO.File.SetAttributes(newFileName, System.IO.FileAttributes.Normal);
                    }
                }

                bRetVal = true;
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                LogHelper.PublishException(ExceptionType.Error, ce, "SavePresentationCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(ce.Message, ce.GetType().ToString() + Environment.NewLine + ce.Message, "SavePresentationCopyAs");
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, "SavePresentationCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(ex.GetType().ToString() + Environment.NewLine + ex.Message, "SavePresentationCopyAs");
                }
            }

            return bRetVal;
        }

        internal virtual void OnBeginShutdown()
        {

        }

        /// <summary>
        /// Reads DefaultFormat under the current user's PowerPoint Options key for the running
        /// version and maps it to an extension: 27 gives pptx, 28 pptm, 0 ppt, and anything else
        /// pptx. Example: Version "15.0" reads Software\Microsoft\Office\15.0\PowerPoint\Options.
        /// </summary>
        protected virtual string GetDefaultPowerPointSaveFormatExtension()
        {
            string strSaveType = PPT_EXTENSION_PPTX;

            int saveFormat = 27;

            try
            {
                string strSubKey = string.Format(@"Software\Microsoft\Office\{0}\PowerPoint\Options", m_pptApp.Version);
                string strName = "DefaultFormat";

                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(strSubKey, false))
                {
                    if (registryKey != null)
                    {
                        // The default passed to GetValue covers a missing value, and a missing key
                        // skips the read, so both leave 27 and give pptx.
                        object objSaveFormat = registryKey.GetValue(strName, saveFormat);

                        if (objSaveFormat != null)
                        {
                            saveFormat = (int)Convert.ChangeType(objSaveFormat, typeof(int));
                        }
                    }
                }

                switch (saveFormat)
                {
                    case 27: // ppSaveAsOpenXMLPresentation
                        strSaveType = PPT_EXTENSION_PPTX;
                        break;

                    case 28: // ppSaveAsOpenXMLPresentationMacroEnabled
                        strSaveType = PPT_EXTENSION_PPTM;
                        break;

                    case 0: // ppSaveAsPresentation
                        strSaveType = PPT_EXTENSION_PRESENTATION;
                        break;

                    default:
                        strSaveType = PPT_EXTENSION_PPTX;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a value that does not convert to int, is logged as a
                // warning and the pptx default is returned.
                LogHelper.PublishException(ExceptionType.Warning, ex, "GetDefaultPowerPointSaveFormatExtension");
            }

            return strSaveType;
        }

        /// <summary>
        /// Fills twelve localized Save-as-type labels and a parallel array of extensions, both in
        /// the POWERPOINT2007FORMATINDEX order, and always enables the type box. When the incoming
        /// index is negative, it also chooses a default index from the active presentation's
        /// extension, or from the registry default format.
        /// </summary>
        internal virtual string[] GetPowerPointPresentationSaveTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            bEnableSaveAsType = true;
            int num = 12;

            string[] saveTypes = new string[num];
            extensions = new string[num];

            saveTypes[0] = LocalizableResources.PP_PRESENTATION_12;
            saveTypes[1] = LocalizableResources.PP_MACRO_PRESENTATION_12;
            saveTypes[2] = LocalizableResources.PP_PRESENTATION_97;
            saveTypes[3] = LocalizableResources.PP_TEMPLATE_12;
            saveTypes[4] = LocalizableResources.PP_MACRO_TEMPLATE_12;
            saveTypes[5] = LocalizableResources.PP_TEMPLATE_97;
            saveTypes[6] = LocalizableResources.PP_SHOW_12;
            saveTypes[7] = LocalizableResources.PP_MACRO_SHOW_12;
            saveTypes[8] = LocalizableResources.PP_SHOW_97;
            saveTypes[9] = LocalizableResources.PP_XML_12;
            saveTypes[POWERPOINT2007FORMATINDEX_MHTML] = LocalizableResources.WD_SINGLE_WEBPAGE;
            saveTypes[POWERPOINT2007FORMATINDEX_HTML] = LocalizableResources.PP_HTML;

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

            // Only a negative incoming index asks for a default; a non-negative index is returned
            // as the caller gave it.
            if (lSaveAsTypesIndex < 0)
            {
                Microsoft.Office.Interop.PowerPoint.Presentation activeDoc = null;

                string strSaveType = GetDefaultPowerPointSaveFormatExtension();

                try
                {
                    activeDoc = m_pptApp.ActivePresentation;
                }
                catch { }

                if (activeDoc != null)
                {
                    // The extension is the text after the first dot in Name, e.g. "Plan.potx"
                    // gives "potx" and index 3. A name without a dot, or no active presentation,
                    // keeps the registry default.
                    string strPresentation = m_pptApp.Presentations.Count > 0 ?
                        activeDoc.Name : "";

                    if (strPresentation != null && strPresentation.IndexOf(".") > 0)
                    {
                        strSaveType = strPresentation.Substring(strPresentation.IndexOf(".") + 1);
                    }
                }

                // Comparisons ignore case. mht and mhtml both select the web-archive index, htm
                // and html both select the HTML index, and anything unmatched falls back to the
                // pptx index.
                if (string.Compare(strSaveType, PPT_EXTENSION_PPTX, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_PPTX;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_PPTM, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_PPTM;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_PRESENTATION, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_972003PPT;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_POTX, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_POTX;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_POTM, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_POTM;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_TEMPLATE, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_972003POT;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_PPSX, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_PPSX;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_PPSM, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_PPSM;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_SHOW, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_972003SHOW;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_XML, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_XML;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_WEB_ARCHIVE_SHORT, true) == 0 ||
                    string.Compare(strSaveType, PPT_EXTENSION_WEB_ARCHIVE, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_MHTML;
                }
                else if (string.Compare(strSaveType, PPT_EXTENSION_HTML_SHORT, true) == 0 ||
                    string.Compare(strSaveType, PPT_EXTENSION_HTML, true) == 0)
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_HTML;
                }
                else
                {
                    lSaveAsTypesIndex = POWERPOINT2007FORMATINDEX_PPTX;
                }
            }

            return saveTypes;
        }

        /// <summary>
        /// Maps a list index back to a PpSaveAsFileType returned as an int, e.g. index 2 gives
        /// ppSaveAsPresentation. Indexes outside 0 to 11 give the Open XML presentation type, and
        /// fileType does not change the result.
        /// </summary>
        internal virtual int GetPowerPointPresentationSaveFormat(int lIndex, string fileType)
        {
            PpSaveAsFileType saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLPresentation;

            switch (lIndex)
            {
                case POWERPOINT2007FORMATINDEX_PPTX:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                    break;

                case POWERPOINT2007FORMATINDEX_PPTM:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled;
                    break;

                case POWERPOINT2007FORMATINDEX_972003PPT:
                    saveFormat = PpSaveAsFileType.ppSaveAsPresentation;
                    break;

                case POWERPOINT2007FORMATINDEX_POTX:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLTemplate;
                    break;

                case POWERPOINT2007FORMATINDEX_POTM:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled;
                    break;

                case POWERPOINT2007FORMATINDEX_972003POT:
                    saveFormat = PpSaveAsFileType.ppSaveAsTemplate;
                    break;

                case POWERPOINT2007FORMATINDEX_PPSX:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLShow;
                    break;

                case POWERPOINT2007FORMATINDEX_PPSM:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLShowMacroEnabled;
                    break;

                case POWERPOINT2007FORMATINDEX_972003SHOW:
                    saveFormat = PpSaveAsFileType.ppSaveAsShow;
                    break;

                case POWERPOINT2007FORMATINDEX_XML:
                    saveFormat = PpSaveAsFileType.ppSaveAsXMLPresentation;
                    break;

                case POWERPOINT2007FORMATINDEX_MHTML:
                    saveFormat = PpSaveAsFileType.ppSaveAsWebArchive;
                    break;

                case POWERPOINT2007FORMATINDEX_HTML:
                    saveFormat = PpSaveAsFileType.ppSaveAsHTML;
                    break;


                default:
                    saveFormat = PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                    break;
            }

            return (int)saveFormat;
        }

        internal virtual int GetPresentationCount(string NoDocumentOpenedMeg)
        {
            // Returns the open count when it is positive. Otherwise it shows NoDocumentOpenedMeg,
            // with %1 replaced by the localized word for presentation, if a message was given, and
            // returns 0.
            if (m_pptApp.Presentations.Count > 0)
            {
                return (m_pptApp.Presentations.Count);
            }

            if (NoDocumentOpenedMeg != null && NoDocumentOpenedMeg.Length > 0)
            {
                MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", LocalizableResources.IDS_PRESENTATION), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return 0;
        }

        /// <summary>
        /// Checks the active presentation; false when none is open or reading it throws.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer()
        {
            if (m_pptApp.Presentations.Count == 0)
                return false;
            try
            {
                return IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation as Microsoft.Office.Interop.PowerPoint._Presentation);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A null argument means the active presentation. A non-null Container means the
        /// presentation is hosted as an object inside another application; any exception counts as
        /// not embedded.
        /// </summary>
        internal virtual bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.PowerPoint._Presentation oPresentation)
        {
            if (oPresentation == null && m_pptApp.Presentations.Count == 0)
                return false;
            try
            {
                if( oPresentation == null)
                    oPresentation = m_pptApp.ActivePresentation;
                if (oPresentation.Container != null)
                    return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Merges a stored file into the active presentation for review, unless an extensibility
        /// handler takes over. It returns true only when merging started or the operation needs no
        /// merge. A missing file or missing active presentation shows a message and returns false.
        /// </summary>
        internal virtual bool CompareMergePresentation(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return false;
            }

            if (!File.Exists(wsFile.FullName))
            {
                MessageBox.Show(LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            Microsoft.Office.Interop.PowerPoint._Presentation pres = m_pptApp.ActivePresentation;

            if (pres == null)
            {
                MessageBox.Show(LocalizableResources.IDB_FILE_NOT_EXIST.Replace("%1", wsFile.FullName), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool inmergemode = pres.InMergeMode;
            bool rslt = false;

            try
            {
                bool bProcessed = false;
                // An extension that handles the merge sets bProcessed, and the method then returns
                // false without calling Merge.
                _wsCmdMgr.GetWSExtensibility().FireMergeDocuments(pres, wsFile.FullName, (int)enumAttemptFileOperation, ref bProcessed);
                if (bProcessed)
                {
                    return false;
                }

                // Only the compare operation calls Merge; any other operation value reaches rslt =
                // true without doing anything here.
                if (enumAttemptFileOperation == EnumAttemptFileOperation.DoComparePresentation)
                {
                    pres.Merge(wsFile.FullName);
                    // If the presentation is not in merge mode after Merge, there was nothing to
                    // review, so the user is told and false is returned.
                    if (!pres.InMergeMode)
                    {
                        MessageBox.Show(LocalizableResources.IDS_PPT_MERGE_NOCHANGE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                rslt = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                string errmsg = LocalizableResources.ERROR_DOCCOMPAREMERGE.Replace("%1", wsFile.FullName);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errmsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return rslt;
        }

        /// <summary>
        /// For the insert-file operation, places an image file on the selected slide range of the
        /// active window, centred and clipped to the slide's size. A missing file, no open
        /// presentation or a null file does nothing.
        /// </summary>
        internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    float fltSlideHeight = m_pptApp.ActivePresentation.PageSetup.SlideHeight;
                    float fltSlideWidth = m_pptApp.ActivePresentation.PageSetup.SlideWidth;
                    Microsoft.Office.Interop.PowerPoint.Shape Sho = null;

                    if (enumAttemptFileOperation == EnumAttemptFileOperation.DoInsertPPFile)
                    {

                        float fltPicTop = 0;
                        float fltPicLeft = 0;
                        float fltPicHight = fltSlideHeight;
                        float fltPicWidth = fltSlideWidth;

                        // Each dimension is handled on its own: smaller than the slide keeps the
                        // image's size and centres it, otherwise it is stretched to the full slide
                        // dimension at offset 0. Example: slide width 720 and image width 360 give
                        // width 360 and left (720 − 360) / 2 = 180; image width 1000 gives width
                        // 720 and left 0.
                        using (System.Drawing.Image picImage = System.Drawing.Image.FromFile(wsFile.FullName))
                        {
                            if (picImage.Width < fltSlideWidth)
                            {
                                fltPicWidth = picImage.Width;
                                fltPicLeft = (fltSlideWidth - picImage.Width) / 2;
                            }

                            if (picImage.Height < fltSlideHeight)
                            {
                                fltPicHight = picImage.Height;
                                fltPicTop = (fltSlideHeight - picImage.Height) / 2;
                            }
                        }

                        // AddPicture is called with LinkToFile false and SaveWithDocument true, so
                        // the picture is embedded rather than linked to the source file.
                        Sho = m_pptApp.ActiveWindow.Selection.SlideRange.Shapes.AddPicture(wsFile.FullName, MsoTriState.msoFalse, MsoTriState.msoTrue, fltPicLeft, fltPicTop, fltPicWidth, fltPicHight);

                    }
                }
                catch (System.ArgumentException)
                {
                    // An ArgumentException while loading or inserting is reported as the file not
                    // being a picture; COM errors get a warning naming only the file name.
                    MessageBox.Show(LocalizableResources.IDS_NOTAPICTURE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    MessageBox.Show(LocalizableResources.IDS_ERR_INSERTNG_PICTURE.Replace("%1", Path.GetFileName(wsFile.FullName.ToString())), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual bool SavePresentationWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            // Uses the active presentation, since no object is given.
            return SavePresentationWatchFormatInstalled(null, NewFileName, fileFormat);
        }

        /// <summary>
        /// Saves a presentation (the active one when objDocument is not a presentation) to
        /// NewFileName in the given format. The same name, compared ignoring case, means a plain
        /// Save. A new name means SaveAs, link update, a second Save only if it is still unsaved,
        /// and a caption update. Returns false after showing any error.
        /// </summary>
        internal virtual bool SavePresentationWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
        {
            bool bRetVal = false;

            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation doc = objDocument as Microsoft.Office.Interop.PowerPoint.Presentation;

                if (doc == null)
                {
                    doc = m_pptApp.ActivePresentation;
                }

                if (string.Compare(doc.FullName, NewFileName, true) == 0)
                {
                    doc.Save();
                }
                else
                {
                    doc.SaveAs(NewFileName, (PpSaveAsFileType)fileFormat, MsoTriState.msoTriStateMixed);
                    doc.UpdateLinks();

                    if ((int)doc.Saved == (int)MsoTriState.msoFalse)
                    {
                        doc.Save();
                    }

                    UpdateWindowCaption(doc, false);
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);

                using (new EnableThemingInScope(true))
                {
                    string errMsg = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return bRetVal;
        }

        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            strFileName = "";

            // oFile is set to the active presentation, and the name is filled only when there is
            // one; strFileName is cleared first, so a caller never keeps an old value.
            oFile = m_pptApp.ActivePresentation;

            if (oFile != null)
            {
                strFileName = m_pptApp.ActivePresentation.FullName;
            }
        }

        internal virtual string GetDocumentFullNameFromObject(object doc)
        {
            string strName = "";

            // Anything that is not a presentation gives an empty string instead of an exception.
            Microsoft.Office.Interop.PowerPoint._Presentation pres = doc as Microsoft.Office.Interop.PowerPoint._Presentation;

            if (pres == null)
            {
                return strName;
            }

            strName = pres.FullName;

            return strName;
        }

        /// <summary>
        /// Returns the FullName of the first open presentation, in collection order from index 1,
        /// that IsWorkSiteDocument accepts. It returns null when there is none or when reading
        /// fails, in which case an error is shown.
        /// </summary>
        internal virtual string GetFirstOpenWorkSitePresentationName()
        {
            try
            {
                if (m_pptApp.Presentations.Count > 0)
                {
                    for (int i = 1; i <= m_pptApp.Presentations.Count; i++)
                    {
                        object oIndex = i;

                        Microsoft.Office.Interop.PowerPoint._Presentation intPres =
                            m_pptApp.Presentations[oIndex];

                        if (_fileUtil.IsWorkSiteDocument(intPres.FullName))
                        {
                            return intPres.FullName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);

                using (new EnableThemingInScope(true))
                {
                    string errMsg = LocalizableResources.ERROR_WORKSITEDOCOPEN;
                    WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return null;
        }

        internal virtual string GetActiveDocumentDefaultDescription()
        {
            string docDescription = null;

            try
            {
                // No active presentation gives an empty string, not null; null is returned only
                // after an exception.
                Microsoft.Office.Interop.PowerPoint._Presentation activeDoc = GetActivePresentation as Microsoft.Office.Interop.PowerPoint._Presentation;

                if (activeDoc == null)
                {
                    return string.Empty;
                }

                docDescription = activeDoc.Name;
                // The text after the last dot is dropped only when that dot is not the first
                // character. Example: "Q3.Review.pptx" gives "Q3.Review", while ".pptx" stays as
                // it is.
                int index = docDescription.LastIndexOf(".");
                if (index > 0)
                {
                    docDescription = docDescription.Substring(0, index);
                }

            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);

                using (new EnableThemingInScope(true))
                {
                    string errMsg = LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
                    WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return docDescription;
        }

        internal virtual bool IsActiveDocumentIn2007Format()
        {
            // With nothing open the active format counts as the newer Open XML kind.
            if (m_pptApp.Presentations.Count == 0)
                return (true);

            try
            {
                // Only the listed Open XML extensions, including ppam, give true; anything else,
                // or an exception while reading, gives false.
                String ext = Path.GetExtension(m_pptApp.ActivePresentation.FullName).TrimStart('.');

                switch (ext)
                {
                    case PPT_EXTENSION_PPTX:
                    case PPT_EXTENSION_PPTM:
                    case PPT_EXTENSION_POTX:
                    case PPT_EXTENSION_POTM:
                    case "ppam":
                    case PPT_EXTENSION_PPSX:
                    case PPT_EXTENSION_PPSM:
                        return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// For the link-as-icon operation, embeds a linked OLE object shown as an icon on the
        /// selected slide range. It is allowed only when the active presentation is itself accepted
        /// by IsWorkSiteDocument and the source file exists.
        /// </summary>
        internal virtual void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.DoInsertLinkAsIcon)
                    {
                        if (!_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName))
                        {
                            MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        object fileName = wsFile.FullName;
                        // The link helper supplies the icon file and icon index that AddOLEObject
                        // uses to draw the icon.
                        Com.Jaldenex.WorkSite.LinkHelper linkHelper = new Com.Jaldenex.WorkSite.LinkHelperClass();
                        string path;
                        int index;
                        linkHelper.GetIconFilePath(wsFile.FullName, out path, out index);

                        string strLabel = null;

                        try
                        {
                            // The icon label is "folder,name", where folder is the parent folder
                            // of the path and name is the file name up to its first underscore.
                            // Example: C:\x\Matter\Memo_2.pptx gives "Matter,Memo".
                            string[] arrayInputText = wsFile.FullName.Split(System.Convert.ToChar("\\"));
                            object objValue = arrayInputText.GetValue((arrayInputText.GetUpperBound(0) - 1));
                            string strEntity = (string)objValue;
                            object objLabel = arrayInputText.GetValue(arrayInputText.GetUpperBound(0));
                            string strLabelPlusVersion = (string)objLabel;

                            string[] arrayLabelPlusVersionLabel = strLabelPlusVersion.Split(System.Convert.ToChar("_"));
                            object objLabelOnly = arrayLabelPlusVersionLabel.GetValue(arrayLabelPlusVersionLabel.GetLowerBound(0));
                            string strLabelOnly = (string)objLabelOnly;

                            strLabel = strEntity + "," + strLabelOnly;
                        }
                        catch (Exception ex)
                        {
                            // If the path has too few parts, the error is shown and strLabel stays
                            // null, but the insert below still runs.
                            using (new EnableThemingInScope(true))
                            {
                                string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                                WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                            }
                        }

                        try
                        {
                            // AddOLEObject arguments: position and size of zero, no class name,
                            // the file to link, DisplayAsIcon true, icon file, index and label,
                            // and Link true, so the object stays linked to the file.
                            m_pptApp.ActiveWindow.Selection.SlideRange.Shapes.AddOLEObject(0, 0, 0, 0, "",
                                wsFile.FullName, MsoTriState.msoTrue, path, index, strLabel, MsoTriState.msoTrue);
                        }
                        catch (System.Runtime.InteropServices.COMException ce)
                        {
                            // Other COM error codes from this insert are dropped without a
                            // message.
                            if (ce.ErrorCode == -2147467259) //Failed to insert an OLE object onto the currently selected slide of the presentation.
                            {
                                MessageBox.Show(LocalizableResources.POWERPOINT_INSERTLINK_ERROR.Replace("%1", wsFile.FullName),
                                    LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// For the insert-link operation, links a file as an OLE object (not as an icon) into the
        /// active presentation, which must itself be accepted by IsWorkSiteDocument. The object is
        /// then scaled to its original size, centred on the slide and selected.
        /// </summary>
        internal virtual void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.DoInsertLink)
                    {
                        //	must have doc saved
                        Microsoft.Office.Interop.PowerPoint._Presentation pres = m_pptApp.ActivePresentation;

                        if (pres == null)
                        {
                            MessageBox.Show(LocalizableResources.IDS_MUST_SAVE_PRESENTATION, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        if (!_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName))
                        {
                            MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        // The source is marked with SetShouldNotBeCheckedIn while AddOLEObject
                        // runs and unmarked after it, so any PresentationOpen for that path raised
                        // in the meantime skips RequestClose.
                        _fileUtil.SetShouldNotBeCheckedIn(wsFile.FullName);
                        Microsoft.Office.Interop.PowerPoint.DocumentWindow ppWindow = m_pptApp.ActiveWindow;

                        Microsoft.Office.Interop.PowerPoint.Shape shape = null;
                        try
                        {
                            // DisplayAsIcon false and Link true: the linked object shows its
                            // content and stays tied to the file.
                            shape = ppWindow.Selection.SlideRange.Shapes.AddOLEObject(0, 0, 0, 0, "",
                                        wsFile.FullName, MsoTriState.msoFalse, "", 0, "", MsoTriState.msoTrue);
                        }
                        catch (System.Runtime.InteropServices.COMException ce)
                        {
                            if (ce.ErrorCode == -2147467259) //Failed to insert an OLE object onto the currently selected slide of the presentation.
                            {
                                MessageBox.Show(LocalizableResources.POWERPOINT_INSERTLINK_ERROR.Replace("%1", wsFile.FullName),
                                    LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }

                        _fileUtil.UnsetShouldNotBeCheckedIn(wsFile.FullName);

                        // The object is scaled to 100% of its original size from the bottom-right
                        // corner with aspect ratio locked, then centred. Example: a 720 × 540
                        // slide and a 200 × 100 object give left 360 − 100 = 260 and top 270 − 50
                        // = 220.
                        if (shape != null && shape != null)
                        {
                            float fltSlideHeight = m_pptApp.ActivePresentation.PageSetup.SlideHeight;
                            float fltSlideWidth = m_pptApp.ActivePresentation.PageSetup.SlideWidth;

                            shape.ScaleHeight(1, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromBottomRight);
                            shape.ScaleWidth(1, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromBottomRight);

                            shape.LockAspectRatio = MsoTriState.msoTrue;

                            shape.Left = (fltSlideWidth / 2) - (shape.Width / 2);
                            shape.Top = (fltSlideHeight / 2) - (shape.Height / 2);

                            shape.Select(MsoTriState.msoTrue);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        /// <summary>
        /// For the hyperlink operation, turns the current text or shape selection into a click
        /// hyperlink to the file's ParentName. A file whose ParentName is empty is skipped.
        /// </summary>
        internal virtual void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (wsFile.ParentName.Length > 0)
            {
                try
                {
                    if (enumAttemptFileOperation == EnumAttemptFileOperation.DoInsertWorkSiteHyperLink)
                    {
                        // Text selections, and no selection at all, go through TextRange; shape
                        // selections go through ShapeRange; any other selection type is left
                        // untouched.
                        if (m_pptApp.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText |
                            m_pptApp.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionNone)
                        {
                            // When no text is selected, RootFolderName is inserted and selected so
                            // the hyperlink has visible text to attach to.
                            if (m_pptApp.ActiveWindow.Selection.TextRange.Text == "")
                            {
                                m_pptApp.ActiveWindow.Selection.TextRange.InsertAfter(wsFile.RootFolderName).Select();
                            }

                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[PpMouseActivation.ppMouseClick].Action = Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionHyperlink;
                            // The text hyperlink gets ParentName as both Address and SubAddress
                            // and the file's Name as its screen tip; the shape branch sets no
                            // SubAddress.
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = wsFile.ParentName;
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.SubAddress = wsFile.ParentName;
                            m_pptApp.ActiveWindow.Selection.TextRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.ScreenTip = wsFile.Name;
                        }
                        else if (m_pptApp.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes)
                        {
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[PpMouseActivation.ppMouseClick].Action = Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionHyperlink;
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = wsFile.ParentName;
                            m_pptApp.ActiveWindow.Selection.ShapeRange.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.ScreenTip = wsFile.Name;
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ce.GetType().ToString() + Environment.NewLine + ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        string errMsg = LocalizableResources.ERROR_INSERTLINK.Replace("%1", wsFile.FullName);
                        WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ce.GetType().ToString(), ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ce.GetType().ToString(), ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_pptApp.Presentations.Count == 0)
            {
                return;
            }

            if (System.IO.File.Exists(wsFile.FullName))
            {
                try
                {
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ce);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ce.GetType().ToString(), ce.Message, ExceptionHelper.GetCompleteStackTrace(ce));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Fatal, ex);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
        }

        internal virtual object GetOfficeObjectByFileName(string fileName)
        {
            Microsoft.Office.Interop.PowerPoint.Presentation retVal = null;

            // Compares FullName ignoring case and returns the first match; an empty name or no
            // match gives null.
            if (!string.IsNullOrEmpty(fileName))
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Presentation pres in m_pptApp.Presentations)
                {
                    if (string.Compare(pres.FullName, fileName, true) == 0)
                    {
                        retVal = pres;
                        break;
                    }
                }
            }

            return retVal;
        }

        private bool IsDocumentNew(string strFileName)
        {
            bool bRetVal = false;

            // A name with no forward or back slash, such as "Presentation1", counts as new;
            // "C:\a\b.pptx" does not.
            if (strFileName.IndexOfAny(new char[] { '/', '\\' }) >= 0)
            {
                bRetVal = false;
            }
            else
            {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Used by PresentationClose when the user agrees to store an unsaved presentation. Cancel
        /// starts at false: a 0 from EnableSaveActivePresentation (untitled or read-only) stores it
        /// as a new document through SaveToWorkSiteOnClose, while -1 warns and sets Cancel. A 1
        /// result leaves Cancel false.
        /// </summary>
        private void FileSaveOnClose(Microsoft.Office.Interop.PowerPoint._Presentation Pres, ref bool Cancel)
        {
            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils();

            WSFile wsFile = new WSFile();
            wsFile.FullName = Pres.FullName;
            wsFile.ReadOnly = Pres.ReadOnly == MsoTriState.msoFalse ? false : true;
            // The presentation object travels with the file record so the save-on-close code can
            // work on it.
            wsFile.Object = Pres;	//	save the application object

            Cancel = false;	//	DefaultValue

            int ret_val = EnableSaveActivePresentation(Pres);
            if (ret_val == 0)
            {
                bool boolFireExtensibility = false;

                // Stored as a manual save with the NewDocument disposition; no type index is
                // preset (-1).
                _wsCmdMgr.SaveToWorkSiteOnClose(wsFile, EnumCheckinDisposition.NewDocument, EnumCheckinOption.ManualSave, null, -1, ref boolFireExtensibility, ref Cancel);

                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite", wsFile.FullName));
                }
            }
            else if (ret_val == -1)
            {
                MessageBox.Show(LocalizableResources.IDS_FILE_CLOSE_WARNING, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);

                Cancel = true;

                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", wsFile.FullName));
                }
            }
        }

        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            // From 2010 a Protected View window may block saving, which IsSaveAllowedIn2010
            // handles; earlier versions only need at least one open presentation.
            if (MiscUtils.IsPowerPoint2010OrLater(m_pptApp))
            {
                return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
            }

            if (GetPresentationCount(msgNoDocumentOpened) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Returns false when an active Protected View window is not switched to editing: no prompt
        /// was allowed, the user cancelled, or EnableSaving failed. Without Protected View it needs
        /// at least one open presentation, and GetPresentationCount shows the no-document message
        /// if there is none.
        /// </summary>
        protected virtual bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            bool bAllow = true;

            if (PowerPointO14Patcher.IsProtectedViewActivated(m_pptApp))
            {
                if (promptEnableEditing &&
                   MessageBox.Show(LocalizableResources.IDS_PROTECTEDVIEW_SAVE, LocalizableResources._WORKSITE, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    if (!PowerPointO14Patcher.EnableSaving(m_pptApp))
                    {
                        bAllow = false;
                    }
                }
                else
                {
                    bAllow = false;
                }
            }
            else if (GetPresentationCount(msgNoDocumentOpened) <= 0)
                bAllow = false;

            return bAllow;
        }

        /// <summary>
        /// Returns 1 when objDocument is the active presentation, 0 when it is another
        /// presentation, and -1 when it is not a presentation or the comparison threw.
        /// </summary>
        internal virtual int IsActiveDocument(object objDocument)
        {
            int isActive = -1;

            Microsoft.Office.Interop.PowerPoint.Presentation doc = objDocument as Microsoft.Office.Interop.PowerPoint.Presentation;

            if (doc != null)
            {
                try
                {
                    if (m_pptApp.ActivePresentation == doc)
                    {
                        isActive = 1;
                    }
                    else
                    {
                        isActive = 0;
                    }
                }
                catch
                {
                }
            }

            return isActive;
        }

        internal virtual void OnEndReview()
        {
            // Returns quietly when there is no active presentation; otherwise the user confirms
            // before EndReview is called.
            if( m_pptApp.ActivePresentation == null )
                return;

            using (new EnableThemingInScope(true))
            {
                string strEndReview = LocalizableResources.IDS_ENDREVIEW.Replace("%1", m_pptApp.ActivePresentation.Name);
                if (MessageBox.Show(strEndReview, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    m_pptApp.ActivePresentation.EndReview();
                }
            }
        }

        /// <summary>
        /// Takes over a plain Save only for an untitled active presentation (stored as a new
        /// document) or a read-only one (stored as a new document from the local copy). It does
        /// nothing in Protected View, with nothing open, when embedded or in passive mode. A
        /// writable saved presentation keeps PowerPoint's own save, and exceptions are swallowed.
        /// </summary>
        internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            try
            {
                if (IsProtectedViewActivated())
                {
                    return;
                }

                if (m_pptApp.Presentations.Count == 0)
                {
                    return;
                }

                if (IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation))
                {
                    return;
                }

                if (_miscUtils.IsPassiveMode())
                {
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Passive)
                {
                    return;
                }

                // Untitled is tested first, so an untitled read-only presentation goes down the
                // blank path.
                if (string.IsNullOrEmpty(m_pptApp.ActivePresentation.Path))
                {
                    this.SaveBlankToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
                else if (m_pptApp.ActivePresentation.ReadOnly == MsoTriState.msoTrue)
                {
                    this.SaveLocalToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Stores an untitled presentation as a new document: ask for a path and profile, save the
        /// presentation there in the chosen format, check it in, then register the new path for
        /// closing and refresh state. handled and CancelDefault start true, so PowerPoint's own
        /// save is suppressed unless cleared below.
        /// </summary>
        internal virtual bool SaveBlankToWorkSite(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // The connection is attempted without prompting (false), and anything but online
                // mode hands the save back to PowerPoint with both flags cleared.
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                WSFile returnedFile = new WSFile();
                bool cancelSave = false;

                // The dialog fills wsCheckinDoc, the type index and the target path. On cancel or
                // failure, handled is cleared and CancelDefault takes cancelSave: a user cancel
                // still suppresses PowerPoint's save, while a failure without cancel lets
                // PowerPoint save.
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref returnedFile, ref cancelSave) || cancelSave)
                {
                    wsCurrentFile.Object = null;
                    handled = false;
                    CancelDefault = cancelSave;
                    return false;
                }

                // The index left by the dialog picks the file format, e.g. index 2 gives
                // ppSaveAsPresentation.
                int lFileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                // After SaveDocumentAs the open presentation lives at returnedFile.FullName, which
                // the checkin and the close request use.
                bool bSaveDoc = SaveDocumentAs(document, returnedFile.FullName, lFileFormat);

                wsCurrentFile.Object = null;

                if (bSaveDoc == false)
                {
                    return false;
                }

                cancelSave = false;
                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);
                // The checkin object is also expected to implement IWSCheckinDocument2 for
                // CheckinNewDocument.
                bool bDone = wsCheckinDoc2.CheckinNewDocument(ref cancelSave);

                if (!bDone)
                {
                    // A failed checkin removes the auxiliary files for the new local path and
                    // tells the user; the saved local file stays open.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(returnedFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // On success the checkin object is pointed at the new file, a close request is
                // registered for it, the UI is refreshed, the change flag is cleared and the
                // global cache is updated from the object's cache.
                wsCheckinDoc.ActiveFile = (IWSFile)returnedFile;

                _wsCmdMgr.RequestClose(returnedFile.FullName, returnedFile.ReadOnly, false, false, false);

                _wsCmdMgr.OnStartUpdateUI();

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
                MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Stores a presentation that has a local path as a new document, after the same offline
        /// check as SaveBlankToWorkSite; the shared work is done by the overload below.
        /// </summary>
        internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Shared by SaveLocalToWorkSite and SaveLocalDocumentAs; a caller may pass a checkin
        /// object and type index already chosen. Unlike SaveBlankToWorkSite, a dialog cancel or
        /// failure returns with handled and CancelDefault still true, so PowerPoint's own save is
        /// suppressed as well.
        /// </summary>
        internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.PowerPoint.Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile returnedFile = new WSFile();
                bool cancelSave = false;

                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref returnedFile, ref cancelSave) || cancelSave)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                int lFileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaveDoc = SaveDocumentAs(document, returnedFile.FullName, lFileFormat);

                wsCurrentFile.Object = null;

                if (bSaveDoc == false)
                {
                    return false;
                }

                cancelSave = false;
                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);
                bool bDone = wsCheckinDoc2.CheckinNewDocument(ref cancelSave);

                if (!bDone)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(returnedFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The local save time is recorded for the new path before the checkin object is
                // pointed at it.
                _wsCmdMgr.SetLastLocalSavedTime(returnedFile.FullName);

                wsCheckinDoc.ActiveFile = (IWSFile)returnedFile;

                _wsCmdMgr.RequestClose(returnedFile.FullName, returnedFile.ReadOnly, false, false, false);

                _wsCmdMgr.OnStartUpdateUI();

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Saves a recognised presentation as a separate new document, after the usual offline
        /// check; the overload below does the work.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Like the new-document path above, but it also settles the original file's close request.
        /// The request is removed and registered again, with the third RequestClose argument chosen
        /// by the version rules, whether or not the checkin succeeded.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.PowerPoint.Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile returnedFile = new WSFile();
                bool cancelSave = false;

                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref returnedFile, ref cancelSave) || cancelSave)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                int lFileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaveDoc = SaveDocumentAs(document, returnedFile.FullName, lFileFormat);

                wsCurrentFile.Object = null;

                if (bSaveDoc == false)
                {
                    return false;
                }

                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);

                cancelSave = false;
                // The checkin result is kept until after the original's close request is handled.
                bool bDone = wsCheckinDoc2.CheckinNewDocument(ref cancelSave);

                _wsCmdMgr.SetLastLocalSavedTime(returnedFile.FullName);

                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);
                // The third RequestClose argument is true when version control info for the
                // original is 1, when the preserve setting is 2, or when the setting is 1 and
                // either the file is unmodified (0) or its new-version flag is on. Example:
                // setting 1, file modified, flag off gives false.
                if ((wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1) ||
                    (_miscUtils.GetPreserveOldVersionInfo() == 2) ||
                    ((_miscUtils.GetPreserveOldVersionInfo() == 1) && (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)) ||
                    ((_miscUtils.GetPreserveOldVersionInfo() == 1) && (!_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))))
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                else
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                // The failure message uses document.Name, which after SaveDocumentAs is the new
                // local copy; auxiliary files are removed for that path too.
                if (!bDone)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string msg = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(msg, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = (IWSFile)returnedFile;

                _wsCmdMgr.RequestClose(returnedFile.FullName, returnedFile.ReadOnly, false, false, false);

                _wsCmdMgr.OnStartUpdateUI();

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Saves a recognised presentation as a new version of itself, after the usual offline
        /// check; the overload below does the work.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;

                return SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Asks for a new-version path, saves there and checks in a new version. It then settles
        /// the original's close request as SaveWorkSiteAsNewDocument does, and on success registers
        /// and refreshes the new file.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.PowerPoint.Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // With setting 1, a modified file whose new-version flag is off is first checked
                // in over the original (keeping the lock), and only then saved as a new version.
                // The entry point without a checkin object gets one set up here as for replacing
                // the original.
                if (_miscUtils.GetPreserveOldVersionInfo() == 1 &&
                    _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 1 && _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))
                {
                    // If the replace-original option is not SaveCheckinNoNewVersion, or that
                    // checkin fails, the new version is not attempted. The pre-step passes false
                    // so the file is checked in as it is on disk, without another Save.
                    if ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.SaveCheckinNoNewVersion)
                        || !SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc, ref CancelDefault, ref handled))
                        return false;
                }

                WSFile returnedFile = new WSFile();
                bool cancelSave = false;

                // wsCheckinDoc may already hold the object from the replace step or the caller;
                // the dialog receives it by reference and may replace it.
                if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref returnedFile, ref cancelSave) || cancelSave)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                int lFileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaveDoc = SaveDocumentAs(document, returnedFile.FullName, lFileFormat);

                wsCurrentFile.Object = null;

                if (bSaveDoc == false)
                {
                    return false;
                }

                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);

                cancelSave = false;
                // CheckinNewVersion differs from the new-document path only in the kind of checkin
                // asked for.
                bool bDone = wsCheckinDoc2.CheckinNewVersion(ref cancelSave);

                _wsCmdMgr.SetLastLocalSavedTime(returnedFile.FullName);

                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);
                if ((wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1) ||
                    (_miscUtils.GetPreserveOldVersionInfo() == 2) ||
                    ((_miscUtils.GetPreserveOldVersionInfo() == 1) && (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)) ||
                    ((_miscUtils.GetPreserveOldVersionInfo() == 1) && (!_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))))
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                else
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                if (!bDone)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string msg = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(msg, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                wsCheckinDoc.ActiveFile = (IWSFile)returnedFile;

                _wsCmdMgr.RequestClose(returnedFile.FullName, returnedFile.ReadOnly, false, false, false);

                _wsCmdMgr.OnStartUpdateUI();

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Checks the presentation back in over its current version with the lock kept, after the
        /// usual offline check. If the command manager's option for it is not
        /// SaveCheckinNoNewVersion, nothing is saved and both flags stay true.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;

                if (_wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.SaveCheckinNoNewVersion)
                {
                    return false;
                }

                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Optionally saves first, then sets keep-lock with the no-new-version disposition and
        /// checks in over the original. Success records the save time, clears the change flag and
        /// updates the global cache; no new close request is made because the path is unchanged.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.PowerPoint.Presentation document, bool bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                if (bSaveDoc == true)
                {
                    // bSaveDoc is false when the caller wants the file checked in as it already is
                    // on disk, as SaveWorkSiteAsNewVersion's pre-step does.
                    document.Save();
                }

                // Both settings are written to the checkin object before CheckinReplaceOriginal,
                // which reads them.
                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.keeplock;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.SaveCheckinNoNewVersion;

                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);

                bool bDone = false;
                // Success is judged only by the return value of CheckinReplaceOriginal.
                bool rslt = wsCheckinDoc2.CheckinReplaceOriginal(ref bDone);

                if (!rslt)
                {
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        internal virtual bool IsProtectedViewActivated()
        {
            bool bActivated = false;

            // True as soon as any Protected View window of this application is active; an
            // application with none gives false.
            foreach (Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow vw in m_pptApp.ProtectedViewWindows)
            {
                if (vw.Active == MsoTriState.msoTrue)
                {
                    bActivated = true;
                    break;
                }
            }

            return bActivated;
        }

        /// <summary>
        /// OnFileSaveAs
        /// </summary>
        /// <param name="CancelDefault"></param>
        /// <param name="handled"></param>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            // Routes Save As for the active presentation. Untitled goes to SaveBlankToWorkSite, a
            // recognised file to SaveWorkSiteDocumentAs, and any other file to SaveLocalDocumentAs
            // or SaveLocalToWorkSite depending on AllowSaveNewDocumentsAsNewVersions. The same
            // Protected View, empty, embedded and passive guards as OnFileSave return first.
            try
            {
                if (IsProtectedViewActivated())
                {
                    return;
                }

                if (m_pptApp.Presentations.Count == 0)
                {
                    return;
                }

                if (IsOperatingInsideOtherContainer(m_pptApp.ActivePresentation))
                {
                    return;
                }

                if (_miscUtils.IsPassiveMode())
                {
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Passive)
                {
                    return;
                }

                if (string.IsNullOrEmpty(m_pptApp.ActivePresentation.Path))
                {
                    this.SaveBlankToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
                else if (_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName))
                {
                    this.SaveWorkSiteDocumentAs(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
                else if (_miscUtils.AllowSaveNewDocumentsAsNewVersions())
                {
                    this.SaveLocalDocumentAs(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
                else
                {
                    this.SaveLocalToWorkSite(m_pptApp.ActivePresentation, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
        }

        /// <summary>
        /// Asks the command manager how a recognised presentation should be saved, then dispatches:
        /// new document, replace original (which saves first) or new version. Any other disposition
        /// leaves handled and CancelDefault true and saves nothing.
        /// </summary>
        internal virtual void SaveWorkSiteDocumentAs(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                bool cancelSave = false;

                // The option dialog fills wsCheckinDoc and the type index, which are passed
                // straight on so the chosen save path does not ask again.
                EnumCheckinDisposition checkinDisposition = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref cancelSave);

                if (cancelSave)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (checkinDisposition == EnumCheckinDisposition.NewDocument)
                {
                    this.SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.SaveCheckinNoNewVersion)
                {
                    this.SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.NewVersion)
                {
                    this.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
        }

        /// <summary>
        /// For a local, unrecognised presentation, lets the user choose between a new document and
        /// a new version; replacing the original is not offered here, and any other disposition
        /// does nothing.
        /// </summary>
        internal virtual void SaveLocalDocumentAs(Microsoft.Office.Interop.PowerPoint.Presentation document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

                if (connectionMode != EnumApplicationMode.Online)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly == MsoTriState.msoTrue ? true : false;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                bool cancelSave = false;

                EnumCheckinDisposition checkinDisposition = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref cancelSave);

                if (cancelSave)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (checkinDisposition == EnumCheckinDisposition.NewDocument)
                {
                    this.SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.NewVersion)
                {
                    this.SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }
        }

        /// <summary>
        /// Saves a local presentation as a new version of a stored document chosen in the
        /// new-version dialog, then checks it in. Unlike SaveWorkSiteAsNewVersion, it has no
        /// original close request to settle.
        /// </summary>
        internal virtual bool SaveLocalAsNewVersion(Microsoft.Office.Interop.PowerPoint.Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile returnedFile = new WSFile();
                bool cancelSave = false;

                bool ret = _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref returnedFile, ref cancelSave);

                // The file record drops the presentation right after the dialog, even when the
                // dialog was cancelled.
                wsCurrentFile.Object = null;

                if (!ret || cancelSave)
                {
                    return false;
                }

                int lFileFormat = GetPowerPointPresentationSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaveDoc = SaveDocumentAs(document, returnedFile.FullName, lFileFormat);

                wsCurrentFile.Object = null;

                if (bSaveDoc == false)
                {
                    return false;
                }

                IWSCheckinDocument2 wsCheckinDoc2 = (wsCheckinDoc as IWSCheckinDocument2);

                cancelSave = false;
                bool bDone = wsCheckinDoc2.CheckinNewVersion(ref cancelSave);

                if (!bDone)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string msg = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(msg, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                _wsCmdMgr.SetLastLocalSavedTime(returnedFile.FullName);

                wsCheckinDoc.ActiveFile = (IWSFile)returnedFile;

                _wsCmdMgr.RequestClose(returnedFile.FullName, returnedFile.ReadOnly, false, false, false);

                _wsCmdMgr.OnStartUpdateUI();

                ((IWSBaseInterface)wsCheckinDoc).StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(((IWSBaseInterface)wsCheckinDoc).WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Fatal, ex);
            }

            return false;
        }

        /// <summary>
        /// Decides who handles closing a presentation. Untitled, recognised and read-only
        /// presentations each go to their own close routine, and any other kind is left as it is.
        /// handled starts true; only the passive-mode checks and the offline checks in the routines
        /// clear it, and any exception cancels the close.
        /// </summary>
        internal virtual void OnCloseDocument(Microsoft.Office.Interop.PowerPoint._Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            handled = true;

            try
            {
                // Protected View, no open presentation and an embedded presentation return with
                // handled still true.
                if (IsProtectedViewActivated())
                {
                    return;
                }

                if (m_pptApp.Presentations.Count == 0)
                {
                    return;
                }

                if (IsOperatingInsideOtherContainer(Doc))
                {
                    return;
                }

                if (_miscUtils.IsPassiveMode())
                {
                    handled = false;
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Passive)
                {
                    handled = false;
                    return;
                }

                // A hidden PowerPoint gets no close handling below.
                if (!IsDocumentVisible(Doc))
                {
                    return;
                }

                if (string.IsNullOrEmpty(Doc.Path))
                {
                    this.CloseBlankDocument(Doc, ref CancelClose, ref handled);
                }
                else if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                {
                    this.CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
                }
                else if (Doc.ReadOnly == MsoTriState.msoTrue)
                {
                    this.CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
                }
            }
            catch
            {
                // Any failure while deciding cancels the close.
                CancelClose = true;
            }
        }

        internal virtual bool IsDocumentVisible(Microsoft.Office.Interop.PowerPoint._Presentation Doc)
        {
            // Tests the application's visibility, not a window of the presentation.
            if (Doc.Application.Visible != MsoTriState.msoTrue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An untitled presentation without changes closes freely. Otherwise, when online, the user
        /// is asked: No marks it saved so it closes without storing, and Yes stores it as a new
        /// document, cancelling the close if that fails. Offline clears handled.
        /// </summary>
        internal virtual void CloseBlankDocument(Microsoft.Office.Interop.PowerPoint._Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            if (Doc.Saved == MsoTriState.msoTrue)
            {
                return;
            }

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

            if (connectionMode != EnumApplicationMode.Online)
            {
                handled = false;
                return;
            }

            System.Windows.Forms.DialogResult result = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);

            if (result == System.Windows.Forms.DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (result == System.Windows.Forms.DialogResult.Yes)
            {
                bool CancelDefault = false;

                if (!this.SaveBlankToWorkSite(Doc as Microsoft.Office.Interop.PowerPoint.Presentation, ref CancelDefault, ref handled))
                {
                    CancelClose = true;
                }
            }
        }

        /// <summary>
        /// Same flow as CloseBlankDocument, but Yes stores the read-only local file as a new
        /// document through SaveLocalToWorkSite.
        /// </summary>
        internal virtual void CloseReadonlyDocument(Microsoft.Office.Interop.PowerPoint._Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            if (Doc.Saved == MsoTriState.msoTrue)
            {
                return;
            }

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

            if (connectionMode != EnumApplicationMode.Online)
            {
                handled = false;
                return;
            }

            System.Windows.Forms.DialogResult result = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);

            if (result == System.Windows.Forms.DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (result == System.Windows.Forms.DialogResult.Yes)
            {
                bool CancelDefault = false;

                if (!this.SaveLocalToWorkSite(Doc as Microsoft.Office.Interop.PowerPoint.Presentation, ref CancelDefault, ref handled))
                {
                    CancelClose = true;
                }
            }
        }

        /// <summary>
        /// When online, only a presentation with changes needs work; offline clears handled so the
        /// close is left to other handling.
        /// </summary>
        internal virtual void CloseWorkSiteDocument(Microsoft.Office.Interop.PowerPoint._Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            _wsCmdMgr.SnapConnect(false);

            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();

            if (connectionMode != EnumApplicationMode.Online)
            {
                handled = false;
                return;
            }

            if (Doc.Saved != MsoTriState.msoTrue)
            {
                this.CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
            }

            if (CancelClose)
            {
                return;
            }
        }


        /// <summary>
        /// No marks the presentation saved so it closes without saving. Yes saves a read-only file
        /// as a new document, a setting of 1 with the new-version flag on as a new version, and
        /// otherwise saves it in place. A failed store cancels the close.
        /// </summary>
        internal virtual void CloseModifiedWorkSiteDocument(Microsoft.Office.Interop.PowerPoint._Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            System.Windows.Forms.DialogResult result = _miscUtils.WantToSaveThisWithYesNo(Doc.Name);

            if (result == System.Windows.Forms.DialogResult.No)
            {
                Doc.Saved = MsoTriState.msoTrue;
            }
            else if (result == System.Windows.Forms.DialogResult.Yes)
            {
                if (Doc.ReadOnly == MsoTriState.msoTrue)
                {
                    bool CancelDefault = false;

                    if (!this.SaveWorkSiteAsNewDocument(Doc as Microsoft.Office.Interop.PowerPoint.Presentation, ref CancelDefault, ref handled))
                    {
                        CancelClose = true;
                    }
                }
                else if ((_miscUtils.GetPreserveOldVersionInfo() == 1) &&
                         (!_miscUtils.IsNewVersionFlagOff(Doc.FullName)))
                {
                    bool CancelDefault = false;

                    if (!this.SaveWorkSiteAsNewVersion(Doc as Microsoft.Office.Interop.PowerPoint.Presentation, ref CancelDefault, ref handled))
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

        internal virtual bool SaveDocumentAs(Microsoft.Office.Interop.PowerPoint.Presentation document, string NewFileName, int fileFormat)
        {
            bool bRetVal = false;

            try
            {
                // document.Save() alone is called only when it IS the same name, which means "Save" NOT "Save As"
                if (string.Compare(document.FullName, NewFileName, true) == 0)
                {
                    // Saving to the same path is a plain Save, with no format change or caption
                    // update.
                    document.Save();
                }
                else
                {
                    // A new path means SaveAs with the chosen format, a link refresh, another Save
                    // to store the refreshed links, and a caption rebuilt for the new FullName.
                    document.SaveAs(NewFileName, (PpSaveAsFileType)fileFormat, MsoTriState.msoTriStateMixed);
                    document.UpdateLinks();
                    document.Save();

                    UpdateWindowCaption(document, false);
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {
                // Errors are logged, shown with the target name and turned into false, which every
                // Save* caller treats as a stop before checkin.
                LogHelper.PublishException(ExceptionType.Fatal, ex);

                using (new EnableThemingInScope(true))
                {
                    string errMsg = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(errMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return bRetVal;
        }

        internal virtual void OnPostActionConvert()
        {
            try
            {
                // After a conversion, a recognised active presentation is saved as a new version
                // when the preserve setting is 1 and its new-version flag is on; the two flags are
                // discarded and failures are swallowed.
                if (_fileUtil.IsWorkSiteDocument(m_pptApp.ActivePresentation.FullName) && _miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(m_pptApp.ActivePresentation.FullName))
                {
                    bool dummy1 = true, dummy2 = true;
                    SaveWorkSiteAsNewVersion(m_pptApp.ActivePresentation, ref dummy1, ref dummy2);
                }
            }
            catch { }
        }


    }
}
