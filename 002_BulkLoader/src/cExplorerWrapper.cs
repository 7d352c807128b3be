using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace BulkLoader
{
    /// <summary>
    /// Wraps the active explorer for one operation: it caches the selection, its count and the
    /// window handle at construction, so later selection changes are seen only after
    /// RefreshSelection.
    /// </summary>
    class cExplorerWrapper : DisposableObject
    {


        #region Private Fields
        private Explorer m_oExplorer;
        private Selection m_oSelection;
        private IntPtr lOutlookWindowHandle = IntPtr.Zero;
        private HandleHolder m_oHandle;
        private bool bExplorerWindowDisabled;
        private int lSelectionCount;
        private Debug m_log;
        private int lVersion;
        private Application m_oApp;

        // control id of the print button and id of the bar that holds it
        private const int PRINT_CONTROL_ID = 4;
        private const int PRINT_PARENT_BAR_ID = 40;
        private const string FILESITE_PST_PROVIDER = "00000000FF228D6A1CC011D297270060";

        #endregion

        #region Constructor/Destructor
        public cExplorerWrapper(ref Application oApp)
        {
            try
            {
                m_log = Debug.SingletonDebug();
                m_log.Add((int)trace_level.DEBUG3, "cExplorerWrapper.Constructor called", 
                          "cExplorerWrapper");
                m_oApp = oApp;
                // grab pointers to the Outlook Explorer object in order to ensure Active Explorer
                // if done via Application, reference count may be zero
                m_oExplorer = m_oApp.ActiveExplorer();

                lOutlookWindowHandle = GetExplorerWindowHandle(m_oExplorer);

                m_oHandle = new HandleHolder(lOutlookWindowHandle);

                m_oSelection = m_oExplorer.Selection;
                lSelectionCount = m_oSelection.Count;
                // Takes the first two characters of the version string as the major version, so a
                // value like "14.0.0" gives 14; a one-digit major version would fail to parse and
                // be swallowed by the catch below.
                lVersion = int.Parse(oApp.Version.Substring(0, 2));
                LogValues();
            }
            catch { }

        }
        /// <summary>
        /// Re-enables the window if the wrapper is collected while the window is still disabled, so
        /// a print that never re-enabled it does not leave the window dead.
        /// </summary>
        ~cExplorerWrapper()
        {
            if (bExplorerWindowDisabled)
            {
                EnableOutlookWindow(true);
            }
        }

        #endregion

        #region Properties
        public int SelectionCount
        {
            get { return lSelectionCount; }

        }
        public int AppVersion
        {
            get { return lVersion; }
        }
        public IntPtr hWnd
        {
            get { return lOutlookWindowHandle; }
        }

        public HandleHolder hWndHolder
        {
            get { return m_oHandle; }
        }
        public bool IsSourceStoreFileSite
        {
            get { return IsFileSiteFolder(); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///     Force a re-read of the user's selection.  Typically called after
        ///     adding a file site email, since Outlook does not send change notifications
        /// </summary>
        public Selection RefreshSelection()
        {
            if (m_oSelection != null)
            {
                try
                {
                    // Releases the old selection before fetching a new one, so repeated refreshes
                    // do not pile up references on the COM object.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_oSelection);
                    m_oSelection = null;
                }
                catch { }
            }
            m_oSelection = m_oExplorer.Selection;
            lSelectionCount = m_oSelection.Count;
            return m_oSelection;
        }

        public Selection Selection()

        {
            return m_oSelection;
        }

        public void Activate()
        {
            if (lOutlookWindowHandle != IntPtr.Zero)
            {
                User32.SetFocus(lOutlookWindowHandle);
            }
        }


        public void EnableOutlookWindow(bool enable)
        {
            // n:  disable the outlook explorer window to pseudo-modalize for a print
            try
            {
                if (lOutlookWindowHandle != IntPtr.Zero)
                {
                    User32.EnableWindow(lOutlookWindowHandle, enable);
                }
                // The flag is set even when the handle is zero, so it records the requested state,
                // not whether a window was actually disabled.
                bExplorerWindowDisabled = !enable;
            }
            catch { }
        }

        public void PrintMessages(cContextHelper oHelper, bool bPrintFromInspector)
        {
            // n:  Print from Outlook choice works differently.  Avoids known Word object leaks.
            // buggy on older versions (n:1, 12) of Word than on newer (n:6) though
            Inspector oInspector = null;
            CommandBars oBars = null;
            try
            {
                // grab the proper commandbar, determined by which context from which
                // messages were selected.  n:  Note that there was a suggestion that some SP of 
                // Outlook 2007 broke this, forcing use of oExplorer.CommandBars
                // (which used to fail if the user had selected both emails 
                // from both inspectors and explorers)
                //  UNFORTUNATELY, on 2010, the oInspector commandbars do not have the 
                // "Display the message header" printing option, which is often critical to ensuring the 
                // primacy of data.  So I went back to this code.
                if (bPrintFromInspector)
                {
                    // (n:  This would work on 2010 too, if not for the fact that Outlook otherwise CRASHES when dealing wtih secure mail)
                    oInspector = m_oApp.ActiveInspector();
                    oBars = oInspector.CommandBars;
                }
                else
                {
                    oBars = m_oExplorer.CommandBars;
                }
                // From version 14 on, explorer printing goes item by item through PrintOut rather
                // than through the command bar control.
                if (lVersion >= 14 && !bPrintFromInspector)
                {
                    // this is fragile apparently, as PrintOut can return before the print dialog
                    // shows up.  We make sure to reset the Focus back to the appropriate window, 
                    // so the user can keep operating without fear of losing the dialog from sight
                    for (int i = lSelectionCount; i >= 1; i--)
                    {
                        // print order here is especially bizarre in 2010.  It prints out different 
                        // messages than selected, citing Office 14 bug https://connect.microsoft.com/office/feedback/details/531193/
                        // Therefore we loop it backwards (since we're looping it anyway), roughly the same as in the original contextual
                        // print .NET code.  This hacks away at the error, fails to make the whole thing robust.
                        MailItem oItem = m_oSelection[i] as MailItem;
                        if (oItem != null)
                        {
                            oItem.PrintOut();
                        }
                    }
                }
                else // Outlook doesn't have CommandBars in the Inspector in the 2010 version
                {
                    CommandBarControl oControl = GetPrintControl(oBars);
                    if (oControl != null)
                    {
                        oControl.Execute(); // brings up the print dialog for print from explorer
                                            // and we want the print from inspector version here anyway
                    }
                    else // have to fake it with the .Net API
                    {
                        if (oHelper != null)
                        {
                            MailItem oItem = oHelper.Mailitem as MailItem;
                            if (oItem != null)
                            {
                                oItem.PrintOut();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A missing active inspector shows up here as an exception when reading
                // CommandBars and is only logged, so the caller never learns that printing failed.
                m_log.Add((int)trace_level.ERROR, ex.Message, "cmdBulkLoader.PrintMessages");
            }
            finally
            {
                if (oBars != null)
                {
                    // A command bars object that is not a COM object is left alone, since
                    // ReleaseComObject throws on it.
                    if (Marshal.IsComObject(oBars))
                    {
                        Marshal.ReleaseComObject(oBars);
                        oBars = null;
                    }
                }
                if (oInspector != null)
                {
                    Marshal.ReleaseComObject(oInspector);
                    oInspector = null;
                }
            }

        }

        #endregion
        #region Private Methods
        private CommandBarControl GetPrintControl(CommandBars oBars)
        {
            // get the commandbarcontrol, telling Outlook to print


            CommandBarControls oControls = oBars.FindControls(
                MsoControlType.msoControlButton, PRINT_CONTROL_ID, null, null);

            if (oControls != null)
            {
                foreach (CommandBarControl oControl in oControls)
                {
                    // Several buttons can share the print control id, so only the one whose parent
                    // bar has the expected id is taken; the first match is returned.
                    if (oControl.Parent.Id == PRINT_PARENT_BAR_ID)
                    {
                        return oControl;

                    }
                }
            }
            return null;
        }


        private IntPtr GetExplorerWindowHandle(Explorer oExplorer)
        {
            IntPtr hWnd = IntPtr.Zero;
            try
            {
                ((IOleWindow)oExplorer).GetWindow(out hWnd);
            }
            catch { }
            return hWnd;
        }
        private void LogValues()
        {
            m_log.LogIsObject(m_oExplorer, "Outlook.ActiveExplorer", "cExplorerWrapper");
            m_log.LogIsObject(m_oSelection, "Outlook.Selection", "cExplorerWrapper");
            m_log.LogIsObject(m_oHandle, "HandleHolder", "cExplorerWrapper");
            m_log.LogValue(lSelectionCount, "SelectionCount", "cExplorerWrapper");
            m_log.LogValue(lOutlookWindowHandle, "OutlookWindowHandle", "cExplorerWrapper");
            m_log.LogValue(lVersion, "Outlook Version", "cExplorerWrapper");
        }

        private bool IsFileSiteFolder()
        {
            bool bIsFileSiteFolder = false;
            MAPIFolder oFolder = null;
            try
            {
                oFolder = m_oExplorer.CurrentFolder;
                // The first 32 characters of the entry ID are compared with the provider prefix; a
                // shorter ID throws, is logged, and the result stays false.
                if (oFolder.EntryID.Substring(0, 32) == FILESITE_PST_PROVIDER)
                {
                    bIsFileSiteFolder = true;
                }
            }
            catch (System.Exception e)
            {
                m_log.Add((int)trace_level.ERROR, e.Message, "cExplorerWrapper.IsFileSiteFolder");
            }
            finally
            {
                if (oFolder != null)
                {
                    Marshal.ReleaseComObject(oFolder);
                    oFolder = null;
                }

            }
            return bIsFileSiteFolder;
        }
        #endregion

        /// <summary>
        /// Releases only the selection and the explorer; the application object passed in belongs
        /// to the caller and is not released.
        /// </summary>
        public override void Dispose(bool Disposing)
        {
            if (m_oSelection != null)
            {
                Marshal.ReleaseComObject(m_oSelection);
                m_oSelection = null;
            }
            if (m_oExplorer != null)
            {
                Marshal.ReleaseComObject(m_oExplorer);
                m_oExplorer = null;
            }
            Disposed = true;
        }

    }
}
