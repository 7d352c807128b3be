/*
 * Attaches to existing windows through NativeWindow subclassing and, on repaint, move and
 * non-client mouse-move messages, re-runs ShowFilingSuggestions to make a hidden filing command
 * bar visible again and read the main window's position. End is the teardown path: it marks the
 * instance stopped, drops the handle from EnumWindows.windowHanleList, releases the subclass and
 * frees the COM mail item, command bar and explorer. FilingTBWnd2 subclasses a second window and
 * forwards its paint and mouse-move messages to the OutlookExploreWnd it was given. Callers hand
 * in the owned objects through object-typed properties that cast on assignment.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows;
using System.Collections;
using System.Drawing;

using Microsoft.Win32;

using Com.Jaldenex.WorkSite.weldaVo;

using Microsoft.Office.Interop.Outlook;
using weldaVo.Worksite.Common.EmailAssist;
using Microsoft.Office.Core;

using Exception = System.Exception;


namespace weldaVo.Worksite.Common.EmailAssist
{
    public class OutlookExploreWnd : NativeWindow
    {
        public static int GWL_STYLE = (-16);
        public static int WS_BORDER = 0x00800000;
        public static int WS_DLGFRAME = 0x00400000;
        /// <summary>
        /// WS_CAPTION is the union of the border and dialog-frame bits, so clearing it in
        /// HideTitlebar removes both at once.
        /// </summary>
        public static int WS_CAPTION = (WS_BORDER | WS_DLGFRAME);
        private Debug m_Log;
        string m_strFileName;
        RECT m_oRect;
        DMS m_oDms;
        IManFolder m_oFolder;
        ImageList m_oImageList;
        public Explorer explorer;
        public RegistryHandler registry;
       
        /// <summary>
        /// Set only by End; once true, WndProc passes every message straight to the base handler.
        /// </summary>
        bool m_bStopped;
        const int MAX_LENGTH = 260;

        MailItem m_oMailItem;
        public Microsoft.Office.Core.CommandBar m_oFilingBar;
        int m_nToolbarSize;
        int m_nToolbarTop;
        bool m_bMainHidden;
        /// <summary>
        /// Window whose screen rectangle ShowFilingSuggestions reads; it stays IntPtr.Zero until
        /// MainWindow is assigned.
        /// </summary>
        IntPtr m_hMainWindow = IntPtr.Zero;
        Object m_oObj;
        /// <summary>
        /// Re-entrancy flag for ShowFilingSuggestions, set on entry and cleared in its finally
        /// block.
        /// </summary>
        bool m_bProcessing;

        /// <summary>
        /// The constructor attaches to no window; WndProc receives messages only after a handle is
        /// assigned through NativeWindow.
        /// </summary>
        public OutlookExploreWnd(Object oObj)
        {
            try
            {
                m_oObj = oObj;
                m_strFileName = "";
                m_oRect = new RECT();
            }
            catch { }
        }

        /// <summary>
        /// Reads the current style, clears only the caption bits and writes it back, so every other
        /// style bit is kept.
        /// </summary>
        void HideTitlebar()
        {
            // hide the caption bar
            int windowStyle = UnManagedMethods.GetWindowLong(Handle, GWL_STYLE);
            UnManagedMethods.SetWindowLong(Handle, GWL_STYLE, windowStyle & (~WS_CAPTION));
        }

        public string FileName
        {
            get { return m_strFileName; }
        }

        public object LogInfo
        {
            set { m_Log = (Debug)value; }
            get { return m_Log; }
        }

        /// <summary>
        /// These object-typed properties cast in their setters: a value of the wrong type throws
        /// InvalidCastException, and null assigned to an IntPtr or int property throws on unboxing.
        /// </summary>
        public object MainWindow
        {
            set { m_hMainWindow = (IntPtr)value; }
            get { return m_hMainWindow; }
        }

        public object DMS
        {
            set { m_oDms = (DMS)value; }
            get { return m_oDms; }
        }

        public object Folder
        {
            set { m_oFolder = (IManFolder)value; }
            get { return m_oFolder; }
        }

        public object ImageList
        {
            set { m_oImageList = (ImageList)value; }
            get { return m_oImageList; }
        }
       
        public object MailItem
        {
            set { m_oMailItem = (MailItem)value; }
            get { return m_oMailItem; }
        }
        public object FilingBar
        {
            set { m_oFilingBar = (Microsoft.Office.Core.CommandBar)value; }
            get { return m_oFilingBar; }
        }

        public object ToolbarSize
        {
            set { m_nToolbarSize = (int)value; }
            get { return m_nToolbarSize; }
        }

        /// <summary>
        /// Vertical offset added to the main window's top edge when ShowFilingSuggestions computes
        /// the toolbar point.
        /// </summary>
        public object ToolbarTop
        {
            set { m_nToolbarTop = (int)value; }
            get { return m_nToolbarTop; }
        }
        
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m_bStopped)
                {
                    base.WndProc(ref m);
                    return;
                }

                // An explorer window (no mail item) that is minimized gets no suggestion work,
                // only default handling.
                if (m_oMailItem == null && explorer != null
                    && explorer.WindowState == OlWindowState.olMinimized)
                {
                    base.WndProc(ref m);
                    return;
                }
                switch (m.Msg)
                {
                    // Both end-session messages go to the base handler first, then End releases
                    // the objects.
                    case (int)UnManagedMethods.WM.WM_QUERYENDSESSION:
                    case (int)UnManagedMethods.WM.WM_ENDSESSION:
                        Debug.Log.Add(Debug.Log.mts_Error, "%%%%%%%%%%%%END SESSION%%%%%%%%%%%%%%%%%", "WndProc");
                        base.WndProc(ref m);
                        End();
                        break;
                    // Repaints, position changes and mouse movement over the frame all re-run the
                    // visibility check, after the base handler has processed the message.
                    case (int)UnManagedMethods.WM.WM_PAINT:
                    case (int)UnManagedMethods.WM.WM_WINDOWPOSCHANGING:
                    case (int)UnManagedMethods.WM.WM_WINDOWPOSCHANGED:
                    case (int)UnManagedMethods.WM.WM_NCMOUSEMOVE:
                        try
                        {
                            base.WndProc(ref m);
                            ShowFilingSuggestions(false);
                        }
                        catch (Exception ex)
                        {
                            if (m_Log != null)
                                m_Log.Add(Debug.Log.mts_Debug, "exception on ShowFilingSuggestions - " + ex.Message, "WndProc");
                            // Any failure tears the subclass down; from then on m_bStopped makes
                            // WndProc a plain pass-through.
                            End();
                        }
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            catch (Exception)
            {
                // Errors outside the inner handler also end the subclass rather than escape into
                // the message loop.
                End();
            }
        }

        public void ShowFilingSuggestions(bool Create)
        {
            // A call that arrives while one is still running, for example from a message
            // dispatched during the COM calls below, returns at once instead of nesting.
            if (m_bProcessing) return;

            m_bProcessing = true;

            try
            {
                //make filing toolbar visible at top of outlook if it has been hidden
                if (!m_bMainHidden && m_oMailItem == null && m_oFilingBar != null)
                {
                    // Applies only to an explorer window with a filing bar. If reading Visible
                    // throws, the method returns without calling End, and the finally block still
                    // clears m_bProcessing.
                    bool bVisible = true;
                    try
                    {
                        bVisible = m_oFilingBar.Visible;
                    }
                    catch (Exception ex)
                    {
                        if (m_Log != null)
                            m_Log.Add(Debug.Log.mts_Debug, "exception on Visible - " + ex.Message, "ShowFilingSuggestions");
                        return;
                    }
                    if (bVisible == false)
                    {
                        if (m_Log != null)
                            m_Log.Add(Debug.Log.mts_Debug, "(Filing Suggestions - Hide toolbar)", "ShowFilingSuggestions");
                        m_oFilingBar.Visible = true;
                        // The protection setting keeps the user from hiding the bar again through
                        // the Office interface.
                        m_oFilingBar.Protection = MsoBarProtection.msoBarNoChangeVisible;
                    }
                }
                // GetWindowRect fills m_oRect with the main window's screen coordinates.
                UnManagedMethods.GetWindowRect(m_hMainWindow, ref m_oRect);
                // Example: Left 100, Top 50, ToolbarTop 30 gives the point (104, 80) for an
                // explorer and (100, 80) when a mail item is set.
                int nOffset = 4; // must be 0 for mail to work
                if (m_oMailItem != null)
                    nOffset = 0;
                System.Drawing.Point pt = new System.Drawing.Point(
                    m_oRect.Left + nOffset,
                    m_oRect.Top + m_nToolbarTop);

                Rectangle newSize = new Rectangle(m_oRect.Left, m_oRect.Top, m_oRect.Right, m_oRect.Bottom);
            }
            catch (Exception ex)
            {
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Debug, "exception on ShowFilingSuggestions - " + ex.Message, "WndProc");
                End();
            }
            finally
            {
                m_bProcessing = false;
            }
        }

        /// <summary>
        /// Order matters: the stop flag is set first so messages arriving during teardown pass
        /// straight through, and the handle is removed from the list while Handle is still valid,
        /// because ReleaseHandle resets it to IntPtr.Zero.
        /// </summary>
        public void End()
        {
            try
            {
                // Every log call is guarded, so a null log does not skip the releasing.
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Debug, "FilingTBWnd.End started", "FilingTBWnd");
                m_bStopped = true;
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Debug, "UNSubclassed Explorer or Inspector Window *****",
                        "***** OutlookExplorerWnd_End:");
                EnumWindows.windowHanleList.Remove(Handle);
                ReleaseHandle();
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Debug, "FilingTBWnd.ReleaseHandle called", "FilingTBWnd");
                if (m_oMailItem != null)
                {
                    // Each COM reference is released and then nulled, so a second call to End
                    // skips it instead of releasing it again.
                    Marshal.ReleaseComObject(m_oMailItem);
                    m_oMailItem = null;
                }
                if (m_oFilingBar != null)
                {
                    try
                    {
                        // Hiding may fail once the bar is already gone; the error is swallowed so
                        // the bar is still released.
                        m_oFilingBar.Visible = false;
                    }
                    catch (Exception)
                    {
                    }
                    Marshal.ReleaseComObject(m_oFilingBar);
                    m_oFilingBar = null;
                }
                if (explorer != null)
                {
                    Marshal.ReleaseComObject(explorer);
                    explorer = null;
                }
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Debug, "FilingTBWnd.End finished", "FilingTBWnd");
            }
            catch (Exception ex)
            {
                if (m_Log != null)
                    m_Log.Add(Debug.Log.mts_Error, "exception: " + ex.Message + ex.StackTrace,
                        "End");
            }
        }
        
        public void Hide()
        {
            return;
        }

        public void Show()
        {
            return;
        }

        public void AddResultToFS(ref Hashtable[] htResults)
        {
            return;
        }
        public void UpdateFilingActions(bool bEnabled)
        {
            return;
        }
        public void ShowFilingForm()
        {
            return;
        }
    }

    /// <summary>
    /// Subclasses another window and forwards its paint and non-client mouse-move messages to the
    /// filing-suggestion logic of the OutlookExploreWnd passed in.
    /// </summary>
    public class FilingTBWnd2 : NativeWindow
    {
        OutlookExploreWnd m_oFilingTBWnd;

        public FilingTBWnd2(OutlookExploreWnd oFiling)
        {
            m_oFilingTBWnd = oFiling;
        }

        protected override void WndProc(ref Message m)
        {
            // After End clears the reference, every message goes straight to the base handler.
            if (m_oFilingTBWnd == null)
            {
                base.WndProc(ref m);
                return;
            }
            switch (m.Msg)
            {
                case (int)UnManagedMethods.WM.WM_PAINT:
                case (int)UnManagedMethods.WM.WM_NCMOUSEMOVE:
                    // Errors here are swallowed and, unlike in OutlookExploreWnd, do not end
                    // either subclass.
                    try
                    {
                        base.WndProc(ref m);
                        m_oFilingTBWnd.ShowFilingSuggestions(false);
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        public void End()
        {
            try
            {
                ReleaseHandle();
                if (m_oFilingTBWnd != null)
                    m_oFilingTBWnd = null;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Requires that End has not run and that the owner has a filing bar; otherwise
        /// dereferencing them throws NullReferenceException.
        /// </summary>
        public void ShowForm()
        {
            m_oFilingTBWnd.ShowFilingForm();
            m_oFilingTBWnd.m_oFilingBar.Visible = true;
        }
    }
}
