/*
 * Runs WorkSite actions for an Office host: auto-versioning when a portable-mode document closes,
 * a timer-driven list of documents waiting to be checked in or released, lists of files to clean
 * up at shutdown, local save, printing, choosing a mail merge data source, and command bar and
 * ribbon dispatch. Most commands follow one pattern. A handler object is filled with the
 * application object, cache, options, mode and parent window. Then FirePreCommandExecute,
 * Execute(ref cancel) and FirePostCommandExecute run in that order. Afterwards the global cache is
 * updated, or the UI is refreshed when the handler sets StatusChanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using Microsoft.Office.Core;
using System.Runtime.InteropServices;

using System.Collections;
using Jaldenex.WorkSite.iManExt;
using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	public partial class WSCommandManager
	{
		/// <summary>
		/// Returns true when no auto-versioning applies or when it finishes. Returns false when the
		/// extensibility layer or the dialog cancels, or when the check-in path or check-in fails.
		/// Cancel is the caller's flag and is overwritten here.
		/// </summary>
		internal virtual bool HandleAutoVersioning(object objDocumentBeingClosed, 
		                                           string strDocumentBeingClosed, 
		                                           ref bool Cancel)
		{
			if (LogHelper.IsDebugEnabled)
			{
				LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #1", 
				                              _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
			}

			// The flag stops InitFileCloseHandler from running again on later closes, even if the
			// first call left the handler null.
			if (_wsFileCloseHandler == null && !_bInitlizeFileCloseHandler ) 
			{
				InitFileCloseHandler();
				_bInitlizeFileCloseHandler = true;
			}
		
			// Assume no file checked-in or released
			bool bAutoVersioningHandled = true;
			
			// Only the value enablePreserveOldVersion turns auto-versioning on; any other value
			// skips straight to the final log line and returns true.
			int nAutoVersioning = _miscUtils.GetPreserveOldVersionInfo(); // Retaining Older Versions     
			
			// Extra details are added only under debug logging; the string is restarted before the
			// return is logged.
			string strResult = "HandleAutoVersioning";
			if (LogHelper.IsDebugEnabled)
			{
				strResult += " - PreserveOldVersion: " + nAutoVersioning;
				strResult += " - Application mode(0 - Online, 1 - Portable, 2 - Local, 3 - Intermediate, 4 - Mobile) : " + _enumApplicationMode;
				strResult += " - Document name to be closed : " + strDocumentBeingClosed;
				strResult += " - Continue if both the names are same";
				strResult += " - Document activeness : " + _applicationHelper.IsActiveDocument(objDocumentBeingClosed);
				LogHelper.Debug(strResult);
			}


			// Auto-version only a modified WorkSite document whose name matches the document being closed
			if(nAutoVersioning == (int)(EnumPreserveOldVersionsAction.enablePreserveOldVersion) && (_fileUtil.IsWorkSiteFileModified(strDocumentBeingClosed) != 0) && _enumApplicationMode == EnumApplicationMode.APPMODE_PORTABLE && string.Compare(strDocumentBeingClosed, _applicationHelper.GetFileFullName(objDocumentBeingClosed), true) == 0 && _fileUtil.IsWorkSiteDocument(strDocumentBeingClosed) && _fileUtil.IsWorkSiteFileModified(strDocumentBeingClosed) == 1 )
			{
				// Reached only in portable mode, with preserve-old-versions on, the closing name
				// equal (ignoring case) to the document object's full name, and a WorkSite file
				// whose modified state is exactly 1. Cancel is cleared so that a leftover true
				// from the caller does not stop the work.
				Cancel = false;
				string fileName = strDocumentBeingClosed;
				// A copy of the name is passed so a change made by the extensibility layer can be
				// detected below.
				GetWSExtensibility().FireDocumentBeforeAutoVersioning(objDocumentBeingClosed, GetWSOptions(), g_GlobalCache, ref fileName, ref Cancel);
				if (Cancel)
				{
                    LogHelper.Debug("Cancelled after FireDocumentBeforeAutoVersioning");
					return false;
				}
				else if (string.IsNullOrEmpty(fileName) || string.Compare(fileName, strDocumentBeingClosed, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Work goes on only if the extensibility layer left the name empty or
					// unchanged; a different name skips the whole block and the method returns
					// true.
					if (_wsFileCloseHandler == null)
					{
                        LogHelper.Debug("_wsFileCloseHandler == null");
						// With no close handler available, the close is treated as handled and
						// returns true.
						return bAutoVersioningHandled;
					}
						
					// Display the FileClosePublish dialog
                    WSFile activeFile = new WSFile();
					activeFile.FullName = strDocumentBeingClosed;
					activeFile.UndoCheckout = true;
					// These locals are filled by GetDocumentSaveAsTypes and read again after the
					// dialog.
					int nNativeSaveAsTypeIndex = -1;
					string nativeFileType = null;
					bool bEnableNativeSaveAsTypeSelection = true;
					string[] nativeSaveAsTypeExtensions = null;
					_wsFileCloseHandler.ActiveFile = activeFile;
					_wsFileCloseHandler.AttemptFileOperation = EnumAttemptFileOperation.ATTEMPT_TO_CHECKIN_AUTO_VERSION;
					_wsFileCloseHandler.WSCache = g_GlobalCache;
					_wsFileCloseHandler.ApplicationMode = _enumApplicationMode;
					_wsFileCloseHandler.WSOptions = _wsOptions;
					_wsFileCloseHandler.ApplicationObject = applicationObject;
					_wsFileCloseHandler.ApplicationName = _applicationHelper.GetApplicationName();
					_wsFileCloseHandler.ParentWindowHandle = _miscUtils.GetHWnd();
					_wsFileCloseHandler.ApplicationMode = _enumApplicationMode;
					_wsFileCloseHandler.StatusChanged = false;
					_wsFileCloseHandler.FileSaveDisposition = EnumCheckinDisposition.SAVE_TO_LOCAL;
					_wsFileCloseHandler.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(strDocumentBeingClosed, out nativeSaveAsTypeExtensions, out nNativeSaveAsTypeIndex, out bEnableNativeSaveAsTypeSelection);
					_wsFileCloseHandler.NativeSaveAsTypeIndex = nNativeSaveAsTypeIndex;
					_wsFileCloseHandler.EnableNativeSaveAsTypeSelection = bEnableNativeSaveAsTypeSelection;
					_wsFileCloseHandler.IsOperatingInOffice2007OrLater = true;
					_wsFileCloseHandler.NativeSaveAsTypeExtensions = nativeSaveAsTypeExtensions;
					// The starting index is kept as the original, before the dialog can change
					// NativeSaveAsTypeIndex.
					_wsFileCloseHandler.OriginalNativeSaveAsTypeIndex = nNativeSaveAsTypeIndex;
					// The handler is a field reused across closes, so WSNewFile is cleared to keep
					// an earlier close's file from being read after this dialog.
					_wsFileCloseHandler.WSNewFile = null;
					Cancel = false;
					
					// After each extensibility event, the handler is read back through the
					// IWSFileCloseHandler cast, so a listener can replace the object.
					IWSBaseInterface object2 = _wsFileCloseHandler;
					GetWSExtensibility().FireCommandPreGetFileCheckinPath(object2);
					_wsFileCloseHandler = object2 as IWSFileCloseHandler;

				    if (LogHelper.IsDebugEnabled)
				    {
				        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #2", 
				                                      _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
				    }

				    // The switch manager stays suspended only while the check-in path dialog is
				    // open.
				    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

				    // The dialog sets Cancel, and its result decides whether the close goes on.
				    bAutoVersioningHandled = _wsFileCloseHandler.GetFilePathForCheckin(ref Cancel);

				    global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();

				    if (LogHelper.IsDebugEnabled)
				    {
				        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #3", 
				                                      _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
				    }

				    // A cancel fires the on-cancel event and returns false. A false result returns
				    // false without firing either post event.
				    if (Cancel)
					{
						IWSBaseInterface object4 = _wsFileCloseHandler;
						GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(object4);
						this._wsFileCloseHandler = object4 as IWSFileCloseHandler;
						
                        LogHelper.Debug("Cancel2 == true");
						return false;
					}
					else if (bAutoVersioningHandled == false)
					{
						LogHelper.Debug("bAutoVersioningHandled is 0");
						return bAutoVersioningHandled;
					}
				
					IWSBaseInterface object3 = _wsFileCloseHandler;
					GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(object3);
					_wsFileCloseHandler = object3 as IWSFileCloseHandler;
					
					// The cache is saved only after the OK event, so listeners' changes are
					// included.
					UpdateGlobalCache(g_GlobalCache);

                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #4", 
                                                      _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                    }

					if (_wsFileCloseHandler.StatusChanged)
						LogHelper.Debug("file close handler status changed");

					// The UI is refreshed only when the handler reports a status change; the flag
					// is then cleared for the next use.
					if (_wsFileCloseHandler.StatusChanged)
						OnStartUpdateUI();	
					
					_wsFileCloseHandler.StatusChanged = false;

					// See if store native file or replace native file
					EnumCheckinDisposition disposition = _wsFileCloseHandler.FileSaveDisposition;
					
					nNativeSaveAsTypeIndex = _wsFileCloseHandler.NativeSaveAsTypeIndex;
					// Turns the chosen save-as index and the handler's NativeFileType into the
					// host's format number, and writes the format name into nativeFileType.
					int nNativeFileSaveAsType = _applicationHelper.GetFileSaveAsType(nNativeSaveAsTypeIndex, _wsFileCloseHandler.NativeFileType, out nativeFileType);
				
                    // WSNewFile is the target chosen in the dialog; when it is null nothing is
                    // saved, and the dialog's result is returned.
                    activeFile = (WSFile)_wsFileCloseHandler.WSNewFile;

					if (activeFile != null)
					{
                        if (LogHelper.IsDebugEnabled)
                        {
                            LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #5",
                                                          _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                        }
						
					    // The document is saved to the new path before check-in, so the file on
					    // disk holds the current content.
					    bool bSaved = SaveDocumentWatchFormatInstalled(objDocumentBeingClosed, 
					                                                   activeFile.FullName, 
					                                                   nNativeFileSaveAsType, 
					                                                   nativeFileType);
						Cancel = false;
                        
					    string saveFileFullName = activeFile.FullName;
					    
						// The last local save time is recorded only for a save that succeeded.
						if (bSaved) 
							SetLastLocalSavedTime(activeFile.FullName);

						//No zero byte creation is selected then first save the document, then proceed with close		
						if(_bNoZeroByteCreation)
						    _wsFileCloseHandler.CheckinNewVersion(ref Cancel);					
						
						// Execute does the check-in or release, and its result replaces the
						// dialog's result. Cancel may already have been set by CheckinNewVersion.
						FirePreCommandExecute(_wsFileCloseHandler);
						LogHelper.Debug("check-in or release WorkSite document");
						bAutoVersioningHandled = _wsFileCloseHandler.Execute(ref Cancel);
						LogHelper.Debug(string.Format("operation result: {0}", bAutoVersioningHandled));
						// save the WSCache
						UpdateGlobalCache(_wsFileCloseHandler.WSCache);
						
						if (!bAutoVersioningHandled)
						{
							LogHelper.Debug(string.Format("*** auto-versioning failed, prompt the user to manual recovery"));
											
							// Builds the version label from the file name: every underscore
							// becomes 'v' and '#' is put in front. For example, "1234_2.docx"
							// gives "1234_2", then "1234v2", then "#1234v2", which replaces %1 in
							// the message.
							string requestedVersion = System.IO.Path.GetFileNameWithoutExtension(activeFile.FullName).Replace('_', 'v').Insert(0, "#");
							string message = LocalizableResources.IDS_AUTOVERSIONING_ERROR.Replace("%1", requestedVersion);
						    MessageBox.Show(message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);											
							
							return bAutoVersioningHandled;
						}

					    // Execute can rename the file held in activeFile (compared ignoring case).
					    // When that happens the document is saved again under the new name so the
					    // open document follows the file.
					    if (!activeFile.FullName.ToLower().Equals(saveFileFullName.ToLower()))
					    {
                            LogHelper.Debug(string.Format("after check-in or release, document file name " +
                                                          "changed from {0} to {1}", 
					                                      saveFileFullName, 
					                                      activeFile.FullName));
                            
					        saveFileFullName = activeFile.FullName;
					        
					        bSaved = SaveDocumentWatchFormatInstalled(objDocumentBeingClosed, 
					                                                   saveFileFullName, 
					                                                   nNativeFileSaveAsType, 
					                                                   nativeFileType);
					        if (bSaved) 
					            SetLastLocalSavedTime(saveFileFullName);
					    }

						// The post-command event fires only on this path, after a target file was
						// chosen and Execute succeeded.
						FirePostCommandExecute(Cancel, _wsFileCloseHandler);
					}
				}
			}
			
			// The log message starts over, so the final line holds only the method name and
			// result.
			strResult = strResult = "HandleAutoVersioning";
			strResult += " - Returns : " + bAutoVersioningHandled.ToString();
			
			LogHelper.Debug(strResult);
			
			return bAutoVersioningHandled;
		}

		/// <summary>
		/// Adds a document to the pending close list so that it can be checked in or released later
		/// </summary>
		/// <param name="FileFullName"></param>
		/// <param name="_pendingDoc"></param>
		
            internal virtual void AddFileToPendingCloseList(string FileFullName, PendingDoc _pendingDoc) 
            {
                // The timer is stopped while the lists change. A null PendingDoc returns early and
                // leaves the timer stopped.
                LogHelper.Debug("AddFileToPendingCloseList " + FileFullName);
                // The timer is used below without a null check, so InitFileCloseHandler must
                // create it.
                if (_startTimer == null) 
                {                 
                    InitFileCloseHandler();
                    _bInitlizeFileCloseHandler = true ;
                }
                
                _startTimer.Stop();

                if(_pendingDoc == null)
                    return;

                LogHelper.Debug("AddFileToPendingCloseList lock");
                // Both collections are created on first use under the lock. The hashtable maps a
                // full path to its PendingDoc, and the ArrayList holds the same objects in the
                // order they were added.
                lock(_pendingLock)
                {
                    if (m_objPendingDocsHash == null) 
                        m_objPendingDocsHash = new Hashtable();
                    
                    if (m_objPendingDocs == null) 
                        m_objPendingDocs = new ArrayList();
                }

                    
                    
                // An empty name, or a file without a WorkSite profile, is not queued; any request
                // already held for that path is removed instead.
                if (FileFullName == null  || FileFullName.Length == 0 || !_fileUtil.DocumentHasProfile(FileFullName)) 
                {
                    //Remove pending Close request
                    if (!string.IsNullOrEmpty(FileFullName))
                        RemoveCloseRequest(FileFullName);

                    // The timer restarts only if entries remain.
                    if (m_objPendingDocsHash.Count > 0) 
                        _startTimer.Start();
                    
                    return;
                }

            LogHelper.Debug("AddFileToPendingCloseList lock");
            lock (_pendingLock)
            {

                // A path already in the list keeps its first PendingDoc, and the new one is
                // dropped.
                if (!m_objPendingDocsHash.Contains(FileFullName)) 
                {
                    m_objPendingDocsHash.Add(FileFullName, _pendingDoc);
                    m_objPendingDocs.Add(_pendingDoc);
                    
                    LogHelper.Debug(string.Format("AddFileToPendingCloseList {0} is added to pending list ", FileFullName ?? String.Empty));
                }
                else
                {
                    LogHelper.Debug(string.Format("AddFileToPendingCloseList {0} already in the pending list ", FileFullName ?? String.Empty));
                }
                
            }
                
                // Restarting the timer lets the queued documents be processed.
                _startTimer.Start();
            }
		
		// Used to unconditionally cleanup (close) a file on shutdown
		internal virtual void AddFileToCleanupOnShutdownList(string FileFullName, int nReason = 1)
		{
			
			// Null or empty names are ignored.
			if (FileFullName == null || ( FileFullName != null && FileFullName.Length == 0 ))
				return;
			
			if (m_FilesToCleanupOnClose == null)
				m_FilesToCleanupOnClose = new Hashtable();
				
			// The path is both key and value; duplicate paths are stored once.
			if (!(m_FilesToCleanupOnClose.Contains(FileFullName))) 
				m_FilesToCleanupOnClose.Add(FileFullName, FileFullName);
			
			// Reason 0 also marks the file as protected and starts the close timer. The default
			// reason 1 only records the file for cleanup at shutdown.
			if(nReason == 0)
			{
				if (m_ProtectedFilesToClose == null)
					m_ProtectedFilesToClose = new Hashtable();
				
				if (!(m_ProtectedFilesToClose.Contains(FileFullName))) 
					m_ProtectedFilesToClose.Add(FileFullName, FileFullName);
				if (_requestClosePVTimer == null)
		        {
					// The timer and its Tick handler are created once, so repeated calls do not
					// attach the handler again.
					_requestClosePVTimer = new Timer();
					_requestClosePVTimer.Tick += new EventHandler(_requestCloseFileTimer_Tick);
		        }

				// A 100 ms delay lets other requests already started finish before the tick checks
				// for close requests.
				_requestClosePVTimer.Interval = 100;
				_requestClosePVTimer.Start();	//Give for other triggered requests to be handled and them check for requests		
				
			}	
			
		}
		
		
		/// <summary>
		/// Method removes a close request from pending close file list.
		/// </summary>
		/// <param name="FileFullName"></param>
		/// <returns></returns>
		
		internal virtual bool RemoveCloseRequest(string FileFullName)
		{
			// Stops the timer, removes the path's entry from both collections, and deletes its
			// sibling .tmp file. Returns true only if the path was queued.
			LogHelper.Debug("RemoveCloseRequest for " + FileFullName);
			// The timer is used below without a null check, so InitFileCloseHandler must create
			// it.
			if (_startTimer == null) 
            {                 
                InitFileCloseHandler();
                _bInitlizeFileCloseHandler = true ;
            }
            
            _startTimer.Stop();

			// These early returns leave the timer stopped.
			if (m_objPendingDocsHash == null) 
				return false;

			if (m_objPendingDocs == null) 
				return false;

			if (FileFullName == null || FileFullName.Length == 0) 
				return false;

			bool    bRet = false;
            LogHelper.Debug("RemoveCloseRequest lock");
            lock(_pendingLock)
            {
                if (m_objPendingDocsHash.Contains(FileFullName)) 
                {
                    PendingDoc pendingDoc;
                    try
                    {
                        // Swaps the extension for .tmp: "C:\work\doc.docx" gives
                        // "C:\work\doc.tmp". A name with no dot makes Substring throw, and the
                        // empty catch lets the removal go on.
                        string tmpFile = FileFullName.Substring(0, FileFullName.LastIndexOf("."));
                        tmpFile += ".tmp";
                        if (System.IO.File.Exists(tmpFile))
                        {
                            System.IO.File.Delete(tmpFile);
                        }
                    }
                    catch
                    {
                    }

                    pendingDoc = (PendingDoc)m_objPendingDocsHash[FileFullName];

                    m_objPendingDocsHash.Remove(FileFullName);
                    // The PendingDoc found under the path is removed from the ordered list,
                    // keeping both collections in step.
                    m_objPendingDocs.Remove(pendingDoc);

                    bRet = true;
                }
            }
			// The timer restarts only while entries remain.
			if (m_objPendingDocsHash.Count > 0) 
				_startTimer.Start();
			
			return bRet;
		}

		/// <summary>
		/// This method is used show the local save form so that native word or excel or lotus can take care of doing save
		/// This method will be invoked when the save menu command is clicked
		/// </summary>
		/// <param name="Cancel"></param>
		/// <returns></returns>
		internal virtual bool ShowLocalSave(ref bool Cancel)
		{
			// Lets the host do a native save through WSLocalSave, filled from the current
			// application state.
			Cancel = false;

			WSLocalSave wsLocalSave = new WSLocalSave();
			wsLocalSave.ApplicationObject = applicationObject;
			wsLocalSave.ParentWindowHandle = _miscUtils.GetHWnd();
			wsLocalSave.ApplicationMode = _enumApplicationMode;
			wsLocalSave.WSCache = g_GlobalCache;
			wsLocalSave.WSOptions = _wsOptions;
			
			FirePreCommandExecute(wsLocalSave);
			
			bool wasOperationHandled = false;
			try
			{
				// The built-in operation flag is true only while Execute runs and is cleared
				// afterwards, even when Execute throws.
				bEnableInvokeBuildInOp = true;
				// Exceptions are swallowed, and wasOperationHandled then stays false; the
				// post-command event still fires.
				wasOperationHandled = wsLocalSave.Execute(ref Cancel);
			}
			catch
			{ }
		    bEnableInvokeBuildInOp = false;
			
            FirePostCommandExecute(Cancel,wsLocalSave);
			
			// The cache is saved only when the handler reports the operation as handled.
			if (wasOperationHandled) 
				UpdateGlobalCache(wsLocalSave.WSCache);

			return wasOperationHandled;
		}
		
		
		/// <summary>
		/// This method is used to checkin a call to release the document on the particular file name sent
		/// </summary>
		/// <param name="fileFullName"></param>
		internal virtual void ReleaseWorkSiteDocument(string fileFullName)
		{
			LogHelper.Debug(string.Format("ReleaseWorkSiteDocument - {0}", fileFullName));
		
			// Only portable mode does anything. The file is sent with ReadOnly, UndoCheckout,
			// NewVersionOrDocument, ForceAutoversionAfterClose and SyncFileModifyTime all false,
			// and AttemptToUpdateWSFile receives it by reference.
			if (_enumApplicationMode == EnumApplicationMode.APPMODE_PORTABLE)
			{
                WSFile activeFile = new WSFile();
				activeFile.FullName = fileFullName;
				activeFile.ReadOnly = false;
				activeFile.UndoCheckout = false;
				activeFile.NewVersionOrDocument = false;
				activeFile.ForceAutoversionAfterClose = false;
				activeFile.SyncFileModifyTime = false;
				AttemptToUpdateWSFile(ref activeFile);
				
			}
		}
		
		/// <summary>
		/// Returns the current value of _boolDocumentChangingNames.
		/// </summary>
		internal virtual bool IsDocumentChangingNames()
		{
			return _boolDocumentChangingNames;
		}
		
		/// <summary>
		/// Selects an existing word file which would act has Main Document with mail merge data being header source of information
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="strSelectionDialogCaption"></param>
		/// <param name="FileName"></param>
		/// <param name="bReadOnly"></param>
		/// <returns></returns>
		
		internal virtual bool SelectDataHeaderSourceDocument(object owner, 
		                                                     string strSelectionDialogCaption, 
		                                                     ref string FileName, 
		                                                     ref bool bReadOnly)
		{
			// Returns false when no handler is registered under "MailMergeDataHeaderSource", when
			// the created object does not implement IWSSelectMailMergeSource, or when no document
			// is open.
			IWSSelectMailMergeSource wsSelectMailMergeSource = null;
			bool operationSucceded = false;
			
			try
			{
				//Check if the required classis available to handle the selection of existing file to be added

				IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("MailMergeDataHeaderSource");
				if (wsEvent != null)
				{
					// The handler is created from the assembly name and action stored on the
					// registered event.
					object commandObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
					if (commandObject is IWSSelectMailMergeSource)
                        wsSelectMailMergeSource = (IWSSelectMailMergeSource)commandObject;							                        
				}

				if (wsSelectMailMergeSource == null) return false;
					
				// When the document count is zero, nothing runs and false is returned.
				if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) > 0)
				{
                    SnapConnect();
					// owner must be a Form; any other type throws, and the error is shown by the
					// catch below.
					Form frm = (Form)owner;

					wsSelectMailMergeSource.ApplicationObject = applicationObject;
					wsSelectMailMergeSource.ApplicationName = _applicationHelper.GetApplicationName();
					wsSelectMailMergeSource.WSCache = g_GlobalCache;
					wsSelectMailMergeSource.ParentWindowHandle = frm.Handle.ToInt32();
					wsSelectMailMergeSource.ApplicationMode = _enumApplicationMode;
                    wsSelectMailMergeSource.FormCaption = strSelectionDialogCaption;
					wsSelectMailMergeSource.WSOptions = _wsOptions;
					wsSelectMailMergeSource.StatusChanged = false;
                    				
					bool cancelOperation = false;
                    FirePreCommandExecute(wsSelectMailMergeSource);
					operationSucceded = wsSelectMailMergeSource.Execute(ref cancelOperation);
					FirePostCommandExecute(cancelOperation, wsSelectMailMergeSource);

					//Save the open file path

					if (operationSucceded && !cancelOperation && wsSelectMailMergeSource.SelectedFile != null)
					{
                        // FileName and bReadOnly change only when the selection succeeded, was not
                        // cancelled and returned a file. The file is then registered for shutdown
                        // cleanup with the default reason, so no close timer starts.
                        IWSFile selectedFile = wsSelectMailMergeSource.SelectedFile;
						FileName = selectedFile.FullName;
						bReadOnly = _fileUtil.IsReadOnly(FileName);

						AddFileToCleanupOnShutdownList(FileName);
					}
				
					if (wsSelectMailMergeSource.StatusChanged)
					{
						OnStartUpdateUI();							
						wsSelectMailMergeSource.StatusChanged = false;
					}
				}

				return operationSucceded;
			}
			catch ( Exception e ) 
			{
				// Any failure is logged and shown in a themed message box, and false is returned.
				LogHelper.PublishException(ExceptionType.SYSTEM, e, string.Empty);
				
				string applicationName_ = LocalizableResources.ERROR_MAILMERGE ;

                using ( new EnableThemingInScope( true ) )
				{
				    WSMessageBox.Show (applicationName_ + System.Environment.NewLine, 
				                       e.GetType().ToString() + System.Environment.NewLine + e.Message, 
				                       ExceptionHelper.GetCompleteStackTrace(e));
				}
			    				
			}
		    return false;
			
		}
		
		
		/// <summary>
		/// Obtain the file handler that handles the file print operation (is not initialized during class construction for speed)
		/// </summary>
		/// <returns></returns>
		internal virtual bool GetFilePrintHandler()
		{

			try
			{
				// The lookup runs only while no handler exists and the init flag is false; a
				// handler found earlier is reused.
				if (_filePrintHandler == null && !_bInitlizeFilePrintHandler)
				{
					if (_wsEvents != null)
					{
						IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSRecordFilePrint");
						if (wsEvent != null)
						{
							object commandObject = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction,false);
							// An object that is not an IWSFileHandler throws on this cast; the
							// error is caught, logged and shown.
							_filePrintHandler = (IWSFileHandler)commandObject;

						}
					}
				}
			}
			catch (Exception e)
			{
				LogHelper.PublishException(ExceptionType.SYSTEM, e, string.Empty);
				string applicationName_ = LocalizableResources.ERROR_FILEPRINTHANDLER;
                using ( new EnableThemingInScope( true ) )
				{
				    WSMessageBox.Show(applicationName_ + System.Environment.NewLine, 
				                      e.GetType().ToString() + System.Environment.NewLine + e.Message, 
				                      ExceptionHelper.GetCompleteStackTrace(e));
				}
			}
			
			// Returns whether a handler now exists, including one from an earlier call.
			if (_filePrintHandler != null)
				return true;
			return false;			
		}
		
		
		/// <summary>
		/// This is called when user clicks on the file print menu item
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="CancelDefault"></param>
		void m_FilePrintBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// Sends the menu click to OnFilePrint, which can set CancelDefault.
			OnFilePrint(ref CancelDefault);
		}


		/// <summary>
		/// This method gets the document to be printed and attempts to get the number of pages being printed
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="nNumberOfPages"></param>
		/// <param name="CancelDefault"></param>
		/// <returns></returns>
		protected virtual bool FilePrint(string fileName, ref int nNumberOfPages, ref bool CancelDefault)
		{

            // Outside portable mode this returns false without asking the host for print dialog
            // data, so nNumberOfPages and CancelDefault stay unchanged.
            return (_enumApplicationMode == EnumApplicationMode.APPMODE_PORTABLE) &&
                   _applicationHelper.GetFilePrintDialogInfo(ref nNumberOfPages,ref CancelDefault);
		}
		
		/// <summary>
		/// Invokes the new version event at client side
		/// </summary>
		/// <param name="FileName"></param>
		/// <param name="printedPages"></param>
		/// <returns></returns>
		internal virtual bool FilePrintOut(string FileName,int printedPages)
		{
			// Returns false when there is no print handler, no open document, or an exception.
			bool operationSucceded = false;
			
			try
			{
				if (!GetFilePrintHandler()) return operationSucceded ;

				if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) > 0)
				{
                    WSFile file = new WSFile();
					file.FullName = FileName;
					// The printed page count travels in FileType as text; for example, 3 pages
					// gives "3".
					file.FileType = printedPages.ToString();
					_filePrintHandler.ApplicationObject =applicationObject;
					_filePrintHandler.ApplicationName = _applicationHelper.GetApplicationName();
					_filePrintHandler.WSCache = g_GlobalCache;
					_filePrintHandler.ParentWindowHandle = _miscUtils.GetHWnd();
					_filePrintHandler.ApplicationMode = _enumApplicationMode;
					_filePrintHandler.ActiveFile = file;
					_filePrintHandler.WSOptions = _wsOptions;
					_filePrintHandler.StatusChanged = false;
					
					bool cancelOperation = false;
					FirePreCommandExecute(_filePrintHandler);
					operationSucceded = _filePrintHandler.Execute(ref cancelOperation);
					FirePostCommandExecute(cancelOperation, _filePrintHandler);


					if (_filePrintHandler.StatusChanged)
					{
						OnStartUpdateUI();								
						_filePrintHandler.StatusChanged = false;
					}
				}

				return operationSucceded;
			}
			catch ( Exception e ) 
			{
				LogHelper.PublishException(ExceptionType.SYSTEM, e, string.Empty);
                string applicationName_ = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", 
                                                                                         _filePrintHandler.Name);

                using (new EnableThemingInScope(true))
                { 
                    WSMessageBox.Show(applicationName_ + System.Environment.NewLine,
                        e.GetType().ToString() + System.Environment.NewLine + e.Message, 
                        ExceptionHelper.GetCompleteStackTrace(e));
                }
			}
			return false;
		}
		
		/// <summary>
		/// Determines if the printing should be handled by us or not
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="boolPromptIfNotConnected_"></param>
		/// <param name="boolContinuePrinting_"></param>
		/// <returns></returns>
		internal virtual bool IsHandlePrintJobRequired(object doc, bool boolPromptIfNotConnected_, ref bool boolContinuePrinting_)
        {
            // boolContinuePrinting_ is always set to true; only the return value decides whether
            // the print is handled here.
            bool boolHandlePrint_ = false;
            boolContinuePrinting_ = true;

            //Do nothing if document or document pane is null
            if (doc == null)
                return boolHandlePrint_;

            // A document embedded in another container is never handled here.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
                return boolHandlePrint_;

            
            string documentFullName_ = _applicationHelper.GetDocumentFullNameFromObject(doc);
			
			if (_fileUtil.IsWorkSiteDocument(documentFullName_)) 
			{
				// When not portable and prompting is allowed, SnapConnect is tried, and the mode
				// is checked again. If still not portable, the print is left to the host. Without
				// prompting, a WorkSite document is handled in any mode.
				if (_enumApplicationMode != EnumApplicationMode.APPMODE_PORTABLE && boolPromptIfNotConnected_) 
				{
					{
						SnapConnect();
						
						if (_enumApplicationMode != EnumApplicationMode.APPMODE_PORTABLE) 
							return boolHandlePrint_;
					}
				}
					
				boolHandlePrint_ = true;			
			}
			
			return boolHandlePrint_;
			
		}
        /// <summary>
        /// Update menu and toolbars of all WorkSite commandbars in array
        /// </summary>
        /// <param name="cmdBar"></param>
        /// <param name="wsGroups"></param>
        internal virtual void UpdateCommandbarGroups(CommandBarPopup cmdBar, Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroups wsGroups)
        {
            // Does nothing for a null group list or a ribbon host.
            if (wsGroups == null) return;
            if (_applicationHelper.IsRibbonControl()) return;
            //Lotus Notes Object Model-) commandBar.Controls may return null in some cases
            //Because there might be some applications which does not allow dynamic adding to commandbar,
            bool bInsideOtherContainer = _applicationHelper.IsOperatingInsideOtherContainer();

            for (int i = 0; i < wsGroups.Count; i++)
            {
                Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup wsGroup = (Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup)wsGroups.ItemByIndex(i);

                // A group with a CommandbarId and no IdMso is a separate command bar, so only its
                // visibility is set. Other groups go to UpdateCommandGroup, and a null result
                // stops the loop, leaving the remaining groups untouched.
                if (wsGroup.CommandbarId != null && wsGroup.IdMso == null)		//need to get the commandbar we handcrafted
                {
                    CommandBar commandGroup = _cmdBarHelper.GetCommandBar(wsGroup.CommandbarId);
                    commandGroup.Visible = bInsideOtherContainer ? false : true; //Not display again if embedded to other client
                }
                else if (UpdateCommandGroup(cmdBar, wsGroup) == null)		//Need to add a new command commandbar
                    break;
            }
        }

        /// <summary>
        /// Update menu or toolbars of a WorkSite commandbar
        /// </summary>
        /// <param name="cmdBar"></param>
        /// <param name="wsGroup"></param>
        protected virtual CommandBarControl UpdateCommandGroup(CommandBarPopup cmdBar, Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroup wsGroup)
        {
            // Ribbon hosts return null, which also stops the caller's loop.
            if (_applicationHelper.IsRibbonControl()) return null;

            bool bInsideOtherContainer = _applicationHelper.IsOperatingInsideOtherContainer();

            //Add the command bar, if not already present										
            CommandBarPopup newControl = _cmdBarHelper.GetorCreateCommandBar(cmdBar, wsGroup, true);
            // Gets or creates the popup for the group; if that fails, null is returned to the
            // caller.
            if (newControl != null)
            {
                // A group with an Id and no IdMso only gets its visibility set. Otherwise its
                // child groups are updated through UpdateCommandbarGroups, which calls back into
                // this method for each level.
                if (wsGroup.Id != null && wsGroup.IdMso == null ) //Need to intialize commandbars at some point
                {
                    newControl.Visible = bInsideOtherContainer ? false : true; //Not display again if embedded to other client
                }
                else
                {
                    Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroups newWSGroups = (Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroups)wsGroup.WSCommandGroups;
                    if (newWSGroups != null)
                        UpdateCommandbarGroups(newControl, newWSGroups);
                }
            }

            return newControl;
        }
		
		#region New menu commands for ribbon and fluent UI controls
		
		/// <summary>
		/// Stores the ribbon UI object in _wsRibbon.
		/// </summary>
		internal virtual void OnRibbonLoaded(IRibbonUI ribbon)
		{
			_wsRibbon = ribbon;
		}
		
		/// <summary>
		/// Runs the action for the clicked control's Id; the cancel flag is local and its result is
		/// ignored.
		/// </summary>
		internal virtual void OnWorkSiteAction(IRibbonControl ribbonControl)
		{
            bool bCancel = false;
			OnWorkSiteAction(ribbonControl.Id, ref bCancel);
		}

		internal virtual void OnWorkSiteAction(string ID, ref bool CancelDefault)
		{
            // An Id not found in the event registry is ignored. Otherwise the event's assembly
            // name and action are passed on to the four-argument overload.
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ID);
            if (wsEvent == null)
                return;
            OnWorkSiteAction(wsEvent.AssemblyName, wsEvent.OnAction, ID, ref CancelDefault);
		}
		
		#endregion
	}
}
