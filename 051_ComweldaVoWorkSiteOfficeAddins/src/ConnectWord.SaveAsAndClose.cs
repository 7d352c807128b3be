/*
 * Routes Word's save-a-copy and document-close events through WorkSite. SaveLocalDocumentAs asks
 * the command manager how to save. It then hands off to SaveWorkSiteReplaceOriginal or to
 * SaveLocalAsNewVersion, which writes the document to a new path through SaveDocumentAs and checks
 * that file in. OnCloseDocument filters out cases the add-in skips, then sends blank, WorkSite and
 * read-only documents to their own close handlers. Each handler prompts the user, saves, and
 * either calls RequestClose or sets CancelClose. The handlers share the ref flags: handled is set
 * back to false when the add-in steps aside, such as when the connection mode is not Active after
 * SnapConnect.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
	using System;
	using System.Diagnostics;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Com.weldaVo.WorkSiteAddinInterfaces;
	using Com.weldaVo.WorkSiteLib;
	using Com.weldaVo.WorkSiteOfficeAddins.Properties;
	using Extensibility;
	using Microsoft.Office.Core;
	using Microsoft.Office.Interop.Word;
	using Office = Microsoft.Office.Core;

	public partial class ConnectWord : DWordApplicationEvents, IDisposable
	{
		#region word event handle for "Save A Copy In WorkSite"

		/// <summary>
		/// The command is claimed up front by setting both flags to true, and it is handed back to
		/// Word only when the connection is not Active. A cancel in the option dialog returns with
		/// both flags still true, so Word's own save-as does not run either. Dispositions other
		/// than Revise and NewVersion fall through with nothing saved, and exceptions are logged
		/// and swallowed with the flags left true.
		/// </summary>
		internal virtual void SaveLocalDocumentAs(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
		{
			handled = true;
			CancelDefault = true;

			try
			{
				_wsCmdMgr.SnapConnect(false);
				EnumApplicationMode e = _wsCmdMgr.GetConnectionMode();
				if (e != EnumApplicationMode.Active)
				{
					CancelDefault = false;
					handled = false;
					return;
				}
				WSFile wsDoc = new WSFile();
				wsDoc.FullName = document.FullName;
				wsDoc.Object = document;
				wsDoc.ReadOnly = document.ReadOnly;

				IWSCheckinDocument wsCheckinDoc = null;
				int lSaveAsTypesIndex = -1;
				bool canceled = false;
				EnumCheckinDisposition disp = _wsCmdMgr.GetDocumentSaveAsOption(wsDoc, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref canceled);
				if (canceled)
				{
					// Drops the Word document reference held by wsDoc before leaving.
					wsDoc.Object = null;
					return;
				}
				if (disp == EnumCheckinDisposition.ckdpo_Revise)
				{
					SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
				}
				else if (disp == EnumCheckinDisposition.ckdpo_NewVersion)
				{
					// check in the opened document as a new version
					SaveLocalAsNewVersion(document, wsDoc, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
				}
			}
			catch (System.Exception ex)
			{
				LogHelper.PublishException(ExceptionType.AddinRoot, ex, string.Empty);
			}
		}

		/// <summary>
		/// Returns true only when both the save-as to the chosen path and the check-in succeed.
		/// Every failure returns false, after a log entry or a message box.
		/// </summary>
		internal virtual bool SaveLocalAsNewVersion(Microsoft.Office.Interop.Word.Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			handled = true;
			CancelDefault = true;

			try
			{
				WSFile wsnewfile = new WSFile( );

				bool canceled = false;
				// wsCheckinDoc and lSaveAsTypesIndex are passed by ref and may be updated by the
				// dialog, and the updated index drives the format choice below. A failed dialog or
				// a user cancel both end here.
				if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsnewfile, ref canceled) || canceled)
				{
					wsCurrentFile.Object = null;
					return false;				
				}
				// The Word format code is derived from the chosen save-as type index together with
				// the check-in document's native file type.
				int fileFormat = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
				bool bResult = SaveDocumentAs(document, wsnewfile.FullName, fileFormat);
				// The document reference is released whether or not the save succeeded.
				wsCurrentFile.Object = null;
				if (!bResult)
					return false;

				IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

				canceled = false;
				bool ret = wsCheckinDoc2.CheckinNewVersion(ref canceled);
				if (!ret)
				{
					// At this point SaveAs has already retargeted the document to the new path, so
					// the file stays saved locally there and only its auxiliary files are removed.
					_miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
					string prompt = @"New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
					MessageBox.Show(string.Format(prompt, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return false;
				}
				// These steps run only after a successful check-in. They record the local save
				// time for the new path, make it the active file, refresh the caption and UI,
				// clear the status flag and push the cache to the global cache.
				_wsCmdMgr.SetLastLocalSavedTime(wsnewfile.FullName);
				wsCheckinDoc.ActiveFile = wsnewfile;
				UpdateWindowCaption(null);
				_wsCmdMgr.OnStartUpdateUI();
				wsCheckinDoc.StatusChanged = false;
				_wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
				return true;
			}
			catch (Exception ex)
			{
				LogHelper.PublishException(ExceptionType.AddinRoot, ex, string.Empty);
			}
			return false;
		}

		#endregion

		/// <summary>
		/// For protected view, an empty Documents collection, a document inside another container,
		/// or an invisible document, the handler returns with handled true and CancelClose
		/// untouched. Passive mode and NoWeldaVo mode instead set handled to false. Any exception
		/// sets CancelClose so the document stays open.
		/// </summary>
		internal virtual void OnCloseDocument(_Document Doc, ref bool CancelClose, ref bool handled)
		{
			handled = true;
			try
			{
				if (IsProtectedViewActivated())
				{
					return;
				}
				if (m_wdApp.Documents.Count == 0)
					return;
				if (IsOperatingInsideOtherContainer(Doc))
					return;
				if (_miscUtils.IsPassiveMode())
				{
					handled = false;
					return;
				}
				else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.NoWeldaVo)
				{
					handled = false;
					return;
				}
				if (!IsDocumentVisible(Doc))
				{
					return;
				}

				// An empty Path means the document was never saved to disk. The WorkSite test
				// comes before the read-only test, so a read-only WorkSite document goes to
				// CloseWorkSiteDocument. A writable local document matches no branch and closes
				// with no add-in action.
				if (string.IsNullOrEmpty(Doc.Path))
				{
					CloseBlankDocument(Doc, ref CancelClose, ref handled);
				}
				else if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
				{
					CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
				}
				else if (Doc.ReadOnly)
				{
					CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
				}
			}
			catch (System.Exception ex)
			{
				LogHelper.PublishException(ExceptionType.AddinRoot, ex, string.Empty);
				CancelClose = true;
			}
		}


		#region document close event handle

		/// <summary>
		/// Only unsaved blank documents are handled. Cancel keeps the document open, and No marks
		/// it Saved so it closes without saving. Yes or OK saves to WorkSite and requests the
		/// close, while a failed or canceled save cancels the close. Any other dialog result does
		/// nothing.
		/// </summary>
		internal virtual void CloseBlankDocument(_Document Doc, ref bool CancelClose, ref bool handled)
		{
			if (Doc.Saved)
			{
				return;
			}

			_wsCmdMgr.SnapConnect(false);

			EnumApplicationMode e = _wsCmdMgr.GetConnectionMode();
			if (e != EnumApplicationMode.Active)
			{
				handled = false;
				return;
			}

			// The auto-recovery notice is passed to the prompt only when auto-recovery is on;
			// otherwise the argument is null.
			DialogResult saveThisDoc = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);

			if (saveThisDoc == DialogResult.Cancel)
			{
				CancelClose = true;
				return;
			}
			else if (saveThisDoc == DialogResult.No)
			{
				Doc.Saved = true;
				return;
			}
			else if (saveThisDoc == DialogResult.Yes || saveThisDoc == DialogResult.OK)
			{
				bool canceled = false;
				if (!SaveBlankToWorkSite(Doc as Microsoft.Office.Interop.Word.Document, ref canceled, ref handled))
				{
					CancelClose = true;
					return;
				}

				_wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
			}
		}

		/// <summary>
		/// Follows the same prompt flow as CloseBlankDocument, but saves through
		/// SaveLocalToWorkSite.
		/// </summary>
		internal virtual void CloseReadonlyDocument(_Document Doc, ref bool CancelClose, ref bool handled)
		{
			if (Doc.Saved)
			{
				return;
			}

			_wsCmdMgr.SnapConnect(false);

			EnumApplicationMode e = _wsCmdMgr.GetConnectionMode();
			if (e != EnumApplicationMode.Active)
			{
				handled = false;
				return;
			}

			DialogResult saveThisDoc = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);

			if (saveThisDoc == DialogResult.Cancel)
			{
				CancelClose = true;
				return;
			}
			else if (saveThisDoc == DialogResult.No)
			{
				Doc.Saved = true;
				return;
			}
			else if (saveThisDoc == DialogResult.Yes || saveThisDoc == DialogResult.OK)
			{
				bool canceled = false;
				if (!SaveLocalToWorkSite(Doc as Microsoft.Office.Interop.Word.Document, ref canceled, ref handled))
				{
					CancelClose = true;
					return;
				}

				_wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
			}
		}

		/// <summary>
		/// Unsaved documents go through the save prompt. A saved document is checked in as a new
		/// version only when the preserve-old-version option is 1, the new-version flag is not off,
		/// and IsWorkSiteFileModified returns a positive value. Options are refreshed and the close
		/// is requested only after these steps succeed.
		/// </summary>
		internal virtual void CloseWorkSiteDocument(_Document Doc, ref bool CancelClose, ref bool handled)
		{
			_wsCmdMgr.SnapConnect(false);

			EnumApplicationMode e = _wsCmdMgr.GetConnectionMode();
			if (e != EnumApplicationMode.Active)
			{
				handled = false;
				return;
			}

			if (!Doc.Saved)
			{
				CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);

				// CloseModifiedWorkSiteDocument sets CancelClose on Cancel or on a failed save,
				// and returning here skips RequestClose.
				if (CancelClose)
					return;
			}
			else
			{
				if ((_miscUtils.GetPreserveOldVersionInfo() == 1) && !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
				{
					bool canceled = false;
					if (_fileUtil.IsWorkSiteFileModified(Doc.FullName) > 0)
					{
						if (!SaveWorkSiteAsNewVersion(Doc as Microsoft.Office.Interop.Word.Document, ref canceled, ref handled))
						{
							CancelClose = true;
							return;
						}
					}
				}
			}

			_miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());

			if (_miscUtils.IsCostRecoveryEnabled())
			{
				SetCostRecoveryCaption(Doc);
			}

			_wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
		}

		/// <summary>
		/// On Yes or OK the save path depends on the document. A read-only document is saved as a
		/// new WorkSite document. When the preserve-old-version rules apply it is saved as a new
		/// version. Otherwise a plain Doc.Save writes over the current file.
		/// </summary>
		internal virtual void CloseModifiedWorkSiteDocument(_Document Doc, ref bool CancelClose, ref bool handled)
		{
			DialogResult saveThisDoc = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);

			if (saveThisDoc == DialogResult.Cancel)
			{
				CancelClose = true;
				return;
			}
			else if (saveThisDoc == DialogResult.No)
			{
				// *** workaround for word, because there is a bug in word's save:
				// we discard the changes here after user opted not to save it.
				if (((Doc.InlineShapes.Count > 0) || (Doc.Fields.Count > 0) || (Doc.Shapes.Count > 0)) && !Doc.Saved)
				{
					UpdateLinks(Doc.FullName, EnumUpdateFrom.Close);
					// need call OnCloseLinks to remove hyperlink to floating image files
					_wsCmdMgr.OnCloseLinks(Doc.FullName, Doc);
					object missing = System.Type.Missing;
					try
					{
						// Assigns the full range text to itself, and any failure is swallowed so
						// that Undo and the Saved flag below still run.
						Doc.Range(ref missing, ref missing).Text = Doc.Range(ref missing, ref missing).Text;
					}
					catch
					{
					}
					Doc.Undo(ref missing);
					// Marking the document Saved stops Word from prompting again as the close goes
					// ahead.
					Doc.Saved = true;
					return;
				}
				// ***

				Doc.Saved = true;
				return;
			}
			else if (saveThisDoc == DialogResult.Yes || saveThisDoc == DialogResult.OK)
			{
				if (Doc.ReadOnly)
				{
					bool canceled = false;

					if (!SaveWorkSiteAsNewDocument(Doc as Microsoft.Office.Interop.Word.Document, ref canceled, ref handled))
					{
						CancelClose = true;
						return;
					}
				}
				else if ((_miscUtils.GetPreserveOldVersionInfo() == 1) && !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
				{
					bool canceled = false;

					if (!SaveWorkSiteAsNewVersion(Doc as Microsoft.Office.Interop.Word.Document, ref canceled, ref handled))
					{
						CancelClose = true;
						return;
					}
				}
				else
				{
					Doc.Save();
				}
			}
		}

		/// <summary>
		/// Returns true only if SaveAs completes without throwing. A COM error equal to
		/// ERR_COMMAND_FAILED shows a short message, other COM errors show the message plus the
		/// exception text, and any other exception shows WSMessageBox with the full stack trace.
		/// All are logged and return false.
		/// </summary>
		internal virtual bool SaveDocumentAs(Microsoft.Office.Interop.Word.Document document, string NewFileName, int fileFormat)
		{
			bool result = false;
			object null_value = false;
			object newfilename = NewFileName;
			object format = fileFormat;

			try
			{
				string origPath = document.FullName;
				// Links are updated only when the target differs from the current path, compared
				// case-insensitively. For example, saving C:\A.docx as c:\a.docx skips the update.
				if (String.Compare(origPath, NewFileName, true) != 0)
					UpdateLinks(document.FullName, EnumUpdateFrom.SaveAs);

				string str = _miscUtils.GetOptionValue("INTEGRATION", "MaintainCompatibilityWith97And2003", null);
				// Convert runs only when the MaintainCompatibilityWith97And2003 option exists,
				// parses to 0, and FileFormatCodeIs2007In2007 accepts the format. A non-numeric
				// option value makes Convert.ToInt32 throw, which lands in the general catch and
				// returns false.
				if ((!string.IsNullOrEmpty(str)) && Convert.ToInt32(str) == 0 && FileFormatCodeIs2007In2007(fileFormat))
					document.Convert();

				// The fifth argument is Word's AddToRecentFiles, passed as false through
				// null_value.
				document.SaveAs(ref newfilename, ref format, ref missing, ref missing, ref null_value, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
				LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
				// An original file still locked after SaveAs is only logged and does not fail the
				// save.
				if (_fileUtil.IsFileInUse(origPath))
					LogHelper.Debug(string.Format("*** document {0} is not released by Word after save as.", origPath));
				result = true;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				LogHelper.PublishException(ExceptionType.AddinRoot, ex, string.Empty);
				if (ex.ErrorCode == ERR_COMMAND_FAILED)
				{
					MessageBox.Show(LocalizableResources.IDS_SAVEAS_COMMAND_FAILED, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					using (new EnableThemingInScope(true))
					{
						string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
						MessageBox.Show(message + Environment.NewLine + ex.ToString(), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			catch (System.Exception ex)
			{
				LogHelper.PublishException(ExceptionType.AddinRoot, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
					WSMessageBox.Show(message, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
				}
			}
			return result;
		}
		#endregion

		/// <summary>
		/// After a conversion, the active document is saved as a new version when it is a WorkSite
		/// document and the preserve-old-version rules apply. The result and any exception are
		/// ignored.
		/// </summary>
		internal virtual void OnPostActionConvert()
		{
			try
			{
				if (_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName) && (_miscUtils.GetPreserveOldVersionInfo() == 1) && !_miscUtils.IsNewVersionFlagOff(m_wdApp.ActiveDocument.FullName))
				{
					bool flag = true;
					bool handled = true;
					SaveWorkSiteAsNewVersion(m_wdApp.ActiveDocument, ref flag, ref handled);
				}
			}
			catch
			{
			}
		}
	}
}
