/*
 * Tears the toolbar down when its Disposed event fires, and gives outside callers public methods
 * that drive the same toolbar actions a user would click. The disposal handler works through the
 * control's parts one group at a time: it unhooks events, stops timers, deletes the file at
 * msgPath, releases COM objects with Marshal.ReleaseComObject, saves layout sizes to user settings
 * and disposes child UI items. From the settings step onward, each group runs in its own try
 * block, so a failure in one group does not skip the later ones. Most automation methods take an
 * entry from m_Actions.SubItems at a fixed index and pass it to Button_Click, sometimes with an
 * AutomationEventArgs that carries a destination. Others read or set the filing-option check
 * boxes, or run a search and return the tree's results.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DalvaVel
{
public partial class FilingToolbar : System.Windows.Forms.UserControl
{
	private void FilingToolbar_Disposed(System.Object sender, System.EventArgs e)
	{
		// m_bInsideRelease stops re-entry: if disposing a child raises this handler again during
		// teardown, the nested call returns at once.
		if (m_bInsideRelease == true)
			return;

		m_bInsideRelease = true;

		if (m_oFilingTree != null)
			m_oFilingTree.Visible = false;

		// The DMS and module-state subscriptions are removed only on an EMDesk site. Removing the
		// handler from the module-state singleton stops it from holding a reference to this
		// disposed control.
		if (weldaVo.Worksite.Common.EmailAssist.Connect.IsEMDeskSite)
		{
			m_oDms.SessionsChanged -= DMS_SessionsChanged;
			WorkSiteEmailManagement.ModuleState.Instance.StateChanged -= Module_StateChanged;
		}

		if (m_oTimer != null)
		{
			// Tick is unhooked before Stop and Dispose, so after this point the timer cannot call
			// back into this control.
			m_oTimer.Tick -= Timer_Tick;
			m_oTimer.Stop();
			m_oTimer.Dispose();
			m_oTimer = null;
		}

		// All four message handlers are removed before ReleaseHandle detaches the subclass from
		// the task pane window. The field is then set to null so nothing routes to it later.
		if ((this._subclassFilingTaskPane != null))
		{
			this._subclassFilingTaskPane.WindowPositionChanged -= _subclassFilingTaskPane_WindowPositionChanged;
			this._subclassFilingTaskPane.ParentNotify -= _subclassFilingTaskPane_ParentNotify;
			this._subclassFilingTaskPane.LButtonDown -= _subclassFilingTaskPane_LButtonDown;
			this._subclassFilingTaskPane.MouseActivate -= _subclassFilingTaskPane_MouseActivate;
			this._subclassFilingTaskPane.ReleaseHandle();
			this._subclassFilingTaskPane = null;
		}

		if (m_oTreeTimer != null)
		{
			m_oTreeTimer.Tick -= TreeTimer_Tick;
			m_oTreeTimer.Stop();
			m_oTreeTimer.Dispose();
			m_oTreeTimer = null;
		}

		// The file is deleted only when a path is set and the file exists. msgPath is then reset
		// to empty, so a later pass does not try again.
		if (string.Empty != msgPath && System.IO.File.Exists(msgPath) == true)
		{
			System.IO.File.Delete(msgPath);
			msgPath = string.Empty;
		}

		if ((m_oSafeMailItem != null))
		{
			Marshal.ReleaseComObject(m_oSafeMailItem);
			m_oSafeMailItem = null;
		}

		if ((m_oSafeMail != null))
		{
			Marshal.ReleaseComObject(m_oSafeMail);
			m_oSafeMail = null;
		}

		// The list is cleared and the Resize handler is removed only when the list has at least
		// one entry; an empty list leaves both in place.
		if ((m_oTaskPaneWinsArrayList != null))
		{
			if (m_oTaskPaneWinsArrayList.Count != 0)
			{
				m_oTaskPaneWinsArrayList.Clear();
				m_oTaskPaneWinsArrayList = null;
				this.Resize -= FilingToolbar_Resize;
			}
		}

		// This is release mode for file to toolbar
		if ((m_oMailItem == null))
		{
			// In this mode, layout values are saved only when IsAdvTreeNull returns true. Each
			// size is cast to uint, so a text box 240 pixels wide is stored as Filing_Edit = 240.
			// ToolbarSize and ResultWindowWidth are saved only in this mode, not in compose mode.
			try
			{
				if (m_oFilingTree != null && m_oFilingTree.IsAdvTreeNull())
				{
					WorkSiteEmailManagement.Properties.Settings.Default.Filing_Edit = (uint)m_oTextBoxX1.Width;
					WorkSiteEmailManagement.Properties.Settings.Default.Filing_TreeWidth = (uint)m_oFilingTree.AdvTreeWidth;
					WorkSiteEmailManagement.Properties.Settings.Default.Filing_TreeHeight = (uint)m_oFilingTree.AdvTreeHeight;
					WorkSiteEmailManagement.Properties.Settings.Default.ResultWindowWidth = (uint)m_oFilingTree.AdvTreeWidth;
					DevComponents.AdvTree.ColumnWidth columnWidth = m_oFilingTree.AdvTreeColumnWidth;
					WorkSiteEmailManagement.Properties.Settings.Default.Filing_TreeColumn = (uint)columnWidth.Absolute;
					WorkSiteEmailManagement.Properties.Settings.Default.ToolbarSize = (uint)this.m_nToolbarSize;
					WorkSiteEmailManagement.Properties.Settings.Default.Save();
				}
			}
			catch (System.Configuration.ConfigurationErrorsException configurationErrorsException)
			{
				// filePath stays empty when neither the exception nor its inner
				// ConfigurationErrorsException names a file. File.Exists returns false for an
				// empty path, so nothing is deleted in that case.
				string filePath = "";
				if (!String.IsNullOrEmpty(configurationErrorsException.Filename))
				{
					filePath = configurationErrorsException.Filename;
				}
				else if (configurationErrorsException.InnerException is System.Configuration.ConfigurationErrorsException && !String.IsNullOrEmpty(((System.Configuration.ConfigurationErrorsException)(configurationErrorsException.InnerException)).Filename))
				{
					filePath = ((System.Configuration.ConfigurationErrorsException)(configurationErrorsException.InnerException)).Filename;
				}
				// The settings file the configuration system could not handle is deleted. Any
				// other exception from the save is ignored.
				if (System.IO.File.Exists(filePath))
				{
					System.IO.File.Delete(filePath);
				}
			}
			catch (System.Exception ex)
			{
			}
		}
		else
		{
			// This is release mode for file to email compose mode
			try
			{
				// Compose mode writes the EMail_-prefixed keys. It saves only the edit width, the
				// tree width and height, and the column width.
				if (m_oFilingTree != null && m_oFilingTree.IsAdvTreeNull())
				{
					WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingEdit = (uint)m_oTextBoxX1.Width;
					WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingTreeWidth = (uint)m_oFilingTree.AdvTreeWidth;
					WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingTreeHeight = (uint)m_oFilingTree.AdvTreeHeight;
					DevComponents.AdvTree.ColumnWidth columnWidth = m_oFilingTree.AdvTreeColumnWidth;
					WorkSiteEmailManagement.Properties.Settings.Default.EMail_FilingTreeColumn = (uint)columnWidth.Absolute;
					WorkSiteEmailManagement.Properties.Settings.Default.Save();
				}
			}
			catch (System.Configuration.ConfigurationErrorsException configurationErrorsException)
			{
				string filePath = "";
				if (!String.IsNullOrEmpty(configurationErrorsException.Filename))
				{
					filePath = configurationErrorsException.Filename;
				}
				else if (configurationErrorsException.InnerException is System.Configuration.ConfigurationErrorsException && !String.IsNullOrEmpty(((System.Configuration.ConfigurationErrorsException)(configurationErrorsException.InnerException)).Filename))
				{
					filePath = ((System.Configuration.ConfigurationErrorsException)(configurationErrorsException.InnerException)).Filename;
				}
				if (System.IO.File.Exists(filePath))
				{
					System.IO.File.Delete(filePath);
				}
			}
			catch (System.Exception ex)
			{
			}
		}

		// Uninstalling the window hook is outside any try block and expects m_oWindowsHook to be
		// non-null.
		m_oWindowsHook.UnInstallHook(this);

		try
		{
			// The whole UI and COM teardown in this block depends on m_oFilingTree being non-null.
			// When the tree is null, the filing control, filing bar, inspector, mail item and
			// m_mapiUtils are not released here.
			if (m_oFilingTree != null)
			{
				int i = 0;
				// Every item in itemPanel1 is cast directly to ButtonItem. An item of any other
				// type throws, and control jumps to the catch below, skipping the rest of this
				// block.
				for (i = 0; i <= itemPanel1.Items.Count - 1; i++)
				{
					DevComponents.DotNetBar.ButtonItem obj = (DevComponents.DotNetBar.ButtonItem)itemPanel1.Items[i];
					obj.Dispose();
					obj = null;
				}
				itemPanel1.Items.Clear();
				itemPanel1.Dispose();
				itemPanel1 = null;

				idFile.Click -= FileAction_Click;
				idFile = null;

				m_idDB.Click -= ShowDBOptions;
				// The as-check skips sub-items that are not ButtonItems. Only ButtonItems lose
				// their click handler and are disposed before the whole collection is cleared.
				for (i = 0; i <= m_idDB.SubItems.Count - 1; i++)
				{
					if ((m_idDB.SubItems[i] as DevComponents.DotNetBar.ButtonItem) != null)
					{
						DevComponents.DotNetBar.ButtonItem obj = (DevComponents.DotNetBar.ButtonItem)m_idDB.SubItems[i];
						obj.Click -= MenuItemDB_Click;
						obj.Dispose();
						obj = null;
					}
				}
				m_idDB.SubItems.Clear();
				m_idDB = null;

				m_picSuggestion.MouseHover -= new EventHandler(m_picSuggestion_MouseHover);
				m_picSuggestion = null;

				m_bFileNewEMail.CheckStateChanged -= FileNewEMail_CheckStateChanged;
				m_bFileNewEMail = null;

				m_picFiledEmail.MouseHover -= FiledEmail_MouseHover;
				m_picFiledEmail = null;

				m_idDB2.Click -= Database_Click;
				for (i = 0; i <= m_idDB2.SubItems.Count - 1; i++)
				{
					if ((m_idDB2.SubItems[i] as DevComponents.DotNetBar.ButtonItem) != null)
					{
						DevComponents.DotNetBar.ButtonItem obj = (DevComponents.DotNetBar.ButtonItem)m_idDB2.SubItems[i];
						obj.Click -= MenuItemDB_Click;
						obj.Dispose();
						obj = null;
					}
				}
				m_idDB2.SubItems.Clear();
				m_idDB2 = null;

				m_idRecentSearch.Click -= RecentSearch_Click;
				m_idRecentSearch = null;

				m_oTextBoxX1.KeyDown -= m_oTextBoxX1_KeyDown;
				m_oTextBoxX1.Resize -= textBoxX1_Resize;
				m_oTextBoxX1.Click -= textBoxX1_Click;
				m_oTextBoxX1.KeyUp -= TextBoxX1_KeyUp;
				m_oTextBoxX1.MouseUp -= TextBoxX1_MouseUp;
				m_oTextBoxX1.LostFocus -= TextBoxX1_LostFocus;
				m_oTextBoxX1.GotFocus -= TextBoxX1_GotFocus;
				m_oTextBoxX1.TextChanged -= TextBoxX1_TextChanged;
				m_oTextBoxX1.DoubleClick -= TextBoxX1_DoubleClick;
				m_oTextBoxX1.ButtonCustomClick -= TextBoxX1_ButtonCustomClick;
				m_oTextBoxX1.ButtonCustom2Click -= TextBoxX1_ButtonCustom2Click;
				m_oTextBoxX1.MouseHover -= TextBoxX1_MouseHover;
				m_oTextBoxX1 = null;

				// The tree is disposed only after the text box handlers are gone, so no text box
				// event can reach a disposed tree.
				m_oFilingTree.Dispose();
				m_oFilingTree = null;

				if ((m_oFilingControl != null))
				{
					// The filing control has its own try block, so a failed release is logged and
					// the remaining COM releases still run.
					try
					{
						Marshal.ReleaseComObject(m_oFilingControl);
						m_oFilingControl = null;
					}
					catch (System.Exception e2)
					{
						m_Log.Add(0, "ERROR: delete Filing Control -" + e2.Message, "FilingToolbar");
					}
				}

				if ((m_oFilingBar != null))
				{
					Marshal.ReleaseComObject(m_oFilingBar);
					m_oFilingBar = null;
				}

				if ((m_oInspector != null))
				{
					Marshal.ReleaseComObject(m_oInspector);
					m_oInspector = null;
				}

				if ((m_oMailItem != null))
				{
					Marshal.ReleaseComObject(m_oMailItem);
					m_oMailItem = null;
				}

				if (m_mapiUtils != null)
				{
					// Cleanup runs only when IsShoreTelInstalled returns false. The COM reference
					// is released in either case.
					if (m_oRegistry.IsShoreTelInstalled() == false)
						m_mapiUtils.Cleanup();

					Marshal.ReleaseComObject(m_mapiUtils);
					m_mapiUtils = null;
				}

				m_oMailItemWrapper = null;
				m_oExplorerWrapper = null;
				m_oSelectedFolder = null;
			}

			// The clear button is handled outside the tree check, so its handler is removed even
			// when no tree exists.
			if ((m_oclearbutton != null))
			{
				m_oclearbutton.MouseClick -= m_oclearbutton_MouseClick;
				m_oclearbutton = null;
			}
		}
		catch (System.Exception ex)
		{
			System.String msg = ex.Message;
		}


		//------------------------------------
		// attachment objects....
		// ------------------------------------
		try
		{
			// The count is read once before the loop. Only entries that are COM objects are
			// released; the list is cleared afterward either way. A failure is logged with the
			// "Exception2" prefix.
			int nCount = m_oAttachments.Count;
			for (int i = 0; i < nCount; i++)
			{
				object obj = m_oAttachments[i];
				if (Marshal.IsComObject(obj))
					Marshal.ReleaseComObject(obj);
			}
			m_oAttachments.Clear();
		}
		catch (Exception ex)
		{
			m_Log.Add((short)Log.DiagnosticLevel.LogTypeError, "Exception2: " + ex.ToString(), "FilingToor.Disposed");
		}

		try
		{
			// Disposal of context menus, tooltips and buttons in this block depends on m_oCmdMgr
			// being non-null. The command manager itself is released last.
			if ((m_oCmdMgr != null))
			{
				// Only ToolStripMenuItem entries are disposed here. The menus that own them are
				// disposed after both loops.
				for (int i = 0; (i < this.m_oCMRecentSearches.Items.Count); i++)
                {
					if ((this.m_oCMRecentSearches.Items[i] as System.Windows.Forms.ToolStripMenuItem) != null)
                    {
						System.Windows.Forms.ToolStripMenuItem obj = (System.Windows.Forms.ToolStripMenuItem)this.m_oCMRecentSearches.Items[i];
						obj.Dispose();
					}
				}

				for (int i = 0; (i < this.m_oCMDatabase.Items.Count); i++)
                {
					if ((this.m_oCMDatabase.Items[i] as System.Windows.Forms.ToolStripMenuItem) != null)
                    {
						System.Windows.Forms.ToolStripMenuItem obj = (System.Windows.Forms.ToolStripMenuItem)this.m_oCMDatabase.Items[i];
						obj.Dispose();
					}
				}

				this.m_oCMRecentSearches.Dispose();
				this.m_oCMDatabase.Dispose();
				this.m_oCMSSecurity.Dispose();
				this.m_oCMAdvTree.Dispose();
				this.m_oWhereFiled.Dispose();
				this._toolTip.Dispose();
				if ((m_TooltipSug != null))
					m_TooltipSug.Dispose();
				if ((toolTipFileTo != null))
					toolTipFileTo.Dispose();
				if ((toolTipDelete != null))
					toolTipDelete.Dispose();
	


				// m_oButtons holds mixed control types, and each is disposed through a cast to its
				// own type. An ItemPanel's ButtonItems are disposed before the panel. Each entry
				// has its own try block, so one failure does not stop the loop. Entries of other
				// types are not disposed, but Clear still removes them from the list.
				for (int i = 0; i < m_oButtons.Count; i++)
				{
					try
					{
						if (m_oButtons[i] is DevComponents.DotNetBar.ButtonX)
						{
							DevComponents.DotNetBar.ButtonX obj = (DevComponents.DotNetBar.ButtonX)m_oButtons[i];
							obj.Dispose();
						}
						else if (m_oButtons[i] is System.Windows.Forms.CheckBox)
						{
							System.Windows.Forms.CheckBox obj = (System.Windows.Forms.CheckBox)m_oButtons[i];
							obj.Dispose();
						}
						else if (m_oButtons[i] is DevComponents.DotNetBar.ItemPanel)
						{
							DevComponents.DotNetBar.ItemPanel obj = (DevComponents.DotNetBar.ItemPanel)m_oButtons[i];

							for (int j = 0; j <= obj.Items.Count - 1; j++)
							{
								DevComponents.DotNetBar.ButtonItem obj2 = (DevComponents.DotNetBar.ButtonItem)obj.Items[j];
								obj2.Dispose();
								obj2 = null;
							}
							obj.Items.Clear();
							obj.Dispose();
						}
						else if (m_oButtons[i] is System.Windows.Forms.Label)
						{
							System.Windows.Forms.Label obj = (System.Windows.Forms.Label)m_oButtons[i];
							obj.Dispose();
						}
					}
					catch (System.Exception)
					{
					}
				}
				m_oButtons.Clear();

				// Unlike the m_oButtons loop, these entries have no try block of their own. An
				// exception here goes to the outer catch, which logs it with the "Exception3"
				// prefix and skips the rest of the block.
				for (int i = 0; i < m_oFilingOptions.Count; i++)
				{
					if (m_oFilingOptions[i] is DevComponents.DotNetBar.ButtonX)
					{
						DevComponents.DotNetBar.ButtonX obj = (DevComponents.DotNetBar.ButtonX)m_oFilingOptions[i];
						obj.Dispose();
					}
					else if (m_oFilingOptions[i] is System.Windows.Forms.CheckBox)
					{
						System.Windows.Forms.CheckBox obj = (System.Windows.Forms.CheckBox)m_oFilingOptions[i];
						obj.Dispose();
					}
					else if (m_oFilingOptions[i] is DevComponents.DotNetBar.PopupItem)
					{
						DevComponents.DotNetBar.PopupItem obj = (DevComponents.DotNetBar.PopupItem)m_oFilingOptions[i];
						obj.Dispose();
					}
				}
				m_oFilingOptions.Clear();

				// These controls are disposed but their fields are not set to null.
				if ((m_oSaveAttachments != null))
					m_oSaveAttachments.Dispose();

				if ((m_oActiveButtonX != null))
					m_oActiveButtonX.Dispose();

				if ((m_oActiveButton != null))
					m_oActiveButton.Dispose();

				if ((m_oWhereFiledBtn != null))
					m_oWhereFiledBtn.Dispose();

				if ((m_oFileDelete != null))
					m_oFileDelete.Dispose();

				if ((m_oFilePrint != null))
					m_oFilePrint.Dispose();

				if ((m_oFileAsPrivate != null))
					m_oFileAsPrivate.Dispose();

				if ((m_oApprove != null))
					m_oApprove.Dispose();

				Marshal.ReleaseComObject(m_oCmdMgr);
				m_oCmdMgr = null;
			}
		}
		catch (Exception ex)
		{
			m_Log.Add((short)Log.DiagnosticLevel.LogTypeError, "Exception3: " + ex.Message, "FilingToor.Disposed");
		}

		try
		{
			// The stored window handles are reset to IntPtr.Zero, so nothing later uses a handle
			// from before disposal.
			m_hMainWindow = System.IntPtr.Zero;
			m_hwndExplorer = System.IntPtr.Zero;
			m_hwndTaskPane = System.IntPtr.Zero;
			m_hWndEdit = System.IntPtr.Zero;
		}
		catch (System.Exception)
		{
		}

		// The guard is cleared only when the handler reaches its end.
		m_bInsideRelease = false;
	}

	/// <summary>
	/// Keeps the address in _ignoreEmailAddress and forwards it to the wrapper returned by
	/// GetZalneLioWrapper.
	/// </summary>
	public void ignore_user_email_for_suggestions(string emailAddress)
    {
		_ignoreEmailAddress = emailAddress;
		weldaVo.Worksite.Common.EmailAssist.Connect.GetZalneLioWrapper().ignore_user_email_for_suggestions(emailAddress);
	}
	
	// Properties for the Filing Options
	public  bool Get_Private()
	{
		bool bPrivate = false;
		if ((m_oFileAsPrivate != null))
		{
			bPrivate = m_oFileAsPrivate.Checked;
		}
		return bPrivate;
	}

	public  bool Get_Delete()
	{
		bool bDelete = false;
		if ((m_oFileDelete != null))
		{
			bDelete = m_oFileDelete.Checked;
		}
		return bDelete;
	}

	public  bool Get_Print()
	{
		bool bPrint = false;
		if ((m_oFilePrint != null))
		{
			bPrint = m_oFilePrint.Checked;
		}
		return bPrint;
	}
	
	/// <summary>
	/// Does nothing when the control does not exist; Set_Delete and Set_Print follow the same rule.
	/// </summary>
	public  void Set_Private(bool state)
	{
		if ((m_oFileAsPrivate != null))
		{
			m_oFileAsPrivate.Checked = state;
		}
	}

	public  void Set_Delete(bool state)
	{
		if ((m_oFileDelete != null))
		{
			m_oFileDelete.Checked = state;
		}
	}

	public  void Set_Print(bool state)
	{
		if ((m_oFilePrint != null))
		{
			m_oFilePrint.Checked = state;
		}
	}

	#region Automation Functions

	public void RemoveSuggestionEx(System.Object objSelectedFolder)
	{
		try
		{
			// An object that is not an IManFolder becomes null and is still passed to
			// RemoveSuggestion. The call replaces m_oSelectedFolder either way, and any exception
			// is ignored.
			m_oSelectedFolder = objSelectedFolder as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
			RemoveSuggestion(ref m_oSelectedFolder);
		}
		catch
		{
		}
	}

	public bool GetFileTo(ref System.Object destinationFolder)
	{
		// Returns false when the file-to check box does not exist. The ref parameter receives the
		// current selected folder, which may be null.
		bool fileTo = (m_bFileNewEMail != null ? m_bFileNewEMail.Checked : false);
		destinationFolder = m_oSelectedFolder;
		return fileTo;
	}

    public void InsertWorkSiteAttachment(WorkSiteEmailManagement.InsertType insertType, object destination)
    {
        // This overload always passes true as the third argument.
        InsertWorkSiteAttachment(insertType, destination, true);
    }

    public void SetFileTo(System.Object destinationFolder)
	{
		// An object that is not an IManFolder leaves m_oSelectedFolder null and changes nothing
		// else. For a folder, the text box shows its full path, m_bNoSearch is set and the file-to
		// box is checked.
		m_oSelectedFolder = destinationFolder as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
		if ((m_oSelectedFolder != null))
		{
			m_oTextBoxX1.Text = GetFullPath(ref m_oSelectedFolder, false);
			m_bNoSearch = true;
			m_bFileNewEMail.Checked = true;
		}
	}
	public void ClickOnFile(System.Object objDestinationFolder)
	{
		// Does nothing once idFile is null, which is the case after disposal.
		// m_destinationObjectFromAutomation records whether the caller supplied a usable folder,
		// and FileAction_Click then runs as if idFile had been clicked.
		if ((idFile != null))
		{
			m_oSelectedFolder = objDestinationFolder as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
			if ((m_oSelectedFolder != null))
			{
				m_destinationObjectFromAutomation = true;
			}
			else
			{
				m_destinationObjectFromAutomation = false;
			}
			FileAction_Click(idFile, new System.EventArgs());
		}
	}

	public void CopyEmail()
	{
		// Each action method picks a fixed position in m_Actions.SubItems: 0 move email, 1 copy
		// email, 2 move folder, 3 copy folder, 4 add document, 5 properties, 6 where filed. The
		// guard checks only that the list is not empty.
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[1] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}
	public void CopyEmail(System.Object destination)
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[1] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
                // Wrapping the destination in AutomationEventArgs lets Button_Click receive it in
                // place of plain EventArgs. The other destination overloads do the same.
                FilingToolbar.AutomationEventArgs args = new FilingToolbar.AutomationEventArgs(destination);
                Button_Click(item, args);
			}
		}
	}
	public void MoveEmail()
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[0] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}
	public void MoveEmail(System.Object destination)
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[0] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
                FilingToolbar.AutomationEventArgs args = new FilingToolbar.AutomationEventArgs(destination);
                Button_Click(item, args);
			}
		}
	}
	public void CopyFolder()
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[3] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}
	public void CopyFolder(System.Object destination)
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[3] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
                FilingToolbar.AutomationEventArgs args = new FilingToolbar.AutomationEventArgs(destination);
                Button_Click(item, args);
			}
		}
	}
	public void MoveFolder()
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[2] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}
	public void MoveFolder(System.Object destination)
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[2] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
                FilingToolbar.AutomationEventArgs eventArgs = new FilingToolbar.AutomationEventArgs(destination);
				Button_Click(item, eventArgs);
			}
		}
	}

	public object[] Search(object[] databaseNames, string searchText, WorkSiteEmailManagement.SearchType searchType)
	{
		// tmp keeps the old mode so a change can be detected below. A searchType other than
		// Workspace or Folder keeps the current mode.
		bool tmp = m_bSearchWorkspace;
		if (searchType == WorkSiteEmailManagement.SearchType.Workspace)
		{
			m_bSearchWorkspace = true;
		}
		else if (searchType == WorkSiteEmailManagement.SearchType.Folder)
		{
			m_bSearchWorkspace = false;
		}
		
		// The database list is replaced only when the first name is non-empty. An entry that is
		// not a string is added as null.
		if (databaseNames != null && databaseNames.Length > 0 && !string.IsNullOrEmpty(databaseNames[0].ToString()))
		{
			m_strDBs.Clear();
			for (int i = 0; i < databaseNames.Length; i++)
			{
				string strDB = databaseNames[i] as string;
				m_strDBs.Add(strDB);
			}
		}

		// The search button icon and tooltip are set to match the mode. The mode is written to the
		// registry as 1 for workspace and 0 for folder.
		if (m_bSearchWorkspace == true)
		{
			m_idSearch.Image = (Image)new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.SearchWorkspacesDropDown, SystemInformation.SmallIconSize).ToBitmap();
			m_idSearch.Tooltip = WorkSiteEmailManagement.Properties.Resources.SearchWorkspaceOption;
			weldaVo.Worksite.Common.EmailAssist.RegistryHandler.WriteSearchOption("FilingToolbar", 1);
		}
		else
		{
			m_idSearch.Image = (Image)new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.SearchFolderDropDown, SystemInformation.SmallIconSize).ToBitmap();
			m_idSearch.Tooltip = WorkSiteEmailManagement.Properties.Resources.SearchFolderOption;
			weldaVo.Worksite.Common.EmailAssist.RegistryHandler.WriteSearchOption("FilingToolbar", 0);
		}

		// Example: in folder mode, a call with SearchType.Workspace makes tmp false and
		// m_bSearchWorkspace true. The text box is cleared and gets the workspace watermark before
		// searchText is put in.
		if (tmp != m_bSearchWorkspace)
		{
			m_oTextBoxX1.Text = "";
			if (m_bSearchWorkspace)
			{
				m_oTextBoxX1.WatermarkText = WorkSiteEmailManagement.Properties.Resources.defaultMessageForSearchTextBox;
			}
			else
			{
				m_oTextBoxX1.WatermarkText = WorkSiteEmailManagement.Properties.Resources.defaultMessageForFolderSearch;
			}
		}

		// ShowResults runs the search on the new text, and the tree's SearchResults are returned
		// to the caller.
		m_oTextBoxX1.Text = searchText;
		ShowResults();
		return m_oFilingTree.SearchResults;
	}

	public void AddDocument()
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[4] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}

	public void Properties()
	{
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[5] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				Button_Click(item, new System.EventArgs());
			}
		}
	}

	public string[] WhereFiled()
	{
		string[] list = null;
		if ((m_Actions != null) && m_Actions.SubItems.Count > 0)
		{
			DevComponents.DotNetBar.ButtonItem item = m_Actions.SubItems[6] as DevComponents.DotNetBar.ButtonItem;
			if ((item != null))
			{
				// WhereFiledEx is called with true to fill the item's sub-items. When any exist,
				// the first is clicked and the text of every entry is returned. The method returns
				// null when there are none.
				WhereFiledEx(item, new System.EventArgs(), true);
				if ((item.SubItems != null) && item.SubItems.Count > 0)
				{
					list = new string[item.SubItems.Count];
					WhereFiled_Click(item.SubItems[0], new System.EventArgs());
					for (int i = 0; i < item.SubItems.Count; i++)
					{
						list[i] = item.SubItems[i].Text;
					}
				}
			}
		}
		return list;
	}

	public void Refresh()
	{
		// Runs the refresh button's action through Button_Click when the button exists.
		if ((m_refresh != null))
		{
			Button_Click(m_refresh, new System.EventArgs());
		}
	}

	public FilingTree getFilingTree()
	{
		// Returns null once the toolbar has been disposed, because disposal sets the field to
		// null.
		return m_oFilingTree;
	}
		#endregion
}
}
