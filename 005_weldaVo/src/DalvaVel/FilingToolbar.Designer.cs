using System;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using weldaVo.Worksite.Common.EmailAssist;
using Redemption;

namespace DalvaVel
{
	public partial class FilingToolbar:System.Windows.Forms.UserControl
	{
		#region Methods
        private void TaskPaneResizeTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    this.m_oTaskPaneResizeTimer.Tick -= new System.EventHandler(this.TaskPaneResizeTimer_Tick);
                }
                IntPtr hOutlookWindow = IntPtr.Zero;
                IntPtr hParent = IntPtr.Zero;
                IntPtr hChild = IntPtr.Zero;

                hOutlookWindow = this.m_oExplorerWrapper != null ? this.m_oExplorerWrapper.HWND : (m_oMailItemWrapper != null ? this.m_oMailItemWrapper.HWND : IntPtr.Zero);
                
                if (IntPtr.Zero != hOutlookWindow)
                {
                    hParent = hOutlookWindow;
                    foreach (ClassNameWindowTitleMapping ofw in this.m_oTaskPaneWinsArrayList)
                    {
                        hChild = FindWindowEx(hParent, IntPtr.Zero, ofw.ClassName, ofw.WindowTitle);
                        if (System.IntPtr.Zero == hChild)
                        {
                            break;
                        }
                        hParent = hChild;
                    }
                    if (System.IntPtr.Zero != hChild)
                    {
                       
                        System.Drawing.Rectangle oRect = EMMPanel.NativeMethods.GetWindowRectange(hChild);
                        this.Width = oRect.Width;
                        this.Height = oRect.Height;
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "FilingToolBar.TaskPaneResizeTimer_Tick");
            }
        }

		private void Module_StateChanged(WorkSiteEmailManagement.ModuleStateChangedEventArgs EventArgs)
		{
			try
			{
				_cnt.RefreshDMS();
				foreach (Object oCtrl in this.m_AppModeEnabledCtrls)
				{
					if (oCtrl is DevComponents.DotNetBar.ButtonX)
					{
						DevComponents.DotNetBar.ButtonX oButton = (DevComponents.DotNetBar.ButtonX)oCtrl;
						if (oButton.Tag is Com.Jaldenex.Worksite.iManExt.ICommand)
						{
							Com.Jaldenex.Worksite.iManExt.ICommand oCmd = (Com.Jaldenex.Worksite.iManExt.ICommand)oButton.Tag;
							if (String.Compare(oCmd.Name, "2000", true) == 0)
							{
								try
								{
									oButton.Enabled = Com.Jaldenex.Worksite.iManExt.enumAppMode.Server == EventArgs.CurrentAppMode;
								}
								catch { }
							}
						}
					}
				}
				UpdateAppModeEnabledControls(Com.Jaldenex.Worksite.iManExt.enumAppMode.Server == EventArgs.CurrentAppMode);
				UpdateSessionEnabledControls(Com.Jaldenex.Worksite.iManExt.enumAppMode.Server == EventArgs.CurrentAppMode && m_oDms.m_bLogin);
			}
			catch (System.Exception ed)
			{
				m_Log.Add(0, "Exception: " + ed.Message + ed.StackTrace, "FilingToolBar.Module_StateChanged");
			}
		} 

		private void DMS_SessionsChanged(weldaVo.Worksite.Common.EmailAssist.SessionChangedEventArgs EventArgs)
		{
			UpdateSessionEnabledControls(EventArgs.SessionAdded);
		}
		
		private void TextBoxX1_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				if (m_oSelNode != null)
				{
					if (m_oSelNode.ContainsKey(Constants.FOLDER_PATH))
					{
						string strPath = m_oSelNode[Constants.FOLDER_PATH].ToString();

						this.m_oTextBoxX1.Text = strPath;

					}
				}
				this.m_oTextBoxX1 .SelectAll ();
			}
			catch (System.Exception)
			{
				
			}
		}

		private void getSelectedDocuments()
		{
			bool bFileSiteNode = IsFileSiteNodeSelected();
			if (bFileSiteNode)
			{
				System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> oSelectedDocuments = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
				System.Runtime.InteropServices.DispatchWrapper[] oSelectedDocs = null;
				Microsoft.Office.Interop.Outlook.Selection oSelection = this.m_oExplorerWrapper .Explorer .Selection ;
				if (oSelection != null)
				{
					for (int j = 1; j <= oSelection.Count; j++)
					{
						string strEntryID = "";
						object oItem = oSelection[j];
						if (oItem is Microsoft.Office.Interop.Outlook.MailItem)
						{
							Microsoft.Office.Interop.Outlook.MailItem oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oSelection[j];
							strEntryID = oMailItem.EntryID;
						}
						else
						{
							object oNRTDocObject = oItem.GetType().InvokeMember
								("EntryID",
								System.Reflection.BindingFlags.GetProperty,
								null, oItem, null);
							if (oNRTDocObject != null)
							{
								strEntryID = oNRTDocObject.ToString();
							}
						}
						
						
						
						Com.Jaldenex.WorkSite.weldaVo.IManDocument oNRTDoc = GetDocumentFromEntryID(strEntryID);
						if (oNRTDoc != null)
						{
							oSelectedDocuments.Add(new System.Runtime.InteropServices.DispatchWrapper(oNRTDoc));
						}
						
					}
					
					if (oSelectedDocuments.Count > 0)
					{
						oSelectedDocs = new System.Runtime.InteropServices.DispatchWrapper[oSelectedDocuments.Count];
						oSelectedDocuments.CopyTo(oSelectedDocs);
					}
					m_oContext.Add("SelectedNRTDocuments", oSelectedDocs);
				}
				
				
			}
		}
		
		private void InitializeContextItems()
		{
			try
			{
				if (m_oDms == null)
				{
					GetDMS();
					if (m_oDms == null)
					{
						return;
					}
				}

				Com.Jaldenex.WorkSite.weldaVo.IManDMS oDms = null;
				//						//
				//GET ATTRIBUTES FOR CURRENT INSTANCE OF EMM
				//Used for version and publish/hyperlink options
				//						//

				GetOffSiteMode(true);

				int iAppMode = m_oDms.GetAppModeEx();

				if( iAppMode == 2  && m_oOffSiteDMS != null)
				{
					oDms = m_oDms.GetOffSiteDMS();
					iAppMode = 3;
				}
				else
				{
					oDms = m_oDms.GetDMS;
				}
				if (oDms == null)
				{
					GetDMS();
					if (oDms == null)
					{
						m_oLog.Add(4, "DMS object is NULL", "InitializeContextItems");
						return;
					}
				}
				m_oContext.Add(Constants.IMANDMS, oDms);
				m_oContext.Add(Constants.IMANEXT_APPMODE, iAppMode);
				m_oContext.Add("KnownAppMode", iAppMode);
				
				//						//
				//SELECTED WORKSITE SESSIONS
				//						//
				System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> oSelectedSessions = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
				System.Runtime.InteropServices.DispatchWrapper[] oSelectedSess = null;
				Com.Jaldenex.WorkSite.weldaVo.IManSessions oSessions = oDms.Sessions;
				foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession oSess in oSessions)
				{
					oSelectedSessions.Add(new System.Runtime.InteropServices.DispatchWrapper (oSess));
				}
				if (oSelectedSessions.Count > 0)
				{
					oSelectedSess = new System.Runtime.InteropServices.DispatchWrapper[oSelectedSessions.Count];
					oSelectedSessions.CopyTo(oSelectedSess);
				}
				m_oContext.Add(Constants.SelectedNRTSessions, oSelectedSess);

				//						//
				//ADD "REFRESH" ITEM
				//						//
				m_oContext.Add(Constants.REFRESH, false);

				//						//
				//ADD PARENT TO DLL WINDOW
				//Window is used as the parent to DLL windows UNLESS
				//COM Interop passes a window Handle
				//						//
				m_oContext.Add(Constants.ParentWindow, this.Handle);
				
				//Offsite

				m_oContext.Add(Constants.OFFSITEDMS, m_oOffSiteDMS);


			}
			catch (System.Exception oException)
			{
				m_oLog.Add(0,"Exception - " + oException.Message,"InitializeContextItems");
			}
		}

		private void InitializeContextItems(bool automation, WorkSiteEmailManagement.InsertType insertType, object destination, ref Com.Jaldenex.Worksite.iManExt.ContextItems oContextItems)
		{
			try
			{
				if (oContextItems != null)
				{
					Com.Jaldenex.WorkSite.weldaVo.IManDMS oDms = null;
					OffsiteLocalDMS oOffsiteDMS = new OffsiteLocalDMS();
					oOffsiteDMS.Initialize(m_oLog);
					//						//
					//GET ATTRIBUTES FOR CURRENT INSTANCE OF EMM
					//Used for version and publish/hyperlink options
					//						//
					int iAppMode = m_oDms.GetAppModeEx();
					if (iAppMode == 2 && oOffsiteDMS.GetOffSiteDMS() != null)
					{
						oDms = m_oDms.GetOffSiteDMS();
						iAppMode = 3;
					}
					else
					{
						oDms = m_oDms.GetDMS;
					}

					//						//
					//SELECTED WORKSITE SESSIONS
					//						//
					System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> oSelectedSessions = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
					System.Runtime.InteropServices.DispatchWrapper[] oSelectedSess = null;
					Com.Jaldenex.WorkSite.weldaVo.IManSessions oSessions = oDms.Sessions;
					foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession oSess in oSessions)
					{
						//set allversions		
						bool allVersions = false;
						if (m_oRegistry != null)
						{
							allVersions = m_oRegistry.get_ShowAllVersions();
							oSess.AllVersions = allVersions;
						}
						oSelectedSessions.Add(new System.Runtime.InteropServices.DispatchWrapper(oSess));
					}
					if (oSelectedSessions.Count > 0)
					{
						oSelectedSess = new System.Runtime.InteropServices.DispatchWrapper[oSelectedSessions.Count];
						oSelectedSessions.CopyTo(oSelectedSess);
					}


					//						//
					//ADD PARENT TO DLL WINDOW
					//Window is used as the parent to DLL windows UNLESS
					//COM Interop passes a window Handle
					//						//

					IntPtr hAdvFileDIalogParentWindow = new System.IntPtr(0);
					//this is applicable only to outlook clients -start
					// for insert in email item with advanced filing, 
					// we need to open the attachment selection save dialog
					//normally if the advanced filing options used the parent requied is the email itself or the worksite folder browser for advance filing of documents

					StringBuilder oCaption = new StringBuilder(5 * 1024);
					IntPtr hActiveWindow = UnManagedMethods.GetForegroundWindow();
					if (UnManagedMethods.GetWindowText(hActiveWindow, oCaption, oCaption.Capacity) > 0)
					{
						hAdvFileDIalogParentWindow = hActiveWindow;
					}
					

					//this is applicable only to outlook clients -end

					oContextItems.Add(Constants.IMANDMS, oDms);
					oContextItems.Add(Constants.IMANEXT_APPMODE, iAppMode);
					oContextItems.Add("KnownAppMode", iAppMode);
					oContextItems.Add(Constants.SelectedNRTSessions, oSelectedSess);
					oContextItems.Add(Constants.REFRESH, false);					
					oContextItems.Add(Constants.ParentWindow, hAdvFileDIalogParentWindow);

					oContextItems.Add(Constants.OFFSITEDMS, oOffsiteDMS.GetOffSiteDMS());

					if (automation)
					{
						oContextItems.Add("EMMAutomation", true);
						oContextItems.Add("InsertType", insertType);
						oContextItems.Add("SelectedDocument", destination);
					}
					//add outlookapplication object
					if (_cnt != null)
					{
						oContextItems.Add(Constants.OUTLOOKAPPLICATIONOBJECT, _cnt.OutlookApplicationObject);
					}
				}
			}
			catch (System.Exception ex)
			{
				m_oLog.Add(0, "Exception: " + ex.Message + "-" + ex.StackTrace, "Toolbar.InitializeContextItems");
			}
		}
		
		
		//will show/hide search results window
		private void ShowFilingTree(bool bShowResults, bool bShowSuggestions)
		{
			m_bTextboxFocus = true;
			DisplaySearchResults();
			if (bShowResults == true)
			{
				m_oFilingTree.ShowResults(bShowSuggestions);
			}
			m_bTextboxFocus = false;
			return;
		}

		private void DisplaySearchResults()
		{
			weldaVo.Worksite.Common.EmailAssist.RECT oClientRect = new weldaVo.Worksite.Common.EmailAssist.RECT(); 	
			System.Drawing.Point oTbPoint = new System.Drawing.Point(); 	
				
			//show tree if already hidden
			if(this.m_oFilingTree.Visible == true)
			{
				UnManagedMethods.GetWindowRect(this.m_oTextBoxX1.Handle, ref oClientRect); 	
				oTbPoint = new System.Drawing.Point(oClientRect.Left, oClientRect.Top + (oClientRect.Bottom - oClientRect.Top)); 	
				this.m_oFilingTree.Location = oTbPoint;
				this.m_oFilingTree.BringToFront();
				this.m_oTextBoxX1.Focus();
				return;
			}

			//make sure we got the outlook window handle
			if (this.m_hwndTaskPane == System.IntPtr.Zero)
				GetTaskPaneWindow();
			
			

			UnManagedMethods.GetWindowRect(this.m_oTextBoxX1.Handle, ref oClientRect); 	
			oTbPoint = new System.Drawing.Point(oClientRect.Left, oClientRect.Top + (oClientRect.Bottom - oClientRect.Top)); 	
			this.m_oFilingTree.Location = oTbPoint;
			
			this.m_oFilingTree .Show(new WindowWrapper(this.Handle));
			this.m_oFilingTree.BringToFront();
			this.m_oFilingTree.Visible=true;
			this.m_oTextBoxX1.Focus();
		}

		public void HideResultsWindow()
		{
			try
			{
				if (this.m_oFilingTree != null)
				{
					this.m_oFilingTree.Visible = false;
				}
			}
			catch (System.Exception ex)
			{
				m_oLog.Add(0,"Exception - " + ex.Message,"HideResultsWindow");
			}
		}
		
		private void RecentSearch_PopupClose(object sender, System.EventArgs e)
		{
			m_bRecentSearchOpen = false;
		}

		public System.Collections.ArrayList Databases 
		{
			get
			{
				return this.m_strDBs ;
			}
		}

		private FilingStatus getFilingStatus( Microsoft.Office.Interop.Outlook.MailItem item)
		{
			FilingStatus filingStatus = FilingStatus.Error;
			Redemption.MessageItem message = null;
			Microsoft.Office.Interop.Outlook.MAPIFolder folder = null;
			try
			{
				//ignore property reading in cache mode for no pull processing
				if(m_oRegistry.GetCacheMode() > 0)
				{
					return filingStatus;
				}
				if(item!= null)
				{
					if (m_mapiUtils == null)
					{
						m_mapiUtils = EMM.RedemptionLoader.new_MAPIUtils();
					}
					if( m_mapiUtils != null )
					{
						folder = item.Parent as Microsoft.Office.Interop.Outlook.MAPIFolder;
						if (folder != null)//not set if processing a redemption item
						{
							message = m_mapiUtils.GetItemFromID(item.EntryID, folder.StoreID);
							if(message != null)
							{
								object propValue;
								int propTag = m_mapiUtils.GetIDsFromNames(message.MAPIOBJECT, m_strNamedPropId, "FilingStatusCode", false);
								propTag = propTag | 0x0003; // PT_LONG
								propValue = message[propTag];

								if (propValue != null)
								{
									filingStatus = (FilingStatus)Convert.ToInt32(propValue);
								}
								else
								{
									propTag = m_mapiUtils.GetIDsFromNames(message.MAPIOBJECT, m_strNamedPropId, "FilingStatus", false);

									// GetIDsFromNames returns undolcumented propertytag that cannot resolve to unicode version of PT_STRING
									propTag = propTag | 0x001E | 0x001F; // PT_STRING8 | PT_UNICODE
									propValue = message[propTag];

									if (propValue != null)
									{
										string strFilingStatus = propValue as string;
										if (string.Compare(strFilingStatus, WorkSiteEmailManagement.Properties.Resources.Filed, System.StringComparison.OrdinalIgnoreCase) == 0)
										{
											filingStatus = FilingStatus.Filed;
										}
										else if (string.Compare(strFilingStatus, WorkSiteEmailManagement.Properties.Resources.Queued, System.StringComparison.OrdinalIgnoreCase) == 0)
										{
											filingStatus = FilingStatus.Queued;
										}
									}
								}
								Marshal.ReleaseComObject(message);
								message = null;
							}
						}
						else
						{
							//folder == null, we are dealing with a Restricted IPM object's MAPI interface
							SafeMailItem msg = EMM.RedemptionLoader.new_SafeMailItem();
							if (msg != null)
							{
								object propValue;
								msg.Item = item;
								int propTag = msg.GetIDsFromNames(m_strNamedPropId, "FilingStatusCode");
								propTag = propTag | 0x0003; // PT_LONG
								propValue = msg[propTag];

								if (propValue != null)
								{
									filingStatus = (FilingStatus)Convert.ToInt32(propValue);
								}
								Marshal.ReleaseComObject(msg);
								msg = null;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_Log.Add(0,"Exception:  " + ex.Message ,"getFilingStatus");
				if (folder != null)
				{
					Marshal.ReleaseComObject(folder);
					folder = null;
				}
				if(message!= null)
				{
					Marshal.ReleaseComObject(message);
					message = null;
				}
				filingStatus = FilingStatus.Error;
			}
			return filingStatus;
		}

		private void TextBoxX1_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (m_oTextBoxX1.Text.Length == 0)
				{
					m_oclearbutton.Visible = false;
				}
				else
				{
					m_picSuggestion.Visible = false;
					m_oclearbutton.Visible = true;
				}
				if (!m_bNoSearch)
				{
					m_oTextBoxX1.ButtonCustom.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.drop, SystemInformation.SmallIconSize).ToBitmap();
					m_oTextBoxX1.ButtonCustom.Image.Tag = 2;// 2 is initial state
				}
				AddString(m_oTextBoxX1.Text);
				
				if (!m_bNoSearch)
				{
					m_bSelectedNode = false;
					StartTimer();
				}
				else
				{
					m_bNoSearch = false;
				}
				
			}
			catch
			{
			}
		}

		private void TextBoxX1_LostFocus(object sender, System.EventArgs e)
		{
			m_Log.Add(4, "m_oTextBoxX1_LostFocus = enter", "FilingToolbar");
			
			if (this.m_oclearbutton.Focused && m_oclearbutton.FocusOnLeftMouseButtonDown )
			{
				m_Log.Add(4, "Focus is on clear button...skip lostfocus event handler and execute clear search button event handler...", "FilingToolbar");
				return;
			}

			if (this.m_oclearbutton.Visible == true)
			{
				this.m_oclearbutton.Visible = false;
			}
			if (m_bTextboxFocus == false)
			{
				m_oTreeTimer.Start();
				
				WriteRecentSearches();
			}
			m_bTextboxFocus = false;
			ToolbarOptionsClicked = true;
		}

		private void TextBoxX1_GotFocus(object sender, System.EventArgs e)
		{
			m_bTextboxFocus = true;
			m_bTreeActive = false;
			if (this.m_oTextBoxX1.Text.Length > 0)
			{
				this.m_oclearbutton.Visible = true;
				m_picSuggestion.Visible = false;
			}
                 
		}

		private void TextBoxX1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				switch (e.KeyValue)
				{
					case 8: //  Backspace
						if (this.m_oTextBoxX1.Text.Length == 0 && !m_oFilingTree.Visible )
						{
							m_bNoSearch = false;
							StartTimer();
						}
						m_bUserSelected = false;
						m_bUserTyped = true;

						break;
					case 13:
						if (!m_bSelectedNode)
						{
							ShowResults();
						}
                        if (m_bUserSelected && m_bSelectedNode == true && m_oSelectedFolder != null)
                        {
							Com.Jaldenex.Worksite.iManExt.ICommand oCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)idFile.Tag;
							HideHandles();
							CallBulkLoaderExecute(oCommand, false);
                            }
                            else if (m_bSelectedNode == true)
                            {
                                m_bUserSelected = true;
                                m_oSelectedFolder = GetSelectedItem();
                            }
                        
						break;
					case 27: // ESC
						HideHandles();
						//reset
						m_oSelectedFolder = null;
						m_oSelNode = null;
						//Activate outlook on ESC
						if( this.ExplorerWrapper != null && ExplorerWrapper.Explorer != null)
							((Microsoft.Office.Interop.Outlook._Explorer)ExplorerWrapper.Explorer).Activate();
						break;
					case 40: //Down		
						m_oFilingTree.SetTreeFocus();
						break;
					case 39: //Right
						m_oFilingTree.SetTreeFocus();
						m_oFilingTree.NodeHighlightEx();
						break;
					case 9: //Tab
						break;
					default: 
						break;
				}
				if( e.KeyData == (Keys.A | Keys.Control) ) 
				{
					this.m_oTextBoxX1 .SelectAll ();
				}
				if(Char.IsLetterOrDigit((Char)e.KeyValue))
				{
					m_bUserSelected = false;
					m_bUserTyped = true;
				}
			}
			catch (System.Exception ex)
			{
				m_Log.Add(0, "TextBoxX1_KeyUp - exception - " + ex.Message, "FileSugg.cs");
			}
		}

        private void ResizeForm()
        {
        }

		private void InitializeTreeControl()
		{
			try
			{
				buttonXLanguages.Location = new System.Drawing.Point(m_oTextBoxX1.Right + 2, m_oTextBoxX1.ClientRectangle.Y + 1);

				m_lblResize.Location = new System.Drawing.Point(buttonXLanguages.Right + 6, buttonXLanguages.Location.Y);

				idFile.Location = new System.Drawing.Point(m_lblResize.Right, m_lblResize.Location.Y);

				itemPanel1.Location = new System.Drawing.Point(idFile.Right, m_oTextBoxX1.Location.Y);
				this.m_oTextBoxX1.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.m_oTextBoxX1.ButtonCustomClick += new System.EventHandler(TextBoxX1_ButtonCustomClick);
				this.m_oTextBoxX1.ButtonCustom.Image.Tag = 2;
				this.m_oTextBoxX1.ButtonCustom2Click += new System.EventHandler(TextBoxX1_ButtonCustom2Click);
				if (this.m_bNewEmail && this.m_nFileToLocation == (int)Com.Jaldenex.Worksite.iManExt.UserSelectLocations.Desktop_File)
				{
					idFile.Left = this.m_bFileNewEMail.Right + 6;
				}
				else
				{
					idFile.Left = this.m_lblResize.Right + 6;
				}
                //initialize window type
                //if from outlook client Explorer Object not null
                if (m_oExplorerWrapper != null && this.m_bNewEmail == false && this.m_bReadEmail == false)
                {
                    m_windowType = ToolbarContainer.ExplorerWindow;

                }
                else if( m_oExplorerWrapper == null && this.m_bNewEmail == true && this.m_bReadEmail == false)
                {
                    m_windowType = ToolbarContainer.NewEmailWindow;
                }
                else if(m_oExplorerWrapper == null && this.m_bNewEmail == false && this.m_bReadEmail == true)
                {
                    m_windowType = ToolbarContainer.ReadEmailWindow;
                }

                int iNumberToDisplay = LoadFilingOptions(m_windowType);

                //DefaultFilingOptions depend on window type
				SetDefaultFilingOptions(true, m_oRegistry.getDefaultFilingOptions(m_windowType));
                AddCommandsToFilingToolbar(iNumberToDisplay);
                //resize panel after modifying item size
                int iCharacterWidth = 6;
                int iFontScale96dpi = this.getScaleFactor();
                iCharacterWidth = (6 * iFontScale96dpi) / 96;
                int iTotalwidth = 0;

                for (int i = 0; i < itemPanel1.Items.Count; i++)
                {
                    DevComponents.DotNetBar.ButtonItem oBtn = (DevComponents.DotNetBar.ButtonItem)itemPanel1.Items[i];
                    if (oBtn.Size.Width == 0)
                    {
                        iTotalwidth = iTotalwidth + oBtn.Text.Length * iCharacterWidth;
                        //16x16
                        if( oBtn.Image != null)
                            iTotalwidth = iTotalwidth + oBtn.Image.Width; //16
                        else
                            iTotalwidth = iTotalwidth + 16;
                    }
                    else
                    {
                        iTotalwidth = iTotalwidth + oBtn.Size.Width;
                    }
                    //add padding between buttons. default padding is 6
                    iTotalwidth = iTotalwidth + 6;
                }
                int iMargin = RegistryHandler.GetOptionsLength() * iCharacterWidth;
                int iContentWidth = iTotalwidth + iMargin;

                if (iContentWidth > itemPanel1 .Width)
                {
                    itemPanel1.Width = iTotalwidth + (RegistryHandler.GetOptionsLength() * iCharacterWidth);

                }

                UpdateButtonControls();

                Microsoft.Office.Interop.Outlook.Selection oSelection = null;
                UpdateEMMButtons(ref oSelection, this.m_bFileSiteSelected);
			}
			catch (System.Exception ex)
			{
				string strMsg = "";
				strMsg = ex.Message;
				m_Log.Add(0, "Exception : " + ex.Message, "InitializeTreeControl");
			}
		}

		public System.Object CreateObjectUsingCLSID(System.Guid oGuid)
		{
			try
			{
				Type oType = Type.GetTypeFromCLSID(oGuid);
				if (oType != null)
				{
					return Activator.CreateInstance(oType);
				}

			}
			catch
			{
				m_Log.Add(0, "CoCreateInstance - " + oGuid, "CreateObjectUsingCLSID");
				
			}
			return null;
		}

		#endregion
	}
}
