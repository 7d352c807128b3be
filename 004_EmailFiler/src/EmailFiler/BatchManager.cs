/*
 * Loads one queued filing batch from a text file of key=value lines and tracks its progress while
 * a caller files each item in turn. LoadBatch puts MessageID lines into an ordered list and every
 * other key into a property bag. SetProperties copies the bag into fields, and Validate checks the
 * keys that the mode (message list, folder move or server-side) needs. InitializeBatch then
 * resolves the template and destination through the DMS object and, for folder moves, opens the
 * Outlook source folder. The caller polls GetBatchState, takes IDs from GetNextMessageID, advances
 * with IncrementIndex, reports failures through RaiseError, walks DupesList with GetNextDupEntryID
 * and ends with Finish, which deletes the batch file. All these steps share the one-based item
 * index, the error count and timestamp, and the progress form.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace EmailFiler
{
	public class BatchManager
	{

        /// <summary>
        /// Key names looked up in the batch file's property bag; a missing key reads back as an
        /// empty string through GetPropByName, and the Docket key is written as a literal in
        /// SetProperties instead of having a constant here.
        /// </summary>
        private const string File_AS_PRIVATE = "FileAsPrivate";
        private const string DOC_TEMPLATE = "DocTemplate";
        private const string DESTINATION = "Destination";
        private const string CONTAINER_ID = "ContainerID";
        private const string IS_FOLDER_MOVE = "IsFolderMove";
        private const string MOVE = "Move";
        private const string SERVER_NAME = "Server";
        private const string STORE_ID = "StoreID";
        private const string SERVER_SIDE_FILING = "ServerSideFiling";

		/// <summary>
		/// Failures counted on the current item; IncrementIndex and the abort/retry handler reset
		/// it to zero, and RaiseError and IsPaused compare it with RetryTimes.
		/// </summary>
		private int m_nErrCount; 
		/// <summary>
		/// One-based position of the current item, so GetNextMessageID reads list element m_nIndex
		/// - 1; in folder moves it restarts at 1 whenever the destination folder changes.
		/// </summary>
		private int m_nIndex; 
		private int m_nParentWnd;
        private int m_nDupDetectionMethod;
        /// <summary>
        /// Number of GetNextDupEntryID calls so far, which is also the one-based position of the
        /// last duplicate handed out; GetBatchState compares it with the duplicate count to decide
        /// when deletion is over.
        /// </summary>
        private int m_nDupIndex;

		private bool m_bShowingDupMessage;
		private bool m_bInitialized; 
		private bool m_bError;
		private bool m_bCancelClicked;
        private bool m_bFileAsPrivate;
        private bool m_bFolderMove;
        private bool m_bMoveOperation;
        private bool m_bAutoprofile;
        private bool m_bIsServerSideFiling = false;

		private string m_strStoreID = String.Empty;
		private string m_strDocTemplate = String.Empty;
		private string m_strDestination = String.Empty;
		private string m_strContainerID = String.Empty;
		private string m_strServerName = String.Empty;
		private string m_strFile = String.Empty;
        private string m_strErrorMsg = String.Empty;
        private bool m_bIsDocket = false;

		/// <summary>
		/// Time of the latest RaiseError; IsPaused measures the retry delay from here, and
		/// SetOptions pushes it into the past so a fresh batch does not start paused.
		/// </summary>
		private DateTime m_dtLastErrTime;

		/// <summary>
		/// MessageID values in the order the batch file lists them; used only when the batch is not
		/// a folder move.
		/// </summary>
		private ArrayList m_arrMessages;
		private ArrayList m_arrDupes;
		/// <summary>
		/// Every non-MessageID key from the batch file; a key repeated in the file comes back from
		/// NameValueCollection as one comma-joined value.
		/// </summary>
		private NameValueCollection m_htPropBag;
		private MailItem m_objMailItem;
		private Destination m_objDestination;
		private FolderMove m_FolderMove;
		private WeldaVoHelper m_WeldaVoHelper;
		private RegistryManager m_RegistryManager;
		private LogManager m_LogManager;
		private ProgressBarForm m_objProgressBarForm;
		private AbortRetryForm m_objAbortRetryForm;
		private DupNotificationForm m_objDupNotificationForm;
		private IManDMS m_objNRTDMS;
		private IManObject m_DocTemplateObject;
        /// <summary>
        /// Source Outlook folder of a folder move, opened from ContainerID in InitializeBatch and
        /// handed to RemoveSourceFolder by Finish.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder m_mapiSourceMAPIFolder;
        private EmailFiler.ServerSideFilingHandler m_oServerSideFilingHandler;

		/// <summary>
		/// Sets the index to 1 and the error and duplicate counters to 0, and creates the helpers
		/// and empty collections; the registry and log managers come from GetInstance, so every
		/// batch shares those objects.
		/// </summary>
		public BatchManager()
		{
			try
			{
				// Initializations
                m_nDupIndex = 0;
				m_nErrCount = 0;	// note: Starts at index#1 in NRT, that's why it's off by one
				m_nIndex = 1;
                m_bError = false;
                m_arrMessages = new ArrayList();
                m_arrDupes = new ArrayList();
                m_htPropBag = new NameValueCollection();
                m_objMailItem = new MailItem();
                m_objDestination = new Destination();
                m_FolderMove = new FolderMove();
                m_WeldaVoHelper = new WeldaVoHelper();
                m_RegistryManager = RegistryManager.GetInstance();
                m_LogManager = LogManager.GetInstance();				
			}	
			catch(System.Exception except)
			{
                m_LogManager.Add(LogManager.Level.FatalLevel, "Constructor Err : " + except.Message, "BatchManager");
			}
		}
		//====================================================================================
		public bool LoadBatch()
		{
			int nPos = 0;
			string sLine = String.Empty;
			StreamReader fileReader = null;
			try
			{
                m_LogManager.Add(LogManager.Level.DebugLevel, "LoadBatch called", "BatchManager");

				// A missing batch file is not an error at this point: the bag stays empty,
				// SetProperties gives empty values, and Validate returns false because every
				// required key fails CheckItem.
				if (File.Exists(LocalFile))
				{
					fileReader = new StreamReader(LocalFile);

					while((sLine = fileReader.ReadLine()) != null)
					{    
						if ((sLine !="") && (sLine != null))
						{
							// The search starts at index 1, so a line whose only '=' is its first
							// character gives -1 and is dropped, and a key can never be empty.
							nPos = sLine.IndexOf("=", 1);

							if (nPos > 0)
							{
									// Any key that begins with MessageID (such as MessageID3) goes
									// into the message list, in file order. For "MessageID3=ABC"
									// the length is 14 and nPos is 10, so Right takes 14 - 1 - 10
									// = 3 characters, giving "ABC".
									if (StringHelper.Left(sLine, 9) == "MessageID")
									{
										m_arrMessages.Add(StringHelper.Right(sLine, sLine.Length - 1 - nPos));
									}
									else
									{
										// The key is everything before the first '=' and the value
										// is everything after it, so a value can itself contain
										// '='.
										m_htPropBag.Add(StringHelper.Left(sLine, nPos), (StringHelper.Right(sLine, sLine.Length - 1 - nPos)));
									}
							}

						}  // if ((sLine !="") ..

					}  // while((sLine = ..

					fileReader.Close();

				}  // if (File.Exists(LocalFile))	

				// SetProperties must run before Validate and before any property getter, because
				// those read the fields it fills and not the bag.
				SetProperties();

				return Validate();
			} 
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"LoadBatch Err : " + except.Message, "BatchManager");
                return false;				
			}
		
		}  // LoadBatch()
		//====================================================================================
        public bool InitializeBatch(IManDMS nrtDMS, ref Microsoft.Office.Interop.Outlook.Application outLookApp)
		{
			try
			{
				m_LogManager.Add(LogManager.Level.DebugLevel,"InitializeBatch called", "BatchManager");
				
				// store objNRTDMS in class scope for later use
				m_objNRTDMS = nrtDMS;

				if (CacheObjects() == false)
				{
					IsError = true;
					RaiseError("Initialization Failed.");
				}

				if (IsFolderMove == true)
				{
					// In a folder move, ContainerID is used as the Outlook entry ID of the source
					// folder, looked up through the application's session.
					m_mapiSourceMAPIFolder = (Microsoft.Office.Interop.Outlook.MAPIFolder)((Outlook._NameSpace) outLookApp.Session).GetFolderFromID(ContainerID);
					FolderMoveObject.Initialize(m_mapiSourceMAPIFolder, m_objDestination);
                    // From here on, each change of destination folder during the move calls
                    // FolderMove_ChangeDestination, which resets the progress bar and the index.
                    FolderMoveObject.ChangeDestination += new FolderMove.ChangeDestinationEventHandler(FolderMove_ChangeDestination);

					// The progress bar is sized only if ShowProgressBarForm already ran; otherwise
					// it is sized when the form is created.
					if (m_objProgressBarForm != null) 
					{
						m_objProgressBarForm.ProgressMax = FolderMoveObject.ItemCount;
						m_objProgressBarForm.Progress = 1;
					}
				}
				
				return true;			
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"InitializeBatch Err : " + except.Message, "BatchManager");
				return false;
			}
		}
		//====================================================================================
		public string GetNextMessageID()
		{
			string sMsgID = String.Empty;
			try
			{
					if (IsFolderMove == false)
					{
						sMsgID = m_arrMessages[m_nIndex - 1].ToString();
					}
					else
					{
						sMsgID = m_FolderMove.MessageID;
					}

				return sMsgID;
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"GetNextMessageID Err : " + except.Message, "BatchManager");
				return String.Empty;
			}

		}  // GetNextMessageID()
		//====================================================================================
		public string GetNextDupEntryID()
		{
            string sMsgID = String.Empty;

			try
            {
                m_nDupIndex += 1;

				if (m_nDupIndex <= this.DupesList.Count)
				{
					if (this.DupesList.Count > 0)
						sMsgID = this.DupesList[m_nDupIndex - 1].ToString();
				}
            
				return sMsgID;			
			}
			catch (System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"GetNextDupEntryID Err : " + except.Message, "BatchManager");
				return String.Empty;
			}
            
		}//====================================================================
		/// <summary>
		/// Switches the progress form into cleanup mode, scaled to the number of duplicates, with
		/// progress at the count already handed out. Outside server-side filing it expects the form
		/// to exist; a missing form ends up as a logged exception.
		/// </summary>
		public void SetDupRemovalCaptions()
		{
			try
			{
                if (IsServerSideFiling == false)
                {
                    m_objProgressBarForm.Message = global::EmailFiler.Properties.Resources.LblCleaningUp; 
                    m_objProgressBarForm.Caption = global::EmailFiler.Properties.Resources.FileToWorksite;

                    m_objProgressBarForm.ProgressMax = DupesList.Count;
                    m_objProgressBarForm.Progress = m_nDupIndex;
                }
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"SetDupRemovalCaptions Err : " + except.Message, "BatchManager");
			}

		}  // SetDupRemovalCaptions()
		//====================================================================================
		public void SetDocTemplate(string strDocID)
		{
			try
			{
				if ((IsFolderMove == true) && (string.IsNullOrEmpty(DocTemplate) == true))
				{					
					m_DocTemplateObject = m_objNRTDMS.GetObjectBySID(strDocID) as IManObject;
					// The ID is stored after the lookup, so if GetObjectBySID throws, the template
					// stays empty and the next call tries again.
					m_strDocTemplate = strDocID;
				}
            }
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"SetDocTemplate Err : " + except.Message, "BatchManager");
			}
			
		}  // SetDocTemplate()
		//====================================================================================
		public void ShowProgressBarForm(int nParentWindowHandle)
		{
			try
			{
				if (IsServerSideFiling == false)
				{			
				    m_LogManager.Add(LogManager.Level.DebugLevel,"ShowProgressBarForm called", "BatchManager");
				
				    m_objProgressBarForm = new ProgressBarForm();
				    // The window handle is only stored in ParentWnd; Show is called without an
				    // owner.
				    ParentWnd = nParentWindowHandle;	
				    m_objProgressBarForm.ProgressMax = this.ItemCount;
				    m_objProgressBarForm.Progress = Index;
				    m_objProgressBarForm.Caption = global::EmailFiler.Properties.Resources.FileToWorksite;
				    m_objProgressBarForm.Message = global::EmailFiler.Properties.Resources.FilingEmailToWorkSite;
				
				    if (m_RegistryManager.HideProgressBarForm == false)
					    m_objProgressBarForm.Show();
                }
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"ShowProgressBarForm Err : " + except.Message + except.StackTrace, "BatchManager");
			}
							
		}  // ShowProgressBarForm()
		//====================================================================================
		public void IncrementIndex()
		{
			try
			{
				m_nErrCount = 0;
				m_nIndex++;

                if (IsServerSideFiling == false)
                {
                    // Once the index passes the end, progress is pinned at its maximum instead of
                    // running one past it.
                    if (IsDone == false)
                    {
                        m_objProgressBarForm.Progress = m_nIndex;
                    }
                    else
                    {
                        m_objProgressBarForm.Progress = m_objProgressBarForm.ProgressMax;
                    }
                }
				
                if (IsFolderMove == true)
                {
                    // In a folder move the FolderMove object keeps its own position, so it must be
                    // stepped as well; if it cannot supply the next message, an error is raised
                    // against the new item, whose count was just reset to 0.
                    if (m_FolderMove.NextMessage() == false)
                    {
                        m_LogManager.Add(LogManager.Level.FatalLevel, "Unable to retrieve content from Outlook", "BatchManager");
                        RaiseError("Unable to retrieve content from Outlook");
                    }                    
                }                   
                // show dup message if not disabled in registry
                
				if (IsDone == true)
				{
                    if (this.IsServerSideFiling == false)
                    {
                        if ((HideDupNotification == false) && (DupesList.Count > 0))
                        {
                            IsShowingDupMessage = true;
                            ShowDupMessage();
                        }                   
                    }
				}                 
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"IncrementIndex Err : " + except.Message, "BatchManager");
			}
		
		}  // IncrementIndex()
		//====================================================================================
		public ItemType GetItemType(string strValue)
		{
			try
			{
				ItemType rValue;

				if (StringHelper.Right(strValue, 5).ToLower() == "|skip")
				{
					rValue = ItemType.IsSkipItem;
				}
				else if (StringHelper.Right(strValue, 4).ToLower() == "|dup")
				{
					rValue = ItemType.IsDupItem;
				}
				else
					rValue = ItemType.IsProcessItem;

				return rValue;
			} 
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"GetItemType Err : " + except.Message, "BatchManager");
				return ItemType.IsProcessItem;				
			}
		
		}  // GetItemType()
		//====================================================================================
		public void SetOptions()
		{
			m_dtLastErrTime = DateTime.Now.AddDays(-(m_RegistryManager.RetryDelay + 1));
			this.Autoprofile = m_RegistryManager.Autoprofile;
		}
        //====================================================================
        public void RaiseError(string strMessage)
        {
            try
            {
                m_nErrCount++;
                m_dtLastErrTime = DateTime.Now;

                if (m_nErrCount > RetryTimes)
                {
                    if (m_RegistryManager.NoUI == false)
                    {
                        IsError = true;
                        ShowErrorMessage(strMessage);
                    }
                    else
                    {
                        CancelClicked = true;	// terminate batch
                        m_LogManager.Add(LogManager.Level.FatalLevel, "RaiseError NoUI mode - error threshold exceeded, terminating batch", "BatchManager");
                    }
                }
            }
            catch (System.Exception except)
            {
                m_LogManager.Add(LogManager.Level.FatalLevel, "RaiseError Err : " + except.Message, "BatchManager");
            }

        }  // RaiseError()
        //====================================================================
        public void Finish(string sttFile)
        {
            OutlookHelper outlookHelper = null;
            try
            {
                outlookHelper = new OutlookHelper();

                if (IsServerSideFiling == false)
                {
                    if (m_objProgressBarForm != null)
                    {
                        m_objProgressBarForm.Hide();
                        m_objProgressBarForm.Close();
                        m_objProgressBarForm = null;
                    }
                }

                File.Delete(sttFile);	// de-queue this batch

                // The Outlook source folder is removed only for a folder move that is also a move,
                // not for a copy and never in message-list mode.
                if ((IsFolderMove == true) && (IsMoveOperation == true))
                {
                    outlookHelper.RemoveSourceFolder(ref m_mapiSourceMAPIFolder, IsMoveOperation, IsFolderMove);
                }

                m_LogManager.Add(LogManager.Level.DebugLevel, "Successfully finished.", "BatchManager");
            }
            catch (System.Exception except)
            {
                m_LogManager.Add(LogManager.Level.FatalLevel, "Finish Err : " + except.Message, "BatchManager");
            }

        }  // Finish()	
		//====================================================================================
		private void SetProperties()
		{
			try
			{
                m_bIsServerSideFiling = StringHelper.ConvertStringToBool(GetPropByName(SERVER_SIDE_FILING));
                m_bFileAsPrivate = StringHelper.ConvertStringToBool(GetPropByName(File_AS_PRIVATE));
                m_bFolderMove = StringHelper.ConvertStringToBool(GetPropByName(IS_FOLDER_MOVE));
                m_bMoveOperation = StringHelper.ConvertStringToBool(GetPropByName(MOVE));
                m_bIsDocket = StringHelper.ConvertStringToBool(GetPropByName("Docket"));

                m_strStoreID = GetPropByName(STORE_ID);
                m_strDocTemplate = GetPropByName(DOC_TEMPLATE);
                m_strDestination = GetPropByName(DESTINATION);
                m_strContainerID = GetPropByName(CONTAINER_ID);
                m_strServerName = GetPropByName(SERVER_NAME);
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"SetProperties Err : " + except.Message, "BatchManager");
			}

		}  // SetProperties()
		//====================================================================================
		private string GetPropByName(string strName)
		{
			string sReturnValue = String.Empty;

			try
			{
				return m_htPropBag[strName].ToString();
			}
			catch(System.Exception except)
			{
				m_strErrorMsg = except.Message +  " (Could not find property: " + strName + ")";
				return String.Empty;
			}
				
		}  // GetPropByName()
		//====================================================================================
		private object GetSubjectByID(string strEntryID, string strStoreID)
		{
						
			object retObject = null;

			MailItem objMailItem = null;

			if (string.IsNullOrEmpty(strEntryID) == false)
			{
				objMailItem = new MailItem();

				if (objMailItem.SetItembyID(strEntryID, strStoreID))
				{
					retObject = objMailItem.Subject;
				}
			}

			objMailItem = null;

			return retObject;

		}  // GetSubjectByID()
		//====================================================================================
		private MsgType GetMsgType()
		{
			MsgType RetMsgType;

			if (DupesList.Count == 1)
				RetMsgType = MsgType.SingleMessage;
			else
				RetMsgType = MsgType.MultiMessage;

			return RetMsgType;
		
		}  // GetMsgType()
		//====================================================================================
		private bool CacheObjects()
		{
            bool bRet = false;
			try
			{
				m_LogManager.Add(LogManager.Level.DebugLevel,"CacheObjects called", "BatchManager");
				if ((IsFolderMove == false) && (IsServerSideFiling == false))
				{				
					m_DocTemplateObject = m_objNRTDMS.GetObjectBySID(DocTemplate) as IManObject;				
				}
				// If the destination cannot be set, IsInitialized stays false and false is
				// returned, which makes InitializeBatch raise an error.
				if (m_objDestination.SetDestination(m_objNRTDMS.GetObjectBySID(Destination) as IManObject) == false)
				{
					m_LogManager.Add(LogManager.Level.FatalLevel,"Initialization Failure", "BatchManager");
				}
				else 
				{
					// A shortcut destination is replaced by the folder it points to, so the
					// duplicate check and filing use the real folder.
					if (m_objDestination.DestinationSubType == iManSubType.imSubTypeShortcut)
					{
						if (!m_objDestination.SetDestination(m_WeldaVoHelper.ConvertFolderShortcut(m_objDestination.DestinationObject)))
						{							
							m_LogManager.Add(LogManager.Level.FatalLevel,"Unable to resolve shortcut", "BatchManager");
						}
					}
					// The duplicate-detection method is read from the final destination, after any
					// shortcut is resolved.
					DupDetectionMethod = m_WeldaVoHelper.GetDupDetectionType(ref m_objDestination);
					IsInitialized = true;					
					SetFilingProgressBarFormMessage();
					bRet = true;
				}
				return bRet;
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"CacheObjects Err : " + except.Message, "BatchManager");
				return false;
			}
		
		}  // CacheObjects()
		//====================================================================================
		private bool Validate()

		{
			bool bIsValid = false;
			
			try 
			{
				if (this.IsFolderMove == false)
				{
                    if (IsServerSideFiling)
                    {
                        bIsValid = CheckItem(DESTINATION) && CheckItem(STORE_ID) && CheckItem(SERVER_NAME) && CheckItem(MOVE) && (m_arrMessages.Count > 0);
                    }
                    else
                    {

                        bIsValid = CheckItem(DOC_TEMPLATE) && CheckItem(DESTINATION) && CheckItem(STORE_ID) && CheckItem(SERVER_NAME) && CheckItem(MOVE) && (m_arrMessages.Count > 0);
                    }
				}
                else
				{
                    // CheckItem only tests that a value is present, so Move=False passes just as
                    // Move=True does.
                    bIsValid = CheckItem(DESTINATION) && CheckItem(CONTAINER_ID) && CheckItem(SERVER_NAME) && CheckItem(MOVE) && CheckItem(STORE_ID);
				}                

				return bIsValid;

			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"Validate Err : " + except.Message, "BatchManager");
				return false;
			}
		
		}  // Validate()
		//====================================================================================
		private bool CheckItem(string strName)
		{
			bool bRetValue = false;

			if (String.IsNullOrEmpty(GetPropByName(strName)) == false)
			{
				bRetValue = true;
			}
			else
				bRetValue = false;
		
			return bRetValue;
		
		}  // CheckItem()
		//====================================================================================
		private void SetFilingProgressBarFormMessage()
		{
			try
			{
				if (m_objProgressBarForm != null)
				{
					m_objProgressBarForm.Message = string.Format(global::EmailFiler.Properties.Resources.FilingEmailToWorkSiteFolder, DestinationObject.DestinationName);
				}
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"SetFilingProgressBarFormMessage Err : " + except.Message, "BatchManager");
			}				
					
		}  // SetFilingProgressBarFormMessage()
		//====================================================================================
		private void ShowDupMessage()
		{
			try
			{
                if (IsServerSideFiling == false)
                {
                    MsgType RetMessageType = GetMsgType();

                    // Going through the DupNotificationStatus setter subscribes
                    // DupNotificatoinForm_ButtonClicked to the new form and unsubscribes it from
                    // the previous one.
                    DupNotificationStatus = new DupNotificationForm();

                    DupNotificationStatus.MessageType = RetMessageType;

                    DupNotificationStatus.DupCount = DupesList.Count;

                    DupNotificationStatus.MessageSubject = Convert.ToString(this.GetSubjectByID(DupesList[0].ToString(), this.StoreID.ToString()));

                    DupNotificationStatus.ShowDupForm(m_objProgressBarForm);

                    if (DupNotificationStatus.DisableDupMessage == true)
                    {
                        m_RegistryManager.HideDupNotification = true;
                        m_RegistryManager.SaveSettings();
                    }
                }
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"ShowDupMessage Err : " + except.Message + except.StackTrace, "BatchManager");
			}
					
		}  // ShowDupMessage()
		//====================================================================================
		private void ShowErrorMessage(string strMessage)
		{
			try
			{
                if (IsServerSideFiling == false)
                {
                    AbortRetryNotification = new AbortRetryForm();
                    AbortRetryNotification.Caption = global::EmailFiler.Properties.Resources.FileToWorksiteError;
                    AbortRetryNotification.Details = strMessage;
                    AbortRetryNotification.ShowAbortRetryForm(m_objProgressBarForm);
                }
                else
                {
                    m_LogManager.Add(LogManager.Level.ErrorLevel,strMessage,"BatchManager.ShowErrorMessage");
                }
            }
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"ShowErrorMessage Err : " + except.Message, "BatchManager");
			}
		
		}  // ShowErrorMessage()
		//====================================================================================
		private void DupNotificatoinForm_ButtonClicked(DialogResult dlgButton)
		{
			try
			{
				IsShowingDupMessage = false;

				if (dlgButton == DialogResult.OK)
				{
					IsDone = true;
				}

				if (dlgButton == DialogResult.Cancel)
				{
					CancelClicked = true;
				}
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"DupNotificatoinForm_ButtonClicked Err : " + except.Message, "BatchManager");
			}
					
		}  // DupNotificatoinForm_ButtonClicked()
		//====================================================================================
		private void AbortRetryErrForm_ButtonClicked(DlgButton dlgButton)
		{
			try
			{
				switch(dlgButton)
				{
					case DlgButton.dbButtonSkip:
					{
						IncrementIndex();
						break;
					}

					case DlgButton.dbButtonCancel:
					{
						CancelClicked = true;
						break;
					}
				}

				IsError = false;
								
				m_nErrCount = 0;

				if (m_objProgressBarForm != null)
				{	
					m_objProgressBarForm.Enabled = true;
				}
			}
			catch(System.Exception except)
			{
				m_LogManager.Add(LogManager.Level.FatalLevel,"AbortRetryErrForm_ButtonClicked Err : " + except.Message, "BatchManager");
			}
					
		}  // AbortRetryErrForm_ButtonClicked()
		//====================================================================================
		private void FolderMove_ChangeDestination()
        {
            try
            {
                m_objDestination = FolderMoveObject.DestinationInstance;

                if (this.IsServerSideFiling == false)
                {
                    m_objProgressBarForm.Message = string.Format(global::EmailFiler.Properties.Resources.FilingEmailToWorkSiteFolder, FolderMoveObject.DestinationInstance.DestinationName);
                    m_objProgressBarForm.ProgressMax = FolderMoveObject.ItemCount;
                    m_objProgressBarForm.Progress = 1;
                }

                m_nIndex = 1;
            }
            catch (System.Exception except)
            {
                m_LogManager.Add(LogManager.Level.FatalLevel, "FolderMove_ChangeDestination Err : " + except.Message, "BatchManager");
            }

		}  // FolderMove_ChangeDestination()
		//====================================================================================
        #region "Public Properties"
        //====================================================================================
        public bool IsInitialized
        {
            get { return m_bInitialized; }
            set { m_bInitialized = value; }
        }
        //====================================================================================
        public bool IsPaused
        {
            get
            {
                // return TRUE if timeout has not yet elapsed and retries have not yet been exceeded
                return ((DateTime.Now - m_dtLastErrTime).TotalSeconds < RetryDelay) && (m_nErrCount <= RetryTimes);
            }
        }
        //====================================================================================
        public bool CancelClicked
        {
            get
            {
                // In server-side filing this reports only the value given to the setter.
                // Otherwise it reads the progress form, so the form must exist before it is
                // queried.
                return m_bCancelClicked || (this.IsServerSideFiling == false && m_objProgressBarForm.PBCancelled);
                
            }
            set { m_bCancelClicked = value; }
        }
        //====================================================================================
        public bool IsError
        {
            get { return m_bError; }
            set { m_bError = value; }
        }
        //====================================================================================
        public bool IsDone
        {
            get
            {
                bool bUploadDone = false;

                if (IsFolderMove == false)
                {
                    bUploadDone = (m_nIndex > m_arrMessages.Count);
                }
                else
                {
                    bUploadDone = m_FolderMove.IsDone;
                }

                return bUploadDone;
            }
            set { }
        }
        //====================================================================================
        public bool IsShowingDupMessage
        {
            get => m_bShowingDupMessage;
            set => m_bShowingDupMessage = value;
        }
        //====================================================================================
        public bool HideDupNotification
        {
            get => m_RegistryManager.HideDupNotification;
        }
        //====================================================================================
        public bool DeferDupDeletion
        {
            get => m_RegistryManager.DeferDupDeletion;
        }
        //====================================================================================
        public bool IsMoveOperation
        {
            get => m_bMoveOperation;
        }
        //====================================================================================
        public bool IsServerSideFiling
        {
            get => m_bIsServerSideFiling;
        }
        //====================================================================================
        public int DupDetectionMethod
        {
            get { return m_nDupDetectionMethod; }
            set { m_nDupDetectionMethod = value; }
        }
        //====================================================================================
        public bool RemoveMessageonDupDetection
        {
            get => m_RegistryManager.RemoveMessageonDupDetection;
        }
        //====================================================================================
        public BatchState GetBatchState
        {
            get
            {
                try
                {
                    BatchState rValue;
                    if (IsInitialized == false && IsError == false)
                    {
                        rValue = BatchState.State_UnInitialized;
                    }
                    else if (IsPaused == true)
                    {
                        rValue = BatchState.State_Paused;
                    }
                    else if (CancelClicked == true)
                    {
                        rValue = BatchState.State_CancelClicked;
                    }
                    else if (IsError == true)
                    {
                        rValue = BatchState.State_IsErr;
                    }
                    else if (IsDone == true)
                    {
                        if (IsShowingDupMessage == true)
                        {
                            rValue = BatchState.State_ShowingDupMessage;
                        }
                        else if ((HideDupNotification == false) && (DeferDupDeletion == true) && (IsMoveOperation == true) && (m_nDupIndex <= m_arrDupes.Count) && (RemoveMessageonDupDetection == true))
                        {
                                rValue = BatchState.State_DeleteDupes;
                        }
                        else
                            rValue = BatchState.State_IsDone;
                    }
                    else
                        rValue = BatchState.State_ProcessItems;

                    return rValue;
                }
                catch (System.Exception except)
                {
                    m_LogManager.Add(LogManager.Level.FatalLevel, "GetBatchState Err : " + except.Message + except.StackTrace, "BatchManager");
                    return BatchState.State_UnInitialized;
                }
            }
        }
        //====================================================================================
        public string DocTemplate
        {
            get { return m_strDocTemplate; }
        }
        //====================================================================================
        public int Index
        {
            get { return m_nIndex; }
        }
        //====================================================================================
        public IManDocument DocTemplateObject
        {
            get { return (IManDocument)m_DocTemplateObject; }
        }
        //====================================================================================
        public string Key
        {
            get { return Path.GetFileNameWithoutExtension(LocalFile); }
        }
        //====================================================================================
        public string Destination
        {
            get { return m_strDestination; }
        }
        //====================================================================================
        public string ContainerID
        {
            get { return m_strContainerID; }
        }
        //==================================================================================		
        public bool IsFolderMove
        {
            get { return m_bFolderMove; }
        }
        //====================================================================================
        public string ServerName
        {
            get { return m_strServerName; }
        }
        //====================================================================================
        public bool FileAsPrivate
        {
            get { return m_bFileAsPrivate; }
        }
        //====================================================================================
        public bool MinimizeByDefault
        {
            get { return m_RegistryManager.MinimizeByDefault; }
        }
        //====================================================================================
        public int RetryTimes
        {
            get { return m_RegistryManager.RetryTimes; }
        }
        //====================================================================================
        public int RetryDelay
        {
            get { return m_RegistryManager.RetryDelay; }
        }
        //====================================================================================
        public ArrayList DupesList
        {
            get { return m_arrDupes; }
        }
        //====================================================================================
        public string StoreID
        {
            get { return m_strStoreID; }
        }
        //====================================================================================
        public bool Autoprofile
        {
            get { return (m_bAutoprofile || IsFolderMove == false); }
            set { m_bAutoprofile = value; }
        }
        //====================================================================================
        public Destination DestinationObject
        {
            get { return m_objDestination; }
            set { m_objDestination = value; }
        }
        //====================================================================================
        public int ParentWnd
        {
            get { return m_nParentWnd; }
            set { m_nParentWnd = value; }
        }
        //====================================================================================
        public int ItemCount
        {
            get
            {
                int nItemCount = 0;

                if (IsFolderMove == false)
                {
                    nItemCount = m_arrMessages.Count;
                }
                else
                {
                    nItemCount = m_FolderMove.ItemCount;
                }

                return nItemCount;
            }
        }
        //====================================================================================
        public string LocalFile
        {
            get { return m_strFile; }
            set { m_strFile = value; }
        }
        //====================================================================================
        public AbortRetryForm AbortRetryNotification
        {
            get { return m_objAbortRetryForm; }
            set
            {
                if (m_objAbortRetryForm != null)
                {
                    m_objAbortRetryForm.ButtonClickedEvent -= new AbortRetryForm.ButtonClickedEventHandler(AbortRetryErrForm_ButtonClicked);
                    
                }

                m_objAbortRetryForm = value;

                if (m_objAbortRetryForm != null)
                {
                    m_objAbortRetryForm.ButtonClickedEvent += new AbortRetryForm.ButtonClickedEventHandler(AbortRetryErrForm_ButtonClicked);
                }
                
            }
        }
        //====================================================================================
        public DupNotificationForm DupNotificationStatus
        {
            get { return m_objDupNotificationForm; }
            set
            {
                if (m_objDupNotificationForm != null)
                {
                    m_objDupNotificationForm.ButtonClickedEvent -= new DupNotificationForm.ButtonClickedEventHandler(DupNotificatoinForm_ButtonClicked);                    
                }

                m_objDupNotificationForm = value;

                if (m_objDupNotificationForm != null)
                {
                    m_objDupNotificationForm.ButtonClickedEvent += new DupNotificationForm.ButtonClickedEventHandler(DupNotificatoinForm_ButtonClicked);                    
                }                
            }
        }
        //====================================================================================
        public FolderMove FolderMoveObject
        {
            get { return m_FolderMove; }
            set
            {
                if (m_WeldaVoHelper != null)
                {
                    m_FolderMove.ChangeDestination -= new FolderMove.ChangeDestinationEventHandler(this.FolderMove_ChangeDestination);                    
                }

                m_FolderMove = value;

                if (m_WeldaVoHelper != null)
                {
                    m_FolderMove.ChangeDestination += new FolderMove.ChangeDestinationEventHandler(this.FolderMove_ChangeDestination);                    
                }
                
            }
        }
        //====================================================================================
        public EmailFiler.ServerSideFilingHandler ServerSideFilerObject
        {
            get
            {
                if (m_oServerSideFilingHandler == null)
                {
                    m_oServerSideFilingHandler = new EmailFiler.ServerSideFilingHandler(ref m_objDestination, ref m_RegistryManager, ref m_LogManager, IsMoveOperation, m_bFileAsPrivate, m_bIsDocket);
                }
                return m_oServerSideFilingHandler;

            }
        }
        #endregion
    }
}
