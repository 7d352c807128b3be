/*
 * Closes, unlocks, picks a check-in path for, and locally saves the active document of the host
 * Office application, passing each action to a WorkSite command object. FileClose either hands the
 * file to AttemptToUpdateWSFile, which loads the shared _wsFileCloseHandler, fires the pre and
 * post command events around Execute, and clears the file's pending-close entry, or, in replica
 * and unknown mode, only drops that entry under _pendingLock. RequestClose queues a file instead
 * of closing it, and FileCloseNewVersion chooses between the two depending on background printing.
 * Withhold requests live in a lazily created Hashtable keyed by full name. Failures are logged and
 * shown in a message box, not rethrown.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
namespace Com.weldaVo.WorkSiteOfficeAddins
{
	public partial class WSCommandManager
	{
		/// <summary>
		/// Asks the check-in document for a target path and returns true only when the user did not
		/// cancel and a new file with a usable path came back. checkinType is written back from the
		/// document, and wsNewFile is replaced only when GetFilePathForCheckin succeeds. Otherwise
		/// it keeps whatever the caller passed. wsCheckinDoc itself may be swapped by extensibility
		/// handlers.
		/// </summary>
		internal bool GetPortableDocSaveOptionBeforeCheckin(WSFile wsFile, ref EnumCheckinDisposition checkinType, ref IWSCheckinDocument wsCheckinDoc, ref int SaveAsFormat, ref string FormatID, ref WSFile wsNewFile, ref bool Cancel)
		{
			bool getFilePathForCheckin;
			bool getPortableDocSaveOptionBeforeCheckin;
			try
			{
				// Both early exits return false without touching Cancel, checkinType or wsNewFile.
				if (wsCheckinDoc == null)
				{
					bool flag = false;
					getPortableDocSaveOptionBeforeCheckin = flag;
					return getPortableDocSaveOptionBeforeCheckin;
				}
				if (wsFile.FullName == null || wsFile.FullName.Length == 0)
				{
					bool flag1 = false;
					getPortableDocSaveOptionBeforeCheckin = flag1;
					return getPortableDocSaveOptionBeforeCheckin;
				}
				wsFile.DefaultDescription = this._applicationHelper.GetActiveDocumentDefaultDescription();
				string[] str = null;
				wsCheckinDoc.ActiveFile = wsFile;
				wsCheckinDoc.ApplicationMode = this._enumApplicationMode;
				wsCheckinDoc.FileSaveDisposition = checkinType;
				int saveAsTypeIndex = 0;
				wsCheckinDoc.NativeSaveAsTypes = this._applicationHelper.GetDocumentExportAsFixedFormatTypes(ref str, ref saveAsTypeIndex);
				wsCheckinDoc.NativeSaveAsTypeIndex = saveAsTypeIndex;
				wsCheckinDoc.WSCache = this.g_GlobalCache;
				wsCheckinDoc.WSOptions = this._wsOptions;
				wsCheckinDoc.ParentWindowHandle = this._miscUtils.GetHWnd();
				wsCheckinDoc.ApplicationObject = this.applicationObject;
				wsCheckinDoc.ApplicationName = this._applicationHelper.GetApplicationName();
				wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
				wsCheckinDoc.NativeSaveAsTypeExtensions = str;
				object activeFile = this._applicationHelper.GetActiveFile();
				// Wrapping the document in DispatchWrapper makes it marshal to COM as IDispatch.
				DispatchWrapper dispatchWrapper = new DispatchWrapper(activeFile);
				wsCheckinDoc.ActiveOfficeDocObject = dispatchWrapper;
				IWSBaseInterface _wsFileCloseHandler = (IWSBaseInterface)wsCheckinDoc;
				// Pre-event handlers receive the base interface and may hand back a different
				// object. It is cast back to IWSCheckinDocument before the dialog runs.
				this.GetWSExtensibility().FireCommandPreGetFileCheckinPath(_wsFileCloseHandler);
				wsCheckinDoc = _wsFileCloseHandler as IWSCheckinDocument;
				// The switch manager is suspended only around the check-in path call, and is
				// resumed even when GetFilePathForCheckin throws.
				global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
				try
				{
					getFilePathForCheckin = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);
				}
				finally
				{
					global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
				}
				// The extensibility post events are raised with the check-in document object that
				// went through the pre event. Whatever the handlers leave there is taken as the
				// check-in document.
				_wsFileCloseHandler = (IWSBaseInterface)wsCheckinDoc;
				if (!Cancel)
				{
					this.GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(_wsFileCloseHandler);
				}
				else
				{
					this.GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(_wsFileCloseHandler);
				}
				wsCheckinDoc = _wsFileCloseHandler as IWSCheckinDocument;
				// The dialog or the post-event handlers may change the disposition, and the new
				// one drives the path check below and is returned to the caller.
				checkinType = wsCheckinDoc.FileSaveDisposition;
				if (getFilePathForCheckin)
				{
					wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
				}
				// Cache entries changed during the dialog are merged back into the shared global
				// cache.
				this.UpdateGlobalCache(wsCheckinDoc.WSCache);
				// Only the three disposition types that create a new document or version need a
				// target path. With no new file object at all no target is known for any
				// disposition, and false is returned without an error.
				if (Cancel || wsNewFile == null || string.IsNullOrEmpty(wsNewFile.Path) && (checkinType == EnumCheckinDisposition.wsPlaceholderAsNewDocument || checkinType == EnumCheckinDisposition.wsNewDocument || checkinType == EnumCheckinDisposition.wsNewVersion))
				{
					getPortableDocSaveOptionBeforeCheckin = false;
				}
				else
				{
					// Splits at the last dot only when it is past index 0. For example,
					// "C:\docs\memo.docx" gives the stem "C:\docs\memo" and the extension ".docx".
					// With no dot, or a leading dot, the whole name stays as the stem and the
					// extension is empty.
					int extensionIndex = wsNewFile.FullName.LastIndexOf(".");
					string str1 = "";
					string fullName = wsNewFile.FullName;
					if (extensionIndex > 0)
					{
						str1 = wsNewFile.FullName.Substring(extensionIndex);
						fullName = wsNewFile.FullName.Substring(0, extensionIndex);
					}
					// A stem longer than WSMPEXT_MAX_FILEPATH is cut to WSMPEXT_MAX_FILEPATH - 1
					// characters and the extension is put back. The full name can therefore still
					// exceed the limit by the extension's length.
					if (fullName.Length > WSMPEXT_MAX_FILEPATH)
					{
						string str2 = fullName.Substring(0, WSMPEXT_MAX_FILEPATH - 1);
						if (str2 != null && str2.Length > 0)
						{
							wsNewFile.FullName = string.Concat(str2, str1);
						}
					}
					getPortableDocSaveOptionBeforeCheckin = true;
				}
			}
			catch (Exception exception1)
			{
				// Any failure here is logged as critical and shown to the user, and false is
				// returned. Cancel keeps the value it had when the exception occurred.
				Exception exception = exception1;
				LogHelper.PublishException(ExceptionType.Critical, exception, string.Empty);
				string str3 = LocalizableResources.ERROR_SAVEOPTION;
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(str3 + Environment.NewLine, string.Concat(exception.GetType().ToString(), Environment.NewLine, exception.Message), ExceptionHelper.GetCompleteStackTrace(exception));
				}
				return false;
			}
			return getPortableDocSaveOptionBeforeCheckin;
		}

		/// <summary>
		/// Builds a WSFile marked for undo-checkout with the file's current read-only state, and
		/// runs the close handler restricted to the caller's operation mask.
		/// </summary>
		internal virtual bool OnWorkSiteFileUnlock(string fileName, bool NoCmdUI, EnumAttemptFileOperation enumFileOp, ref bool Cancel)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				LogHelper.Debug("file name is null");
				return false;
			}
			LogHelper.Debug(string.Format("OnWorkSiteFileUnlock - {0}", fileName));
			try
			{
				WSFile wSFile = new WSFile()
				{
					FullName = fileName,
					UndoCheckout = true,
					ReadOnly = this._fileUtil.IsReadOnly(fileName)
				};
				return this.AttemptToUpdateWSFile(ref wSFile, enumFileOp);
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				LogHelper.PublishException(ExceptionType.Critical, exception, string.Empty);
				string str = LocalizableResources.ERROR_DOCUNLOCK.Replace("%1", fileName);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(str + Environment.NewLine, string.Concat(exception.GetType().ToString(), Environment.NewLine, exception.Message), ExceptionHelper.GetCompleteStackTrace(exception));
				}
			}
			return false;
		}

		/// <summary>
		/// Outside replica and unknown mode, the close handler runs at once. In those two modes the
		/// only work done is removing the file's queued pending-close entry. The clipboard reset is
		/// requested only in wsLocal mode, and its result is ignored.
		/// </summary>
		protected virtual void FileClose(string FileFullName, bool ReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_, bool SyncFileModifyTime)
		{
			LogHelper.Debug(string.Format("FileClose starts - {0}", FileFullName));
			if (this._enumApplicationMode == EnumApplicationMode.wsLocal && bResetClipboard)
			{
				this.RequireResetClipboardOnFileClose(FileFullName);
			}
			if (this._enumApplicationMode != EnumApplicationMode.wsReplica && this._enumApplicationMode != EnumApplicationMode.wsUnknown)
			{
				WSFile wSFile = new WSFile()
				{
					FullName = FileFullName,
					ReadOnly = ReadOnly,
					UndoCheckout = bUndoCheckout,
					NewVersionOrDocument = bNewVersionOrDocument,
					ForceAutoversionAfterClose = boolForceAutoversionAfterClose_,
					SyncFileModifyTime = SyncFileModifyTime
				};
				LogHelper.Debug(string.Format("FileClose ReadOnly:{0}, UndoCheckout:{1}, NewVersionOrDocument:{2} ", ReadOnly.ToString(), bUndoCheckout.ToString(), bNewVersionOrDocument.ToString()));
				this.AttemptToUpdateWSFile(ref wSFile);
				return;
			}
			// m_objPendingDocsHash maps a full name to a PendingDoc that is also held in
			// m_objPendingDocs. Both are updated together under _pendingLock so the two
			// collections stay in step.
			if (this.m_objPendingDocsHash != null && this.m_objPendingDocs != null)
			{
				LogHelper.Debug("FileClose lock");
				lock (this._pendingLock)
				{
					// Nothing is removed while the handler is mid check-in, or when no handler
					// exists yet, so the queued entry survives for later processing.
					if (this._wsFileCloseHandler != null && this._wsFileCloseHandler.FileStatus != EnumFileStatus.wsBeingCheckedin)
					{
						if (this.m_objPendingDocsHash.Contains(FileFullName))
						{
							try
							{
								// Derives the sibling .tmp file, for example "C:\a\memo.docx" to
								// "C:\a\memo.tmp". A name without a dot makes Substring throw.
								// That error, like any delete failure, is swallowed, and the
								// pending entry is still removed.
								string item = FileFullName.Substring(0, FileFullName.LastIndexOf("."));
								item = string.Concat(item, ".tmp");
								if (System.IO.File.Exists(item))
								{
									System.IO.File.Delete(item);
								}
							}
							catch
							{
							}
							PendingDoc pendingDoc = (PendingDoc)this.m_objPendingDocsHash[FileFullName];
							this.m_objPendingDocsHash.Remove(FileFullName);
							this.m_objPendingDocs.Remove(pendingDoc);
							LogHelper.Debug(string.Format("FileClose {0} removed from pending as application mode is wsLocal or wsUnknown", FileFullName));
						}
					}
				}
			}
		}

		protected virtual bool AttemptToUpdateWSFile(ref WSFile wsFile)
		{
			// The default mask allows check-in plus switching the file to read-only or read-write.
			return this.AttemptToUpdateWSFile(ref wsFile, EnumAttemptFileOperation.wsAttemptCheckin | EnumAttemptFileOperation.wsAttemptSetFileReadOnly | EnumAttemptFileOperation.wsAttemptSetFileReadWrite);
		}

		/// <summary>
		/// Creates _wsFileCloseHandler on first use. _bInitlizeFileCloseHandler records that
		/// creation was already tried, so a handler that is still null afterwards, or a missing
		/// "OnWSFileClose" event, raises the create-failed error instead of retrying.
		/// </summary>
		protected virtual bool AttemptToUpdateWSFile(ref WSFile wsFile, EnumAttemptFileOperation enumFileOp)
		{
			try
			{
				IWSEvent str = this._wsEvents.ItemByWorkSiteId("OnWSFileClose");
				if (str == null || this._wsFileCloseHandler == null && this._bInitlizeFileCloseHandler)
				{
					throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", "OnWSFileClose"));
				}
				if (this._wsFileCloseHandler == null && !this._bInitlizeFileCloseHandler)
				{
					this.InitFileCloseHandler();
					this._bInitlizeFileCloseHandler = true;
				}
				// The handler object is shared across calls, so every input is set again here.
				// Clearing WSNewFile keeps an earlier file's result from being read for this one.
				this._wsFileCloseHandler.ActiveFile = wsFile;
				this._wsFileCloseHandler.WSNewFile = null;
				this._wsFileCloseHandler.AttemptFileOperation = enumFileOp;
				string[] str1 = null;
				int num = -1;
				bool flag1 = true;
				this._wsFileCloseHandler.FileCheckinOption = EnumCheckinOption.wsNormal;
				this._wsFileCloseHandler.WSCache = this.g_GlobalCache;
				this._wsFileCloseHandler.WSOptions = this._wsOptions;
				this._wsFileCloseHandler.ParentWindowHandle = this._miscUtils.GetHWnd();
				this._wsFileCloseHandler.ApplicationObject = this.applicationObject;
				this._wsFileCloseHandler.ApplicationName = this._applicationHelper.GetApplicationName();
				this._wsFileCloseHandler.ApplicationMode = this._enumApplicationMode;
				// str1, num and flag1 start as null, -1 and true, and stay so unless the helper
				// changes them. OriginalNativeSaveAsTypeIndex gets the same starting index as
				// NativeSaveAsTypeIndex.
				this._wsFileCloseHandler.NativeSaveAsTypes = this._applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref str1, ref num, ref flag1);
				this._wsFileCloseHandler.NativeSaveAsTypeIndex = num;
				this._wsFileCloseHandler.EnableNativeSaveAsTypeSelection = flag1;
				// WSFile is a reference type, so setting the description after assigning
				// ActiveFile is still seen by the handler.
				wsFile.DefaultDescription = this._applicationHelper.GetActiveDocumentDefaultDescription();
				this._wsFileCloseHandler.OriginalNativeSaveAsTypeIndex = num;
				this._wsFileCloseHandler.NativeSaveAsTypeExtensions = str1;
				this._wsFileCloseHandler.IsOperatingInOffice2007OrLater = true;
				bool flag2 = false;
				// flag2 is the cancel flag filled by Execute and passed to the post-command event.
				// The Execute result itself does not decide this method's return value.
				this.FirePreCommandExecute(this._wsFileCloseHandler);
				bool flag3 = this._wsFileCloseHandler.Execute(ref flag2);
				this.FirePostCommandExecute(flag2, this._wsFileCloseHandler);
				// Same pending-entry cleanup as in FileClose, keyed by the file's full name after
				// Execute has run.
				if (this.m_objPendingDocsHash != null && this.m_objPendingDocs != null && this._wsFileCloseHandler.FileStatus != EnumFileStatus.wsBeingCheckedin)
				{
					LogHelper.Debug("AttemptToUpdateWSFile lock");
					lock (this._pendingLock)
					{
						if (this.m_objPendingDocsHash.Contains(wsFile.FullName))
						{
							try
							{
								string fullName = wsFile.FullName.Substring(0, wsFile.FullName.LastIndexOf("."));
								fullName = string.Concat(fullName, ".tmp");
								if (System.IO.File.Exists(fullName))
								{
									System.IO.File.Delete(fullName);
								}
							}
							catch
							{
							}
							LogHelper.Debug(string.Concat("AttemptToUpdateWSFile removing pending document ", wsFile.FullName));
							PendingDoc item = (PendingDoc)this.m_objPendingDocsHash[wsFile.FullName];
							this.m_objPendingDocsHash.Remove(wsFile.FullName);
							this.m_objPendingDocs.Remove(item);
						}
					}
				}
				// The UI refresh runs once per status change, and the flag is reset so the next
				// call does not refresh again.
				if (this._wsFileCloseHandler.StatusChanged)
				{
					this.OnStartUpdateUI();
					this._wsFileCloseHandler.StatusChanged = false;
				}
				// Returns true whenever no exception was thrown, whether or not the user
				// cancelled.
				return true;
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				LogHelper.PublishException(ExceptionType.Critical, exception, string.Empty);
				string str2 = LocalizableResources.ERROR_DOCCHECKINREPLACEORIGINAL.Replace("%1", wsFile.FullName);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(str2 + Environment.NewLine, string.Concat(exception.GetType().ToString(), Environment.NewLine, exception.Message), ExceptionHelper.GetCompleteStackTrace(exception));
				}
			}
			return false;
		}

		/// <summary>
		/// Asks the host to reset the clipboard only for a WorkSite document that is currently in
		/// use. Otherwise returns false without asking.
		/// </summary>
		protected virtual bool RequireResetClipboardOnFileClose(string FileFullName)
		{
			return (!this._fileUtil.IsFileInUse(FileFullName) || !this._fileUtil.IsWorkSiteDocument(FileFullName) ? false : this._applicationHelper.RequestResetClipboardOnFileClose(FileFullName));
		}

		/// <summary>
		/// Returns false when no withhold request was ever made or the name is null or empty.
		/// </summary>
		internal virtual bool IsDocumentRequestedToWithhold(string strFileToInquire)
		{
			if (this.m_colWithholdDocuments == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(strFileToInquire))
			{
				return false;
			}
			return this.m_colWithholdDocuments.ContainsKey(strFileToInquire);
		}

		/// <summary>
		/// Hashtable.Add throws on a null key or on a name already present, so a second request for
		/// the same file fails unless it was removed first.
		/// </summary>
		internal virtual void RequestWithholdRequestClose(string strActiveDocumentFullName)
		{
			if (this.m_colWithholdDocuments == null)
			{
				this.m_colWithholdDocuments = new Hashtable();
			}
			this.m_colWithholdDocuments.Add(strActiveDocumentFullName, strActiveDocumentFullName);
		}

		/// <summary>
		/// The presence check also filters out null and empty names, which Hashtable.Remove would
		/// reject.
		/// </summary>
		internal virtual void RemoveWithholdRequestClose(string strFileToRemoveWithholdRequest)
		{
			if (this.m_colWithholdDocuments == null)
			{
				return;
			}
			if (this.IsDocumentRequestedToWithhold(strFileToRemoveWithholdRequest))
			{
				this.m_colWithholdDocuments.Remove(strFileToRemoveWithholdRequest);
			}
		}

		/// <summary>
		/// Queues with NewVersionOrDocument false and ResetClipboard true.
		/// </summary>
		internal virtual void RequestClose(string strFileName, bool ReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose)
		{
			this.RequestClose(strFileName, ReadOnly, UndoCheckout, bSyncFileModifyTime, boolForceAutoversionAfterClose, false, true);
		}

		/// <summary>
		/// Closes nothing. It records the requested close options in a PendingDoc and queues it
		/// under the file name.
		/// </summary>
		internal virtual void RequestClose(string strFileName, bool bReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool bForceAutoversionAfterClose, bool bNewVersionOrDocument, bool bResetClipboard)
		{
			LogHelper.Debug(string.Format("RequestClose - file name: {0}", strFileName));
			PendingDoc pendingDoc = new PendingDoc()
			{
				FullName = strFileName,
				ReadOnly = bReadOnly,
				UndoCheckout = UndoCheckout,
				NewVersionOrDocument = bNewVersionOrDocument,
				ResetClipboard = bResetClipboard,
				SyncFileModifyTime = bSyncFileModifyTime,
				ForceAutoversionAfterClose = bForceAutoversionAfterClose
			};
			this.AddFileToPendingCloseList(strFileName, pendingDoc);
			LogHelper.Debug("RequestClose - queued the file for close");
		}

		/// <summary>
		/// Runs a local Save As of the active document and always returns false, so callers learn
		/// the outcome only through Cancel. Running inside another container cancels with a
		/// message. Having no open document returns without setting Cancel.
		/// </summary>
		protected virtual bool HandleLocalFileSaveAs(object oLocalSave, ref bool Cancel)
		{
			bool flag1 = false;
			if (this._applicationHelper.IsOperatingInsideOtherContainer())
			{
				MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Cancel = true;
				LogHelper.Debug("IsOperatingInsideOtherContainer is true");
				return false;
			}
			if (this._applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
			{
				LogHelper.Debug("GetDocumentCount() = 0");
				return false;
			}
			bool flag2 = this._applicationHelper.IsActiveFileSaved();
			string str = "";
			object obj;
			// str receives the original full name, and obj the document object later passed to the
			// before-save extensibility event.
			this._applicationHelper.GetActiveDocumentFullName(ref str, out obj);
			object obj1 = this._applicationHelper.GetActiveFile();
			// A WSLocalSave supplied by the caller is used as it is. Only a newly created one gets
			// the application, window, mode, cache and options set here.
			WSLocalSave wSLocalSave = oLocalSave as WSLocalSave;
			if (wSLocalSave == null)
			{
				wSLocalSave = AddinsFactory.NewWSLocalSave();
				wSLocalSave.ApplicationObject = this.applicationObject;
				wSLocalSave.ApplicationName = this._applicationHelper.GetApplicationName();
				wSLocalSave.ParentWindowHandle = this._miscUtils.GetHWnd();
				wSLocalSave.ApplicationMode = this._enumApplicationMode;
				wSLocalSave.WSCache = this.g_GlobalCache;
				wSLocalSave.WSOptions = this._wsOptions;
			}
			this._applicationHelper.SetActiveFileSaved(true);
			if (this._fileUtil.IsWorkSiteDocument(str))
			{
				string documentDescription = this._fileUtil.GetDocumentDescription(str);
				// The description is placed in the global cache only when non-empty, and flag1
				// records that it must be removed after the command.
				if (!string.IsNullOrEmpty(documentDescription))
				{
					this.g_GlobalCache.Add("DocumentDescription", documentDescription);
					flag1 = true;
				}
			}
			this.FirePreCommandExecute(wSLocalSave);
			this.GetWSExtensibility().FireBeforeLocalSaveAs(obj);
			bool flag3 = false;
			try
			{
				// bEnableInvokeBuildInOp is true only while Execute runs and is cleared on both
				// the normal path and the exception path.
				this.bEnableInvokeBuildInOp = true;
				flag3 = wSLocalSave.Execute(ref Cancel);
				this.bEnableInvokeBuildInOp = false;
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				this.bEnableInvokeBuildInOp = false;
				Cancel = true;
				LogHelper.PublishException(ExceptionType.Critical, exception, string.Empty);
				MessageBox.Show(LocalizableResources.ERROR_LOCAL_FILESAVE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// The after-save event and the post-command event fire even when Execute threw, with
			// Cancel already forced to true in that case.
			this.GetWSExtensibility().FireAfterLocalSaveAs(this._applicationHelper.GetActiveFile());
			this.FirePostCommandExecute(Cancel, wSLocalSave);
			if (flag1)
			{
				this.g_GlobalCache.RemoveByName("DocumentDescription");
			}
			if (flag3 && !Cancel)
			{
				this.OnUpdateLinks(str, EnumUpdateFrom.wsUpdateFromLocalFileSave);
				this.UpdateGlobalCache(wSLocalSave.WSCache);
				string str2 = "";
				this._applicationHelper.GetActiveDocumentFullName(ref str2, out obj);
				// The names are compared case-insensitively. The same name means the file was
				// saved in place, so its earlier saved state is restored. A new name for a
				// WorkSite original in external-editor or local mode closes the original.
				if (str.ToLower().Equals(str2.ToLower()))
				{
					LogHelper.Debug(string.Format("HandleLocalFileSaveAs - sOriFullName {0} SavedFileName {1}", str, str2));
					this._applicationHelper.SetActiveFileSaved(flag2);
					this._applicationHelper.EnableSaveActiveFile();
				}
				else if (this._fileUtil.IsWorkSiteDocument(str) && (this._enumApplicationMode == EnumApplicationMode.wsExternalEditor || this._enumApplicationMode == EnumApplicationMode.wsLocal))
				{
					// A preserve setting of 2 closes the original with undo-checkout. So does 1
					// when IsWorkSiteFileModified returns 0. For example, a setting of 1 with a
					// modified file takes the new-version close without undo-checkout.
					int preserveOldVersionInfo = this._miscUtils.GetPreserveOldVersionInfo();
					if (preserveOldVersionInfo == 2 || preserveOldVersionInfo == 1 && this._fileUtil.IsWorkSiteFileModified(str) == 0)
					{
						LogHelper.Debug(string.Format("HandleLocalFileSaveAs - close {0}", str));
						this.FileClose(str, this._fileUtil.IsReadOnly(str), true, true, true, false, false);
					}
					else
					{
						LogHelper.Debug(string.Format("HandleLocalFileSaveAs - close new version {0}", str));
						this.FileCloseNewVersion(str, this._fileUtil.IsReadOnly(str), false, true, true, false);
					}
				}
			}
			if (Cancel || !flag3)
			{
				this._applicationHelper.SetActiveFileSaved(flag2);
				this._applicationHelper.UpdateWindowCaption();
				LogHelper.Debug("Cancel == true || ret == false");
				return false;
			}
			return false;
		}

		/// <summary>
		/// Outside background printing, the file is closed at once with SyncFileModifyTime false.
		/// During background printing it is queued through the five-argument RequestClose, which
		/// drops bNewVersionOrDocument and the force-autoversion flag in favour of false. The
		/// clipboard reset is then requested regardless of application mode.
		/// </summary>
		protected virtual void FileCloseNewVersion(string strFileName, bool bReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_)
		{
			try
			{
				if (!this._applicationHelper.IsBackgroundPrint())
				{
					LogHelper.Debug(string.Format("FileCloseNewVersion - {0}", strFileName));
					this.FileClose(strFileName, bReadOnly, bUndoCheckout, bNewVersionOrDocument, bResetClipboard, boolForceAutoversionAfterClose_, false);
				}
				else
				{
					if (bResetClipboard)
					{
						this.RequireResetClipboardOnFileClose(strFileName);
					}
					this.RequestClose(strFileName, bReadOnly, bUndoCheckout, false, false);
				}
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				LogHelper.PublishException(ExceptionType.Critical, exception, string.Empty);
				string str = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", strFileName);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(str + Environment.NewLine, string.Concat(exception.GetType().ToString(), Environment.NewLine, exception.Message), ExceptionHelper.GetCompleteStackTrace(exception));
				}
			}
		}

		/// <summary>
		/// A null or empty target name returns false without calling the helper. The same holds for
		/// the overload that also takes the document object.
		/// </summary>
		internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, string FormatID)
		{
			if (NewFileName == null || NewFileName.Length == 0)
			{
				return false;
			}
			return this._applicationHelper.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID);
		}

		internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, string FormatID)
		{
			if (NewFileName == null || NewFileName.Length == 0)
			{
				return false;
			}
			return this._applicationHelper.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat, FormatID);
		}
	}
}
