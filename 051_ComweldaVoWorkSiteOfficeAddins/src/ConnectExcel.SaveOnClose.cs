/*
 * Handles closing an Excel workbook: it decides whether the workbook needs saving, asks the user,
 * saves it either directly or through _wsCmdMgr, and then asks _wsCmdMgr to close it with
 * read-only and sync flags. SaveDirtyWorkbooks and CorporateFileCloseHelper are two close flows
 * that report back to the caller through the CanExcelClose, saved-flag and Cancel ref parameters.
 * When a close goes ahead, both flows end in RequestCloseBasedOnDocStatus. FileSaveOnClose uses
 * the 1/0/-1 result of EnableSaveActiveWorkbook to choose between doing nothing, saving as new
 * through _wsCmdMgr, or cancelling. The remaining helpers resolve full names, detect unsaved new
 * workbooks, warn about older multi-sheet formats and work out read-only status.
 */
#region Includes

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteAddinInterfaces.EX;
using Com.weldaVo.WorkSiteLib;
using System.IO;
using Rm = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources;

#endregion

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	public partial class ConnectExcel : IExcelAppEvents14, IDisposable
	{
		#region Virtual Methods

		/// <summary>
		/// Close flow for one workbook. The outcome is written to the ref flags: CanExcelClose says
		/// whether closing may continue, bSavedDoc says whether the document counts as saved, and
		/// Cancel stops the close. Every path that returns early sets these flags itself.
		/// </summary>
		protected virtual void SaveDirtyWorkbooks(ref bool CanExcelClose, ref bool bSavedDoc, Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
		{
			// The name is captured before any save so that a Save As done inside FileSaveOnClose
			// can be detected later by comparing it with the name after the save. It is null if
			// FullName throws.
			string workbookName = GetCustomFullName(Wb);
			#region Saving Document Conditions
			/*
			  Bug: 3984701 - [LDAP]Document saved in the local machine(outside default folder),\
			  prompts save changes on closing even if no changes are made
			 * Modified:Support the use of XL templates containing VBA macro
			*/
			if (Wb.Saved)
			{
				LogHelper.Debug("Workbook " + workbookName + " is NOT dirty");
			}
			else
			{
				LogHelper.Debug("Workbook " + workbookName + " is dirty. Prompt to save");
			}


		
			string log = "Excel::SaveDirtyWorkbooks";
			log += " - Workbook Name before save: " + workbookName;
			log += " - Is workbook Saved : " + Wb.Saved;
			LogHelper.Debug(log);

			// Dirty workbook: the user's answer (Yes, No or Cancel) picks one of the three
			// branches below.
			if (!Wb.Saved)// if document is NOT saved
			{
				DialogResult Response;
				// Add-in workbooks skip the prompt and are handled as if the user answered No.
				if (Wb.IsAddin)//Bug:4284532/To avoid save prompt on closing Excel Add-ins
				{
					Response = DialogResult.No;
				}
				else
				{
					try
					{
						// FileInfo is used only to get the bare file name for the prompt. If
						// GetCustomFullName returned null, the constructor throws, and the catch
						// below prompts with Wb.Name instead.
						FileInfo excelwbpath = new FileInfo(GetCustomFullName(Wb));
						// During shutdown, when an auto-recovered copy exists, the workbook is
						// treated as saved and closable without prompting, and no close request is
						// sent.
						if (IsAutoRecoveredFileExisted(Wb) && m_CloseFromShutDown)
						{
							Response = DialogResult.No;
							CanExcelClose = true;
							bSavedDoc = true;
							return;
						}
						else
						{
							Response = _miscUtils.WantToSaveThis(excelwbpath.Name, (IsAutoRecoveryTurnedOn() ? Rm.IDS_MSG_PROMPT_AUTORECOVERY : null));
						}

					}
					catch(Exception e)
					{
						LogHelper.PublishException(ExceptionType.Warn, e, string.Empty);
						Response = _miscUtils.WantToSaveThis(Wb.Name, (IsAutoRecoveryTurnedOn() ? Rm.IDS_MSG_PROMPT_AUTORECOVERY : null));
					}
				}
				if (Response == DialogResult.Yes)
				{
					LogHelper.Debug("User has selected YES in the save prompt");
					// save document
					FileSaveOnClose(Wb, ref Cancel);

					// modifying this part of code to ensure that in case VBA development, we do handle the auto versioning.
					if (LogHelper.IsDebugEnabled)
					{
						log = "Excel::SaveDirtyWorkbooks - After FileSaveOnClose";
						log += " - Workbook Name : " + GetCustomFullName(Wb);
						log += " - Is workbook saved : " + Wb.Saved;
						LogHelper.Debug(log);
					}
					// If the save was cancelled or Excel still reports the workbook as dirty,
					// Excel must stay open and the close request is skipped.
					if (Cancel || (!Wb.Saved))
					{
						CanExcelClose = false;
						bSavedDoc = false;
						return;
					}
					else
					{
						CanExcelClose = true;
						bSavedDoc = true;
					}
					log = "Excel::SaveDirtyWorkbooks";
					log += " FileNameBeforeSave {0} " + workbookName;
					LogHelper.Debug(log);
					// send infobar info
					bool bSyncFileModifyTime;
					// A case-insensitive ordinal compare, so "C:\a\Book.xlsx" and "c:\a\book.xlsx"
					// count as the same file and the sync flag stays false. A Save As to a new
					// path makes the names differ and turns the sync on.
					if (String.Compare(workbookName, GetCustomFullName(Wb), StringComparison.OrdinalIgnoreCase) != 0) //File name changed because of Save as.
					{
						bSyncFileModifyTime = true;
					}
					else
					{
						bSyncFileModifyTime = false;	
					}

					bool bSavedSuccessful;
					// For Save as
					if (_fileUtil.NewVersionRecord(Wb.FullName, workbookName))
					{
						// The read-only flag passed here is true if either Excel or _fileUtil
						// reports the original name as read-only.
						_wsCmdMgr.RequestClose(workbookName, (Wb.ReadOnly || _fileUtil.IsReadOnly(workbookName)), true, false, false, true, false);//The last parameter (accountForActiveXControlsInMacros) being passed as true for Save as WorkSite DM operation
						bSavedSuccessful = true;
					}
					else
					{
						log = "Excel::SaveDirtyWorkbooks";
						log += " - Handle Auto versioning";
						LogHelper.Debug(log);
						// When no new version record matches, auto versioning decides success, and
						// it may also set Cancel.
						bSavedSuccessful = _wsCmdMgr.HandleAutoVersioning(Wb, workbookName, ref Cancel);
						log = "Excel::SaveDirtyWorkbooks";
						log += " - Is AutoVersioning Succeeded : " + bSavedSuccessful;
						LogHelper.Debug(log);
					}
					if (bSavedSuccessful)
					{
						// we need to reset dirty flag for the worksite document internally so that the workbook closes without displaying save prompt when user closes the workbook for the second time.
						RequestCloseBasedOnDocStatus(ref Wb, bSyncFileModifyTime);
					}
					else
					{
						// A failed version step keeps Excel open and marks the document as not
						// saved.
						CanExcelClose = false;
						bSavedDoc = false;
						return;
					}
				}
				else if (Response == DialogResult.No)
				{
					LogHelper.Debug("User has selected NO in the save prompt");
					// An existing auto-recovered copy means the discarded changes still exist
					// elsewhere, so the document is not reported as saved.
					if (IsAutoRecoveredFileExisted(Wb))
					{
						bSavedDoc = false;
					}
					else
					{
						bSavedDoc = true;
					}
					CanExcelClose = true;

					// Bug 3827764: Changes are discarded and message is displayed on close
					if (LogHelper.IsDebugEnabled)
					{
						// This check only writes a log line and does not change any flag.
						int modifyTimeComparison = _fileUtil.IsWorkSiteFileModified(GetCustomFullName(Wb));
						if (modifyTimeComparison < 1)
						{
							LogHelper.Debug("#5***Changes are discarded by the user and the workbook is not saved earlier "+ GetCustomFullName(Wb));
						}
					}
					// The last argument forces auto versioning after close even though the user
					// discarded the changes.
					RequestCloseBasedOnDocStatus(ref Wb, false, true);
				}
				else //cancel clicked
				{
					// no need to close either the Excel or the particular workbook
					CanExcelClose = false;
					bSavedDoc = false;
					// Cancel tells the caller to abort closing this workbook as well as Excel.
					Cancel = true;
					return;
				}
			}
			else // document is saved
			{
				CanExcelClose = true;
				LogHelper.Debug("close the document silently.");
				bSavedDoc = true;
				// An already clean workbook still goes through auto versioning under its current
				// full name. A failure there blocks the close.
				bool bSavedSuccessful = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName, ref Cancel);
				log = "Excel::SaveDirtyWorkbooks";
				log += " - Is AutoVersioning Succeeded : " + bSavedSuccessful;
				LogHelper.Debug(log);
				if (bSavedSuccessful)
				{
					// we need to reset dirty flag for the worksite document internally so that the workbook closes without displaying save prompt when user closes the workbook for the second time.
					RequestCloseBasedOnDocStatus(ref Wb,false);
				}
				else
				{
					CanExcelClose = false;
					bSavedDoc = false;
				}
			}

			#endregion
		}

		/// <summary>
		/// Saves a dirty workbook on close. EnableSaveActiveWorkbook returns 1 (saved, or the
		/// failure was already reported), 0 (no path or read-only, so save as new through
		/// _wsCmdMgr) or -1 (save failed, so restore the flag and cancel).
		/// </summary>
		protected virtual void FileSaveOnClose(Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
		{
			Microsoft.Office.Interop.Excel.XlFileFormat xlFileFormat;
			System.Int32 _winRes;
			string workbookName = GetCustomFullName(Wb);
			xlFileFormat = Wb.FileFormat;
			
			//Bug# 4223438:Prevent the save & DM/add-in install for all native file formats below excel 97 File format check.
			if (CancelNoneNativeFileTypeSave((int)xlFileFormat,workbookName))
			{
				LogHelper.Debug("CancelNoneNativeFileTypeSave is true");
				return;
			}
			// The Saved flag is captured before the save attempt so it can be put back if that
			// attempt fails.
			System.Boolean boolSavedState = (Wb).Saved;
			LogHelper.Debug(" Before EnableSaveActiveWorkbook in FileSaveClose()");
			
			_winRes = EnableSaveActiveWorkbook(Wb);

			if (_winRes == 0)
			{
				WSFile wsFileWorkBook = new WSFile();
				wsFileWorkBook.FullName = GetCustomFullName(Wb);
				wsFileWorkBook.ReadOnly = (Wb).ReadOnly;
				wsFileWorkBook.Object = Wb;
				bool bCancelSave = false;
				if(LogHelper.IsDebugEnabled)
				{
					LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite", wsFileWorkBook.FullName));
				}
				// Runs only when the workbook has no disk path or is read-only. The document is
				// handed to _wsCmdMgr with a check-in-and-keep-checked-out disposition, and Cancel
				// may be set by that call.
				_wsCmdMgr.SaveToWorkSiteOnClose(wsFileWorkBook, EnumCheckinDisposition.CheckinOption_CheckinKeepCheckedout, 0, null, 0, ref bCancelSave, ref Cancel);

			}
			else if (_winRes == -1)
			{
                System.Windows.Forms.MessageBox.Show(Rm.IDS_FILE_CLOSE_WARNING, Rm._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				(Wb).Saved = boolSavedState;
				// A failed save cancels the close so that the user's changes are not lost.
				Cancel = true;
				if(LogHelper.IsDebugEnabled)
				{
					LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", Wb.FullName));
				}
			}
		}

		protected virtual void SaveAsExcelWorkbookWithFormatChecks(Microsoft.Office.Interop.Excel.Workbook Wb, string strFileName, Microsoft.Office.Interop.Excel.XlFileFormat lFileFormat, bool boolPerformExcelFormatChecks)
		{
		
		}

		/// <summary>
		/// Alternate close flow. It saves through SaveExcelWorkbookWithFormatChecks instead of
		/// _wsCmdMgr, and only does auto versioning and close requests when
		/// _fileUtil.IsWorkSiteDocument is true for the path.
		/// </summary>
		protected virtual void CorporateFileCloseHelper(ref bool CanExcelClose, ref bool isWorkbookSaved, ref Microsoft.Office.Interop.Excel._Workbook Wb, ref bool Cancel)
		{
			bool bSuccessSaved;
			string workbookName = Wb.FullName;
			#region Saving Document Conditions
			/*
			 * Modified:Support the use of XL templates containing VBA macro
			*/

			if (!Wb.Saved)// if document is NOT saved
			{
				DialogResult Response;
				if (Wb.IsAddin)
				{
					Response = DialogResult.No;//Pl dont prompt on Save changes before closing the Add-in

				}
				else
				{
					try
					{
						FileInfo excelwbpath = new FileInfo(GetCustomFullName(Wb));
						Response = _miscUtils.WantToSaveThis(excelwbpath.Name,(IsAutoRecoveryTurnedOn() ? Rm.IDS_MSG_PROMPT_AUTORECOVERY : null));
					}
					catch
					{
						Response = _miscUtils.WantToSaveThis(Wb.Name, (IsAutoRecoveryTurnedOn() ? Rm.IDS_MSG_PROMPT_AUTORECOVERY : null));
					}
				}
				// OK is accepted as well as Yes, so either answer starts a save.
				if (Response == DialogResult.Yes || Response == DialogResult.OK)//Bug:3574020- Windows Vista: Changes should be saved if the user chooses Save on saving a doc
				{
					// A workbook whose name has no directory separator, such as "Book1", has never
					// been saved. The method returns with Cancel set to false and leaves the other
					// ref flags as the caller passed them.
					if (IsDocumentNew(GetCustomFullName(Wb)))
					{
						Cancel = false;
						return;
					}
					SaveExcelWorkbookWithFormatChecks(Wb, Wb.FileFormat, true);
					// SaveExcelWorkbookWithFormatChecks reports errors itself and does not throw,
					// so the Saved flag is the only sign of whether it succeeded.
					if (Wb.Saved)
					{
						CanExcelClose = true;
						isWorkbookSaved = true;
						//For WorkSite Workbook, handle auto versioning.
						if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
						{
							bSuccessSaved = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName,ref Cancel);
							if (bSuccessSaved)
							{
								RequestCloseBasedOnDocStatus(ref Wb, false);
							}
							else
							{
								CanExcelClose = false;
								isWorkbookSaved = false;
							}
						}

					}
					else
					{
						CanExcelClose = false;
						isWorkbookSaved = false;
					}

				}
				else if (Response == DialogResult.No)
				{
					//corporate file

					//[6.8.05] The doc was not saved by user, so no need to update saved status, processed right the way out.
					CanExcelClose = true;
					// Same rule as in SaveDirtyWorkbooks: an existing auto-recovered copy means
					// the document is not reported as saved.
					if (IsAutoRecoveredFileExisted(Wb))
					{
						isWorkbookSaved = false;
					}
					else
					{
						isWorkbookSaved = true;
					}
					if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
					{
						RequestCloseBasedOnDocStatus(ref Wb, false, true);
					}
				}
				else if (Response == DialogResult.Cancel)
				{
					CanExcelClose = false;
					isWorkbookSaved = false;
					Cancel = true;
					return;
				}
			}
			else // document is saved
			{
				//For patch fixes
				CanExcelClose = true;
				isWorkbookSaved = true;
				if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
				{
					bSuccessSaved = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName, ref Cancel);
					if (bSuccessSaved)
					{
						RequestCloseBasedOnDocStatus(ref Wb, false);
					}
					else
					{
						CanExcelClose = false;
						isWorkbookSaved = false;
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Brings Excel's read-only flag into line with the file attribute on disk before asking
		/// _wsCmdMgr to close. When the file exists, the disk attribute wins. When it does not
		/// exist, Excel's flag is used as is.
		/// </summary>
		protected virtual void RequestCloseBasedOnDocStatus(ref Microsoft.Office.Interop.Excel._Workbook Workbook, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_ = false)
		{
			bool bIsReadOnly = Workbook.ReadOnly;
			string strFullPath = GetCustomFullName(Workbook);
			if (!bIsReadOnly)
			{
				// Example: Excel says writable but the file carries the ReadOnly attribute, so the
				// close is sent as read-only and the modify-time sync is forced on.
				if (File.Exists(strFullPath) && ((File.GetAttributes(strFullPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
				{
					bIsReadOnly = true;
					bSyncFileModifyTime = true;//syncing the file modify time to false will display recheckout IB
				}
			}
			else
			{
				// Example: Excel says read-only but the file on disk is writable, so the close is
				// sent as writable.
				if (File.Exists(strFullPath) && ((File.GetAttributes(strFullPath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly))
				{
					bIsReadOnly = false;
				}
			}
			_wsCmdMgr.RequestClose(strFullPath, bIsReadOnly, false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
		}
		


		/// <summary>
		/// Saves with optional checks for older formats. If the user cancels either warning,
		/// nothing is saved. COM failures from SaveAs are shown in a message box and swallowed, so
		/// callers must check the Saved flag afterwards.
		/// </summary>
		protected virtual void SaveExcelWorkbookWithFormatChecks(Microsoft.Office.Interop.Excel._Workbook objWorkbookToSave_, Microsoft.Office.Interop.Excel.XlFileFormat xlFileFormat, bool boolPerformFormatChecks_)
		{
			bool boolCancelSaveAs = false;
			Microsoft.Office.Interop.Excel.XlFileFormat lngFormatForSave = xlFileFormat;
			Microsoft.Office.Interop.Excel.XlFileFormat lngDefaultFormat;
			bool boolWarnOfLatestFormatWarningIssued = false;
			#region Save Document under checked conditions
			if (boolPerformFormatChecks_)
			{
				// This may change lngFormatForSave to xlWorkbookNormal, so the check that follows
				// uses the adjusted format.
				boolWarnOfLatestFormatWarningIssued = WarnOfLatestFormat(objWorkbookToSave_, ref lngFormatForSave);
				boolCancelSaveAs = WarnOfMultipleSheetIncompatibilities(objWorkbookToSave_, lngFormatForSave); // sets boolCancelSaveAs to retain state
			}
			if (!(boolWarnOfLatestFormatWarningIssued || boolCancelSaveAs))
			{
				// When the format is unchanged, a plain Save is used, with DefaultSaveFormat set
				// to that format for the duration of the Save and then restored.
				if (lngFormatForSave == objWorkbookToSave_.FileFormat)
				{
					lngDefaultFormat = m_xlApp.DefaultSaveFormat;
					m_xlApp.DefaultSaveFormat = lngFormatForSave;
					if (LogHelper.IsDebugEnabled)
					{
						LogHelper.Debug(string.Format("Before save with FormatChecks '{0}' ", objWorkbookToSave_.FullName));
					}
					objWorkbookToSave_.Save();
					if (LogHelper.IsDebugEnabled)
					{
						LogHelper.Debug(string.Format("After save with FormatChecks DefaultFormat '{0}' ", lngDefaultFormat.ToString()));
					}
					m_xlApp.DefaultSaveFormat = lngDefaultFormat;
				}
				else
				{
					//Bug#4154634.
					try
					{
						// When the format changed, SaveAs is called with the same path and the new
						// format, and the file is not added to the recent-files list.
						objWorkbookToSave_.SaveAs(objWorkbookToSave_.FullName, lngFormatForSave, missing, missing, missing, missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, missing, false, missing, missing, missing);
					}
					catch (System.Runtime.InteropServices.COMException e)
					{
						//Bug 3962355
						if (e.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
						{
                            System.Windows.Forms.MessageBox.Show(e.Message, Rm._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else if (e.ErrorCode !=  0)
						{
                            System.Windows.Forms.MessageBox.Show(e.Message, Rm._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}

			}
			#endregion
		}
		protected virtual bool WarnOfMultipleSheetIncompatibilities(Microsoft.Office.Interop.Excel._Workbook objWorkbookToCheck_, Microsoft.Office.Interop.Excel.XlFileFormat lngPreviousFormat_)
		{
			
			bool boolCancelSaveAsDataLoss= false;
			// Only workbooks with more than one sheet are checked. Single-sheet workbooks never
			// prompt and always return false.
			if (objWorkbookToCheck_.Sheets.Count > 1)
			{
				switch (lngPreviousFormat_)
				{
					case (Microsoft.Office.Interop.Excel.XlFileFormat)EXCEL2007FORMATINDEX_TEXT_MSDOS:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel3:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel4:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
						{
							System.Windows.Forms.DialogResult useResponse = System.Windows.Forms.MessageBox.Show(Rm.IDS_SAVEASWITH_MULTIPLESHEETS, Rm._WORKSITE, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
							// Returns true only when the user picks Cancel in the OK/Cancel box.
							if (useResponse == DialogResult.Cancel)
							{
								boolCancelSaveAsDataLoss = true;
							}
							break;
						}
				}
			}

			return boolCancelSaveAsDataLoss;
		}
		
		/// <summary>
		/// For multi-sheet workbooks in the listed older formats, the user is asked whether to
		/// switch formats. Yes switches the ref format to xlWorkbookNormal, No keeps it, and Cancel
		/// returns true so that the caller skips the save.
		/// </summary>
		protected virtual bool WarnOfLatestFormat(Microsoft.Office.Interop.Excel._Workbook objWorkbookToSave_, ref Microsoft.Office.Interop.Excel.XlFileFormat lngFormatToSave_)
		{
			bool boolRequestForceSave = false;
			if (objWorkbookToSave_.Sheets.Count > 1)
			{
				switch (lngFormatToSave_)
				{
					case (Microsoft.Office.Interop.Excel.XlFileFormat)EXCEL2007FORMATINDEX_TEXT_MSDOS:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel3:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel4:
						{
							string format = "";
							if (lngFormatToSave_ == (Microsoft.Office.Interop.Excel.XlFileFormat)EXCEL2007FORMATINDEX_TEXT_MSDOS)
							{
								format = Rm.XL_EXCEL2;
							}
							else if (lngFormatToSave_ == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel3)
							{
								format = Rm.XL_EXCEL3;
							}
							else if (lngFormatToSave_ == Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel4)
							{
								format = Rm.XL_EXCEL4;
							}

							System.Windows.Forms.DialogResult useResponse;
							string mess = Rm.IDS_WARNOFLATESTFORMAT;
							// "%1" becomes the workbook name and "%2" becomes the label chosen
							// above for the old format.
							mess = mess.Replace("%1", objWorkbookToSave_.Name);
							mess = mess.Replace("%2", format);


							useResponse = System.Windows.Forms.MessageBox.Show(mess, Rm._WORKSITE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
							if (useResponse == DialogResult.Cancel)
							{
								boolRequestForceSave = true;
							}
							else if (useResponse == DialogResult.Yes)
							{
								lngFormatToSave_ = Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal;
							}
							break;
						}
				}
			}
			

			return boolRequestForceSave;
		}
		/// <summary>
		/// Returns the workbook's FullName, or null when reading it throws, in which case the
		/// exception is logged as a warning.
		/// </summary>
		protected virtual string GetCustomFullName(Microsoft.Office.Interop.Excel._Workbook objWorkbookForFullName)
		{
			string sFullName=null;
			try
			{
				sFullName = objWorkbookForFullName.FullName;
			}
			catch(Exception e)
			{
				LogHelper.PublishException(ExceptionType.Warn, e, string.Empty);
			}
			return (sFullName);
		}
		/// <summary>
		/// Treats a name with no directory separator as a new, unsaved workbook. For example,
		/// "Book1" gives true and a full path such as "C:\x\a.xlsx" gives false.
		/// </summary>
		protected virtual bool IsDocumentNew(string strFileName)
		{
			bool bIsNew = false;
			if (strFileName.IndexOf(Path.DirectorySeparatorChar) >= 0)
			{
				//this is a full name. So this is not new upcoming document
				bIsNew = false;
			}
			else
			{
				//this is a Book1,2,.. file name. So this is a new document
				bIsNew = true;
			}
			return (bIsNew);
		}
		#endregion

		#region Properties
		//default setting - active workbook
		internal virtual Object GetActiveWorkbook
		{
			get
			{
				Object obj = null;
				if (m_xlApp != null)
				{
					// The Count check means ActiveWorkbook is read only when at least one workbook
					// is open. Otherwise the property returns null.
					if ((m_xlApp).Workbooks.Count > 0)
					{
						obj = (m_xlApp).ActiveWorkbook;
					}
				}
				return obj;
			}
		}
		#endregion

		internal virtual int EnableSaveActiveWorkbook()
		{
			// If the active object is not a workbook, the "as" cast gives null, and the overload
			// below returns 1.
			return EnableSaveActiveWorkbook(GetActiveWorkbook as Microsoft.Office.Interop.Excel._Workbook);
		}
		internal virtual int EnableSaveActiveWorkbook(Microsoft.Office.Interop.Excel._Workbook wb)
		{
            int iExcptionCode = 0;
            int iResult = EnableSaveActiveWorkbook(wb, ref iExcptionCode);
            // When the save fails or is cancelled with this specific COM code, the method reports
            // 1, so FileSaveOnClose does nothing further. The message box for that case has
            // already been shown.
            if (iExcptionCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
            {
                return 1;
            }
            else
            {
                return iResult;
            }
            
		}
      
        /// <summary>
        /// Saves the workbook in place and returns 1 when it is null or ends up saved, 0 when it
        /// has no path or is read-only, and -1 when it is still dirty or an error occurred. The COM
        /// error code is passed back through excptnCode.
        /// </summary>
        internal virtual int EnableSaveActiveWorkbook(Microsoft.Office.Interop.Excel._Workbook wb,ref int excptnCode)
		{
			Microsoft.Office.Interop.Excel._Workbook wbLocal = null;
			string full_path;
			string log;
			try
			{
                wbLocal = wb;
                LogHelper.Debug(string.Format("Inside EnableSaveActiveWorkbook Workbook name {0}", wb == null ? "" : wb.FullName));
				if(wbLocal == null)
					return 1;
				full_path = GetCustomFullName(wbLocal);
                LogHelper.Debug(string.Format("Inside EnableSaveActiveWorkbook CustomFullName {0}", full_path));
				// An empty Path means the workbook has never been saved to disk. Both that case
				// and the read-only cases are left for the save-as-new path.
				if((wbLocal.Path == "") || wbLocal.ReadOnly || _fileUtil.IsReadOnly(full_path))
				{
					LogHelper.Debug("return EnableSaveActiveWorkbook");
					return 0;
				}
				log = " In EnableSaveActiveWorkbook Before Save (): FullName " + full_path;
				LogHelper.Debug(log);
				wbLocal.Save();
				log = " In EnableSaveActiveWorkbook After Save() : Saved Flag " + wbLocal.Saved;
				LogHelper.Debug(log);

				Microsoft.Office.Interop.Excel.XlFileFormat xlFileFormat;
				xlFileFormat = wbLocal.FileFormat;

				// For the text and CSV formats listed, the Saved flag is forced to true after
				// Save, so a CSV workbook returns 1 instead of -1.
				switch (xlFileFormat)
				{
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlSYLK:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlDIF:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMac:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMSDOS:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMac:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVWindows:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMSDOS:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextPrinter:
					case Microsoft.Office.Interop.Excel.XlFileFormat.xlUnicodeText:
						wbLocal.Saved = true;
						break;
				}
				if (wbLocal.Saved)
					return 1;

				return -1;
			}
			catch (System.Runtime.InteropServices.COMException comExcptn)
			{
                excptnCode = comExcptn.ErrorCode;
                if (comExcptn.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
				{
                    MessageBox.Show(Rm.IDS_SAVE_OPERATION_FAILURE, Rm._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					LogHelper.PublishException(ExceptionType.Warn, comExcptn, string.Empty);
                    string msgString2 = Rm.ERROR_DOCSAVE.Replace("%1", (wbLocal == null) ? string.Empty : wbLocal.FullName);//Bug:3596702-"Replacing"ERROR_DOCSAVE String from LocalizableStrings Resource file with Source File Name
					using (new EnableThemingInScope(true))
					{
						WSMessageBox.Show(msgString2 + Environment.NewLine, comExcptn.GetType().ToString() + Environment.NewLine + comExcptn.Message, ExceptionHelper.GetCompleteStackTrace(comExcptn));
					}
				}
			}
			catch (Exception exc)
			{
				LogHelper.PublishException(ExceptionType.Warn, exc, string.Empty);

				string msgString1 = Rm.ERROR_DOCSAVE.Replace("%1", (wbLocal == null) ? string.Empty : wbLocal.FullName);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(msgString1 + Environment.NewLine, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
				}
			}

			// Reached only after one of the catch blocks has run.
			return -1;
		}

        /// <summary>
        /// Determines if the given file is Read Only or not.
        /// This is needed as the Migrated Document is not always Read Only.
        /// If it were then this function would not be not needed.
        /// </summary>
        /// <param name="filePathToCheck"></param>
        /// <returns></returns>
        internal virtual bool FileReadOnly(string filePathToCheck)
        {
            // The default of true means any exception makes the file count as read-only.
            bool bFileReadOnly = true;//bug:4119393 -If exception occurs setting read only true cause it should be read-only checkout if we can't determine the exact attribute

            try
            {
                //the read only functionality
                if (_fileUtil.IsReadOnly(filePathToCheck))
                {
                    bFileReadOnly = true;
                }
                else
                {
                    //#3784536:File Check out fails for a particular file type
                    string strShortFileName = Path.GetFileName(filePathToCheck);
                    Microsoft.Office.Interop.Excel.Workbook objWorkbook = null;
                    try
                    {
                        // Looks the workbook up by file name in the open Workbooks collection. If
                        // it is not open, the lookup throws, which is treated as not open and
                        // therefore writable.
                        objWorkbook = m_xlApp.Workbooks[strShortFileName];
                    }
                    catch
                    {
                        objWorkbook = null;
                    }

                    if (objWorkbook != null)
                    {
                        bFileReadOnly = objWorkbook.ReadOnly;
                    }
                    else
                    {
                        // A workbook that is not open in Excel and not read-only according to
                        // _fileUtil is treated as writable.
                        bFileReadOnly = false;
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(ExceptionType.Warn, exc, string.Empty);

                string msgString1 = Rm.ERROR_FILEREADONLY.Replace("%1", filePathToCheck);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(msgString1 + Environment.NewLine, exc.GetType().ToString() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }

            return (bFileReadOnly);
        }
	}
}
