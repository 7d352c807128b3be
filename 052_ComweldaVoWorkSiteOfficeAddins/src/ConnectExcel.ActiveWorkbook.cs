/*
 * Provides the Excel-specific document operations of the add-in's connection class, mostly working
 * on `m_xlApp` and its active workbook. It covers: warning before saves to text-like formats,
 * counting workbooks, detecting embedded or in-place workbooks, pasting a picture file through the
 * clipboard, saving by `Save` or `SaveAs`, building window captions, checking protected view
 * before saving, and finding auto-recovery files. When the user saves, `OnFileSave` handles only
 * blank or read-only workbooks. It calls `SaveBlankToWorkSite`, which asks the command manager for
 * a target, runs `CancelNoneNativeFileTypeSave`, saves with `SaveDocumentAs`, checks the document
 * in and then calls `UpdateWindowCaption`. The `handled` and `CancelDefault` flags tell the caller
 * whether Excel's own save should still run. COM references are released with `ComRelease` after
 * use.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using ExcelWSCommandManager = Com.weldaVo.WorkSiteOfficeAddins.WSCommandManager;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
namespace Com.weldaVo.WorkSiteOfficeAddins
{
	/// <summary>
	/// ConnectExcel
	/// </summary>
	public partial class ConnectExcel : IExcelAppEvents14, IDisposable
	{
		#region Emerge-created methods and accessors
		/// <summary>
		/// Returns true when the save should be cancelled. Only the twelve listed text-like formats
		/// prompt at all; any other format returns false without showing anything. A listed format
		/// needs two confirmations, OK on the first warning and Yes on the second; Cancel or No
		/// sets the result to true.
		/// </summary>
		internal virtual bool CancelNoneNativeFileTypeSave(int FileSaveAsType, string strFileName)
		{
			bool	bCancelled = false;
			switch(FileSaveAsType)
			{
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV:                    
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMac:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMSDOS:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVWindows:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlDIF:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlSYLK:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMac:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMSDOS:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlTextPrinter:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows:
				case (int) Microsoft.Office.Interop.Excel.XlFileFormat.xlUnicodeText:
					// The resource text holds literal backslash-n sequences, which are replaced
					// here with real line breaks before display.
					System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_NONNATIVE_FORMAT_WARNING1.Replace("\\n", System.Environment.NewLine),
						Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
						System.Windows.Forms.MessageBoxButtons.OKCancel,
						System.Windows.Forms.MessageBoxIcon.Warning);
					if(dr == DialogResult.Cancel)
					{
						bCancelled = true;
					}
					else
					{
						Microsoft.Office.Interop.Excel.XlFileFormat fileFormat = (Microsoft.Office.Interop.Excel.XlFileFormat)FileSaveAsType;
						// The inner switch covers the same twelve formats as the outer one, so
						// `sFormat` always gets a name here. `xlCSV` and `xlCSVWindows` share
						// `XL_CSV`, and `xlCurrentPlatformText` and `xlTextWindows` share
						// `XL_TEXT`.
						string sFormat = string.Empty;
						switch(fileFormat)
						{
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_CSV;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMac:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_CSV_MAC;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMSDOS:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_CSV_MSDOS;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVWindows:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_CSV;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_TEXT;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlDIF:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_DIF;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlSYLK:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_SYLK;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMac:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_TEXT_MAC;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMSDOS:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_TEXT_MSDOS;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextPrinter:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_TEXT_PRINTER;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_TEXT;
								break;
							case Microsoft.Office.Interop.Excel.XlFileFormat.xlUnicodeText:
								sFormat = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_UNICODETEXT;
								break;
						}

						// %1 becomes the target file name and %2 the localized format name. For
						// example, "Budget.csv" saved as `xlCSV` shows "Budget.csv" together with
						// the `XL_CSV` text.
						dr = System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.XL_NONNATIVE_FORMAT_WARNING2.Replace("\\n", System.Environment.NewLine).Replace("%1", strFileName).Replace("%2",sFormat),
							Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Information);

						if(dr == DialogResult.No)
						{
							bCancelled = true;
						}
					}
					break;
			}

			return bCancelled;
		}

		/// <summary>
		/// Returns the open workbook count when it is above zero. Otherwise it returns 0, first
		/// showing the given message with %1 replaced by the localized word for workbook. Passing
		/// null or an empty message suppresses the prompt.
		/// </summary>
		internal virtual int GetWorkbooksCount(string NoDocumentOpenedMeg)
		{
			if (m_xlApp.Workbooks.Count > 0)
				return m_xlApp.Workbooks.Count;
			if ((NoDocumentOpenedMeg != null) && (NoDocumentOpenedMeg.Length > 0))
			{
				System.Windows.Forms.MessageBox.Show(NoDocumentOpenedMeg.Replace("%1",Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_WORKBOOK), Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			return 0;
		}

		internal virtual bool IsOperatingInsideOtherContainer()
		{
			// With no workbooks there is nothing active to inspect. Any exception while reading or
			// casting `ActiveWorkbook` is swallowed, and the result is false.
			if (m_xlApp.Workbooks.Count == 0)
				return false;
			try
			{
				return IsOperatingInsideOtherContainer((Microsoft.Office.Interop.Excel._Workbook)m_xlApp.ActiveWorkbook);
			}
			catch { }
			return false;
		}

		internal virtual bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.Excel._Workbook Wb)
		{
			// A workbook counts as hosted by another container when Excel reports it as in-place.
			// The name test below also catches embedded workbooks that are not in-place.
			if (Wb == null)
			{
				return false;
			}
            if (Wb.IsInplace)
            {
                return true;
            }
            // An embedded workbook's name starts with the resource text.
            if (Wb.Name.IndexOf(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_WORKSHEETIN) == 0)
                return true;
			return false;
		}

		internal virtual void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
		{
			// Returns silently for a null file, for no open workbook, or (below) for a path that
			// does not exist on disk.
			if (wsFile == null)
				return;
			if (m_xlApp.Workbooks.Count == 0) return;
			if (File.Exists(wsFile.FullName))
			{
				try
				{
                    // Only this one operation value does anything; every other
                    // `EnumAttemptFileOperation` value leaves the sheet untouched.
                    if (enumAttemptFileOperation == (EnumAttemptFileOperation)EXCEL2007FORMATINDEX_XML2003_12)
					{
						object oTrue = true;
						object oFalse = false;
						Microsoft.Office.Interop.Excel.Worksheet objSheet;
						Image image=null;
						try
						{
							// `Image.FromFile` throws for files GDI+ cannot read as an image. That
							// case gets its own "not a picture" message instead of the generic
							// error below.
							image = Image.FromFile(wsFile.FullName);
						}
						catch
						{
							MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NOTAPICTURE, Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						// The picture reaches Excel through the clipboard. `Paste` with both
						// arguments missing puts it on the active sheet at its current selection.
						Clipboard.SetDataObject(image);
                        objSheet = (Microsoft.Office.Interop.Excel.Worksheet)m_xlApp.ActiveSheet;
                        objSheet.Paste(missing, missing);
                        objSheet.Select(oTrue);
                        System.Windows.Forms.Clipboard.Clear();	//try to avoid having the clipboard data preserved at this moment to minimize risk
						image.Dispose();
					}
				}
				catch (Exception ex)
				{
					Debug.Assert(ex != null);
					// Any other failure is logged and shown with the exception type, message and
					// full stack trace, naming the file in `ERROR_INSERTPICTURE`.
					LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
					string sMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
					using (new EnableThemingInScope(true))
					{
						WSMessageBox.Show(sMsg, 
                            string.Concat(ex.GetType().ToString(), Environment.NewLine, ex.Message), 
                            ExceptionHelper.GetCompleteStackTrace(ex));
					}
				}
			}
		}

		internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
		{
			// A null document makes the overload below fall back to the active workbook.
			return SaveDocumentWatchFormatInstalled(null, NewFileName, fileFormat);
		}

		internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
		{
			// Returns true only when the save and the release finish without an exception. Every
			// failure path shows a message and returns false.
			bool bStatus = false;
			object oFalse = false;
			object FileName = NewFileName;
			object oFormat = fileFormat;

			try
			{
				Microsoft.Office.Interop.Excel.Workbook objDoc = objDocument as Microsoft.Office.Interop.Excel.Workbook;
				if (objDoc == null)
				{
					objDoc = (Microsoft.Office.Interop.Excel.Workbook)m_xlApp.ActiveWorkbook;
					Debug.Assert(objDoc != null);
					if (LogHelper.IsDebugEnabled) LogHelper.Debug(string.Format("document to be closed is {0}", objDoc.FullName));
				}

				string strOldFileName = objDoc.FullName;

				// The compare ignores case because Windows paths do. The same path means a plain
				// in-place `Save`; a different path means `SaveAs` in `fileFormat`.
				if (string.Compare(objDoc.FullName, NewFileName, true) == 0)
				{
					LogHelper.Debug(string.Format("Before save '{0}' ", NewFileName));
					objDoc.Save();
					if (LogHelper.IsDebugEnabled) LogHelper.Debug(string.Format("After save '{0}' ", objDoc.FullName));
				}
				else
				{
					if (LogHelper.IsDebugEnabled) LogHelper.Debug(string.Format("save '{0}' as '{1}'", objDoc.FullName, NewFileName));

					// The arguments keep the access mode unchanged and pass false for `AddToMru`,
					// so the new file is not added to Excel's recent-files list.
					objDoc.SaveAs(NewFileName, oFormat, missing, missing, missing, missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, missing, oFalse, missing, missing, missing);

					if (LogHelper.IsDebugEnabled) LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
					// The file-in-use probe runs only when debug logging is on, because `&&` skips
					// it otherwise. It only writes log lines and never changes the result.
					if (LogHelper.IsDebugEnabled && _fileUtil.IsFileInUse(strOldFileName))
					{
						LogHelper.Debug(string.Format("*** document {0} is not released by Office app after save as new version.", strOldFileName));
						LogHelper.Debug(string.Format("file {0} is in use after save as op.", strOldFileName));
					}
				}

				ComRelease(objDoc);

				bStatus = true;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// Every COM error is published to the log before this method decides which message
				// to show.
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
				//currently used to detect excel error that indicates user chose to cancel save op in version dialog
				if (ex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
				{
					// After the warning, the target file `NewFileName` is removed through
					// `OnDeleteDoc`, which the log describes as a zero-byte server document. This
					// happens only when the target differs from the workbook's current name, so a
					// failed plain `Save` never deletes the open document.
					MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_SAVEAS_COMMAND_FAILED,
						Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

					Debug.Assert(_wsCmdMgr != null);
					LogHelper.Debug("attemp to remove the zero byte document from the server");

					Microsoft.Office.Interop.Excel.Workbook objDoc = objDocument as Microsoft.Office.Interop.Excel.Workbook;
					if (objDoc == null)
					{
						objDoc = (Microsoft.Office.Interop.Excel.Workbook)m_xlApp.ActiveWorkbook;
					}
					Debug.Assert(objDoc != null);
					if (string.Compare(objDoc.FullName, NewFileName, true) != 0)
					{
						_wsCmdMgr.OnDeleteDoc(NewFileName, objDoc, true);
					}
					ComRelease(objDoc);
				}
				else
				{
					using (new EnableThemingInScope(true))
					{
						// Other COM errors use the generic save-as message with %1 replaced by the
						// target name. `bStatus` stays false.
						string strErrMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
						WSMessageBox.Show(strErrMsg, 
                            string.Concat(ex.GetType().ToString(), Environment.NewLine, ex.Message), 
                            ExceptionHelper.GetCompleteStackTrace(ex));
					}
				}
			}
			catch (System.Exception ex)
			{
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					string strErrMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
					WSMessageBox.Show(strErrMsg, 
                              string.Concat(ex.GetType().ToString(), Environment.NewLine, ex.Message), 
                              ExceptionHelper.GetCompleteStackTrace(ex)); 
				}
			}

			LogHelper.Debug(string.Format("SaveDocumentWatchFormatInstalled - {0}", bStatus ? "succeeded" : "failed"));

			return bStatus;
		}

		internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
		{
			// Hands back the active workbook and its full name, or null and an empty string when
			// no workbook is active or it lives inside another container. Callers can tell an
			// embedded workbook from a normal one this way.
			Microsoft.Office.Interop.Excel.Workbook objWorkbook = m_xlApp.ActiveWorkbook;

			if (objWorkbook != null)
			{
				if (IsOperatingInsideOtherContainer(objWorkbook))
				{
					oFile = null;
					strFileName = "";
				}
				else
				{
					oFile = objWorkbook;
					strFileName = objWorkbook == null ? "" : objWorkbook.FullName;
				}
			}
			else
			{
				oFile = null;
				strFileName = "";
			}
			ComRelease(objWorkbook);
		}

		internal virtual string GetDocumentFullNameFromObject(object doc)
		{
			string	strFullFileName="";
			// This is a direct cast, so a non-workbook object throws `InvalidCastException`, while
			// null passes the cast and returns "".
			Microsoft.Office.Interop.Excel.Workbook objWorkbook = (Microsoft.Office.Interop.Excel.Workbook)doc;
			if (objWorkbook == null)
				return "";
			// An unsaved workbook has an empty `Path`, so only its name is returned (for example
			// "Book1"). With `Path` "C:\Docs", separator "\" and name "a.xlsx", the result is
			// "C:\Docs\a.xlsx".
			if (objWorkbook.Path.Length>0)
			{
				strFullFileName = objWorkbook.Path + objWorkbook.Application.PathSeparator + objWorkbook.Name;
			}
			else
			{
				strFullFileName = objWorkbook.Name;
			}
			return strFullFileName;
		}

		internal virtual string GetFirstOpenWorkSiteWorkbookName()
		{
			try
			{
				if (m_xlApp.Workbooks.Count > 0)
				{
					// Excel collections are indexed from 1, hence 1 to `Count` inclusive. The
					// first workbook whose custom name passes `IsWorkSiteDocument` wins; null is
					// returned if none does or on error.
					for (int i=1;i<=m_xlApp.Workbooks.Count;i++)
					{
                        object oIndex = i;
						Microsoft.Office.Interop.Excel.Workbook objDoc = m_xlApp.Workbooks.get__Default(oIndex);
						if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(objDoc)))
						{
							return GetCustomFullName(objDoc);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					string strErrMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_WORKSITEDOCOPEN;
					WSMessageBox.Show(strErrMsg, string.Concat(ex.GetType().ToString(), Environment.NewLine, ex.Message), ExceptionHelper.GetCompleteStackTrace(ex));
				}		
			}
			
			return null;
		
		}

		internal virtual string GetActiveDocumentDefaultDescription()
		{
			string	strDocDesc = null;
			try
			{
				// Returns an empty string with no active workbook, and null if an exception occurs
				// before the name is read.
				Microsoft.Office.Interop.Excel.Workbook objDoc = (Microsoft.Office.Interop.Excel.Workbook)(this.GetActiveWorkbook);
				if (objDoc == null)
					return string.Empty;
				strDocDesc = objDoc.Name;
				ComRelease(objDoc);

				// Only the last extension is cut: "Q3 Report.v2.xlsx" becomes "Q3 Report.v2". `idx
				// > 0` keeps a name such as ".xlsx" whole rather than returning an empty string.
				int idx = strDocDesc.LastIndexOf(".");
				if (idx > 0)
					strDocDesc = strDocDesc.Substring(0, idx);
            }
			catch (Exception ex)
			{
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
				using (new EnableThemingInScope(true))
				{
					string strErrMsg = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
					WSMessageBox.Show(strErrMsg, 
                        string.Concat(ex.GetType().ToString(), Environment.NewLine, ex.Message), 
                        ExceptionHelper.GetCompleteStackTrace(ex)); 
				}			
			}
			return strDocDesc;
		}

		internal virtual void UpdateWindowCaption(Microsoft.Office.Interop.Excel._Workbook Wb)
		{
			if (m_xlApp.Workbooks.Count > 0)
			{
				if (Wb == null)
					Wb = m_xlApp.ActiveWorkbook;
				// The title comes from the command manager's `OnOpenDocument`. An empty title
				// leaves the window caption as Excel set it.
				string strTitle = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, true);
				if (!string.IsNullOrEmpty(strTitle))
				{
					if (Wb.ReadOnly)
						strTitle += " [" + Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_READ_ONLY + "]";
					if (Wb.Excel8CompatibilityMode)
						strTitle += " [" + Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.COMPATIBILITY_MODE + "]";

					// Truncation happens after the read-only and compatibility tags are appended.
					// A long title can therefore lose those tags.
					if (strTitle.Length > MAX_EXCEL_CAPTION)
						strTitle = strTitle.Substring(0, MAX_EXCEL_CAPTION);

					Microsoft.Office.Interop.Excel.Windows wnds = (Microsoft.Office.Interop.Excel.Windows)Wb.Windows;
					if (wnds.Count > 0 || Wb.IsAddin)
					{
						// Window indexes are 1-based, so only the workbook's first window receives
						// the caption.
						Microsoft.Office.Interop.Excel.Window window = (Microsoft.Office.Interop.Excel.Window)wnds[1];
						window.Caption = strTitle;
						ComRelease(window);
						ComRelease(wnds);
					}
					ComRelease(wnds);
				}
			}
		}

		internal virtual bool IsActiveDocumentIn2007Format()
		{
			// No open workbook is treated as true, and any exception reading the format as false.
			if (m_xlApp.Workbooks.Count == 0) return true;
			try
			{
				Microsoft.Office.Interop.Excel.XlFileFormat eFileFormat =(Microsoft.Office.Interop.Excel.XlFileFormat)m_xlApp.ActiveWorkbook.FileFormat;
				// This is a numeric range check on the enum values, so any format whose value
				// falls between `xlExcel12` and `xlOpenXMLAddIn` counts as the 2007 family.
				if (eFileFormat >= Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel12 &&
					eFileFormat <= Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLAddIn)
					return true;
				return false;
			}
			catch { }
			return false;
		}

		internal virtual void OnPrintPreview(ref bool CancelDefault)
		{
			// `_bDisableFilePrint` is raised only while Excel's preview of the selected sheets
			// runs. It is reset after the try block, so an exception cannot leave it set.
			_bDisableFilePrint = true;

			try
			{
				object	oMissing = missing;
				m_xlApp.ActiveWindow.SelectedSheets.PrintPreview(oMissing);
			}
			catch { }

			_bDisableFilePrint = false;
			// `CancelDefault` is always set, because the preview was already shown here and
			// Excel's built-in command would otherwise show it a second time.
			CancelDefault = true;
		}

		internal virtual object GetOfficeObjectByFileName(string fileName)
		{
			object	objDoc = null;
			// The match on `FullName` ignores case and stops at the first hit. An empty name or no
			// match returns null.
			if (!string.IsNullOrEmpty(fileName))
			{
				foreach (Microsoft.Office.Interop.Excel.Workbook workbook in m_xlApp.Workbooks)
				{
					if (string.Compare(workbook.FullName, fileName, true) == 0)
					{
						objDoc = workbook;
						break;
					}
				}
			}
			return objDoc;
		}

		internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			// Excel 2010 and later must also pass the protected-view check. Older versions only
			// need at least one open workbook.
			if (MiscUtils.IsExcel2010OrLater(m_xlApp))
			{
				return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
			}
			else
			{
				if (GetWorkbooksCount(msgNoDocumentOpened) <= 0)
					return false;
				else
					return true;
			}
		}

		protected virtual bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			bool bSaveAllowed = true;
			// In protected view, saving is allowed only if `promptEnableEditing` is true, the user
			// clicks OK and `EnableSaving` succeeds. With `promptEnableEditing` false, `&&` skips
			// the prompt and saving is refused.
			if (Com.weldaVo.WorkSiteOfficeAddins.Patcher.ExcelO14Patcher.IsProtectedViewActivated(m_xlApp))
			{
				//prompt if the user wishes to enable editing
				if (promptEnableEditing && System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_PROTECTEDVIEW_SAVE,
					Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
					System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == DialogResult.OK)
				{
					if (false == Com.weldaVo.WorkSiteOfficeAddins.Patcher.ExcelO14Patcher.EnableSaving(m_xlApp))
					{
						bSaveAllowed = false;
					}
				}
				else
				{
					bSaveAllowed = false;
				}
			}
			else if (GetWorkbooksCount(msgNoDocumentOpened) == 0)
				bSaveAllowed = false;
			return bSaveAllowed;
		}

		protected virtual bool IsAutoRecoveryTurnedOn()
		{
			return false;
		}

		internal virtual int IsActiveDocument(object workbook)
		{
			// Returns -1 for a non-workbook or when reading `ActiveWorkbook` throws, 1 when it is
			// the active workbook, and 0 otherwise. The test compares object references, so the
			// same wrapper instance is needed for a match.
			int iActive = -1;
			Microsoft.Office.Interop.Excel.Workbook objWorkbook = workbook as Microsoft.Office.Interop.Excel.Workbook;
			if (objWorkbook != null)
			{
				try
				{
					if ((object)m_xlApp.ActiveWorkbook == (object)objWorkbook)
						iActive = 1;
					else
						iActive = 0;
				}
				catch { }
			}
			return iActive;
		}

        private bool IsAutoRecoveredFileExisted(Microsoft.Office.Interop.Excel._Workbook Wb)
		{
			// Returns false straight away for null, for workbooks with auto-recover off, and for
			// documents that `IsWorkSiteDocument` accepts.
			if (Wb == null)
				return false;

			if (!Wb.EnableAutoRecover)
				return false;

			if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
				return false;			// If it's a WorkSite doc, AutoSave will not occur

			bool bStatusUrl = false, bStatusName = false;

            //Read the registry for the XAR path
            string sAutoRecoveryPath = null;
            bool bKeepUnsaveChangesStatus = false;
            // The options key is built from `m_xlApp.Version` under HKEY_CURRENT_USER. If the key
            // is missing, `bKeepUnsaveChangesStatus` stays false and the method returns false.
            string sKeyFullPath = "Software\\Microsoft\\Office\\" + m_xlApp.Version + "\\Excel\\Options\\";
            using (Microsoft.Win32.RegistryKey xlregKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sKeyFullPath))
            {
                if (xlregKey != null)
                {
                    object oKeepUnsavedChanges = xlregKey.GetValue("KeepUnsavedChanges", 1 /*by default the auto recovery feature is assumed ON*/);
                    if (oKeepUnsavedChanges != null)
                    {
                        // `Convert.ChangeType` accepts the value whether it is stored as a DWORD
                        // or as a string such as "1". Any other number turns the check off.
                        if ((int)Convert.ChangeType(oKeepUnsavedChanges, typeof(int)) == 1)
                            bKeepUnsaveChangesStatus = true;
                    }
                    if (bKeepUnsaveChangesStatus)
                    {
                        //the value may be missing or empty, this is checked below
                        sAutoRecoveryPath = xlregKey.GetValue("AutoRecoverPath") as string;
                    }
                }
            }
            if (!bKeepUnsaveChangesStatus)
            {
                return false;
            }
            //If reg value is not specified or string is empty, default to "%appdata%\Microsoft\Excel\ "
            if (string.IsNullOrEmpty(sAutoRecoveryPath))
                sAutoRecoveryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                 "Microsoft\\Excel\\");

			//First find saved Autorecovery files
			if (Directory.Exists(sAutoRecoveryPath))
			{
				DirectoryInfo objADir = new DirectoryInfo(sAutoRecoveryPath);

				// For a saved workbook, the check looks for a subfolder named after the file
				// without its extension, with spaces written as %20. For example, "Sales
				// Plan.xlsx" matches a folder starting "Sales%20Plan".
				if (!string.IsNullOrEmpty(Wb.Path))
				{
					string sFileName = Path.GetFileNameWithoutExtension(Wb.Name).Replace(" ", "%20");
					foreach (DirectoryInfo subDir in objADir.EnumerateDirectories())
					{
						if (subDir.Name.StartsWith(sFileName))
						{
							bStatusUrl = true;
							break;
						}
					}
				}
				// This flag is set by any file starting "~ar" with extension ".xar" in the folder,
				// whichever workbook it belongs to.
				foreach (FileInfo fInfo in objADir.EnumerateFiles())
				{
					if (fInfo.Name.StartsWith("~ar") && (fInfo.Extension == ".xar"))
					{
						bStatusName = true;
						break;
					}
				}
			}

			// An unsaved workbook needs only a .xar file. A saved one needs both the matching
			// subfolder and a .xar file.
			if (string.IsNullOrEmpty(Wb.Path) && bStatusName)
				return true;

			if ((!string.IsNullOrEmpty(Wb.Path)) && (bStatusUrl && bStatusName))
				return true;

			return false;
		}

		internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
		{
			// Every early return leaves `CancelDefault` and `handled` untouched, so Excel's own
			// save proceeds. This covers protected view, no workbook, embedded, passive mode and
			// offline. A saved, writable workbook is never intercepted either.
			try
			{
				if (IsProtectedViewActivated()) return;

				if (m_xlApp.Workbooks.Count == 0) return;
				if (IsOperatingInsideOtherContainer((Microsoft.Office.Interop.Excel._Workbook)m_xlApp.ActiveWorkbook))
				{
					return;
				}
				if (_miscUtils.IsPassiveMode())
					return;

				if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eWorkSiteOffline) return;		// offline user
				// An empty `Path` means the workbook was never saved, so it is routed to the
				// new-document flow. A saved but read-only workbook goes to the local-file flow.
				if (string.IsNullOrEmpty(m_xlApp.ActiveWorkbook.Path))
				{                               // Blank document, DOCUMENT doesn't have to be there at 1st						
					SaveBlankToWorkSite((Microsoft.Office.Interop.Excel.Workbook)m_xlApp.ActiveWorkbook, ref CancelDefault, ref handled);
				}
				else if (m_xlApp.ActiveWorkbook.ReadOnly)
				{
					SaveLocalToWorkSite((Microsoft.Office.Interop.Excel.Workbook)m_xlApp.ActiveWorkbook, ref CancelDefault, ref handled);
				}
			}
			catch { }

		}

		internal virtual bool SaveBlankToWorkSite(Microsoft.Office.Interop.Excel.Workbook document, ref bool CancelDefault, ref bool handled)
		{
			// Both flags are set first, so Excel's own save stays suppressed unless a branch
			// resets them. If the connection is not online, both go back to false and Excel saves
			// normally.
			handled = true;
			CancelDefault = true;

			try
			{
				_wsCmdMgr.SnapConnect(false);
				EnumApplicationMode eMode = _wsCmdMgr.GetConnectionMode();
				if (eMode != EnumApplicationMode.eWorkSiteOnline)
				{
					CancelDefault = false;
					handled = false;
					return false;       // Not connected, outta here
				}

				// New, need to find WorkSite database
				WSFile newFile = new WSFile();
				newFile.FullName = document.FullName;
				newFile.Object = document;
				IWSCheckinDocument pWSCheckin = null;
				int iDefaultDoctype = -1;
				WSFile newDefault = new WSFile();
				bool bCancel = false;

                // This fills the check-in object, the default doctype and `newDefault`, the
                // server-side target file.
                bool bStatus = _wsCmdMgr.GetFilePathForNewDocument(newFile, ref pWSCheckin, ref iDefaultDoctype, ref newDefault, ref bCancel);

                newFile.Object = null;
                if (!bStatus || bCancel)
				{
					// On a failed lookup, Excel's save runs again. If the user cancelled,
					// `CancelDefault` keeps it suppressed.
					handled = false;	// Attempt to let user save as regualar file....
					CancelDefault = bCancel;
					return false;
				}

				// The Excel save format is derived from the doctype and the check-in's native file
				// type. Declining the format warning returns with both flags still true, so
				// nothing is saved.
				int fileSaveAsType = GetExcelWorkBookSaveFormat(iDefaultDoctype, pWSCheckin.NativeFileType);
				if (CancelNoneNativeFileTypeSave(fileSaveAsType, newDefault.Name))
				{
					return false;
				}
				bStatus = SaveDocumentAs(document, newDefault.FullName, fileSaveAsType);
				newFile.Object = null;
				if (!bStatus)
				{
					return false;        // Cancelled by user or some other condition... Please notice caller may want it cancelled as well
				}
				bool bChildGenerated = false;
				IWSCheckinDocument2 pWSCheckin2 = pWSCheckin as IWSCheckinDocument2;
				// The workbook is already saved under `newDefault`'s path at this point. A failed
				// check-in deletes the auxiliary files for that path and shows a fixed error.
				bool bCheckedin = pWSCheckin2.CheckinNewDocument(ref bChildGenerated);
				if (!bCheckedin)
				{
					_miscUtils.DeleteWorkSiteAuxiliarFiles(newDefault.FullName);
					MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}

				// Only after a successful check-in does the check-in object point at the new file.
				// The caption and UI are refreshed, the status-changed mark is cleared and the
				// global cache is updated from the check-in.
				pWSCheckin.ActiveFile = (IWSFile)newDefault;
					
				UpdateWindowCaption(null);
				_wsCmdMgr.OnStartUpdateUI();
				pWSCheckin.StatusChanged = false;
				_wsCmdMgr.UpdateGlobalCache(pWSCheckin.WSCache);
				return true;

			}
			catch (Exception ex)
			{
				// Exceptions leave `handled` and `CancelDefault` true, so Excel does not save the
				// workbook after this error message.
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
				MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

			return false;
		}

		internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.Excel.Workbook document, ref bool CancelDefault, ref bool handled)
		{
			// As in `SaveBlankToWorkSite`, both flags start true and are cleared only when the
			// connection is not online.
			handled = true;
			CancelDefault = true;

			try
			{
				_wsCmdMgr.SnapConnect(false);
				EnumApplicationMode	eMode = _wsCmdMgr.GetConnectionMode();
				if (eMode != EnumApplicationMode.eWorkSiteOnline)
				{
					CancelDefault = false;
					handled = false;
					return false;       // Not connected, outta here
				}
				WSFile newFile = new WSFile();
				newFile.FullName = document.FullName;
				newFile.Object = document;
				// The read-only state is copied so the overload knows the workbook cannot be
				// written in place.
				newFile.ReadOnly = document.ReadOnly;
				IWSCheckinDocument pWSCheckin=null;
				int iDefaultDoctype = -1;

				// A null check-in object and doctype -1 are passed to the six-argument overload,
				// which decides the result and may change both flags.
				return SaveLocalToWorkSite(document, newFile, pWSCheckin, iDefaultDoctype, ref CancelDefault, ref handled);
			}
			catch (Exception ex)
			{
				// Exceptions here are only logged, with no message box, and the method returns
				// false.
				LogHelper.PublishException(ExceptionType.iManException, ex, string.Empty);
			}

			return false;
		}

		#endregion

	}
}
