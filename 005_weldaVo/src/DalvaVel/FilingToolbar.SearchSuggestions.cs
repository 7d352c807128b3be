/*
 * Drives a search box that suggests filing locations in a document-management system (DMS). Key
 * helpers turn key codes into characters and letter case, AddString stores the typed text and
 * passes it to the filing tree, and Timer_Tick then shows, moves or hides that tree and tells it
 * which result set to display. Suggestion hashtables are handed to the tree by AddResultToFS, or
 * turned into folder objects by GetResults (by moniker on-site, by workspace name off-site), and
 * GetFullPath/GetFullPathEx build the paths written into the text box. The handlers share flags
 * (m_bDoNothing, m_bNoSearch, m_bUserTyped, m_bUserSelected, m_bOffSite) that gate one another, so
 * the order in which they are set decides what the next tick or click does. The rest exposes host
 * properties and adds a button to an Office command bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Configuration;

using stdole;
using weldaVo;
using weldaVo.Worksite.Common.EmailAssist;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Com.Jaldenex.Worksite.iManExt;
using cmdBulkLoaderModule;
using WorkSiteEmailManagement.Properties;
using DevComponents.AdvTree;
using Microsoft.Office.Core;
using Exception = System.Exception;

namespace DalvaVel
{
    public partial class FilingToolbar : System.Windows.Forms.UserControl
    {
        #region Private Functions

        #region Capital Input Logic
        /// <summary>
        /// Maps a top-row digit key to its character using Shift's live state, so D2 gives "@" with
        /// Shift held and "2" without. Any key outside D0–D9 returns an empty string. The shifted
        /// symbols are fixed in code and follow a US layout, whatever keyboard layout is active.
        /// </summary>
        private string getKeyStringFromCode(Keys keys)
        {
            string strKey = string.Empty;
            // GetKeyState sets the high bit (0x80) while the key is held down, and 0x10 is the
            // Shift virtual-key code, so this is true only while Shift is physically down.
            bool bShiftState = (UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;
            try
            {
                switch (keys)
                {
                    case Keys.D0:
                        if (bShiftState)
                            strKey = ")";
                        else
                            strKey = "0";
                        break;

                    case Keys.D1:
                        if (bShiftState)
                            strKey = "!";
                        else
                            strKey = "1";
                        break;

                    case Keys.D2:
                        if (bShiftState)
                            strKey = "@";
                        else
                            strKey = "2";
                        break;

                    case Keys.D3:
                        if (bShiftState)
                            strKey = "#";
                        else
                            strKey = "3";
                        break;

                    case Keys.D4:
                        if (bShiftState)
                            strKey = "$";
                        else
                            strKey = "4";
                        break;

                    case Keys.D5:
                        if (bShiftState)
                            strKey = "%";
                        else
                            strKey = "5";
                        break;

                    case Keys.D6:
                        if (bShiftState)
                            strKey = "^";
                        else
                            strKey = "6";
                        break;

                    case Keys.D7:
                        if (bShiftState)
                            strKey = "&";
                        else
                            strKey = "7";
                        break;

                    case Keys.D8:
                        if (bShiftState)
                            strKey = "*";
                        else
                            strKey = "8";
                        break;

                    case Keys.D9:
                        if (bShiftState)
                            strKey = "(";
                        else
                            strKey = "9";
                        break;
                }
            }
            catch
            {
            }
            return strKey;
        }

        /// <summary>
        /// Numeric keypad keys map to their plain digits only. There is no shifted form here, and
        /// any key outside NumPad0–NumPad9 yields an empty string.
        /// </summary>
        private string getKeyStringFromNumpadCode(Keys keys)
        {
            string strKey = string.Empty;
            try
            {
                switch (keys)
                {
                    case Keys.NumPad0:
                        strKey = "0";
                        break;

                    case Keys.NumPad1:
                        strKey = "1";
                        break;
                    case Keys.NumPad2:
                        strKey = "2";
                        break;
                    case Keys.NumPad3:
                        strKey = "3";
                        break;
                    case Keys.NumPad4:
                        strKey = "4";
                        break;
                    case Keys.NumPad5:
                        strKey = "5";
                        break;
                    case Keys.NumPad6:
                        strKey = "6";
                        break;
                    case Keys.NumPad7:
                        strKey = "7";
                        break;
                    case Keys.NumPad8:
                        strKey = "8";
                        break;
                    case Keys.NumPad9:
                        strKey = "9";
                        break;
                }
            }
            catch
            {
            }
            return strKey;
        }

        /// <summary>
        /// Decides whether a typed letter should be upper case. Caps Lock on with Shift up gives
        /// true, Caps Lock on with Shift down gives false, and with Caps Lock off the result
        /// follows Shift. The args parameter is not read; both states come from GetKeyState at the
        /// moment of the call.
        /// </summary>
        private bool IsCapital(KeyEventArgs args)
        {
            bool bCapital = false;
            try
            {
                bool bShiftState = (UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80; // Shift
                // Any nonzero key state counts as on here, so both the toggle bit and the pressed
                // bit set capsLock.
                var capsLock = UnManagedMethods.GetKeyState(0x14) != 0;

                if (capsLock)
                {
                    if (!bShiftState)
                        bCapital = true;
                    else
                        bCapital = false;
                }
                else if (bShiftState)
                    bCapital = true;
                else
                    bCapital = false;
            }
            catch
            {

            }
            return bCapital;
        }

        #endregion

        /// <summary>
        /// Resets the search to an empty state. It clears the text, the chosen folder and node, and
        /// the wrapper's selected folder, then reopens the filing tree.
        /// </summary>
        private void m_oclearbutton_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                m_oTextBoxX1.Text = string.Empty;
                m_oclearbutton.Visible = false;
                m_bUserSelected = false;
                m_oSelectedFolder = null;
                m_oSelNode = null;
                if (m_oMailItemWrapper != null)
                    m_oMailItemWrapper.SelectedFolder = null;
                // Setting m_bDoNothing makes the next Timer_Tick turn the timer off and return
                // without searching, so clearing the box does not start a search for empty text.
                m_bDoNothing = true;
                ShowFilingTree(true, true);

                // The text and m_oSelNode are reset a second time after ShowFilingTree and Focus,
                // so whatever those calls leave in them is discarded.
                m_oTextBoxX1.Focus();
                m_oTextBoxX1.Text = string.Empty;
                m_oSelNode = null;
            }
            catch { }
        }


        /// <summary>
        /// Calling Stop before Start restarts the full interval, so repeated calls keep pushing the
        /// next tick back. A null timer leaves nothing to do.
        /// </summary>
        public void StartTimer()
        {
            try
            {
                if (m_oTimer != null)
                {
                    m_oTimer.Stop();
                    m_oTimer.Start();
                }
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "StartTimer - Exception ", "FilingToolbar");
            }
        }
        /// <summary>
        /// A null timer ends up in the catch and is only logged.
        /// </summary>
        public void StopTimer()
        {
            try
            {
                m_oTimer.Stop();
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception ", "StopTimer");
            }
        }
        /// <summary>
        /// Records the latest search text under a lock so that ShowResults reads a whole value,
        /// then forwards it to the filing tree. Empty text also drops the current folder selection.
        /// </summary>
        public void AddString(string strText)
        {
            lock (m_strText)
            {
                m_strText = strText;

            }
            if (strText == "")
            {
                m_oSelectedFolder = null;
                m_oSelNode = null;
                if (m_oMailItem != null)
                {
                    // The file-new-email box is unticked only when a mail item is loaded, it is a
                    // new email, and the box is enabled.
                    if (m_bNewEmail && m_bFileNewEMail.Enabled)
                    {
                        m_bFileNewEMail.Checked = false;
                    }
                }
            }

            m_oFilingTree.AddString(m_strText);
        }

        /// <summary>
        /// Runs once typing pauses and picks one of three outcomes. It does nothing while the tree
        /// has focus or a clear is pending, hides the tree when the text box has lost focus or
        /// searching is suppressed, and otherwise shows or repositions the tree and has it display
        /// results.
        /// </summary>
        private void Timer_Tick(Object sender, EventArgs eArgs)
        {
            try
            {
                bool filtered = false;
                if (m_oFilingTree.Focused || m_oFilingTree.TreeFocus || m_bDoNothing) //Do nothing in this case... as the timer also sets this
                {
                    // Only a pending clear disables the timer; when the tree merely has focus the
                    // timer keeps running. m_bDoNothing is reset on both paths, so one clear
                    // suppresses exactly one tick.
                    if (m_bDoNothing)//Stop the timer! - This is important for clearing the 
                        m_oTimer.Enabled = false;
                    m_bDoNothing = false;
                    return;
                }
                if (!m_oTextBoxX1.Focused || m_bNoSearch)
                {
                    m_oTimer.Enabled = false;
                    m_oFilingTree.Visible = false;
                    return;
                }
                // A SearchInterval of Int32.MaxValue turns this branch off: the tick then does
                // nothing and leaves the timer enabled.
                if (RegistryHandler.SearchInterval != Int32.MaxValue)
                {
                    m_oTimer.Enabled = false;
                    if (!m_oFilingTree.Visible)
                    {
                        ShowFilingTree(false, false);
                    }
                    else
                    {
                        // An already visible tree is only moved, so that its top-left corner sits
                        // at the text box's bottom-left corner in the screen coordinates that
                        // GetWindowRect returns.
                        RECT oRect = new RECT();
                        UnManagedMethods.GetWindowRect(m_oTextBoxX1.Handle, ref oRect);

                        Point oPoint = new Point();
                        oPoint.X = oRect.Left;
                        oPoint.Y = oRect.Bottom;
                        m_oFilingTree.Location = oPoint;
                    }

                    // filtered is true when the suggestion picture is showing or the user has
                    // neither typed nor picked a folder. For example, right after AddResultToFS
                    // clears m_bUserTyped with nothing selected, the tree is told to show filtered
                    // results.
                    if (m_picSuggestion.Visible || (!m_bUserTyped && !m_bUserSelected))
                    {
                        filtered = true;
                    }

                    m_oFilingTree.ShowResults(filtered);
                }
            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception - " + e.Message, "Timer_Tick");
            }
        }

        /// <summary>
        /// Hides the tree and stops its timer once focus has left both the text box and the tree.
        /// While either still holds focus, the timer keeps ticking and checks again.
        /// </summary>
        private void TreeTimer_Tick(Object sender, EventArgs e)
        {
            if (m_oTextBoxX1.Focused || m_oFilingTree.Focused || m_oFilingTree.TreeFocus)
                return;

            m_oFilingTree.Visible = false;
            m_oTreeTimer.Stop();
        }
        /// <summary>
        /// Starts a workspace search for the stored text when the control is visible, search is
        /// allowed, and the text is new.
        /// </summary>
        private void ShowResults()
        {
            try
            {
                GetDMS();
                if (m_oDms == null)
                    return;
                // m_bSetVisible is a one-shot request. The first pass makes the control visible,
                // focuses it and sets the timer interval to 500 ms, then clears the flag.
                if (m_bSetVisible)
                {
                    m_bSetVisible = false;
                    Visible = true;
                    this.Focus();
                    m_oTimer.Interval = 500;
                }
                // No search runs while the control is hidden, while the recent-searches menu is
                // open or flagged open, or while m_bNoSearch suppresses searching.
                if ((!Visible || m_oCMRecentSearches.Visible || m_bNoSearch || m_bRecentSearchOpen))
                    return;
                ShowHandles();
                string strText = "";
                lock (m_strText)
                {
                    strText = m_strText;

                }
                // Empty text, or suggestions held with no typing since they arrived, drops the
                // selection and empties m_strPrevText, so the same text typed later is treated as
                // new.
                if ((strText.Length == 0) || ((!m_bUserTyped) && m_listSuggestions != null && m_listSuggestions.Count > 0))
                {
                    m_oSelectedFolder = null;
                    m_oSelNode = null;
                    m_strPrevText = "";
                    return;
                }
                // A search starts only when the text differs from m_strPrevText. The timer is
                // disabled before the search so that no tick overlaps it.
                if (strText != m_strPrevText)
                {
                    m_oTimer.Enabled = false;
                    if (m_oFilingTree != null)
                    {
                        m_oFilingTree.SearchWorkspace(strText);
                    }
                }
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception ", "ShowResults");
            }
        }

        /// <summary>
        /// Returns the cached suggestion list, or null when none is held. AddResultToFS and
        /// GetOffSiteMode both set this cache to null.
        /// </summary>
        private List<Hashtable> GetFilingSuggestionsEx()
        {
            if (m_htSuggestions != null)
            {
                return m_htSuggestions;
            }
            return null;

        }

        /// <summary>
        /// Flattens several folder collections into one list, appending to whatever listFolder
        /// already holds. The cap test runs before each add, so a cap of 2 lets indices 0, 1 and 2
        /// in and refuses the fourth. The break leaves only the inner loop, so each later
        /// collection is still entered and stops at its first item.
        /// </summary>
        private void AddToCollection(ref List<IManFolder> listFolder, ref List<IManFolders> listFolders)
        {
            try
            {
                int i = 0;
                foreach (IManFolders oFolders in listFolders)
                {
                    foreach (IManFolder oFolder in oFolders)
                    {
                        if (i > LISTVIEW_MAX_RESULTS)
                            break;
                        listFolder.Add(oFolder);
                        i++;
                    }
                }
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception ", "AddtoCollection");
            }
        }
        /// <summary>
        /// Sorts the source list in place with the default comparer, then appends it to listDestn.
        /// If the items cannot be compared, Sort throws before the loop, so the exception is logged
        /// and nothing is appended.
        /// </summary>
        private void AddToCollection2(ref List<IManFolder> listDestn, ref List<IManFolder> listFolder)
        {
            try
            {
                listFolder.Sort();
                foreach (IManFolder oFolder in listFolder)
                {
                    listDestn.Add(oFolder);
                }
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception ", "AddToCollection2");
            }
        }

        /// <summary>
        /// Appends every folder of one collection to the list. A failure partway through leaves the
        /// folders already added in place.
        /// </summary>
        private void AddToCollection3(ref List<IManFolder> listFolder, ref IManFolders oFolders)
        {
            try
            {
                foreach (IManFolder oFolder in oFolders)
                {
                    listFolder.Add(oFolder);
                }
            }
            catch
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception ", "AddToCollection3");
            }
        }

        /// <summary>
        /// Adds a "client - matter" cell to the node from the hashtable entries; client "C1" and
        /// matter "M9" give "C1 - M9". When both are empty the text is " - " and no cell is added.
        /// A missing workspace, client or matter key makes ToString throw on null, which is logged
        /// and leaves the node unchanged.
        /// </summary>
        private void AddClientMatterEx(ref Node oParent, ref Hashtable oCurrent)
        {
            string strWorkspaceName;
            string strClientName;
            string strMatterName;
            try
            {
                if (oCurrent == null)
                    return;
                strWorkspaceName = oCurrent[Constants.WORKSPACE_NAME].ToString();
                strClientName = oCurrent[Constants.CLIENT].ToString();
                strMatterName = oCurrent[Constants.MATTER].ToString();
                strClientName = strClientName + " - " + strMatterName;
                if (strClientName != " - ")
                {
                    Cell oCell = new Cell();
                    oCell.Name = strClientName;
                    oCell.Text = strClientName;
                    oParent.Cells.Add(oCell);
                }
            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "exception - " + e.Message, "FileSugg - AddClientMatterEx");
            }


            return;
        }
        /// <summary>
        /// Asks the filing tree for its selected folder and returns null if that call throws.
        /// </summary>
        private IManFolder GetSelectedItem()
        {
            IManFolder oFolder = null;
            try
            {
                oFolder = m_oFilingTree.GetSelectedItem();
            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "exception - " + e.Message + e.StackTrace, "GetSelectedItem");
            }
            return oFolder;
        }
        /// <summary>
        /// Files to the tree's selected folder. Search is suppressed first, so the timer and
        /// ShowResults do not search on the path written into the box. That path is the short form,
        /// such as "W\...\C\". The handles are then hidden and the command stored in idFile.Tag
        /// runs with false.
        /// </summary>
        private void CallDefaultCommand()
        {
            try
            {
                m_bNoSearch = true;
                m_oSelectedFolder = GetSelectedItem();
                m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, true);
                HideHandles();
                CallBulkLoaderExecute((ICommand)idFile.Tag, false);
            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "CallDefaultCommand - exception - " + e.ToString(), "FilingToolbar");
            }
        }

        /// <summary>
        /// Picks an image-list index from the folder's object type, tested in the order workspace,
        /// folder, database, cabinet, other. For folders, databases and other types, the index
        /// depends on whether security is absent or inherited, or set on the object itself. For
        /// example, a folder with inherited security gets 20 and one with its own security gets 26.
        /// </summary>
        private int GetImageIndexFromFolder(ref IManFolder oFolder)
        {
            int i = 0;
            IManObjectType type = oFolder.ObjectType;
            if (type == null)
                return 0;
            if (type.SupportsType(imObjectType.imWorkspace))
            {
                i = 3;
            }
            else if (type.SupportsType(imObjectType.imFolder))
            {
                if (oFolder.Security == null || (oFolder.Security != null && oFolder.Security.Inherited))
                    i = 20;
                else
                    i = 26;
            }
            else if (type.SupportsType(imObjectType.imDatabase))
            {
                if (oFolder.Security == null || (oFolder.Security != null && oFolder.Security.Inherited))
                    i = 10;
                else
                    i = 29;
            }
            else if (type.SupportsType(imObjectType.imCabinet))
            {
                i = 19;
            }
            else
            {
                if (oFolder.Security == null || (oFolder.Security != null && oFolder.Security.Inherited))
                    i = 5;
                else
                    i = 27;
            }
            return i;
        }

        /// <summary>
        /// A null folder counts as not a workspace. Otherwise the object type decides.
        /// </summary>
        private bool IsWorkspace(ref IManFolder oFolder)
        {
            if (oFolder == null)
                return false;
            return oFolder.ObjectType.SupportsType(imObjectType.imWorkspace);
        }

        /// <summary>
        /// Walks up the parents until it reaches a workspace or runs out, building a backslash
        /// path. For folder C under B under workspace W, the partial form gives "W\...\C\" and the
        /// full form gives "W\B\C\". With no workspace ancestor the leading name is missing, as in
        /// "\B\C\". A workspace passed in directly gives "W\", and a null folder gives an empty
        /// string.
        /// </summary>
        private string GetFullPath(ref IManFolder oFolder, bool bPartial)
        {
            IManFolder oParent = oFolder;
            string strPath = "";
            string strFinal = "";
            bool bPartialGiven = false;
            while (oParent != null)
            {

                if (IsWorkspace(ref oParent))
                {
                    break;
                }
                // In partial mode only the first (starting) folder's name is kept. Any further
                // level just marks that "\..." must be inserted.
                if (bPartial)
                {
                    if (strPath == "")
                        strPath = @"\" + oParent.Name;
                    else
                        bPartialGiven = true;
                }
                else
                    strPath = @"\" + oParent.Name + strPath;
                oParent = oParent.Parent;
            }
            IsWorkspace(ref oFolder);
            if (bPartialGiven)
                strPath = @"\..." + strPath;
            // oParent is non-null only when the loop stopped at a workspace, and that workspace
            // then supplies the leading name.
            if (oParent != null)
            {
                strFinal = oParent.Name + strPath + "\\";
            }
            else
            {
                if (strPath != "")
                    strFinal = strPath + "\\";
            }
            return strFinal;
        }
        /// <summary>
        /// With bFullPath, joins the name of every entry in folder.Path in index order, each
        /// prefixed by a backslash, such as "\W\B\C". Otherwise it builds a two-level form: the
        /// workspace name, or failing that the database name, then the folder name. A folder with
        /// neither yields an empty string, as does any exception.
        /// </summary>
        private string GetFullPathEx(IManFolder folder, bool bFullPath = false)
        {
            string strPath = "";
            try
            {
                if (bFullPath)
                {
                    var oFolders = folder.Path;
                    int nCount = oFolders.Count;
                    // The Path collection is read as 1-based, so the indices run from 1 through
                    // Count inclusive.
                    for (int i = 1; i <= nCount; i++)
                    {
                        IManFolder oFolder = oFolders.ItemByIndex(i);
                        if (oFolder != null)
                            strPath = strPath + @"\" + oFolder.Name;
                    }
                }
                else
                {
                    if (folder.Workspace != null)
                    {
                        IManFolder oParent = folder.Parent;
                        if (oParent != null)
                        {
                            // When the parent's type matches BROWSE_LOCATION, "\...\" stands in
                            // for the levels between, as in "W\...\C". Otherwise the result reads
                            // "W\C".
                            if (oParent.ObjectType.SupportsType((imObjectType)BROWSE_LOCATION))
                                strPath = folder.Workspace.Name + @"\...\" + folder.Name;
                            else
                                strPath = folder.Workspace.Name + @"\" + folder.Name;
                        }
                        else
                            strPath = folder.Workspace.Name + @"\" + folder.Name;
                    }
                    else
                    {
                        if (folder.Database != null)
                        {
                            IManFolder oParent = folder.Parent;
                            if (oParent != null)
                            {
                                if (oParent.ObjectType.SupportsType((imObjectType)BROWSE_LOCATION))
                                    strPath = folder.Database.Name + @"\...\" + folder.Name;
                                else
                                    strPath = folder.Database.Name + @"\" + folder.Name;
                            }
                            else
                                strPath = folder.Database.Name + @"\" + folder.Name;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "Exception - " + e.Message, "GetFullPathEx");
            }
            return strPath;
        }
        #endregion

        /// <summary>
        /// Setting a non-null inspector also takes its current item as the mail item and hands the
        /// inspector to the filing tree. The cast throws when that item is not a MailItem. Setting
        /// null keeps the previous mail item.
        /// </summary>
        public Inspector Inspector
        {
            get { return m_oInspector; }
            set
            {
                m_oInspector = value;
                if (m_oInspector != null)
                {
                    m_oMailItem = (MailItem)m_oInspector.CurrentItem;
                    if (m_oFilingTree != null)
                        m_oFilingTree.Inspector = m_oInspector;
                }
            }
        }
        /// <summary>
        /// These setters cast their object argument, so a value of another type throws
        /// InvalidCastException.
        /// </summary>
        public object DMS { get { return m_oDms; } set { m_oDms = (DMS)value; } }
        public object LogInfo { get { return m_Log; } set { m_Log = (Debug)value; } }
        public RegistryHandler Registry { get { return m_oRegistry; } }
        public IntPtr MainWindow { get { return m_hMainWindow; } set { m_hMainWindow = value; } }
        public IntPtr TopWindow { get { return m_hWndEdit; } }
        public object MailItem { get { return m_oMailItem; } set { m_oMailItem = (MailItem)value; } }
        public object FilingBar { get { return m_oFilingBar; } set { m_oFilingBar = (CommandBar)value; } }
        /// <summary>
        /// Only positive values are stored, and zero or negative values are ignored. A value that
        /// is not a boxed int throws on the unboxing cast.
        /// </summary>
        public object ToolbarSize
        {
            get { return m_nToolbarSize; }
            set
            {
                if ((int)value > 0)
                    m_nToolbarSize = (int)value;
            }
        }
        public bool ToolbarOptionsClicked
        {
            get { return toolbarOptionsClicked; }
            set { toolbarOptionsClicked = value; }
        }
        public object OffsiteDMS { get { return m_oOffSiteDMS; } }
        public ExplorerWrapper ExplorerWrapper { get { return m_oExplorerWrapper; } }
        public MailItemWrapper MailItemWrapper { get { return m_oMailItemWrapper; } }
        /// <summary>
        /// ACTIVE and TextboxFocus read and write the same field, m_bTreeActive, so setting one
        /// changes what the other returns.
        /// </summary>
        public bool ACTIVE
        {
            set
            {
                m_bTreeActive = value;
            }
            get
            {
                return m_bTreeActive;
            }

        }
        public bool TextboxFocus
        {
            set
            {
                m_bTreeActive = value;
            }
            get
            {
                return m_bTreeActive;
            }
        }
        public CheckBox FileTo
        {
            get
            {
                return m_bFileNewEMail;
            }
        }
        public DevComponents.DotNetBar.ButtonX idFILE { get { return idFile; } }
        public DevComponents.DotNetBar.ButtonX RefreshButton { get { return m_refresh; } }
        public bool SingleClick { get { return _singleClick; } set { _singleClick = value; } }
        #region Added for Outlook 2007

        /// <summary>
        /// Finds or creates the tagged button on the filing command bar, sizes it to the edit box,
        /// and locks the bar's visibility and docking.
        /// </summary>
        private void AddFilingControl()
        {
            try
            {
                if (m_oFilingBar == null)
                    return;
                Microsoft.Office.Core.CommandBarControl control = null;

                Microsoft.Office.Core.CommandBarControls controls = null;
                int controlCount = 0;

                // Reading Controls is tried up to five times. Each failure is swallowed and the
                // thread yields with Sleep(0) before the next try, so a bar that is briefly
                // unavailable can still be read.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        controls = m_oFilingBar.Controls;
                    }
                    catch (Exception)
                    {
                    }

                    if (controls != null)
                    {
                        controlCount = controls.Count;
                        break;
                    }

                    System.Threading.Thread.Sleep(0);
                }

                // Office command-bar collections are 1-based, so index 1 is the bar's first
                // control. It is kept so that a group separator can be drawn before it.
                if (controlCount > 0)
                    control = controls[1];

                string strTag = "PanicButton";

                // If Controls was never read, controls is still null here, and the foreach throws
                // into the outer catch, which logs it.
                foreach (CommandBarControl item in controls)
                {
                    if (item.Tag == strTag)
                    {
                        m_oFilingControl = (Microsoft.Office.Core.CommandBarButton)item;
                        break;
                    }
                }
                // A new button is added only when no control carries the tag. It goes in at
                // position 1 as a temporary control, and the tag lets later calls find it instead
                // of adding a duplicate.
                if (m_oFilingControl == null)
                {
                    m_oFilingBar.Protection = Microsoft.Office.Core.MsoBarProtection.msoBarNoChangeVisible | Microsoft.Office.Core.MsoBarProtection.msoBarNoChangeDock;
                    m_oFilingControl = (Microsoft.Office.Core.CommandBarButton)m_oFilingBar.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton, System.Reflection.Missing.Value, System.Reflection.Missing.Value, 1, true);
                    m_oFilingControl.Tag = strTag;
                }

                m_oFilingControl.Width = m_nEditboxWidth;
                m_oFilingControl.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonIcon;
                m_oFilingControl.Enabled = false;


                if (control != null)
                {
                    control.BeginGroup = true;
                }
                m_oFilingBar.Visible = true;
                // Protection is applied again after the bar is made visible, so the user cannot
                // hide or re-dock it.
                m_oFilingBar.Protection = Microsoft.Office.Core.MsoBarProtection.msoBarNoChangeVisible | Microsoft.Office.Core.MsoBarProtection.msoBarNoChangeDock;

            }
            catch (Exception e)
            {
                m_Log.Add((int)Debug.Constants.TYPE_ERROR, "AddFilingControl - Exception: " + e.ToString(), "FilingToolbar");
            }
        }

        #endregion

        private void textBoxX1_Resize(System.Object sender, System.EventArgs e)
        {

            int nWidth = m_oTextBoxX1.Width;
        }

        /// <summary>
        /// Opens the filing tree when the text box is clicked. The click is only logged when the
        /// box lacks Win32 focus or the recent-searches menu is open, and nothing happens without a
        /// DMS connection.
        /// </summary>
        private void textBoxX1_Click(System.Object sender, System.EventArgs e)
        {
            CollapsePopupMenus(sender);
            if ((UnManagedMethods.GetFocus() != m_oTextBoxX1.Handle) || (m_oCMRecentSearches.Visible || m_bRecentSearchOpen))
            {
                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "Event is generated without focus", "textBoxX1_Click");

                return;
            }
            GetDMS();
            if (m_oDms == null)
                return;
            // The off-site check runs before the tree is shown, so a mode switch clears the cached
            // folders and suggestions first.
            GetOffSiteMode();
            if (!m_oFilingTree.Visible)
            {
                bool bUserTyped = false;

                // bUserTyped is true when the suggestion picture is showing or nothing has been
                // typed or selected. It is passed as ShowFilingTree's second argument.
                if (m_picSuggestion.Visible || (!m_bUserTyped && !m_bUserSelected))
                    bUserTyped = true;


                bool bSW = m_bSearchWorkspace;
                // Outside workspace-search mode, an empty box or no picked folder gives
                // ShowFilingTree(true, bUserTyped), while a picked folder with text gives
                // ShowFilingTree(false, false).
                if (!m_bSearchWorkspace)
                {
                    if (m_oTextBoxX1.Text == "" || m_bUserSelected == false)
                        ShowFilingTree(true, bUserTyped);
                    else
                        ShowFilingTree(false, false);
                }
                else
                    ShowFilingTree(true, bUserTyped);
                
                // Search is allowed again here, clearing the suppression set by CallDefaultCommand
                // or AddResultToFS, but only when the tree had been hidden.
                m_bNoSearch = false;
            }
            // The timer is stopped so no pending typing tick runs after the tree was opened by
            // this click.
            StopTimer();
            try
            {

                if (m_oSelNode != null)
                {
                    // A selected node that carries a FOLDER_PATH entry puts that path back in the
                    // box.
                    if (m_oSelNode.ContainsKey(Constants.FOLDER_PATH))
                    {
                        string strPath = m_oSelNode[Constants.FOLDER_PATH].ToString();

                        m_oTextBoxX1.Text = strPath;
                    }
                }
                // Clicking dismisses the suggestion picture and shows the clear button in its
                // place.
                if (m_picSuggestion.Visible)
                {
                    m_picSuggestion.Visible = false;
                    m_oclearbutton.Visible = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects all text only while m_bTextBoxSelect is false, then sets it, so later mouse-ups
        /// place the caret normally.
        /// </summary>
        private void TextBoxX1_MouseUp(Object sender, MouseEventArgs e)
        {
            if (!m_bTextBoxSelect)
            {
                m_oTextBoxX1.SelectAll();
                m_bTextBoxSelect = true;
            }
        }

        /// <summary>
        /// Hides the tree, saves the text box width to user settings and cancels the close, so this
        /// event never closes the form.
        /// </summary>
        private void FileSugg_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_oFilingTree.Visible = false;

            try
            {
                Settings.Default.Filing_Edit = (uint)m_oTextBoxX1.Width;
            }
            catch (ConfigurationErrorsException ex)
            {
                string configFilepath = "";
                if (!string.IsNullOrEmpty(ex.Filename))
                    configFilepath = ex.Filename;
                else
                {
                    var innerException = ex.InnerException as ConfigurationErrorsException;
                    if (innerException != null && !string.IsNullOrEmpty(innerException.Filename))
                        configFilepath = innerException.Filename;
                }

                // When neither exception names a file, configFilepath stays empty and File.Exists
                // returns false, so nothing is deleted.
                if (File.Exists(configFilepath))
                    File.Delete(configFilepath);
            }

            e.Cancel = true;

        }

        /// <summary>
        /// Filters suggestion hashtables without resolving them. Off-site it keeps entries with a
        /// nonempty workspace name, and on-site those with a nonempty moniker, appending them to
        /// listHTResults. If nIndex enters as -1, it is set to the first kept position. For
        /// example, on-site entries [null, empty moniker, moniker A] give nIndex 2 and one kept
        /// entry.
        /// </summary>
        private void GetResultsEx(ref Hashtable[] htResults, ref List<Hashtable> listHTResults, ref int nIndex)
        {
            List<IManFolder> listResults = new List<IManFolder>();
            string strWorkspaceName = "";
            string strMoniker = "";
            if (htResults == null)
                return;
            GetDMS();
            if (m_oDms == null)
            {
                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "DMS object is still NULL...", "GetResults");
                return;
            }
            for (int nTemp = 0; nTemp < htResults.Length; nTemp++)
            {
                Hashtable oHT = htResults[nTemp];
                if (oHT != null)
                {
                    // The moniker is read before the try, so a missing MONIKER key throws to the
                    // caller instead of being logged. That also holds for off-site entries.
                    strMoniker = oHT[Constants.MONIKER].ToString();
                    try
                    {
                        if (m_bOffSite == true)
                        {
                            strWorkspaceName = oHT[Constants.WORKSPACE_NAME].ToString();
                            if (strWorkspaceName != "")
                            {
                                if (nIndex == -1)
                                    nIndex = nTemp;
                                listHTResults.Add(oHT);
                            }
                        }
                        else
                        {
                            if (strMoniker != "")
                            {
                                if (nIndex == -1)
                                    nIndex = nTemp;
                                listHTResults.Add(oHT);
                            }
                            else
                            {
                                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "Moniker is empty from Suggestinos", "FilingToolbar");
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        m_Log.Add((int)Debug.Constants.TYPE_ERROR, "GetResults - Exception: " + e.ToString(), "FilingToolbar");
                    }
                }

            }
        }
        /// <summary>
        /// Resolves suggestion hashtables into folder objects. On-site each nonempty moniker is
        /// looked up with GetObjectByID; off-site each nonempty workspace name is searched with
        /// SearchWorkspacesOffSite, and every match is added. It returns null for a null array and
        /// an empty list when no DMS connection can be made.
        /// </summary>
        private List<IManFolder> GetResults(ref Hashtable[] htResults)
        {
            List<IManFolder> listFolder = new List<IManFolder>();
            IManFolder oFolder = null;
            string strWorkspaceName = "";
            string strMoniker = "";
            if (htResults == null)
                return null;
            // A connection is attempted only when m_oDms is null, whereas GetResultsEx calls
            // GetDMS every time.
            if (m_oDms == null)
            {
                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "DMS object is NULL", "GetResults");
                GetDMS();
            }
            if (m_oDms == null)
            {
                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "DMS object is still NULL...", "GetResults");
                return listFolder;
            }
            for (int nTemp = 0; nTemp < htResults.Length; nTemp++)
            {
                Hashtable oHT = htResults[nTemp];
                if (oHT != null)
                {
                    strMoniker = oHT[Constants.MONIKER].ToString();
                    try
                    {
                        if (m_bOffSite == true)
                        {
                            strWorkspaceName = oHT[Constants.WORKSPACE_NAME].ToString();
                            if (strWorkspaceName != "")
                            {
                                List<IManFolder> listResults = m_oDms.SearchWorkspacesOffSite(strWorkspaceName, true);
                                if (listResults != null)
                                {
                                    if (listResults.Count > 0)
                                    {
                                        foreach (IManFolder oResult in listResults)
                                        {
                                            listFolder.Add(oResult);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (strMoniker != "")
                            {
                                oFolder = m_oDms.GetObjectByID(strMoniker);
                                if (oFolder != null)
                                {
                                    listFolder.Add(oFolder);
                                }
                            }
                            else
                            {
                                m_Log.Add((int)Debug.Constants.TYPE_INITIALIZE, "Moniker is empty from Suggestinos", "FilingToolbar");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_Log.Add((int)Debug.Constants.TYPE_ERROR, "GetResults - Exception: " + e.ToString(), "FilingToolbar");
                    }
                }
            }
            return listFolder;
        }
        /// <summary>
        /// Returns false when the message class appears in the semicolon-separated registry list,
        /// comparing after lowercasing both sides. For example, the list "IPM.Note.X;ipm.sharing"
        /// makes "IPM.Sharing" return false. An empty list or an empty class returns true.
        /// </summary>
        public bool AllowedMessageClasses(string currentMessageClass)
        {
            bool isAllowed = true;
            string allowedMessageClasses = RegistryHandler.getAllowedMessageClasses();
            if (!string.IsNullOrEmpty(allowedMessageClasses) && !string.IsNullOrEmpty(currentMessageClass))
            {
                allowedMessageClasses = allowedMessageClasses.ToLower();
                currentMessageClass = currentMessageClass.ToLower();
                // Entries are neither trimmed nor de-duplicated. Empty entries from doubled
                // semicolons never match, and a space beside a semicolon prevents a match.
                string[] classList = allowedMessageClasses.Split(";".ToCharArray());
                for (int i = 0; i < classList.GetLength(0); i++)
                {
                    string compareClass = classList[i];
                    if (!string.IsNullOrEmpty(compareClass) && compareClass.Equals(currentMessageClass))
                    {
                        isAllowed = false;
                        break;
                    }
                }
            }
            return isAllowed;
        }
        /// <summary>
        /// Takes in a fresh suggestion set and resets typing state and the cached suggestions. If
        /// the user already picked a folder, the set is ignored apart from hiding the suggestion
        /// picture, and an empty set clears the text.
        /// </summary>
        public void AddResultToFS(ref Hashtable[] htResults)
        {
            m_bUserTyped = false;
            m_bSuggestionCalled = true;

            m_listSuggestions = null;
            m_htSuggestions = null;
            if (m_bUserSelected == true)
            {
                m_picSuggestion.Visible = false;
                return;
            }
            if ((htResults == null) || htResults.Length == 0)
            {
                m_picSuggestion.Visible = false;
                m_oTextBoxX1.Text = "";
                return;
            }
            // m_bNoSearch makes Timer_Tick hide the tree and ShowResults return. In this file,
            // textBoxX1_Click is where it is cleared again.
            m_bNoSearch = true;
            if (m_oFilingTree != null)
                m_oFilingTree.AddResultToFS(ref htResults);
            // The set is kept for tooltips and the file button is enabled, so the suggestions can
            // be filed to straight away.
            htTooltipResults = htResults;
            idFile.Enabled = true;
            // When DisableDefaultSuggestion returns a positive value, the text and selection are
            // cleared and the suggestion picture is shown. After a clicked file action, the
            // picture stays hidden instead and clickedFileAction is reset, so only one incoming
            // set is affected.
            if (RegistryHandler.DisableDefaultSuggestion() > 0) {
            if(!clickedFileAction)
            {
            m_oTextBoxX1.Text = "";
            m_oSelectedFolder = null;
            m_oSelNode = null;
            m_picSuggestion.Visible = true;
            }
            else
            {
            m_picSuggestion.Visible = false;
            clickedFileAction = false;
            
            }
            }
         
        }

        private void UpdateToolbarButtons()
        {
            if (m_oExplorerWrapper != null)
            {
            }
        }
        /// <summary>
        /// Drops any selected folder and runs the file command with true, whereas
        /// CallDefaultCommand passes false after choosing a folder.
        /// </summary>
        private void BrowseLocation_LinkClicked(System.Object sender, System.EventArgs e)
        {
            m_oSelectedFolder = null;
            m_oSelNode = null;
            CallBulkLoaderExecute((ICommand)idFile.Tag, true);
        }
        /// <summary>
        /// Tracks switches between on-site and off-site mode, connecting to the DMS first unless
        /// told not to. On a change, m_strPrevText is emptied so ShowResults searches again. The
        /// recent-folder and suggestion caches are also cleared and nulled, so entries gathered in
        /// one mode are not served in the other.
        /// </summary>
        private void GetOffSiteMode(bool bForceConnectDMS = true)
        {
            bool bClearHandles = false;
            if (bForceConnectDMS)
                GetDMS();
            if (weldaVo.Worksite.Common.EmailAssist.DMS.IsOffSiteMode())
            {
                if (m_bOffSite == false)
                {
                    m_strPrevText = "";
                    bClearHandles = true;
                }
                m_bOffSite = true;
            }
            else
            {
                if (m_bOffSite == true)
                {
                    m_strPrevText = "";
                    bClearHandles = true;
                }
                m_bOffSite = false;
            }
            if (bClearHandles)
            {
                if (m_listRecentFolders != null)
                {
                    m_listRecentFolders.Clear();
                    m_listRecentFolders = null;
                }
                if (m_htRecentFolders != null)
                {
                    m_htRecentFolders.Clear();
                    m_htRecentFolders = null;
                }
                if (m_listSuggestions != null)
                {
                    m_listSuggestions.Clear();
                    m_listSuggestions = null;
                }
                 if (m_htSuggestions != null)
                {
                    m_htSuggestions.Clear();
                    m_htSuggestions = null;
                }
            }
        }
        /// <summary>
        /// Copies the bitmap and makes color c transparent in the copy, leaving the source
        /// unchanged.
        /// </summary>
        private Bitmap MakeTransparentBitmap(Bitmap b, Color c)
        {
            Bitmap bitmap = new Bitmap(b);
            bitmap.MakeTransparent(c);

            return bitmap;
        }


        /// <summary>
        /// Any key pressed in the box hides the suggestion picture, so typing replaces the
        /// suggestion prompt.
        /// </summary>
        private void m_oTextBoxX1_KeyDown(object sender, KeyEventArgs e)
        {
            m_picSuggestion.Visible = false;
        }

        private void FiledEmail_MouseHover(Object sender, EventArgs e)
        {

        }
    }

}
