/*
 * Handles the filing toolbar's actions for email. It shows a tooltip of suggested locations and
 * resolves a target folder when the file-new-email checkbox changes. It writes the chosen folder
 * and filing flags into the open mail item as a named property. It can run COM commands registered
 * by ProgID before filing, lists and extracts attachments from .msg copies of filed documents, and
 * sets which toolbar buttons are enabled for the current mode and selection. Methods share
 * m_oSelectedFolder, m_oSelNode, the search text box and the Inspector and m_oSafeMail references.
 * SetTargetLocation resolves m_oSelectedFolder from m_oSelNode before AddFolderIDToMailItem writes
 * it. AddCustomProperty relies on the Inspector that AddFolderIDToMailItem acquires first.
 */
namespace DalvaVel
{
	public partial class FilingToolbar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Builds the suggestion tooltip as a header line followed by up to three entries from
		/// htTooltipResults, an array of Hashtables. Each entry uses FolderPath when present,
		/// otherwise WorkspaceName joined to FolderName with "\...\", so WorkspaceName W1 and
		/// FolderName F1 give "W1\...\F1", and FolderName alone gives "\...\F1".
		/// </summary>
		private void m_picSuggestion_MouseHover(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Any of these can be null before the control is fully set up, so hovering then
				// does nothing.
				if (m_picSuggestion == null || htTooltipResults == null || m_TooltipSug == null)
					return;

				// With an empty result array no new tooltip text is set, so any earlier text
				// stays.
				if (m_picSuggestion.Visible && htTooltipResults.GetLength(0) > 0)
				{
					m_TooltipSug.InitialDelay = 20;
					m_TooltipSug.ShowAlways = true;
					string strData = string.Empty;
					strData = WorkSiteEmailManagement.Properties.Resources.tooltipSuggestedLocations + "\r\n";
					for(int nRow = 0; nRow < htTooltipResults.Length; nRow++)
					{
						// Stops after rows 0, 1 and 2, so at most three suggestions are listed.
						if(nRow == 3)
							break;

						System.Collections.Hashtable htMatches = htTooltipResults[nRow];
						if(htMatches != null)
						{
							string strName = "";
							if(htMatches.Contains("FolderPath")) 
								strName = htMatches["FolderPath"].ToString();

							else
							{

								if(htMatches.Contains("WorkspaceName"))
									strName = htMatches["WorkspaceName"].ToString();
										
								if(htMatches.Contains("FolderName"))
									strName = strName + "\\...\\" + htMatches["FolderName"].ToString();
							}

							// The trailing line break is dropped only when the entry is the last
							// element of the whole array, not the last one shown.
							if(nRow + 1 == htTooltipResults.Length)
								strData += strName;
							else
								strData += strName + "\r\n";
						}
					}

					m_TooltipSug.SetToolTip(m_picSuggestion, strData);
				}
			}
			catch(System.Exception ex)
			{
				// Failures are logged at debug level and not rethrown, because this runs inside a
				// UI event.
				m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Exception - " + ex.ToString(), "m_picSuggestion_MouseHover");
			}
		}

		/// <summary>
		/// Resets the search state: the text box is cleared, both selection fields are nulled and
		/// the suggestion icon is hidden. m_bNoSearch is set so that clearing the text does not
		/// start a new search.
		/// </summary>
		public void UpdateFilingActions(bool bEnabled)
		{
			m_bNoSearch = true;
			m_oTextBoxX1.Text = "";
			m_oSelectedFolder = null;
			m_oSelNode = null;
			m_picSuggestion.Visible = false;
		}

		/// <summary>
		/// Returns false when there is no explorer wrapper, as happens while composing in an
		/// inspector.
		/// </summary>
		private bool IsFileSiteNodeSelected()
		{
			bool bFileSiteSelected = false;
			
			if (m_oExplorerWrapper != null)
				bFileSiteSelected = m_oExplorerWrapper.IsFileSiteNodeSelected();
			
			return bFileSiteSelected;
		}

		/// <summary>
		/// Refreshes the DMS connection and offsite mode on every focus. Searching is re-armed and
		/// the timer started only when the box is empty, so text that is already typed is not
		/// searched again.
		/// </summary>
		public void SetFocusToEdit()
		{
			m_oTextBoxX1.Focus();
			GetDMS();
			GetOffSiteMode(true);
			if (m_oTextBoxX1.Text == "")
			{
				m_bNoSearch = false;
				m_bSelectedNode = false;
				StartTimer ();
			}
		}

		/// <summary>
		/// Runs the command stored in idFile.Tag only when the button is usable. The Tag must hold
		/// an ICommand, or the cast throws.
		/// </summary>
		public void SetFocusToFilingActions()
		{
			if (idFile.Enabled && idFile.Visible)
            {
                m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Calling BulkLoaderCommand - " + idFile.Tag.ToString(), "SetFocusToFilingActions");
				CallBulkLoaderExecute ((Com.Jaldenex.Worksite.iManExt.ICommand)idFile.Tag, false);
            }
		}

		/// <summary>
		/// Runs when the file-new-email checkbox changes. When it is checked, a folder or tree node
		/// must already be chosen. The node's moniker is resolved through the offsite or online
		/// DMS, documents and workspaces are refused as destinations, and the folder is recorded on
		/// the mail item. When it is unchecked, the recorded folder is cleared.
		/// </summary>
		private void SetTargetLocation()
		{
			m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Begin SetTargetLocation", 
				"FilingToolbar::SetTargetLocation");
			try
			{
				if(m_bFileNewEMail.Checked) 
				{
					// Nothing to file into, so the checkbox is reverted and the filing options are
					// disabled until a location is picked.
					if(m_oSelectedFolder == null && m_oSelNode == null)
					{
						System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.msgSelectFilingLocation, 
							WorkSiteEmailManagement.Properties.Resources.FilingTaskPaneTitle);
						m_bFileNewEMail.Checked = false;
						EnableFilingOptions(false);
						return;
					}

					// Folder resolution and recording happen only for new emails and inline
					// responses. For other items only the precondition above is checked.
					if(m_bNewEmail || m_bInlineResponse)
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						if (m_oDms == null)
							GetDMS();
						GetOffSiteMode(true);
						// A tree node carries only a moniker, so the folder object is fetched only
						// when it was not already resolved.
						if(m_oSelectedFolder == null && m_oSelNode != null)
						{
							if(m_bOffSite)
							{
								try
								{
									if(m_oOffSiteDMS != null) 
										m_oSelectedFolder = m_oOffSiteDMS.GetObjectBySID(m_oSelNode[Constants.MONIKER].ToString()) as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
								}
								catch(System.Exception ex)
								{
									m_Log.Add(0, 
										"Exception - " + ex.Message, "CallBulkLoaderExecute");
								}
							}
							else
							{
								if(m_oDms != null)
									m_oSelectedFolder = m_oDms.GetObjectByID(m_oSelNode[Constants.MONIKER].ToString());
							}
						}

						if(m_oSelectedFolder != null)
						{
							// Documents and workspaces cannot take filed mail. The search text,
							// m_strText and the filing tree location are all reset so the next
							// attempt starts with nothing selected.
							if(m_oSelectedFolder.ObjectType.ObjectType == Com.Jaldenex.WorkSite.weldaVo.imObjectType.imTypeDocument ||
								m_oSelectedFolder.ObjectType.ObjectType == Com.Jaldenex.WorkSite.weldaVo.imObjectType.imTypeWorkspace)
							{
								System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.msgInvalidDestination2, 
									WorkSiteEmailManagement.Properties.Resources.FilingTaskPaneTitle);
								m_bFileNewEMail.Checked = false;
								EnableFilingOptions(false);
								m_oSelectedFolder = null;
								m_oTextBoxX1.Text = "";
								m_strText = "";
								m_oFilingTree.ResetLocation();
								return;
							}

							EnableFilingOptions(true);
							// A mail item wrapper stores the folder both as a custom property and
							// on the wrapper. Without a wrapper, only non-inline emails get the
							// folder written through AddFolderIDToMailItem, and inline responses
							// get nothing recorded.
							if(m_oMailItemWrapper != null)
							{
								m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Add File to 1 and Save", 
									"FilingToolbar::CheckState");
								m_oMailItemWrapper.AddCustomProperty("SelectedFolder", m_oSelectedFolder.ObjectID);
								m_oMailItemWrapper.SelectedFolder = m_oSelectedFolder;
							}
							else if(!m_bInlineResponse)
								AddFolderIDToMailItem(true);
						}
					}

				}
				else
				{
					// Clears the target whenever there is a wrapper or a new non-inline email. The
					// empty string written below tells readers of the property that no folder is
					// chosen.
					if(m_oMailItemWrapper != null || (m_bNewEmail && !m_bInlineResponse))
					{
						EnableFilingOptions(false);
						// The text box and suggestion icon are cleared only when a search string
						// was entered.
						if(m_strText != "")
						{
							m_oTextBoxX1.Text = "";
							m_picSuggestion.Visible = false;
						}

						if(m_oMailItemWrapper != null)
						{
							m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Add File to 0 and Save", 
								"FilingToolbar::CheckState");
							m_oMailItemWrapper.AddCustomProperty("SelectedFolder", "");
							m_oMailItemWrapper.SelectedFolder = null;
						}
						else
							AddFolderIDToMailItem(false);
					}
					else if(m_bInlineResponse)
					{
						// Inline responses have no stored property to clear, so only the in-memory
						// selection is dropped.
						EnableFilingOptions(false);
						m_oSelectedFolder = null;
					}
				}

				// HideHandles runs on both the checked and unchecked paths unless SingleClick is
				// set.
				if(!SingleClick)
					HideHandles();
			}
			catch(System.Exception ex)
			{
				m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Exception - " + ex.Message, 
					"FileNewEMail_CheckStateChanged");
			}

			m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "End SetTargetLocation", 
				"FilingToolbar::SetTargetLocation");
		}


		/// <summary>
		/// Both checking and unchecking are handled in SetTargetLocation.
		/// </summary>
		private void FileNewEMail_CheckStateChanged(object sender, System.EventArgs e)
		{
			SetTargetLocation();
		}

		
		/// <summary>
		/// This is a utility function that puts some special data in the email so that
		/// the external handler can see what the user selected as thier destination
		/// </summary>
		private void AddFolderIDToMailItem(bool bSelectedFolder)
		{
			try
			{
				// Any held Inspector COM reference is released and nulled first. A fresh
				// ActiveInspector is then always obtained from a new Outlook Application object,
				// so the property lands on whichever item is active now.
				if (Inspector != null)
				{
					try
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(Inspector);
					}
					catch { }
					finally
					{
						Inspector = null;
					}
				}
				if (Inspector == null)
				{
					Microsoft.Office.Interop.Outlook.Application AOlook = new Microsoft.Office.Interop.Outlook.ApplicationClass();
					if (AOlook != null)
					{
						Inspector = AOlook.ActiveInspector();
						AOlook = null;
					}
				}
				
				string massage;
				if (bSelectedFolder)
					massage = "1";
				else
					massage = "0";

				if(bSelectedFolder && m_oSelectedFolder != null)
				{
					// The value has the form "MonikerID:<object id>FilingOptions:<flags>", with no
					// separator between the parts.
					string strFolderPropVal = "MonikerID:" + m_oSelectedFolder.ObjectID;
						
					strFolderPropVal += "FilingOptions:";
					// Flag bits are 1 for delete, 2 for private, 4 for print (counted only while
					// print is enabled) and 8 for approve. For example, delete with print gives
					// 1|4 = 5, so the value ends in "FilingOptions:5".
					int iVal = 0;				
					if (m_oFileDelete != null && m_oFileDelete.Checked)
						iVal |= 1;
					if (m_oFilePrint != null && m_oFilePrint.Enabled && m_oFilePrint.Checked)
						iVal |= 4;
					if (m_oFileAsPrivate != null && m_oFileAsPrivate.Checked)
						iVal |= 2;
					if (m_oApprove != null && m_oApprove.Checked)
						iVal |= 8;

					strFolderPropVal += iVal.ToString();
					AddCustomProperty ("FolderMonikerID", strFolderPropVal);
				}
				else
					AddCustomProperty("FolderMonikerID", "");
			}
			catch(System.Exception ex)
			{
				// Failures are logged at error level and swallowed, so the caller carries on
				// without the property.
				m_oLog.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_ERROR, "Exception(AddFolderIDToMailItem): - " + ex.Message, "FilingToolbar");
			}
		}

		/// <summary>
		/// Writes a named property onto the inspector's current item through a Redemption
		/// SafeMailItem, which is created lazily and reused. The property ID is resolved by name
		/// within the m_strNamedPropId namespace. If Inspector is null, the resulting exception is
		/// caught and logged.
		/// </summary>
		internal void AddCustomProperty(string PropertyName, object Value)
		{
			try
			{
				if(m_oSafeMail == null)
					m_oSafeMail = EMM.RedemptionLoader.new_SafeMailItem();

				int mMyID = 0;

				if (m_oSafeMail != null)
				{
					Microsoft.Office.Interop.Outlook.MailItem oOlkMail = Inspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem;
					m_oSafeMail.Item = oOlkMail;
					mMyID = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);
					m_oSafeMail[mMyID] = Value;
					// The item is detached after each write so the reused SafeMailItem does not
					// stay attached to the mail between calls.
					m_oSafeMail.Item = null;
				}
			}
			catch(System.Exception ex)
			{
				m_oLog.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "ERROR(AddCustomProperty): - " + ex.Message, "FilingToolbar");
			}
		}

		/// <summary>
		/// Runs the optional command whose ProgID comes from FireOnFilingOptionsProgId. With no
		/// ProgID, cancelContextItemExists is cleared and nothing runs. After Execute, a "Cancel"
		/// context item equal to "true" in any letter case sets cancel. bApprove is reset once that
		/// item is read. The method returns true on every path.
		/// </summary>
		private bool Fire_OnFilingOptionsProgId(ref bool delete, ref bool print, ref bool fileasPrivate, ref bool bApprove, ref string filingAction, ref bool cancel, ref bool cancelContextItemExists)
		{
			bool bCreateSaveInfo = true;

			try
			{
				m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "**Enter Fire_OnFilingOptionsProgId", "FilingToolbar");

				Com.Jaldenex.Worksite.iManExt.ICommand objICommand = null;
				string sProgID = m_oRegistry.FireOnFilingOptionsProgId;
				if (sProgID == "")
				{
					cancelContextItemExists = false;
					return bCreateSaveInfo;
				}
				//instantiate OnFilingOptions command to set the context items
				System.Type type = System.Type.GetTypeFromProgID(sProgID, true);
				if (type != null)
				{
					object classInstance = System.Activator.CreateInstance(type);
					objICommand = classInstance as Com.Jaldenex.Worksite.iManExt.ICommand;
				}
				if (objICommand != null)
				{
					Com.Jaldenex.WorkSite.weldaVo.IManFolder oFolder = m_oSelectedFolder;
					if (m_oDms == null)
						GetDMS();

					// With no selected folder, the destination falls back to IsFolderExists.
					if (oFolder == null)
						oFolder = IsFolderExists(oFolder);
			
					Com.Jaldenex.Worksite.iManExt.ContextItems oContextItems = new Com.Jaldenex.Worksite.iManExt.ContextItems();
					oContextItems.Add("FileMove", delete);
					oContextItems.Add("Print", print);
					oContextItems.Add("FileAsPrivate", fileasPrivate);
					oContextItems.Add("Approve", bApprove);
					oContextItems.Add("SendAndFileDialogDisplayed", false);
					oContextItems.Add("FilingAction", filingAction);
					oContextItems.Add("Destination", oFolder);
					oContextItems.Add("MailItem", m_oMailItem);
					oContextItems.Add("DMS", m_oDms.GetDMS); 
					oContextItems.Add("ParentWnd", this.Handle);   //pass view handle to get notification for window close event
					if(m_oMailItem == null)
						oContextItems.Add("Explorer", _cnt.OutlookApplicationObject.ActiveExplorer());
					objICommand.Initialize(oContextItems);
					objICommand.Execute();
					try
					{
						// The command may not add a Cancel item. Its lookup failure is caught here
						// so it is logged without clearing cancelContextItemExists.
						string strCancel = oContextItems.Item("Cancel").ToString().ToLower();
						m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Cancel - " + strCancel, "FilingToolbar::Fire_OnFilingOptionsProgId");
						bApprove = false;
						if("true" == strCancel)
							cancel = true;
					}
					catch(System.Exception ex)
					{
						m_Log.Add(0, "Exception - " + ex.Message, "FilingToolbar::Fire_OnFilingOptionsProgId");
					}
				}
			}
			catch(System.Exception ex)
			{
				cancelContextItemExists = false;
				m_Log.Add(0, "Exception - " + ex.Message + ex.StackTrace, "FilingToolbar::Fire_OnFilingOptionsProgId");
			}

			m_Log.Add(0, "Exit Fire_OnFilingOptionsProgId", "FilingToolbar");

			return bCreateSaveInfo;
		}

		/// <summary>
		/// Runs the optional command whose ProgID comes from FireOnOkProgId, with the same context
		/// items as the filing-options command. A caller's cancel is passed in as the Cancel item
		/// only when true. The command's answer comes back only through the return value, which is
		/// false when Cancel ends up "true" and true otherwise, including on errors or with no
		/// ProgID.
		/// </summary>
		private bool Fire_OnFileAction(ref bool delete, ref bool print, ref bool fileasPrivate, ref bool bApprove, ref string filingAction, ref bool cancel)
		{
			bool bCreateSaveInfo = true;
			m_oLog.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "**Enter Fire_OnFileAction()", "FilingToolbar.Fire_OnFileAction");

			try
			{
				Com.Jaldenex.Worksite.iManExt.ICommand objICommand = null;
				string sProgID = m_oRegistry.FireOnOkProgId;
				if (sProgID == "")
					return bCreateSaveInfo;
				//instantiate OnFilingOptions command to set the context items
				System.Type type = System.Type.GetTypeFromProgID(sProgID, true);
				if (type != null)
				{
					object classInstance = System.Activator.CreateInstance(type);
					objICommand = classInstance as Com.Jaldenex.Worksite.iManExt.ICommand;
				}
				if (objICommand != null)
				{
					Com.Jaldenex.Worksite.iManExt.ContextItems oContextItems = new Com.Jaldenex.Worksite.iManExt.ContextItems();
					if (m_oDms == null) 
						GetDMS();

					// oFolder starts null, so the destination here always comes from
					// IsFolderExists and never from m_oSelectedFolder.
					Com.Jaldenex.WorkSite.weldaVo.IManFolder oFolder = null;
					oContextItems.Add("FileMove", delete);
					oContextItems.Add("Print", print);
					oContextItems.Add("Approve", bApprove);             
					oContextItems.Add("SendAndFileDialogDisplayed", false);
					oContextItems.Add("FilingAction", filingAction);   
					oContextItems.Add("MailItem", m_oMailItem);
					oContextItems.Add("FileAsPrivate", fileasPrivate);   

					if(oFolder == null)
						oFolder = IsFolderExists(oFolder);

					oContextItems.Add("Destination", oFolder);
					if(m_oMailItem == null)
						oContextItems.Add("Explorer", _cnt.OutlookApplicationObject.ActiveExplorer());

					oContextItems.Add("DMS", m_oDms.GetDMS); 
					oContextItems.Add("ParentWnd", this.Handle);   //pass view handle to get notification for window close event

					// Cancel is added only when already true, so a missing item after Execute
					// means the command did not set one.
					if(cancel)
					{
						oContextItems.Add("Cancel", cancel);
					}

					objICommand.Initialize(oContextItems);
					objICommand.Execute();

					try
					{
						string strCancel = oContextItems.Item("Cancel").ToString().ToLower();
						m_oLog.Add(0, "Cancel - " + strCancel, "FilingToolbar::Fire_OnFileAction");
						if("true" == strCancel)
							bCreateSaveInfo = false;
					}
					catch(System.Exception ex)
					{
						m_oLog.Add(0, "Exception - " + ex.Message + ex.StackTrace, "FilingToolbar::Fire_OnFileAction");
					}
				}
			}
			catch(System.Exception ex)
			{
				m_oLog.Add(0, "ERROR: - " + ex.Message + "-" + ex.StackTrace, "FilingToolbar.Fire_OnFileAction");
			}

			m_oLog.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "**Exit Fire_OnFileAction()", "FilingToolbar.Fire_OnFileAction");

			return bCreateSaveInfo;
		}

		/// <summary>
		/// Public wrapper so other code can change the protected control styles of this toolbar.
		/// </summary>
		public void SetMyStyle(System.Windows.Forms.ControlStyles flag, bool value)
		{
			SetStyle(flag, value);
		}

		// Used to disable the dB button in certain scenarios
		public DevComponents.DotNetBar.ButtonX idDB
		{
			get { return m_idDB; }
		}

		
		private bool GetAttachmentList(Microsoft.Office.Interop.Outlook.Selection oSelection, ref int nAttachmentsCount)
		{
			bool bResult = false;

			try
			{
				SelectedEmailInWorkSiteFolder = GetCurrentFolderMoniker();

				Microsoft.Office.Interop.Outlook.MailItem  oMailItem = null;

				foreach(object oObject in oSelection)
				{
					if(oObject is Microsoft.Office.Interop.Outlook.MailItem)
					{
						oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oObject;
						string strEMailEntryID = oMailItem.EntryID;
						Com.Jaldenex.WorkSite.weldaVo.IManDocument doc = GetDocumentFromEntryID(strEMailEntryID);
						if(doc != null)
						{
							string strCurrentEMailDocumentName = doc.Number.ToString();
							string strCurrentEMailDocPath = m_strTempDir + strCurrentEMailDocumentName + ".msg";
							int i = 1;
							while(System.IO.File.Exists(strCurrentEMailDocPath))
							{
								strCurrentEMailDocPath = string.Format("{0}{1}({2}).msg", m_strTempDir, strCurrentEMailDocumentName, i++);
							}
							doc.GetCopy(strCurrentEMailDocPath, Com.Jaldenex.WorkSite.weldaVo.imGetCopyOptions.imNativeFormat);

							// bResult is overwritten for each document, so the result reflects the
							// last document processed. nAttachmentsCount keeps accumulating across
							// all of them.
							bResult = GetAttachmentName(strCurrentEMailDocPath, ref  nAttachmentsCount);
						}
					}
				}
			}
			catch(System.Exception)
			{
			}

			return bResult;
		}


		/// <summary>
		/// Loads the .msg file through MAPIEx and records every attachment in m_oAttachments as
		/// "&lt;path&gt;;AttachmentNumber: &lt;num&gt;_&lt;name&gt;", for example
		/// "C:\t\5.msg;AttachmentNumber: 2_a.pdf". A menu button is added only while the shared
		/// count is below maxAttachmentsCount, so the cap applies across the whole selection.
		/// Returns true if at least one attachment was found.
		/// </summary>
		public bool GetAttachmentName(string strPath, ref int nAttachmentsCount)
		{
			bool bResult = false;
			Interop.WSMAPIEx.IMAPIExMessage oMessage = null;

			try
			{
				oMessage = new Interop.WSMAPIEx.MAPIExMessage();
				oMessage.LoadFromFile(strPath, false);
				object oAttachment =  oMessage.GetAttachments();
				if(oAttachment != null)
				{
					//Retrieve the array of attachments
					int nArraySize = 0;
					System.Array arrAttachments = oAttachment as System.Array;
					if(arrAttachments != null)
						nArraySize = arrAttachments.GetLength(0);

					//Get each attachment
					for(int i = 0 ; i < nArraySize ; i++)
					{
						Interop.WSMAPIEx.IMAPIExAttachment oIEAttachment = arrAttachments.GetValue(i) as Interop.WSMAPIEx.IMAPIExAttachment;

						if(oIEAttachment != null)
						{
							string strFileExt = oIEAttachment.FileExtension;

                            string strLongName = string.Empty;
                            try
                            {
                                // Falls back to the display name when the long file name cannot be
                                // read.
                                strLongName = oIEAttachment.LongFileName;
                            }
                            catch
                            {
                                strLongName = oIEAttachment.DisplayName;
                            }
							int nAttachmentNum = oIEAttachment.AttachmentNum;

							if(nAttachmentsCount < maxAttachmentsCount)
							{
								AddButtonItem(strPath, nAttachmentNum, strLongName, ref m_oSaveAttachments);
							}
							m_oAttachments.Add(strPath + ";"
								+ "AttachmentNumber: " + nAttachmentNum + "_" + strLongName);
							nAttachmentsCount++;
							bResult = true;

							//release ownership
							oIEAttachment.Detach();
						}
					}
				}
			}
			catch(System.Exception e)
			{
				m_Log.Add(0, "Exception: " + e.Message + e.StackTrace, "FilingToolbar.GetAttachmentName");
			}
			finally
			{
				// The message is detached in finally so it is released even when parsing fails.
				if(oMessage != null)
					oMessage.Detach();
			}

			return bResult;

		}

		/// <summary>
		/// Saves one attachment, identified by its number in the .msg file, into the temp folder.
		/// strDoc is replaced with the generated unique path, which the caller then uses. The
		/// result is true once SaveAs succeeds, even if copying the timestamps fails afterwards.
		/// </summary>
		public bool DownloadAttachmentName(string strPath, int nAttachNum, ref string strDoc)
		{
			bool bResult = false;
			Interop.WSMAPIEx.MAPIExMessage oMessage = null;		
			Interop.WSMAPIEx.MAPIExAttachment oAttachment = null;

			try
			{
				oMessage = new Interop.WSMAPIEx.MAPIExMessage();
				if(oMessage == null)
				{
					m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_ERROR, "Failed to create new MAPIExMessage object", "FilingToolbar.DownloadAttachmentName");
					return bResult;
				}
				oMessage.LoadFromFile(strPath, false);
				oAttachment = oMessage.OpenAttach((uint) nAttachNum);
				if(oAttachment == null)
				{
					m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_ERROR, "Failed to open attachment object for attachment num: " + nAttachNum, "FilingToolbar.DownloadAttachmentName");
					return bResult;
				}

				strDoc = GetUniqueFileName(m_strTempDir, strDoc);

				
				oAttachment.SaveAs(strDoc);
				bResult = true;

				System.IO.FileInfo fi = new System.IO.FileInfo(strDoc);
				if (fi != null)
				{
					try
					{
						// Copies the attachment's times onto the saved file. Failure here is only
						// logged.
						System.DateTime createDt = oAttachment.CreationTime;
						System.DateTime lastDt = oAttachment.LastModificationTime;
						fi.CreationTime = createDt;
						fi.LastAccessTime = lastDt;
					}
					catch
					{
						m_Log.Add(imProfLogMgrObj.imProfMessageStatusCodes.IM_PROF_DEBUG, "Could not set the creation/last modification times from attachment", 
							"FilingToolbar.DownloadAttachmentName");
					}
				}
				
			}

			catch(System.Exception e)
			{
				m_Log.Add(0, "Exception: " + e.Message + e.StackTrace, "FilingToolbar.DownloadAttachmentName");				
			}
			finally
			{
				// Both COM wrappers are detached in finally on every path, including the early
				// returns.
				if(oAttachment != null)
					oAttachment.Detach();
				if(oMessage != null)
					oMessage.Detach();	
			}

			return bResult;
		}

		/// <summary>
		/// Prefixes the file name part of sFileName with the first 8 hex characters of a new GUID
		/// and "_WS~EMM~ATTACH_", placed in sFolderPath, so repeated saves of the same name do not
		/// collide. "report.pdf" keeps its extension. "Notes", or an extension holding '[', ']' or
		/// a space such as ".a b", gets ".MSG" appended.
		/// </summary>
		private string GetUniqueFileName(string sFolderPath, string sFileName)
		{
			string  filePath = System.IO.Path.Combine(sFolderPath, sFileName);

			System.Guid gd = System.Guid.NewGuid();
			string strToken = gd.ToString("N").Substring(0, 8) + "_WS~EMM~ATTACH_" + System.IO.Path.GetFileName(sFileName.Trim());
			filePath = System.IO.Path.Combine(sFolderPath, strToken);

			string  filePathExt = System.IO.Path.GetExtension(filePath);
			if(!string.IsNullOrEmpty(filePathExt))
			{
				filePathExt = filePathExt.Trim(".".ToCharArray());
				char[] invalidChars = {'[', ']', ' '};

				//if File Path has no extension or extension Has invalid characters [ ] or empty space, adding ".msg" extension to.
				if(string.IsNullOrEmpty(filePathExt) || filePathExt.IndexOfAny(invalidChars) != -1)
					filePath = filePath + ".MSG";

			}
			else
			{
				filePath = filePath + ".MSG";
			}

			return filePath;

		}

		/// <summary>
		/// Returns the extension including its dot, only when the last dot comes after the last
		/// backslash and is not the final character. "x.txt" gives ".txt", while "x." and
		/// "C:\a.b\file" give "".
		/// </summary>
		private string GetExtension(string strName)
		{
			int i = strName.LastIndexOf('\\');

			int nExtPos = strName.LastIndexOf('.');
			if(nExtPos > i && nExtPos < (strName.Length - 1))
				return strName.Substring(nExtPos); 

			return "";
		}


		/// <summary>
		/// Recomputes which toolbar controls are enabled for the current mode and selection. Each
		/// command button is matched by its ICommand name: refresh needs a FileSite selection,
		/// search workspace and properties need online, non-portable mode, and SendDocLinkCmd
		/// (matched ignoring case) needs a FileSite node in the explorer. Other buttons are left
		/// unchanged.
		/// </summary>
		public void UpdateEMMButtons(ref Microsoft.Office.Interop.Outlook.Selection oSelection, bool bFileSiteSelected)
		{
			bool bPortable = IsPortableMode();
			GetOffSiteMode(false);
			m_bFileSiteSelected = bFileSiteSelected;

			for(int k = 0; k < m_oButtons.Count; k++)
			{
				// A separate try for each button keeps one failing command from stopping the rest.
				try
				{
					Com.Jaldenex.Worksite.iManExt.ICommand objICommand = null;

					DevComponents.DotNetBar.ButtonX oButton = m_oButtons[k] as DevComponents.DotNetBar.ButtonX;

					if (oButton != null)
					{
						if (oButton.Tag is Com.Jaldenex.Worksite.iManExt.ICommand) 
						{
							objICommand = (Com.Jaldenex.Worksite.iManExt.ICommand)oButton.Tag;
						}
						if (objICommand != null)
						{
							if(s_strRefresh == objICommand.Name)
								oButton.Enabled = (m_bFileSiteSelected) ? true : false;
                            else if (s_strSearchWorkspace == objICommand.Name || s_strProperties == objICommand.Name)
                            {
                                if (bPortable)
                                    oButton.Enabled = false;
                                else
                                    oButton.Enabled = (!m_bOffSite);
                            }
                            else if(objICommand.Name.ToLower() == "iManExt.SendDocLinkCmd".ToLower())
                            {
                                bool bFileSiteNode = IsFileSiteNodeSelected();
                                if (bFileSiteNode)
                                    oButton.Enabled = true;
                                else
                                    oButton.Enabled = false;
                            }
                        }
					}
				}
				catch(System.Exception e)
				{
					m_Log.Add(0, "Exception - " + e.Message, "UpdateEMMButtons");
				}
			}
			if(buttonXLanguages != null && buttonXLanguages.Expanded == true)
			{
				buttonXLanguages.Expanded = false;
			}


			// File-as-private is locked offsite and in portable or new-email mode. In portable or
			// new-email mode it is pre-checked when the registry EMailPrivate value is above zero.
			if(m_oFileAsPrivate != null)
			{
				if(m_bOffSite)
					m_oFileAsPrivate.Enabled = false;
				else if(bPortable || m_bNewEmail)
				{
					m_oFileAsPrivate.Enabled = false;
					if(weldaVo.Worksite.Common.EmailAssist.RegistryHandler.EMailPrivate > 0) m_oFileAsPrivate.Checked = true;
				}
				else
					m_oFileAsPrivate.Enabled = true;
			}

			//Attachments
			if (m_oSaveAttachments != null)
			{
				if(IsPortableMode())
					m_oSaveAttachments.Enabled = false;

				else if (m_oExplorerWrapper != null)
					m_oSaveAttachments.Enabled = true;
				else
				{
					// With no explorer wrapper, the save-attachments button depends on the
					// selection. More than one selected item counts as having attachments without
					// inspecting them. One item is checked directly, and with no selection the
					// open mail item is used.
					int nAttachmentCount = 0;
					int nSelCount = 0;
					object oFirstItem = null;
					if (oSelection != null)
					{
						nSelCount = oSelection.Count;
					}
					if (nSelCount > 1)
					{
						nAttachmentCount = 1;
					}
					else if (nSelCount > 0)
					{
						// Outlook collections are 1-based, so index 1 is the first selected item.
						oFirstItem = oSelection[1];
					}
					else if (m_oMailItem != null)
					{
						oFirstItem = m_oMailItem;
					}
					Microsoft.Office.Interop.Outlook.MailItem oFirstMailItem = oFirstItem as Microsoft.Office.Interop.Outlook.MailItem;
					if (oFirstMailItem != null)
					{
						int nCount = 0;
						bool bHasAttach = false;
						// nAttachmentCount takes HasAttach's count, so the button is enabled only
						// when that count is above zero.
						bHasAttach = HasAttach(ref oFirstItem, ref nCount);
						if (nCount > 0 || bHasAttach == true)
							nAttachmentCount = nCount;
						if (nCount > 0 || bHasAttach == true)
							nAttachmentCount = nCount;
						oFirstMailItem = null;
					}
					if (nAttachmentCount > 0)
					{
						// On an EMDeskSite connection the button also requires a DMS login.
						m_oSaveAttachments.Enabled = (weldaVo.Worksite.Common.EmailAssist.Connect.IsEMDeskSite) ? m_oDms.m_bLogin : true;
					}
					else
					{
						m_oSaveAttachments.Enabled = false;
					}
				}
			}

		}

		/// <summary>
		/// Only ButtonX entries in the session list are toggled. Other control types in it are left
		/// as they are.
		/// </summary>
		public void UpdateSessionEnabledControls(bool Enable)
		{
			try
			{
				foreach(object oCtrl in m_DMSSessEnabledCtrls)
				{
					if(oCtrl is DevComponents.DotNetBar.ButtonX)
					{
						DevComponents.DotNetBar.ButtonX oBtn = ((DevComponents.DotNetBar.ButtonX)oCtrl);
						oBtn.Enabled = Enable;
					}
				}
			}
			catch(System.Exception e)
			{
				m_Log.Add(0, "Exception: " + e.Message + e.StackTrace, "FilingToolbar.UpdateSessionEnabledControls");
			}
		}

		/// <summary>
		/// For new emails and inline responses, the ButtonItem whose tooltip matches the
		/// file-as-private title follows the file-new-email checkbox instead of Enable, and is
		/// checked when the registry EMailPrivate value is above zero. Every other ButtonX or
		/// ButtonItem takes Enable.
		/// </summary>
		private void UpdateAppModeEnabledControls(bool Enable)
		{
			try
			{
				foreach(object oCtrl in m_AppModeEnabledCtrls)
				{
					if(oCtrl is DevComponents.DotNetBar.ButtonX)
					{
						DevComponents.DotNetBar.ButtonX oBtn = ((DevComponents.DotNetBar.ButtonX)oCtrl);
						oBtn.Enabled = Enable;
					}
					else if(oCtrl is DevComponents.DotNetBar.ButtonItem)
					{
						//we cannot use Container.Disabled because then the "Checked" prop is not retained
						DevComponents.DotNetBar.ButtonItem oBtn = ((DevComponents.DotNetBar.ButtonItem)oCtrl);
						if (m_bNewEmail || IsInlineResponse)
						{
							if (string.Compare(oBtn.Tooltip, WorkSiteEmailManagement.Properties.Resources.titleFileAsPrivate) == 0)
							{
								oBtn.Enabled = m_bFileNewEMail.Checked;

								//notify user about private email setting
								if (weldaVo.Worksite.Common.EmailAssist.RegistryHandler.EMailPrivate > 0)
									oBtn.Checked = true;
							}
							else
							{
								oBtn.Enabled = Enable;
							}
						}
						else
						{
							oBtn.Enabled = Enable;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				m_Log.Add(0, "Exception: " + e.Message + e.StackTrace, "FilingToolbar.UpdateModuleStateEnabledControls");
			}
		}

		/// <summary>
		/// Sums the attachment counts of the mail, appointment and meeting items selected in the
		/// explorer into a local total. Other item types are skipped.
		/// </summary>
		private void GetAttachmentList()
		{
			int nCount = 0;
			Microsoft.Office.Interop.Outlook.Selection oSelection = null;
			if (m_oExplorerWrapper != null)
				oSelection = m_oExplorerWrapper.Explorer.Selection;

			if(oSelection != null)
			{
				foreach(object oObject in oSelection)
				{

					if(oObject is Microsoft.Office.Interop.Outlook.MailItem)
					{
						Microsoft.Office.Interop.Outlook.MailItem oMailItem  = (Microsoft.Office.Interop.Outlook.MailItem)oObject;
						Microsoft.Office.Interop.Outlook.Attachments oAttch  = oMailItem.Attachments;
						if(oAttch.Count > 0)
							nCount += oAttch.Count; 
					}
					else if(oObject is Microsoft.Office.Interop.Outlook.AppointmentItem)
					{
						Microsoft.Office.Interop.Outlook.AppointmentItem oApptItem  = (Microsoft.Office.Interop.Outlook.AppointmentItem)oObject;
						Microsoft.Office.Interop.Outlook.Attachments oAttch  = oApptItem.Attachments;
						if(oAttch.Count > 0)
							nCount += oAttch.Count; 

					}
					else if(oObject is Microsoft.Office.Interop.Outlook.MeetingItem)
					{
						Microsoft.Office.Interop.Outlook.MeetingItem oMeetingItem  = (Microsoft.Office.Interop.Outlook.MeetingItem)oObject;
						Microsoft.Office.Interop.Outlook.Attachments oAttch  = oMeetingItem.Attachments;
						if(oAttch.Count > 0)
							nCount += oAttch.Count; 
					}

				}
			}
		}
	}
}
