/*
 * Wraps one Outlook inspector and its MailItem so the add-in can show a filing task pane, offer
 * filing suggestions, read and write named MAPI properties and hand attachments to
 * document-management commands. The constructor stores the inspector, mail item, registry, DMS and
 * conversation data, then calls Initialize. CreateTaskPane builds the pane under a lock shared by
 * every instance and passes this wrapper to the toolbar control. The attachment operations follow
 * one pattern: build a display-name map, save the chosen files into a BrivaVo folder under the
 * temp path, fill a ContextItems bag through InitializeContextItems, run a command object, and
 * release the command and context in finally. UnInitialize releases the inspector and the mail
 * item, so members that read mailItem cannot be used after it.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using weldaVo.Worksite.Common.EmailAssist.Handles;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Collections;
using zalneLio;
using System.Runtime.InteropServices;
using Interop.quadeZo;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using System.Collections.Generic;
using WorkSiteEmailManagement;
using Exception = System.Exception;
using ContextItems = Com.Jaldenex.Worksite.iManExt.ContextItems;
using ContextItemsClass = Com.Jaldenex.Worksite.iManExt.ContextItemsClass;
using IContextItems = Interop.quadeZo.IContextItems;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// This is a wrapper for Outlook's MailItem object
    /// </summary>
    public partial class MailItemWrapper
    {
        /// <summary>
        /// Shared by every wrapper. GetFilingSuggestion sets its IsForce flag just before the
        /// suggestion call and sets it back to false just after, so the flag only means something
        /// during that call.
        /// </summary>
        static zalneLioWrapper m_zalneLioWrapper = Connect.GetZalneLioWrapper();
        /// <summary>
        /// Static, so CreateTaskPane runs one call at a time across every open inspector, not just
        /// within one wrapper. The check for an existing pane and the creation of a new one happen
        /// together under this lock.
        /// </summary>
        static object m_thisLock = new object();

        /// <summary>
        /// Used to say "no parameters, please" when calling method,
        /// in place of passing an empty array.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        /// <summary>
        /// Locally stored Outlook MailItem object 
        /// </summary>
        private MailItem mailItem = null;
        /// <summary>
        /// Inspector(s) associated with mailItem (typically only one)
        /// </summary>
        private Inspector inspector = null;
        /// <summary>
        /// EmailManagement filing command bar's title
        /// </summary>
        private string m_strWorkSiteEM = "WorkSite EM";
        /// <summary>
        /// EmailManagement Inspector event handlers object. We will see events
        /// like activate/deactivate in this object
        /// </summary>
        private InspectorEvents_Event _inspectorEvents = null;
        /// <summary>
        /// Handle for the filing toolbar which is contained in the .NET control
        /// </summary>
        private IntPtr m_hFilingTBWnd = IntPtr.Zero;
        /// <summary>
        /// Parent window's handle for the user's Outlook.
        /// </summary>
        private IntPtr m_hTopWindow = IntPtr.Zero;
        /// <summary>
        /// Id used to uniquely identify mailItem in Folder
        /// </summary>
        private int id;
        /// <summary>
        /// Title of the filing task pane
        /// </summary>
        private string s_strFilingTaskPane = RegistryHandler.TaskPaneTitle;
        /// <summary>
        /// Registry settings
        /// </summary>
        private RegistryHandler registry;
        /// <summary>
        /// Application this is running in.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application outlook;
        /// <summary>
        /// Our logger
        /// </summary>
        private Debug Log; 
        /// <summary>
        /// 'GUID' for this message in the running instance 
        /// of Outlook
        /// </summary>
        private string m_strTicksValue = "";
        /// <summary>
        /// ID of message in Outlook's data storage
        /// </summary>
        private string m_strEntryID = "";
        /// <summary>
        /// Our data access object
        /// </summary>
        private DMS dms;
        /// <summary>
        /// Tells whether or not we are showing a force-filing toolbar.
        /// </summary>
        private bool m_bButtonSendonly = true;
        /// <summary>
        /// Current inspector window
        /// </summary>
        private IntPtr m_hInspectorWin = IntPtr.Zero;
        /// <summary>
        /// mouse left button down
        /// </summary>
        private const uint MOUSEEVENTF_LEFTDOWN = 0x02;
        /// <summary>
        /// mouse left button up
        /// </summary>
        private const uint MOUSEEVENTF_LEFTUP = 0x04;
        /// <summary>
        /// GetForegroundWindow
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// GetFocus
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetFocus();
        /// <summary>
        /// SetFocus
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SetFocus(IntPtr hWnd);
        /// <summary>
        /// GetWindowText
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);
        /// <summary>
        /// GetClassName
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetClassName(IntPtr hWnd, StringBuilder text, int count);
        /// <summary>
        /// Simulates mouse event
        /// </summary>
        [DllImport("user32.dll")]
        static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, IntPtr dwExtraInfo);

        /// <summary>
        /// mouse right button down
        /// </summary>
        private const uint MOUSEEVENTF_RIGHTDOWN = 0x0008;
        /// <summary>
        /// mouse right button up
        /// </summary>
        private const uint MOUSEEVENTF_RIGHTUP = 0x0010;
        /// <summary>
        /// Sentinel to our mailItem's MAPIMessage wrapper
        /// </summary>
        private Redemption.SafeMailItem m_oSafeMail = null; 

        /// <summary>
        /// Property-set GUID passed to GetIDsFromNames by GetCustomProperty, AddCustomProperty and
        /// the first lookup in IsMessageFiled, to turn a property name into a MAPI property ID.
        /// </summary>
        private const string m_strNamedPropId = "{00020329-0000-0000-C000-000000000046}";

        /// <summary>
        /// Cached conversation data. It is seeded from the constructor arguments, and the
        /// FullConversationIndex and ConversationID getters refill it from the mail item while it
        /// is empty.
        /// </summary>
        private string m_sFullConversationIndex = string.Empty;
        private string m_sConversationID = string.Empty;

        private FilingTBWnd2 m_oFilingTBWnd2 = null;
        /// <summary>
        /// Custom task pane created once by CreateTaskPane and passed by reference to
        /// Connect.Instance.AddTaskPanes. While it is null, a later CreateTaskPane call builds it.
        /// </summary>
        private Microsoft.Office.Core.CustomTaskPane m_oCTP = null;
        private string m_sOpenedFromWorkSiteFolder = string.Empty;
        /// <summary>
        /// Content control of m_oCTP. It is set and initialized with this wrapper only after an
        /// inspector window handle is found. GetFilingSuggestion passes it by reference to the
        /// suggestion engine.
        /// </summary>
        private DalvaVel.FilingToolbar m_oFilingToolbar = null;
        private Microsoft.Office.Core.CommandBar m_oFilingBar = null;
        private IManFolder m_oSelectedFolder = null;
        /// <summary>
        /// Filing options that callers set through Move, ApproveEMail, FileAsPrivate, PRINT and
        /// Docket. This class only stores them and hands them back.
        /// </summary>
        private bool m_bMove = false;
        private bool m_bApprove = false;
        private bool m_bFileAsPrivate = false;
        private bool m_bPrint = false;
        private bool m_bDocket = false;
        private Microsoft.Office.Core.CommandBarButton m_oFilingControl = null;
        /// <summary>
        /// Major Outlook version parsed in the constructor. The Activate handler only saves the
        /// item when this equals 14.
        /// </summary>
        private int m_nOutlookVersion = 0;
        /// <summary>
        /// Flags that steer focus handling. SetFocusToEMailWindow and ClickOnToField use m_bReply
        /// and m_bNewEMail to choose between a real mouse click and sent button messages.
        /// CreateTaskPane uses m_bNewEMail to decide whether the pane's toggle state goes to the
        /// new-mail or the read-mail registry setting.
        /// </summary>
        private bool m_bWordEditor = false;
        private bool m_bNewEMail = false;
        private bool m_bSinkActivateEvent = false;
        private bool m_bReply = false;
        /// <summary>
        /// Gate for UpdateFlag: while this is false, that method returns before it touches the
        /// reply and forward lists.
        /// </summary>
        private bool m_bCanRepyForward = false;
        /// <summary>
        /// Backing value for the MessageClass property, which returns this and not
        /// mailItem.MessageClass.
        /// </summary>
        private string m_sMsgClass = "";

        /// <summary>
        /// Order matters: the inspector, mail item, registry and DMS are stored before Initialize
        /// runs. If the inspector's current item is not a MailItem, the 'as' cast gives null and
        /// the first member access on it throws. The catch then logs the error, and Initialize and
        /// the remaining assignments are skipped.
        /// </summary>
        internal MailItemWrapper(Microsoft.Office.Interop.Outlook.Inspector oInsp, RegistryHandler Registry, Microsoft.Office.Interop.Outlook.Application Outlook, Debug log, DMS Dms, string sFullConversationIndex, string sOpenedFromWorkSiteFolder)
        {
            Log = log;

            try
            {
                Log.Add(LogType.Debug, "** Begin MailItemWrapper()", "MailItemWrapper");
                inspector = oInsp;
                // The inspector's COM object is cast to its event interface, so activate and
                // deactivate handlers attach to the same object that CurrentItem is read from.
                _inspectorEvents = (InspectorEvents_Event)inspector; 
                outlook = Outlook;
                mailItem = inspector.CurrentItem as MailItem;
                registry = Registry;
                // get a quick id
                id = mailItem.GetHashCode();
                dms = Dms;
                string ver = RegistryHandler.OutlookVersion;
                // The major version is the registry text up to its first dot, so "16.0" gives 16.
                // A value with no dot makes IndexOf return -1 and Substring throw, which ends the
                // constructor in its catch before Initialize is called.
                m_nOutlookVersion = int.Parse(ver.Substring(0, ver.IndexOf('.')));
                m_sFullConversationIndex = sFullConversationIndex;
                m_sConversationID = mailItem.ConversationID;
                m_sOpenedFromWorkSiteFolder = sOpenedFromWorkSiteFolder;

                Initialize();
            }
            catch (Exception e)
            {
                
                Log.Add(LogType.Error, "ERROR: MailItemWrapper.MailItemWrapper -" + e.Message + "-" + e.StackTrace, "MailItemWrapper");
            }
            Log.Add(LogType.Debug, "** End MailItemWrapper()", "MailItemWrapper");

        }

        /// <summary>
        /// Returns null until CreateTaskPane has found the inspector window and initialized the
        /// toolbar.
        /// </summary>
        public DalvaVel.FilingToolbar getFilingToolbar()
        {
            return m_oFilingToolbar;
        }

        public event MailItemEventHandler Item_Closed;

        /// <summary>
        /// To check the update flag and resture that back
        /// </summary>
        private void UpdateFlag()
        {
            try
            {
                // Nothing happens unless the registry update flag is nonzero and this wrapper has
                // m_bCanRepyForward set.
                if (registry.GetUpdateFlag() == 0)
                {
                    return;
                }
                if (!m_bCanRepyForward)
                {
                    return;
                }
                string sMsgInfo = mailItem.MessageClass;
                bool bIsReplyOrFwdMail = false;
                string sAction = null;
                int i = 0;
                    // Connect.s_arrEntryIDs and Connect.s_arrActions are parallel lists: the
                    // action at index i belongs to the entry ID at index i. Both are searched with
                    // one index, and the matched pair is removed from both together, so a recorded
                    // reply or forward is consumed once it matches this item.
                    if (Connect.s_arrEntryIDs.Count > 0 && Connect.s_arrActions.Count > 0)
                    {
                        for (i = 0; i < Connect.s_arrEntryIDs.Count; i++)
                        {
                            string sEntryID = Connect.s_arrEntryIDs[i] as string;
                            {
                                if (mailItem.EntryID == sEntryID)
                                {
                                    bIsReplyOrFwdMail = true;
                                    sAction = Connect.s_arrActions[i] as string;
                                    Connect.s_arrEntryIDs.RemoveAt(i);
                                    Connect.s_arrActions.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }
                    if (bIsReplyOrFwdMail && sMsgInfo != null)  //---#14.3 Bug 4764
                    {
                        // Only items whose class already carries the WorkSite Filed or Sent marker
                        // are rewritten. A reply action turns IPM.Note.WorkSite.Ems.Sent into
                        // IPM.Note.WorkSite.Ems.Sent.Re, a forward action gives the .Fw form, and
                        // a class without the Sent marker gets the Filed variant.
                        if (sMsgInfo.Contains("IPM.Note.WorkSite.Ems.Filed")
                            || sMsgInfo.Contains("IPM.Note.WorkSite.Ems.Sent"))
                        {
                            // sAction is matched by prefix against the resource strings outRE and
                            // outFW. An action that matches neither leaves the message class
                            // unchanged, but the item is still saved below.
                            if (sAction.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                            {
                                //message class
                                if (mailItem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                {
                                    mailItem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Re";
                                }
                                else
                                {
                                    mailItem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Re";
                                }
                            }
                            else if (sAction.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                            {
                                //message class
                                if (mailItem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                {
                                    mailItem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Fw";
                                }
                                else
                                {
                                    mailItem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Fw";
                                }
                            }
                            // Save persists the new message class. Returning here skips the store
                            // and action record below, so a rewritten item is not added to
                            // s_EntryidandSid.
                            mailItem.Save();
                            return;
                        }
                    }
                    if (bIsReplyOrFwdMail)
                    {
                        MAPIFolder mapi = mailItem.Parent as MAPIFolder;
                        // Matched items without the WorkSite marker are recorded instead. The key
                        // is the item's EntryID, and the value is the parent folder's StoreID and
                        // the action joined by a comma, for example "storeid,action".
                        Connect.s_EntryidandSid[mailItem.EntryID] = mapi.StoreID + "," + sAction;
                    }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: - " + e.Message, "MailItemWrapper::UpdateFlag");
            }
        }

        /// <summary>
        /// Sets no mail property. It only records DateTime.Now.Ticks, the count of 100-nanosecond
        /// intervals, as a decimal string, which the Ticks property returns. CreateTaskPane calls
        /// it only for unsent items when it first builds the pane.
        /// </summary>
        public void AddProperties()
        {
            try
            {
                m_strTicksValue = System.DateTime.Now.Ticks.ToString();

            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "exception - " + e.Message, "AddProperties");
            }

        }

        /// <summary>
        /// Skipped entirely when RegistryHandler.IsOIM is set. Otherwise it delegates to
        /// AddTaskPanes, and any exception is logged, not raised.
        /// </summary>
        private void AddFilingToolbar()
        {
            try
            {
                Log.Add(LogType.Verbose, "AddFilingToolbar ", "MailItemWrapper");
                if (RegistryHandler.IsOIM)
                {
                    return;
                }
                AddTaskPanes();
                Log.Add(LogType.Verbose, "AddFilingToolbar done", "MailItemWrapper");
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: MailItemWrapper.AddFilingToolbar() -" + e.Message + "-" + e.StackTrace, "MailItemWrapper");
            }
        }

        /// <summary>
        /// Unsent items follow the new-mail setting and sent items follow the read-mail setting.
        /// When that setting is 0, the pane is only registered with Connect through AddTaskPanes,
        /// with m_oCTP passed by reference as it stands, and nothing is built here. Otherwise
        /// CreateTaskPane(false) builds the pane and shows it.
        /// </summary>
        public void AddTaskPanes()
        {
            try
            {
                if (!mailItem.Sent)
                {
                    if (registry.GetShowEMToolbarOnNewEMail() == 0)
                    {
                        Connect.Instance.AddTaskPanes(mailItem, ref m_oCTP);
                        Log.Add(LogType.Error, "EM Toolbar is Hidden for NewEmail Window", "MailItemWrapper::AddTaskPanes");
                        return;
                    }
                }
                else
                {
                    if (registry.GetShowEMToolbarOnReadEMail() == 0)
                    {
                        Connect.Instance.AddTaskPanes(mailItem, ref m_oCTP);
                        Log.Add(LogType.Error, "EM Toolbar is Hidden for Read EMail Window", "MailItemWrapper::AddTaskPanes");
                        return;
                    }
                }
                CreateTaskPane(false);
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "exception - " + e.Message, "MailItemWrapper::AddTaskPanes");
            }
        }

        /// <summary>
        /// With bToggle false, the pane is shown, and the call does nothing if Connect already
        /// holds a pane for this mail item. With bToggle true, that check is skipped and the pane's
        /// visibility flips; the new state is saved as 1 or 0 in the new-mail or read-mail toggle
        /// setting. In portable mode it returns before building anything. The filing toolbar inside
        /// the pane is initialized only once; hiding a pane that already has a toolbar resets the
        /// toolbar instead.
        /// </summary>
        public void CreateTaskPane(bool bToggle)
        {
            Log.Add(LogType.Verbose, "Lock and Check Taskpane exists 1", "MailItemWrapper::CreateTaskPane");

            lock (m_thisLock)
            {
                try
                {
                    if (IsPortableMode())
                    {
                        return;
                    }

                    if (!bToggle && Connect.Instance.IsTaskPaneAllreadyExists(mailItem))
                    {
                        Log.Add(LogType.Verbose, "Lock and Check Taskpane exists 3", "MailItemWrapper::CreateTaskPane");
                        return;
                    }
                    if (m_oCTP == null)
                    {
                        // The pane hosts the DalvaVel.FilingToolbar control. It is docked at the
                        // top of this inspector, and its dock position is locked so it cannot be
                        // moved.
                        m_oCTP = Connect.Instance.m_ctpFactory.CreateCTP("DalvaVel.FilingToolbar", s_strFilingTaskPane, inspector);
                        m_oCTP.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionTop;
                        m_oCTP.DockPositionRestrict = Microsoft.Office.Core.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
                        System.Windows.Forms.Control cntrl = m_oCTP.ContentControl as System.Windows.Forms.Control;
                        if (cntrl != null)
                        {
                            // The height starts from the hosted control's preferred height before
                            // any DPI adjustment.
                            m_oCTP.Height = cntrl.PreferredSize.Height;

                            //---Bug 4224 - The browse button at the bottom of the task pane doesnt get rendered properly in High DPI mode.
                            //    Solution: Adjust height based on the screen resolution
                            if ((Connect.VersionEx == 16 && Connect.MinorVersion >= 6828) || // -- Bug 4436 Office 2016
                                (Connect.VersionEx >= 17))
                            {
                                // On Office 16 with a minor version of 6828 or more, and on
                                // version 17 and later, 11 pixels scaled by the horizontal DPI
                                // ratio are added. At 144 DPI the ratio is 1.5, so the pane grows
                                // by (int)16.5 = 16 pixels; at 96 DPI it grows by exactly 11.
                                System.Drawing.Graphics grfx = cntrl.CreateGraphics();
                                if (grfx != null)
                                {
                                    double ratio = grfx.DpiX / 96d;
                                    m_oCTP.Height = m_oCTP.Height + (int)(11 * ratio);
                                }
                            }
                        }

                        // Each newly built pane is registered with Connect for this mail item.
                        // Unsent items also get a fresh tick stamp through AddProperties.
                        Connect.Instance.AddTaskPanes(mailItem, ref m_oCTP);
                        if (!mailItem.Sent)
                        { // if it's editable
                            AddProperties();
                        }
                    }
                    if (m_oCTP != null)
                    {
                        if (!bToggle)
                        {
                            m_oCTP.Visible = true;
                        }
                        else
                        {
                            m_oCTP.Visible = !m_oCTP.Visible;
                            if (m_bNewEMail)
                            {
                                registry.SetEnableToggleNewEmail((m_oCTP.Visible) ? 1 : 0);
                            }
                            else
                            {
                                registry.SetEnableToggleReadEmail((m_oCTP.Visible) ? 1 : 0);
                            }
                        }
                        // The toolbar needs the inspector's window handle. If
                        // GetActiveInspectorWindow returns zero, the toolbar stays null and a
                        // later call tries again. The handle is kept in m_hInspectorWin, which the
                        // HWND property returns.
                        if (m_oFilingToolbar == null)
                        {
                            Debug.Log.Add(LogType.Verbose, "m_oFilingToolbar is null", "CreateTaskPane");
                            
                            m_hInspectorWin = GetActiveInspectorWindow();
                            if (m_hInspectorWin != IntPtr.Zero)
                            {
                                m_oFilingToolbar = m_oCTP.ContentControl as DalvaVel.FilingToolbar;
                                m_oFilingToolbar.Initialize(this, Log, dms, m_oFilingBar, registry, m_hInspectorWin, Connect.Instance);
                            }
                        }
                        else if (!m_oCTP.Visible)
                        {
                            //---Copy wont work in the next instance of the mail.
                            m_oFilingToolbar.ResetTaskPane(); 
                        }
                    }
                    Log.Add(LogType.Verbose, "Lock and Check Taskpane exists 4", "MailItemWrapper::CreateTaskPane");
                }
                catch (Exception e)
                {
                    Log.Add(LogType.Error, "ERROR: " +  " -" + e.Message + e.StackTrace + e.InnerException, "MailItemWrapper::CreateTaskPane");
                }
                Debug.Log.Add(LogType.Verbose, "Return", "MailItemWrapper::CreateTaskPane");
            }
        }

        /// <summary>
        /// Returns true only when DMS.GetAppMode() reports 2 and no off-site DMS can be obtained,
        /// or when any step throws. Callers in this class stop early when it returns true. If the
        /// dms field is null in mode 2, a new DMS is created here and kept, so the wrapper can gain
        /// a DMS instance as a side effect.
        /// </summary>
        public bool IsPortableMode()
        {
            bool bReturn = false;

            try
            {
                int mode = DMS.GetAppMode();
                if (mode == 2)
                {
                    if (dms == null)
                    {
                        dms = new DMS(Log);
                    }
                    
                    IManDMS desk = null;
                    desk = dms.GetOffSiteDMS();
                    if (desk == null)
                    {
                        //only disable editing of recent folders.
                        bReturn = true;
                    }
                }
            }
            catch
            {
                bReturn = true;
            }

            return bReturn;
        }
        /// <summary>
        /// Zero until CreateTaskPane has obtained the inspector window handle.
        /// </summary>
        public IntPtr HWND
        {
            get
            {
                return m_hInspectorWin;
            }
        }
        /// <summary>
        /// First asks the inspector itself for its handle through IOleWindow.GetWindow. If that
        /// throws or gives zero, it falls back to whatever window WindowHandling.GetActiveWindow
        /// reports and logs that window's title, so the fallback handle need not belong to this
        /// inspector. Zero is returned when both fail.
        /// </summary>
        public IntPtr GetActiveInspectorWindow()
        {
            IntPtr hInsWin = IntPtr.Zero;


            try
            {
                //get handle to the child window of active inspector for 64 bit outlook
                IOleWindow oleWindow = (IOleWindow)inspector;

                if (oleWindow != null)
                {
                    oleWindow.GetWindow(out hInsWin);
                }
                if (hInsWin != IntPtr.Zero)
                {
                    return hInsWin;
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Verbose, "Exception: " + ex.ToString(), "GetActiveInspectorWindow");
            }

            //get handle of active window
            hInsWin = WindowHandling.GetActiveWindow();
            if (IntPtr.Zero != hInsWin)
            {
                // The title buffer only feeds the log line; the returned handle does not depend on
                // the text.
                StringBuilder wndText = new StringBuilder(5 * 1024);
                WindowHandling.GetWindowText((int)hInsWin, wndText, wndText.Capacity);
                Log.Add(LogType.Verbose, "#############Active Window Text: " + wndText.ToString(), "GetActiveInspectorWindow");
            }
            return hInsWin;
        }
        /// <summary>
        /// Event sink for ApplicationEvents_10_NewInspectorEventHandler
        /// </summary>
        private void Inspector_InspectorEvents_Event_Activate()
        {
            Log.Add(LogType.Verbose, "Inspector_InspectorEvents_Event_Activate: called", "MailItemWrapper");
            try
            {
                // In portable mode the handler ends before it reads focus or saves anything.
                if (IsPortableMode())
                { // if no dms, we cannot use toolbar so exit here.
                    return;
                }

                IntPtr focusWinID = GetFocus();

                // when Outlook 14 is used and saving as OFT is set up, save the message
                if (m_nOutlookVersion == 14 && registry != null && registry.SaveOFT() && inspector != null && inspector.CurrentItem is MailItem)
                {
                    // This local mailItem hides the field and is read again from the inspector, so
                    // the item saved is the current one even if it differs from the one captured
                    // at construction. Subject is assigned to itself before the Saved check, and
                    // Save runs only when Saved is false.
                    MailItem mailItem = inspector.CurrentItem as MailItem;
                    if (mailItem != null)
                    {
                        mailItem.Subject = mailItem.Subject;
                        if (!mailItem.Saved)
                        {
                            mailItem.Save();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: -" + e.Message + "-" + e.StackTrace, "Inspector_InspectorEvents_Event_Activate");
            }
        }
        /// <summary>
        /// Makes a real click at screen coordinates: the cursor is moved there, a button down and a
        /// button up are injected with mouse_event, and the cursor is put back. When
        /// SystemInformation.MouseButtonsSwapped is true, the right-button flags are used instead
        /// of the left ones. The event goes through the input stream, so it reaches whatever window
        /// is at that screen point.
        /// </summary>
        private void ClickOnPosition(int x, int y)
        {
            try
            {

                System.Drawing.Point oldPos = Cursor.Position;
                Cursor.Position = new System.Drawing.Point(x, y);
                if (!SystemInformation.MouseButtonsSwapped)
                { // use left mouse button
                    mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, new IntPtr(0));
                    mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, new IntPtr(0));
                }
                else
                {
                    mouse_event(MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, new IntPtr(0));
                    mouse_event(MOUSEEVENTF_RIGHTUP, 0, 0, 0, new IntPtr(0));
                }

                Cursor.Position = oldPos;
            }
            catch (Exception e)
            {
                Log.Add(LogType.Warning, "ClickOnPosition - " + e.Message, "MailItemWrapper");
            }
        }

        /// <summary>
        /// Sends WM_LBUTTONDOWN and then WM_LBUTTONUP straight to hWnd, with client coordinates
        /// packed by MakeLParam. The cursor does not move, the button-swap setting is not checked,
        /// and SendMessage waits until each message has been handled.
        /// </summary>
        private void ClickOnPositionEx(IntPtr hWnd, int x, int y)
        {
            try
            {
                UnManagedMethods.SendMessage(hWnd, WindowMessages.WM_LBUTTONDOWN, new IntPtr(0), WindowMessages.MakeLParam(x,y));
                UnManagedMethods.SendMessage(hWnd, WindowMessages.WM_LBUTTONUP, new IntPtr(0), WindowMessages.MakeLParam(x,y));
            }
            catch (Exception e)
            {
                Log.Add(LogType.Warning, "ClickOnPositionEx - " + e.Message, "MailItemWrapper");
            }
        }
        /// <summary>
        /// Reply message is sent to mail storage
        /// </summary>
        private void MailItem_Reply(object response, ref bool cancel)
        {
            MailItem mailItem = (MailItem)response;
            // The key is the reply's ConversationIndex. The value records where the original
            // message lives, as this wrapper's mail EntryID and its parent folder's StoreID joined
            // by a comma.
            Connect.s_emailParents.Add(mailItem.ConversationIndex, this.mailItem.EntryID + "," + ((MAPIFolder)this.mailItem.Parent).StoreID);
        }

        public string MessageClass
        {
            get
            {
                return m_sMsgClass;
            }
        }

        /// <summary>
        /// Filled lazily: while the cached value is null or empty and a mail item is held, it is
        /// read from mailItem.ConversationIndex. Once it is non-empty it is never read again.
        /// Errors are logged, and the cached value is returned even when it is empty.
        /// </summary>
        public string FullConversationIndex
        {
            get
            {                
                try
                {
                    if (string.IsNullOrEmpty(m_sFullConversationIndex) && mailItem != null) //#14.5, Bug #3262 include mailItem != null
                    {
                        m_sFullConversationIndex = mailItem.ConversationIndex;
                    }
                }
                catch (Exception exc)
                {
                    Debug.Log.Add(LogType.Error, "Error: " + exc.ToString(), "MailItemWrapper.FullConversationIndex");
                }

                return m_sFullConversationIndex;
            }
        }

        /// <summary>
        /// Same caching rule as FullConversationIndex, but reads mailItem.ConversationID.
        /// </summary>
        public string ConversationID
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(m_sConversationID)  && mailItem != null) //#14.5, Bug #3262 include mailItem != null
                    {
                        m_sConversationID = mailItem.ConversationID;
                    }
                }
                catch (Exception exc)
                {
                    Debug.Log.Add(LogType.Error, "Error: " + exc.ToString(), "MailItemWrapper.FullConversationIndex");
                }

                return m_sConversationID;
            }
        }

        /// <summary>
        /// Returns null without doing anything when bForce is false and DisableDefaultSuggestion()
        /// returns 2. Otherwise it wraps the inspector's current item in a MailHandler and asks the
        /// shared engine for an array of Hashtables. The filing toolbar is passed by reference, so
        /// the engine may assign a different toolbar to the field. The success path releases the
        /// COM item and disposes the handler itself; the finally block repeats this only when an
        /// exception left them set. Returns null on error or when the current item is not a
        /// MailItem.
        /// </summary>
        public Hashtable[] GetFilingSuggestion(bool bForce)
        {
            Hashtable[] filingCol = null;
            MailItem oMail = null;
            MailHandler mailHandler = null;
            try
            {
                if (!bForce && RegistryHandler.DisableDefaultSuggestion() == 2)
                {
                    return filingCol;
                }

                oMail = inspector.CurrentItem as MailItem;
                if (oMail != null)
                {
                    mailHandler = new MailHandler(false, Log, oMail);

                    // IsForce lives on the static wrapper shared by all inspectors, so it is set
                    // just for this call and reset to false right after.
                    m_zalneLioWrapper.IsForce = bForce;
                    filingCol = m_zalneLioWrapper.GetFilingSuggestion(ref mailHandler, dms, ref m_oFilingToolbar);
                    m_zalneLioWrapper.IsForce = false;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail);
                    oMail = null;
                    mailHandler.Dispose();
                    mailHandler = null;
                }

                // Focus goes back to the message window afterwards, even when the current item was
                // not a MailItem and no suggestion was made.
                SetFocusToEMailWindow();
                
                
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: GetFilingSuggestion - " + ex.Message + "-" + ex.StackTrace, "MailItemWrapper");
            }
            finally
            {
                if (oMail != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail);
                    oMail = null;
                }
                if (mailHandler != null)
                {
                    mailHandler.Dispose();
                    mailHandler = null;
                }
            }
            return filingCol;

        }

        /// <summary>
        /// Does nothing unless m_hTopWindow is nonzero. For sent items it walks the child windows
        /// by class name: AfxWndW, then AfxWndA beneath it, then a RichEdit20W control, or an
        /// Internet Explorer_Server control if there is no RichEdit20W. It then clicks 2 pixels
        /// inside the body's top-left corner. If no body control gets clicked, the top window is
        /// brought to the front instead. Exceptions here are not caught and reach
        /// GetFilingSuggestion, which logs them.
        /// </summary>
        private void SetFocusToEMailWindow()
        {
            //if toolbar has focus it will not work, so set focus on email message control
            if (m_hTopWindow != IntPtr.Zero)
            {
                MailItem mail = (MailItem)inspector.CurrentItem;

                bool bFocusSet = false;
                if (mail.Sent)
                {
                    //Find Divider window
                    EnumWindows enumWindow = new EnumWindows();
                    WindowInfo wndDivider = new WindowInfo(IntPtr.Zero, "AfxWndW", "");
                    enumWindow.FindWindow(m_hTopWindow, ref wndDivider);
                    if (wndDivider.Handle != IntPtr.Zero)
                    {
                        //---Bug #3054: when the mail is not sent, a reply or edited in Word, set the focus to the To field.
                        if (!mailItem.Sent  && !m_bReply && !m_bWordEditor )
                        {
                            // If ClickOnToField returns false, no field was clicked, and the top
                            // window is only brought to the front. Either way the method returns
                            // here and skips the body search.
                            if (!ClickOnToField(wndDivider.Handle))
                            {
                                UnManagedMethods.BringWindowToTop(m_hTopWindow);
                                UnManagedMethods.SetForegroundWindow(m_hTopWindow);
                                Log.Add(LogType.Verbose, "SetForegroundWindow", "MailItemWrapper");
                                
                            }
                            wndDivider = null;
                            enumWindow = null;
                            return;
                        }

                        WindowInfo wndAfx = null;
                        wndAfx = new WindowInfo(IntPtr.Zero, "AfxWndA", "");
                        enumWindow.FindWindow(wndDivider.Handle, ref wndAfx);
                        if (wndAfx.Handle != IntPtr.Zero)
                        {
                            WindowInfo wndRichEdit = new WindowInfo(IntPtr.Zero, "RichEdit20W", "");
                            enumWindow.FindWindow(wndAfx.Handle, ref wndRichEdit);
                            if (wndRichEdit.Handle == IntPtr.Zero)
                            {
                                wndRichEdit.Class = "Internet Explorer_Server";
                                enumWindow.FindWindow(wndAfx.Handle, ref wndRichEdit);
                            }
                            if (wndRichEdit.Handle != IntPtr.Zero)
                            {
                                UnManagedMethods.BringWindowToTop(m_hTopWindow);
                                UnManagedMethods.SetForegroundWindow(wndRichEdit.Handle);
                                RECT rect = new RECT();
                                UnManagedMethods.GetWindowRect(wndRichEdit.Handle, ref rect);
                                // A reply in a new-mail window gets a real mouse click at the
                                // screen coordinates from GetWindowRect. Every other case sends
                                // button messages at client position (2, 2) and leaves the cursor
                                // alone.
                                if (m_bReply && m_bNewEMail)
                                {
                                    ClickOnPosition(rect.Left + 2, rect.Top + 2); // have to use real mouse event as workaround af for Outlook 2010 focus issue.
                                }
                                else
                                {
                                    ClickOnPositionEx(wndRichEdit.Handle, 2, 2);
                                }
                                bFocusSet = true;
                                Log.Add(LogType.Verbose, "Found Window to setfoucs(" + rect.Left + "," + rect.Top + ") - " + wndRichEdit.Handle.ToString(), "MailItemWrapper");
                            }
                            wndRichEdit = null;
                        }

                        wndAfx = null;
                    }
                    wndDivider = null;
                    enumWindow = null;
                }
                if (bFocusSet == false)
                {
                    UnManagedMethods.BringWindowToTop(m_hTopWindow);
                    UnManagedMethods.SetForegroundWindow(m_hTopWindow);
                    Log.Add(LogType.Verbose, "SetForegroundWindow", "MailItemWrapper");
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(mail);
                mail = null;
            }
        }

        /// <summary>
        /// Looks under hParent for the first RichEdit20WPT control and reads the title of the
        /// window just before it. If that title contains "To", nothing is clicked and false is
        /// returned. Otherwise it walks forward through the following windows to the next
        /// RichEdit20WPT control and clicks it, with a real mouse event in new-mail windows and
        /// sent messages elsewhere, and returns true. A sent item, a missing control, a missing
        /// previous window or running out of windows all give false.
        /// </summary>
        private bool ClickOnToField(IntPtr  hParent)
        {
            bool bSucceed = false;
            EnumWindows enumWindow = new EnumWindows();
            try
            {

                if (!mailItem.Sent)
                {
                    WindowInfo wndInfo = new WindowInfo(IntPtr.Zero, "RichEdit20WPT", "");
                    enumWindow.FindWindow(hParent, ref wndInfo);
                    if (wndInfo.Handle != IntPtr.Zero)
                    {
                        IntPtr wndFocus = UnManagedMethods.GetWindow(wndInfo.Handle, UnManagedMethods.GW_HWNDPREV);
                        if (wndFocus != IntPtr.Zero)
                        {
                            StringBuilder sWndOwner = new StringBuilder(5 * 1024, 5 * 1024);
                            GetWindowText(wndFocus, sWndOwner, sWndOwner.Capacity);
                            Log.Add(LogType.Verbose, "Prev Window =  " + sWndOwner.ToString(), "MailItemWrapper");
                            string str = sWndOwner.ToString();
                            if (!str.Contains("To"))
                            {
                                //set window focus to the next edit window
                                bool bNotFound = true;
                                IntPtr currentWindow = wndInfo.Handle;
                                IntPtr next;
                                // GetWindow with GW_HWNDNEXT returns zero after the last window.
                                // That ends the loop with currentWindow zero and bNotFound still
                                // true, so nothing is clicked.
                                while (  bNotFound && currentWindow!= IntPtr.Zero)
                                {
                                    next = UnManagedMethods.GetWindow(currentWindow, UnManagedMethods.GW_HWNDNEXT);
                                    StringBuilder sWndOwner1 = new StringBuilder(5 * 1024, 5 * 1024);
                                    UnManagedMethods.GetClassName(next, sWndOwner1, sWndOwner1.Capacity);
                                    if (sWndOwner1.ToString() == "RichEdit20WPT")
                                    {
                                        bNotFound = false;
                                    }
                                    currentWindow = next;
                                }
                                if (!bNotFound && currentWindow!= IntPtr.Zero)
                                {
                                    UnManagedMethods.SetForegroundWindow(currentWindow);
                                    RECT rect = new RECT();
                                    UnManagedMethods.GetWindowRect(currentWindow, ref rect);
                                    if (m_bNewEMail)
                                    {
                                        ClickOnPosition(rect.Left + 2, rect.Top + 2); // have to use real mouse event as workaround af for Outlook 2010 focus issue.
                                    }
                                    else
                                    {
                                        ClickOnPositionEx(currentWindow, 2, 2);
                                    }
                                    bSucceed = true;
                                }
                            }
                        }
                    }

                    wndInfo = null;
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ClickOnTo() Exception - " + ex.Message, "MailItemWrapper");
            }
            enumWindow = null;

            return bSucceed;
        }
        /// <summary>
        /// Releases the inspector and mail item COM references and clears the event and application
        /// fields. Afterwards HashCode and AttachmentsCount throw because they read mailItem, and
        /// MailItem returns null. A second call finds the fields already null and releases nothing.
        /// </summary>
        public void UnInitialize()
        {
            try
            {
                if (inspector != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(inspector);
                    inspector = null;
                }
                if (mailItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                    mailItem = null;
                }
                _inspectorEvents = null;
                outlook = null;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: UnInitialize() - " + ex.ToString() + "-", "MailItemWrapper");
            }
        }
        /// <summary>
        /// Computed from mailItem on every call; it is not the id field captured in the
        /// constructor.
        /// </summary>
        public int HashCode
        {
            get
            {
                return mailItem.GetHashCode();
            }
        }
        /// <summary>
        /// Returns the raw MailItem for external inspection, if any
        /// </summary>
        public MailItem MailItem
        {
            get
            {
                return mailItem;
            }
        }
        /// <summary>
        /// Gets the entry ID (message ID) of the accssociated MailItem
        /// NOTE: Available after save... for new mails this returns empty string
        /// </summary>
        public string getEntryID()
        {
            try
            {
                if (mailItem != null)
                {
                    // The entry ID is cached after the first non-empty read. While it is empty, as
                    // it is for an unsaved new mail, every call asks the mail item again.
                    if (m_strEntryID == null || m_strEntryID == "")
                    { // do not have it
                        if (mailItem != null)
                        {
                            m_strEntryID = mailItem.EntryID;
                        }
                        else
                        {
                            Log.Add(LogType.Info, "Error: mailItem object is not Outlook MailItem", "MailItemWrapper::getEntryID");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Info, "Error: " + e.Message + "\r\nStack: " + e.StackTrace, "MailItemWrapper::getEntryID");
            }
            return m_strEntryID;
        }

        /// <summary>
        /// Setting a non-null folder while a mail item is held also refreshes the cached entry ID
        /// from the inspector's current item, so getEntryID then returns the ID the item has at
        /// that moment. Setting null only stores null.
        /// </summary>
        public IManFolder SelectedFolder
        {
            get
            {
                return m_oSelectedFolder;
            }
            set
            {
                m_oSelectedFolder = value;

                if (m_oSelectedFolder != null && mailItem != null)
                {
                    try
                    {
                        Log.Add(LogType.Verbose, "Save email...", "MailItemWrapper::SelectedFolder");

                        object Current = inspector.CurrentItem;
                        if (Current is MailItem)
                        {
                            MailItem mi = (MailItem)Current;
                            m_strEntryID = mi.EntryID;
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mi);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Add(LogType.Error, "ERROR: " + ex.Message, "MailItemWrapper::SelectedFolder");
                    }
                }
            }
        }

        /// <summary>
        /// Holds the string written by AddProperties; callers can overwrite it through the setter.
        /// </summary>
        public string Ticks
        {
            get
            {
                return m_strTicksValue;
            }
            set
            {
                m_strTicksValue = value;
            }
        }

        public bool Move
        {
            get
            {
                return m_bMove;
            }
            set
            {
                m_bMove = value;
            }
        }

        public bool ApproveEMail
        {
            get
            {
                return m_bApprove;
            }
            set
            {
                m_bApprove = value;
            }
        }

        public bool FileAsPrivate
        {
            get
            {
                return m_bFileAsPrivate;
            }
            set
            {
                m_bFileAsPrivate = value;
            }
        }

        public bool PRINT
        {
            get
            {
                return m_bPrint;
            }
            set
            {
                m_bPrint = value;
            }
        }

        public bool Docket
        {
            get
            {
                return m_bDocket;
            }
            set
            {
                m_bDocket = value;
            }
        }
        public DMS DMS
        {
            get
            {
                return dms;
            }
        }
        public bool WordEditor
        {
            get
            {
                return m_bWordEditor;
            }
        }

        public bool NewEmail
        {
            get
            {
                return m_bNewEMail;
            }
        }

        public Microsoft.Office.Interop.Outlook.Application Outlook
        {
            get
            {
                return outlook;
            }
        }

        public Microsoft.Office.Interop.Outlook.Inspector Inspector
        {
            get
            {
                return inspector;
            }
        }
        
        /// <summary>
        /// Gets the attachment count for this mail item
        /// </summary>
        public int AttachmentsCount
        {
            // Counts every attachment, embedded images included, unlike the list returned by
            // Attachments(), which skips them. SaveAttachmentAsNewDocument and
            // SaveAttachmentAsNewVersion use it only as the initial capacity of their Hashtable.
            get
            {
                //counting of attachments
                return mailItem.Attachments.Count;
            }
        }

        /// <summary>
        /// Deletes the command bar titled with m_strWorkSiteEM and ignores any error from that
        /// step. It then looks on the Standard command bar for the first control whose caption
        /// equals the registry's SendAndFile text, renames it back to SendButtonName, moves the bar
        /// to Left 0 and releases it. A failure on the Standard bar goes to the outer catch and is
        /// logged.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                // remove command bar used by Email Management
                try
                {
                    Microsoft.Office.Core.CommandBar commandBar = inspector.CommandBars[m_strWorkSiteEM];
                    if (commandBar != null)
                    {
                        commandBar.Delete();
                    }
                }
                catch
                {
                }
                Microsoft.Office.Core.CommandBar barStandard = inspector.CommandBars["Standard"];
                // Command bar controls are indexed from 1, so the loop runs from 1 through Count
                // inclusive and stops at the first matching caption.
                for (int i = 1; i <= barStandard.Controls.Count; i++)
                {
                    if (barStandard.Controls[i].Caption == registry.SendAndFile)
                    {
                        barStandard.Controls[i].Caption = registry.SendButtonName;
                        break;
                    }
                }
                barStandard.Left = 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(barStandard);
                barStandard = null;
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: MailItemWrapper.CleanUp -" + e.Message + "-" + e.StackTrace, "MailItemWrapper");
            }
        }

        /// <summary>
        /// Returns true when any of three checks holds. First, the inline-attachment property is
        /// true. Second, BEOVERRIDE is not -1, the rendering property reads as null, and the
        /// content location equals "inline" ignoring case. Third, the content ID contains "###_".
        /// An exception in the content-ID check is ignored. An exception in any earlier read is
        /// logged, and the method returns whatever it had found by then.
        /// </summary>
        private bool IsAttachmentEmbeededImage(ref Attachment oAtt)
        {
            bool b = false;
            try
            {
                const string PR_ATTACH_INLINE_SCHEMA = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
                const string BEOVERRIDE = "http://schemas.microsoft.com/mapi/proptag/0x370B0003";
                const string BPATTACHRENDERING = "http://schemas.microsoft.com/mapi/proptag/0x37090102";
                const string BPATTCONTENTLOCATION = "http://schemas.microsoft.com/mapi/proptag/0x3716001F";
                const string PR_ATTACH_CONTENT_ID_schema = "http://schemas.microsoft.com/mapi/proptag/0x3712001E";

                PropertyAccessor oPropertyAccessor = oAtt.PropertyAccessor;
                object obj = oPropertyAccessor.GetProperty(PR_ATTACH_INLINE_SCHEMA);

                // this is the new way to indicate that a message part is an embedded image
                if (obj != null && Convert.ToBoolean(obj))
                {
                    b = true;
                }
                obj = oPropertyAccessor.GetProperty(BEOVERRIDE);
                Int32 nBEOverride = Convert.ToInt32(obj);
                // The rendering property is only read when BEOVERRIDE is not -1, and the
                // content-location check runs only when that read returns null.
                if ((nBEOverride != -1) &&
                ((obj = oPropertyAccessor.GetProperty(BPATTACHRENDERING)) == null))
                {
                    obj = oPropertyAccessor.GetProperty(BPATTCONTENTLOCATION);
                    if (null != obj)
                    {
                        string sAzContentLocation = obj as string;
                        if (string.Compare(sAzContentLocation, "inline", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            b = true;
                        }
                    }
                }
                try
                {
                    // embedded images produced by older versions are marked in the content id
                    string contentId = (string)oPropertyAccessor.GetProperty(PR_ATTACH_CONTENT_ID_schema);
                    if (contentId != null && contentId != string.Empty && contentId.IndexOf("###_") >= 0)
                    {
                        b = true;
                    }
                }
                catch
                {
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "exception - " + e.Message + e.StackTrace, "IsAttachmentEmbeededImage");
            }
            return b;
        }

        /// <summary>
        /// Creates the Redemption SafeMailItem on first use and keeps it in m_oSafeMail. It binds
        /// that object to the wrapper's mail item, resolves PropertyName inside the
        /// m_strNamedPropId set, and returns the value as a string. A null value, an empty string
        /// or any exception all give null, so a caller cannot tell a missing property from an empty
        /// one.
        /// </summary>
        internal object GetCustomProperty(string PropertyName)
        {
            int propID = 0;
            try
            {

                string value = "";

                try
                {
                    if (m_oSafeMail == null)
                    {
                        m_oSafeMail = EMM.RedemptionLoader.new_SafeMailItem();
                    }

                    if (m_oSafeMail != null)
                    {
                        m_oSafeMail.Item = mailItem;

                        // GetIDsFromNames turns the name into a property ID within the fixed
                        // property set, and the value is then read through the SafeMailItem's
                        // indexer with that ID.
                        propID = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);
                        object oObj = m_oSafeMail[propID];
                        if (oObj != null)
                        {
                            value = oObj.ToString();
                        }
                        if (value == "")
                        {
                            return null;
                        }
                        return value;
                    }
                }
                catch (Exception )
                {
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Writes Value to the named property on the inspector's current item, fetched fresh rather
        /// than taken from the cached mailItem. It then unbinds the SafeMailItem and releases that
        /// item. This method does not call Save. Failures are logged only at Verbose level.
        /// </summary>
        internal void AddCustomProperty(string PropertyName, object Value)
        {
            int propID = 0;
            try
            {
                if (m_oSafeMail == null)
                {
                    m_oSafeMail = EMM.RedemptionLoader.new_SafeMailItem();
                }

                if (m_oSafeMail != null)
                {
                    MailItem oMail = (MailItem)inspector.CurrentItem;
                    m_oSafeMail.Item = oMail;
                    propID = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);

                    m_oSafeMail[propID] = Value;
                    m_oSafeMail.Item = null;
                    Marshal.ReleaseComObject(oMail);
                    oMail = null;
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Verbose, "ERROR: MailItemWrapper.AddCustomProperty (NamedProperty) - " + e.Message, "MailItemWrapper");
            }
        }

        /// <summary>
        /// Builds the list of attachment display names, skipping embedded images and names with a
        /// .nrl extension. A repeated name gets the attachment's 1-based index inserted before its
        /// extension: two attachments named report.pdf at positions 1 and 3 give report.pdf and
        /// report_3.pdf. When the extension starts at index 0 or 1, the whole name is kept as the
        /// stem, so a second a.txt at position 2 becomes a.txt_2.txt. Errors are logged, and the
        /// names gathered so far are returned.
        /// </summary>
        public List<string> Attachments()
        {
            List<string> attsDisplayNames = new List<string>();
            try
            {
                Attachments attachments = mailItem.Attachments;
                if (attachments != null)
                {                  
                    // Outlook's Attachments collection is 1-based, so i runs from 1 to Count
                    // inclusive. The same i feeds the duplicate suffix.
                    for (int i = 1; i <= attachments.Count; ++i)
                    {
                        Attachment attachment = attachments[i];
                        if (!IsAttachmentEmbeededImage(ref attachment)) // will not add embedded image.
                        {
                            // The display name is read again through the object-indexed accessor
                            // at the same index that was checked for an embedded image.
                            string attachmentName = attachments[(object)i].DisplayName;
                            string ext = GetExtension(attachmentName);
                            // workaround for outlook bug - #EMC51, #13.6 Bug 3368
                            //   - outlook emits "image001.png@01C6CC08.6F5944F0" display name for one 
                            //     of the inline image parts in our messages
                            //   - thus the exclusion of .nrl extensions.
                            if (ext != ".nrl") // don't insert those strange BrivaVo parts (.nrl = "BrivaVo link" if any)
                            {
                                if (attsDisplayNames.Contains(attachmentName))
                                {
                                    string name = attachmentName;
                                    if (ext.Length > 0)
                                    { // split name and extension
                                        int nDotPos = attachmentName.LastIndexOf(ext);
                                        if (nDotPos > 1)
                                        {
                                            name = attachmentName.Substring(0, nDotPos);
                                        }
                                    }
                                    attachmentName = name + "_" + i + ext;
                                }
                                attsDisplayNames.Add(attachmentName);
                            }
                        }
                    }
                    attachments = null;
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.Attachments");
            }
            return attsDisplayNames;
        }

        

        /// <summary>
        /// Gets the attachment names associated to this MailItem
        /// </summary>
        /// <param name="DisplayNameAttachmentMap">Information about the MailItem Attachments</param>
        public bool Attachments(ref Hashtable DisplayNameAttachmentMap)
        {
            bool bRet = false;
            try
            {
                Attachments attachments = mailItem.Attachments;
                // Fills the caller's map from display name to Attachment object, with the same
                // .nrl exclusion and duplicate renaming as the list overload, except that embedded
                // images are kept. Returns true only when the map is non-null, the mail has at
                // least one attachment, and no error occurs, so zero attachments gives false. Keys
                // already in the map also count as duplicates, and the indexer replaces any entry
                // with the same final key.
                if (attachments != null && 0 < attachments.Count && DisplayNameAttachmentMap != null)
                {
                    for (int i = 1; i <= attachments.Count; ++i)
                    {
                        String attachmentName = attachments[(object)i].DisplayName;
                        string ext = GetExtension(attachmentName);
                        // workaround for outlook bug - #EMC51, #13.6 Bug 3368
                        //   - outlook emits "image001.png@01C6CC08.6F5944F0" display name for one 
                        //     of the inline image parts in our messages
                        //   - thus the exclusion of .nrl extensions.
                        if (ext != ".nrl") // don't insert those strange BrivaVo parts (.nrl = "BrivaVo link" if any)
                        {
                            if (DisplayNameAttachmentMap.Contains(attachmentName))
                            {
                                String name = attachmentName;
                                if (ext.Length > 0)
                                { // split name and extension
                                    int nDotPos = attachmentName.LastIndexOf(ext);
                                    if (nDotPos > 1)
                                    {
                                        name = attachmentName.Substring(0, nDotPos);
                                    }
                                }
                                attachmentName = name + "_" + i + ext;
                            }
                            DisplayNameAttachmentMap[attachmentName] = attachments[(object)i];
                        }
                    }
                    bRet = true;
                    attachments = null;
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.Attachments");
            }
            return bRet;
        }

        /// <summary>
        /// Shows the attachment picker and saves the chosen attachments as new documents or as new
        /// versions. It refuses in portable mode, maps display names to attachments, passes the
        /// sorted names to SelectAttachsCmd and reads the chosen names back. Each chosen attachment
        /// is written to the BrivaVo temp folder. It then runs SaveAttachmentsCmd when the
        /// new-document flag is true, or else SaveAttsAsVersCmd when the new-version flag is true.
        /// Returns true once the files are written, and false in portable mode, on cancel, when
        /// nothing is chosen, or on any error.
        /// </summary>
        public bool ShowSelectAttachmentsDlg()
        {
            bool bRet = false;
            SelectAttachsCmd selAttsCmd = null;
            SaveAttachmentsCmd saveAttsasNewDocumentCmd = null;
            SaveAttsAsVersCmd saveAsNewVersionCmd = null;
            ContextItems context = null;
            Hashtable ht = null;

            try
            {
                if (IsPortableMode())
                { // needs DMS, so exit if no dms available
                    Log.Add(LogType.Debug, "Can not show Select Attachments dialog in protable mode", "MailItemWrapper.ShowSelectAttachmentsDlg");
                    return bRet;
                }

                ht = new Hashtable();
                if (Attachments(ref ht))
                {
                    string[] SortedAttachmentTitles = new String[ht.Count];
                    ht.Keys.CopyTo(SortedAttachmentTitles, 0);
                    Array.Sort(SortedAttachmentTitles); // so we will display it in the
                    // same way Outlook would.
                    selAttsCmd = new SelectAttachsCmdClass();
                    context = new ContextItemsClass();
                    InitializeContextItems(null, dms, Log, ref context);

                    context.Add(DalvaVel.Constants.quadeZo_SaveAsNewDocument, true);
                    context.Add(DalvaVel.Constants.quadeZo_SaveAsNewVersion, true);
                    context.Add(DalvaVel.Constants.quadeZo_SourceFiles, SortedAttachmentTitles);

                    try
                    {
                        // Any existing Cancel entry is removed first, so the check after Execute
                        // only sees what this command stores.
                        context.Remove("quadeZo.Cancel");
                    }
                    catch { }
                    selAttsCmd.Initialize(context as IContextItems);
                    selAttsCmd.Execute();
                    // if the object is not there we must have a cancelled operation
                    object any = null;
                    // A stored Cancel value that converts to true returns false, and so does any
                    // exception while reading the entry. Only a value that is absent as null or
                    // converts to false lets the method continue.
                    try
                    {
                        any = context.Item("quadeZo.Cancel");
                        if (any != null && Convert.ToBoolean(any))
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    object[] filenames;
                    try
                    {
                        // The picker returns the chosen display names under this key. A missing
                        // value or one of another type throws and returns false; a null or empty
                        // array skips the save step and also gives false.
                        filenames = (object[])context.Item(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames);
                    }
                    catch
                    {
                        return false;
                    }
                    if (filenames != null && filenames.Length > 0)
                    {
                        // The folder is the temp path with any trailing backslash trimmed,
                        // followed by \BrivaVo\, so there is exactly one separator before BrivaVo.
                        // CreateDirectory does nothing when the folder already exists.
                        string sMyTempDir = System.IO.Path.GetTempPath().TrimEnd('\\') + "\\BrivaVo\\";
                        Directory.CreateDirectory(sMyTempDir);
                        Log.Add(LogType.Verbose, "Creating BrivaVo Directory", "MailItemWrapper.ShowSelectAttachmentsDlg");
                        string[] sSaveAttachmentFileNamesUnicode = new string[filenames.Length];

                        // The display names, including any _n suffix added for duplicates, are
                        // used both to find the Attachment in ht and as the file name in the temp
                        // folder. GetAttachmentTempPath throws for a name that would leave that
                        // folder, and that ends the whole operation in the catch.
                        for (int i = 0; i < filenames.Length; i++)
                        {
                            string sSaveAttachmentFileNameUnicode = GetAttachmentTempPath(sMyTempDir, (string)filenames[i]);
                            Attachment attachment = (Attachment)ht[(string)filenames[i]];
                            attachment.SaveAsFile(sSaveAttachmentFileNameUnicode);
                            sSaveAttachmentFileNamesUnicode[i] = sSaveAttachmentFileNameUnicode;
                        }

                        // The key that holds display names is removed so it can be added again
                        // with the temp-file paths before the save command runs. The same array
                        // also fills the Unicode file-name key.
                        context.Remove(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames);

                        // If both flags are true, the new-document command runs and no version
                        // command is created.
                        bool bNew = (bool)context.Item(DalvaVel.Constants.quadeZo_SaveAsNewDocument);
                        bool bVers = (bool)context.Item(DalvaVel.Constants.quadeZo_SaveAsNewVersion);

                        // The suggested location is added only after the picker has run, and
                        // removed again once the save command returns, so it applies only to the
                        // save step.
                        AddSuggestedLocation(ref context);

                        if (bNew)
                        {
                            saveAttsasNewDocumentCmd = new SaveAttachmentsCmdClass();
                            context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames, sSaveAttachmentFileNamesUnicode);
                            context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentUnicodeFileNames, sSaveAttachmentFileNamesUnicode);
                            saveAttsasNewDocumentCmd.Initialize(context as IContextItems);
                            saveAttsasNewDocumentCmd.Execute();
                        }
                        else if (bVers)
                        {
                            saveAsNewVersionCmd = new SaveAttsAsVersCmdClass();
                            context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames, sSaveAttachmentFileNamesUnicode);
                            context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentUnicodeFileNames, sSaveAttachmentFileNamesUnicode);                            
                            saveAsNewVersionCmd.Initialize(context as IContextItems);
                            saveAsNewVersionCmd.Execute();
                        }

                        RemoveSuggestedLocation(ref context);
                        bRet = true;
                    }
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.ShowSelectAttachmentsDlg");
            }
            finally
            {
                if (context != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(context);
                    context = null;
                }
                if (selAttsCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(selAttsCmd);
                    selAttsCmd = null;
                }
                if (saveAttsasNewDocumentCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(saveAttsasNewDocumentCmd);
                    saveAttsasNewDocumentCmd = null;
                }
                if (saveAsNewVersionCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(saveAsNewVersionCmd);
                    saveAsNewVersionCmd = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Saves the mail item attachment referred by DisplayName as new document
        /// </summary>
        /// <param name="sAttachmentDisplayName">The attachment filename in the Mail</param>
        public bool SaveAttachmentAsNewDocument(string sAttachmentDisplayName)
        {
            bool bRet = false;
            ContextItems context = null;
            Hashtable ht = null;
            Attachment atch = null;
            SaveAttachmentsCmd saveAttsCmd = null;

            try
            {
                // An empty display name leaves ht null, so nothing is saved and false is returned.
                // A name that is not in the map gives a null Attachment from the Hashtable lookup,
                // with the same result.
                if (sAttachmentDisplayName != string.Empty)
                {
                    ht = new Hashtable(this.AttachmentsCount);
                }
                if (ht != null && Attachments(ref ht))
                {
                    atch = (Attachment)ht[sAttachmentDisplayName];
                }

                if (atch != null)
                {

                    string sMyTempDir = System.IO.Path.GetTempPath().TrimEnd('\\') + "\\BrivaVo\\";
                    Directory.CreateDirectory(sMyTempDir);
                    Log.Add(LogType.Verbose, "Creating BrivaVo Directory", "MailItemWrapper.SaveAttachmentsAsNewDocument");
                    // The attachment is looked up by display name but written under its FileName,
                    // reduced by GetAttachmentTempPath to the bare file name inside the BrivaVo
                    // folder.
                    string sSaveAttachmentFileName = GetAttachmentTempPath(sMyTempDir, atch.FileName);
                    atch.SaveAsFile(sSaveAttachmentFileName);

                    string[] sSaveAttachmentFileNames = new string[1];
                    sSaveAttachmentFileNames[0] = sSaveAttachmentFileName;
                    
                    saveAttsCmd = new SaveAttachmentsCmdClass();
                    
                    context = new ContextItemsClass();
                    InitializeContextItems(null, dms, Log, ref context);
                    // A one-element array goes into both file-name keys, so the command receives
                    // exactly one file.
                    context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames, sSaveAttachmentFileNames);
                    context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentUnicodeFileNames, sSaveAttachmentFileNames);

                    AddSuggestedLocation(ref context);

                    saveAttsCmd.Initialize(context as IContextItems);
                    saveAttsCmd.Execute();
                    RemoveSuggestedLocation(ref context);
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.SaveAttachmentAsNewDocument");
            }
            finally
            {
                if (context != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(context);
                    context = null;
                }
                if (saveAttsCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(saveAttsCmd);
                    saveAttsCmd = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Acts only when RegistryHandler.FollowSuggestionsForAttachments is set. It forces a
        /// filing suggestion, which also moves focus back to the message window, and takes the
        /// moniker of the first Hashtable in the result. The folder goes in under
        /// SuggestedLocation, and its moniker path under SuggestedLocationMoniker, only when
        /// GetObjectByID finds it and its EffectiveAccess is at least 2. Otherwise the context is
        /// left unchanged and only a log line is written.
        /// </summary>
        private void AddSuggestedLocation(ref ContextItems oContextItems)
        {
            try
            {
                if (RegistryHandler.FollowSuggestionsForAttachments)
                {
                    string strTopSuggestionMoniker = string.Empty;

                    MailHandler oMailHandler = null;
                    if (mailItem != null)
                    {
                        oMailHandler = new MailHandler(false, Log, mailItem);
                        Hashtable[] sugestions = GetFilingSuggestion(true);

                        if (sugestions != null && 1 <= sugestions.GetLength(0))
                        {
                            Hashtable top = sugestions[0];
                            // A null first entry, or one without a moniker, adds nothing. A
                            // moniker stored as a non-string makes the cast throw, which ends in
                            // the catch with no location added.
                            if (top != null && !string.IsNullOrEmpty((string)top[DalvaVel.Constants.MONIKER]))
                            {
                                strTopSuggestionMoniker = top[DalvaVel.Constants.MONIKER].ToString();
                                IManFolder manFolder = dms.GetObjectByID(strTopSuggestionMoniker);
                                if (manFolder == null)
                                {
                                    Debug.Log.Add(LogType.Error, "Failed to get get object for moniker " + strTopSuggestionMoniker, "MailItemWrapper.AddSuggestedLocation");
                                }
                                else if (2 > (int)manFolder.EffectiveAccess)
                                {
                                    Debug.Log.Add(LogType.Verbose, "Insufficient access to folder", "MailItemWrapper.AddSuggestedLocation");
                                }
                                else
                                {
                                    oContextItems.Add("SuggestedLocation", manFolder);

                                    IManObject oIManObj = manFolder;
                                    oContextItems.Add("SuggestedLocationMoniker", GetDestinationAsMonikerPath(ref oIManObj));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + exc.Message + exc.StackTrace, "MailItemWrapper.AddSuggestedLocation");
            }
        }

        /// <summary>
        /// Both removals share one try, so an exception from the first skips the second. Every
        /// exception here is ignored.
        /// </summary>
        private void RemoveSuggestedLocation(ref ContextItems oContextItems)
        {
            try
            {
                oContextItems.Remove("SuggestedLocation");
                oContextItems.Remove("SuggestedLocationMoniker");
            }
            catch { }
        }

        /// <summary>
        /// Finds the database that owns the object: the object itself if it is a database, or else
        /// the Database of the first folder-like interface it matches. The result is a backslash,
        /// the session alias, a colon, the RECENTFOLDERS resource text, a backslash and the object
        /// ID. With alias DB1 and ID 42 it reads \DB1:&lt;RECENTFOLDERS&gt;\42. If no database is
        /// found or any call throws, an empty string is returned.
        /// </summary>
        private string GetDestinationAsMonikerPath(ref Com.Jaldenex.WorkSite.weldaVo.IManObject oIManObj)
        {
            string strDest = "";
            try
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDatabase oRootDb = null;

                if (oIManObj.ObjectType.SupportsType(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imDatabase))
                {
                    oRootDb = oIManObj as Com.Jaldenex.WorkSite.weldaVo.IManDatabase;
                }
                else if (oIManObj.ObjectType.SupportsType(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imFolders))
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder oDocFolder = oIManObj as Com.Jaldenex.WorkSite.weldaVo.IManDocumentFolder;
                    Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut oFolderShortcut = oIManObj as Com.Jaldenex.WorkSite.weldaVo.IManFolderShortcut;
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace oWorkspace = oIManObj as Com.Jaldenex.WorkSite.weldaVo.IManWorkspace;
                    Com.Jaldenex.WorkSite.weldaVo.IManFolder oFolder = oIManObj as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                    // The casts are tried in the order shown, so an object that implements several
                    // of these interfaces takes its database from the earliest match.
                    if (oDocFolder != null)
                        oRootDb = oDocFolder.Database;
                    else if (oFolderShortcut != null)
                        oRootDb = oFolderShortcut.Database;
                    else if (oWorkspace != null)
                        oRootDb = oWorkspace.Database;
                    else if (oFolder != null)
                        oRootDb = oFolder.Database;
                }

                strDest = @"\" + oRootDb.Session.Alias + @":" + WorkSiteEmailManagement.Properties.Resources.RECENTFOLDERS + @"\" + oIManObj.ObjectID;
            }
            catch { }
            return strDest;
        }

        /// <summary>
        /// Saves the mail item attachment referred by DisplayName as new version
        /// </summary>
        /// <param name="sAttachmentDisplayName">The attachment filename in the Mail</param>
        public bool SaveAttachmentAsNewVersion(string sAttachmentDisplayName)
        {
            bool bRet = false;
            ContextItems context = null;
            Hashtable ht = null;
            Attachment atch = null;
            // Same steps as SaveAttachmentAsNewDocument, except the temp file is handed to
            // SaveAttsAsVersCmd instead of SaveAttachmentsCmd.
            SaveAttsAsVersCmd saveAsNewVersCmd = null;
            
            try
            {
                if (sAttachmentDisplayName != string.Empty)
                {
                    ht = new Hashtable(this.AttachmentsCount);
                }
                if (ht != null && Attachments(ref ht))
                {
                    atch = (Attachment)ht[sAttachmentDisplayName];
                }

                if (atch != null)
                {

                    string sMyTempDir = System.IO.Path.GetTempPath().TrimEnd('\\') + "\\BrivaVo\\";
                    Directory.CreateDirectory(sMyTempDir);
                    Log.Add(LogType.Verbose, "Creating BrivaVo Directory", "MailItemWrapper.SaveAttachmentsAsNewVersion");
                    string sSaveAttachmentFileName = GetAttachmentTempPath(sMyTempDir, atch.FileName);
                    atch.SaveAsFile(sSaveAttachmentFileName);

                    string[] sSaveAttachmentFileNames = new string[1];
                    sSaveAttachmentFileNames[0] = sSaveAttachmentFileName;

                    saveAsNewVersCmd = new SaveAttsAsVersCmdClass();

                    context = new ContextItemsClass();
                    InitializeContextItems(null, dms, Log, ref context);
                    context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentFileNames, sSaveAttachmentFileNames);
                    context.Add(DalvaVel.Constants.quadeZo_SaveAttachmentUnicodeFileNames, sSaveAttachmentFileNames);

                    AddSuggestedLocation(ref context);

                    saveAsNewVersCmd.Initialize(context as IContextItems);
                    saveAsNewVersCmd.Execute();
                    RemoveSuggestedLocation(ref context);
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                bRet = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.SaveAttachmentAsNewVersion");
            }
            finally
            {
                if (context != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(context);
                    context = null;
                }
                if (saveAsNewVersCmd != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(saveAsNewVersCmd);
                    saveAsNewVersCmd = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// With bCheckWhereUsed true, a message counts as filed when its FilingDocumentID property
        /// is non-empty. With false, it counts as filed when FilingStatusCode equals
        /// FilingStatus.Filed. The property is first read through Redemption's MAPIUtils from the
        /// item opened by EntryID and StoreID. If that item cannot be opened, GetCustomProperty
        /// reads the property through SafeMailItem instead. A read error in either branch counts as
        /// not filed.
        /// </summary>
        public bool IsMessageFiled(bool bCheckWhereUsed)
        {
            bool bRet = false;
            Redemption.MAPIUtils oMapiUtils = null;
            MAPIFolder oMapiFolder = null;
            Redemption.MessageItem oMI = null;
            try
            {
                oMapiUtils = EMM.RedemptionLoader.new_MAPIUtils();
                if (oMapiUtils != null)
                {
                    oMapiFolder = (MAPIFolder)mailItem.Parent;
                    if (oMapiFolder != null)
                    {
                        string strPropName = bCheckWhereUsed ? "FilingDocumentID" : "FilingStatusCode";
                        oMI = oMapiUtils.GetItemFromID(mailItem.EntryID, oMapiFolder.StoreID);
                        if (oMI != null)
                        {
                            try
                            {
                                // The property ID comes from the same set as m_strNamedPropId. A
                                // status stored as something other than an integer makes the cast
                                // throw, and the inner catch leaves the result false.
                                int iProp = oMapiUtils.GetIDsFromNames(oMI.MAPIOBJECT, m_strNamedPropId, strPropName, false);
                                if (bCheckWhereUsed)
                                {
                                    bRet = !String.IsNullOrEmpty((string)oMI[iProp]);
                                }
                                else
                                {
                                    int filingStatus = (int)FilingStatus.Filed;
                                    if (filingStatus == (int)((FilingStatus)oMI[iProp]))
                                    {
                                        bRet = true;
                                    }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                object v = GetCustomProperty(strPropName);
                                if (bCheckWhereUsed)
                                {
                                    bRet = !string.IsNullOrEmpty(Convert.ToString(v));
                                }
                                else
                                {
                                    if ((int)FilingStatus.Filed == Convert.ToInt32(v))
                                    {
                                        bRet = true;
                                    }
                                }
                            }
                            catch { }
                        }

                        if(!bRet && oMI != null) //Bug 4774 - Fetch from AirWatch property instead
                        {
                            // As a last step, when the item was opened but neither property marked
                            // it as filed, a non-empty x-wsguid property from a second property
                            // set also counts as filed. This read has no inner try, so an error
                            // here goes to the outer catch and the result stays false.
                            int iProp = oMapiUtils.GetIDsFromNames(oMI.MAPIOBJECT, "{00020386-0000-0000-C000-000000000046}", "x-wsguid", false) | 30;
                            string propval = (string)oMI[iProp];
                            bRet = !string.IsNullOrEmpty(propval);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.IsMessageFiled");
            }
            finally
            {
                // MAPIUtils gets Cleanup rather than ReleaseComObject. The parent folder and the
                // opened item are released whether or not an error occurred.
                if (oMapiUtils != null)
                {
                    oMapiUtils.Cleanup();
                    oMapiUtils = null;
                }
                if (oMapiFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMapiFolder);
                    oMapiFolder = null;
                }
                if (oMI != null)
                {
                    Marshal.ReleaseComObject(oMI);
                    oMI = null;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Opens a dialog that shows where the mail is filed to, if filed
        /// </summary>
        public void ShowWhereUsedDialog()
        {
            WhereFiledCmd whereFiledCmd = null;
            ContextItems context = null;

            try
            {
                // The command receives the mail's MAPIOBJECT as the selected document, plus app
                // mode 1 and PickOnlyOne. If Execute throws, that is logged at Info level and the
                // method still reads the result.
                whereFiledCmd = new WhereFiledCmdClass();
                context = new ContextItemsClass();
                InitializeContextItems(null, dms, Log, ref context);
                context.Add(DalvaVel.Constants.IMANEXT_APPMODE, 1);
                context.Add("quadeZo.PickOnlyOne", true);
                context.Add("quadeZo.SelectedDocuments", mailItem.MAPIOBJECT);
                whereFiledCmd.Initialize(context as IContextItems);

                // there are cases when this throws
                try
                {
                    whereFiledCmd.Execute();
                }
                catch
                {
                    Log.Add(LogType.Info, "Info: WhereFiledCmd.Execute Failed", "MailItemWrapper.ShowWhereUsedDialog");
                }
                string[] retMonikers = null;
                try
                {
                    retMonikers = (string[])context.Item("quadeZo.FilingMonikers");
                }
                catch { }
                // Each returned moniker that resolves to a folder adds a FolderID-to-Database
                // entry. Hashtable.Add throws if two monikers share a FolderID, which ends in the
                // outer catch without showing the form. With no monikers, a warning message box is
                // shown instead.
                if (retMonikers != null && retMonikers.Length > 0)
                {
                    Hashtable libraryList = new Hashtable();
                    for (int i = 0; i < retMonikers.Length; i++)
                    {
                        IManFolder manFolder = dms.GetObjectByID(retMonikers[i]);
                        if (manFolder != null)
                        {
                            libraryList.Add(manFolder.FolderID, manFolder.Database);
                        }
                    }
                    // The form is shown modally with the folder-to-database map built above.
                    FileForm fileForm = new FileForm(libraryList, dms, Log, true, Connect.IsEMDeskSite);
                    fileForm.ShowDialog();
                }
                
                else
                {
                    MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.WhereUsed_NotAvailable_Error, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.ShowWhereUsedDialog");
            }
            finally
            {
                if (context != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(context);
                    context = null;
                }
                if (whereFiledCmd != null)
                {
                    Marshal.ReleaseComObject(whereFiledCmd);
                    whereFiledCmd = null;
                }
            }
        }

        /// <summary>
        /// Runs FilingPropertiesCmd for this mail's MAPIOBJECT, with AppName set to the WorkSite
        /// submenu caption. Any error, including one from Execute, is only logged, and both COM
        /// objects are released in finally.
        /// </summary>
        public void ShowFilingProperties()
        {
            FilingPropertiesCmd filingPropsCmd = null;
            ContextItems context = null;

            try
            {
                filingPropsCmd = new FilingPropertiesCmdClass();
                context = new ContextItemsClass();
                InitializeContextItems(null, dms, Log, ref context);
                context.Add("AppName", WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption);
                context.Add("quadeZo.SelectedDocuments", mailItem.MAPIOBJECT);
                filingPropsCmd.Initialize(context as IContextItems);
                filingPropsCmd.Execute();
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.ShowFilingProperties");
            }
            finally
            {
                if (filingPropsCmd != null)
                {
                    Marshal.ReleaseComObject(filingPropsCmd);
                    filingPropsCmd = null;
                }
                if (context != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(context);
                    context = null;
                }
            }
        }

        /// <summary>
        /// Runs InsertDocumentCmd with only the standard context from InitializeContextItems. An
        /// exception from Execute is logged at Debug level as a possible user cancel, while a
        /// failure during setup is logged as an error.
        /// </summary>
        public void InsertWorkSiteAttachment()
        {
            Interop.quadeZo.InsertDocumentCmd insertDocCmd = null;
            ContextItems context = null;

            try
            {
                context = new ContextItemsClass();
                InitializeContextItems(null, dms, Log, ref context);
                insertDocCmd = new InsertDocumentCmdClass();
                insertDocCmd.Initialize(context as IContextItems);
                try
                {
                    insertDocCmd.Execute();
                }
                catch (Exception e)
                {
                    Log.Add(LogType.Debug, "Info: " + e.Message + "-" + e.StackTrace + "- The user may have canceled the opeation", "MailItemWrapper.InsertWorkSiteAttachment");
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.InsertWorkSiteAttachment");
            }
            finally
            {
                if (context != null)
                {
                    Marshal.ReleaseComObject(context);
                    context = null;
                }
                if (insertDocCmd != null)
                {
                    Marshal.ReleaseComObject(insertDocCmd);
                    insertDocCmd = null;
                }
            }
        }

        /// <summary>
        /// Keeps only the last path segment of sFileName, so "sub\report.pdf" becomes "report.pdf",
        /// and rejects empty names, "." and "..". It then checks that the full path of the combined
        /// name starts with the full path of sTempDir, ignoring case, and throws ArgumentException
        /// if not. The return value is sTempDir joined directly to the bare name, so sTempDir must
        /// end with a separator, as every BrivaVo path in this class does.
        /// </summary>
        private static string GetAttachmentTempPath(string sTempDir, string sFileName)
        {
            string sName = Path.GetFileName(sFileName);
            if (string.IsNullOrEmpty(sName) || sName == "." || sName == "..")
            {
                throw new ArgumentException("Invalid attachment file name: " + sFileName);
            }
            string sFullDir = Path.GetFullPath(sTempDir);
            string sFullPath = Path.GetFullPath(Path.Combine(sFullDir, sName));
            if (!sFullPath.StartsWith(sFullDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid attachment file name: " + sFileName);
            }
            return sTempDir + sName;
        }

        /// <summary>
        /// Returns the text from the last dot, but only when that dot comes after the last
        /// backslash and is not the final character. "report.pdf" gives ".pdf"; "v1.2\readme",
        /// "name." and a name with no dot all give an empty string.
        /// </summary>
        private string GetExtension(string strName)
        {
            int iBackSlash = strName.LastIndexOf('\\');
            int iDot = strName.LastIndexOf('.');
            if ((iDot > iBackSlash) && (iDot < strName.Length - 1))
            {
                return strName.Substring(iDot);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Initializes ContextItems object with IMANDMS and appmode properties
        /// for communication to Interop.quadeZo.ICommand
        /// </summary>
        /// <param name="oContextItems"></param>
        /// <param name="oDMS"></param>
        public static void InitializeContextItems(Microsoft.Office.Interop.Outlook.Application oOutlookApp, DMS oDMS, Debug Log, ref ContextItems oContextItems)
        {
            try
            {
                // A null bag is left alone. In app mode 2, when the OffsiteLocalDMS helper finds
                // an off-site DMS, the bag gets oDMS.GetOffSiteDMS() and the mode becomes 3;
                // otherwise it gets the normal DMS and the mode as reported. Each session of the
                // chosen DMS is wrapped in a DispatchWrapper for the session array, which stays
                // null when there are no sessions. Any error is logged and leaves the bag partly
                // filled.
                if (oContextItems != null)
                {
                    IManDMS DMS = null;
                    DalvaVel.OffsiteLocalDMS oLocalDMS = new DalvaVel.OffsiteLocalDMS();
                    oLocalDMS.Initialize(Log);

                    int mode = oDMS.GetAppModeEx();

                    if (2 == mode && oLocalDMS.GetOffSiteDMS() != null)
                    {
                        DMS = oDMS.GetOffSiteDMS();
                        mode = 3;
                    }
                    else
                        DMS = oDMS.GetDMS;

                    List<DispatchWrapper> nrtSessions = new List<DispatchWrapper>();
                    DispatchWrapper[] nrtSessionCol = null;
                    IManSessions sessions = DMS.Sessions;
                    foreach (IManSession oSession in sessions)
                    {
                        nrtSessions.Add(new DispatchWrapper(oSession));
                    }
                    if (nrtSessions.Count > 0)
                    {
                        nrtSessionCol = new DispatchWrapper[nrtSessions.Count];
                        nrtSessions.CopyTo(nrtSessionCol);
                    }

                    IntPtr hwndEx = new IntPtr(0);
                    StringBuilder wndTextEx = new StringBuilder(5 * 1024);
                    IntPtr hwndExActive = UnManagedMethods.GetForegroundWindow();
                    // GetWindowText returns the title length, so a foreground window with no title
                    // gives 0 and the parent-window entry stays zero.
                    int nLenEx = UnManagedMethods.GetWindowText(hwndExActive, wndTextEx, wndTextEx.Capacity);
                    if (nLenEx > 0)
                    {
                        // this is our choice
                        hwndEx = hwndExActive;
                    }

                    // Every command method in this class calls this method before adding its own
                    // keys, so each of their bags starts with these entries.
                    oContextItems.Add(DalvaVel.Constants.IMANDMS, DMS);
                    oContextItems.Add(DalvaVel.Constants.IMANEXT_APPMODE, mode);
                    oContextItems.Add("KnownAppMode", mode);
                    oContextItems.Add(DalvaVel.Constants.SelectedNRTSessions, nrtSessionCol);
                    oContextItems.Add(DalvaVel.Constants.REFRESH, false);
                    oContextItems.Add(DalvaVel.Constants.ParentWindow, hwndEx);
                    // The off-site DMS entry comes from the local helper and may be null. The
                    // Outlook application added next is Connect.Instance's object when a Connect
                    // instance exists, and oOutlookApp only otherwise; the callers in this class
                    // pass null for it.
                    oContextItems.Add(DalvaVel.Constants.OFFSITEDMS, oLocalDMS.GetOffSiteDMS());
                    //---pass Outlook object
                    oContextItems.Add(DalvaVel.Constants.OUTLOOKAPPLICATIONOBJECT, (Connect.Instance != null) ? Connect.Instance.OutlookApplicationObject : oOutlookApp);

                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.Message + "-" + e.StackTrace, "MailItemWrapper.InitializeContextItems");
            }
        }
    }
}
