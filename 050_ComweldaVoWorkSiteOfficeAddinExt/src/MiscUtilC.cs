/*
 * Supplies helper members for an Office add-in that works with documents held in a document store.
 * It builds portable checkout paths and file names, picks which local file to open when offline,
 * maps application modes and classifies files. It also retargets linked OLE objects and fields in
 * Word, Excel and PowerPoint when a linked source moves. Link retargeting cuts a link string down
 * to its file part with JustFileOfLink, marks the new source so it is not checked in during the
 * relink, then clears that mark. Column widths persist as "position|width" strings under a
 * current-user registry key, written by SetColumnWidth and read by GetColumnWidth.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

using Microsoft.Office.Interop.Excel;
using iPortable;
using IMAN = Com.Jaldenex.WorkSite.weldaVo;
using IDlg = Com.Jaldenex.Worksite.iIntegrationDlg;
using Jaldenex.Worksite.Common;
using OFFICE = Microsoft.Office.Core;
using Com.Jaldenex.Worksite.IManExProfile;
using System.Runtime.InteropServices.ComTypes;
#region "Misc Functions"

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        private string GetNewPortableCheckoutPath(object objDocument)
        {
            return Path.Combine(GetPortableDirectory() + GetPartialWorkSitePathFromFile(objDocument), GetWorkSiteFileName(objDocument));
        } // GetNewPortableCheckoutPath()

        /// <summary>
        /// Uses the same layout as GetNewPortableCheckoutPath but is rooted at "&lt;drive&gt;:\"
        /// plus PORTABLE_DIR, so drive C yields C:\ followed by PORTABLE_DIR and then
        /// \DB\U\123_2.docx.
        /// </summary>
        private string GetPortableCheckoutPath(object objDocument)
        {
            return Path.Combine(GetPortableDrive() + ":" + Path.DirectorySeparatorChar + PORTABLE_DIR + GetPartialWorkSitePathFromFile(objDocument), GetWorkSiteFileName(objDocument));
        } // GetPortableCheckoutPath()

        /// <summary>
        /// Returns the segment with a separator on both sides, so callers can concatenate it
        /// directly between a base directory and a file name. Input that is not an IManDocument
        /// yields an empty string.
        /// </summary>
        private string GetPartialWorkSitePathFromFile(object objDocument)
        {
            
            IMAN.IManDocument imanDoc = objDocument as IMAN.IManDocument;
            if (imanDoc != null)
                return Path.DirectorySeparatorChar + imanDoc.Database.Name + Path.DirectorySeparatorChar + imanDoc.Database.Session.UserID + Path.DirectorySeparatorChar;
            else
                return "";
        } // GetPartialWorkSitePathFromFile()

        /// <summary>
        /// Builds "number_version.extension" from the trimmed parts, e.g. number 123, version 2 and
        /// extension " docx " give "123_2.docx". Any object that is not an NRTDocument gives an
        /// empty string.
        /// </summary>
        private string GetWorkSiteFileName(object objDocument)
        {
            IMAN.NRTDocument wsDoc = objDocument as IMAN.NRTDocument;
            if (wsDoc != null)
                return wsDoc.Number.ToString().Trim() + "_" + wsDoc.Version.ToString().Trim() + "." + wsDoc.Extension.Trim();
            else
                return "";
        } // GetWorkSiteFileName()

        private string GetIPAddress()
        {
            // Resolves the local host name and returns the first address of its entry as text.
            // Which address family comes first depends on the order DNS returns, and an empty
            // address list makes the indexer throw IndexOutOfRangeException.
            string strHostName = System.Net.Dns.GetHostName();
            IPHostEntry oIPHostEntry = Dns.GetHostEntry(strHostName);
            return oIPHostEntry.AddressList[0].ToString();
        } //GetIPAddress()

        // Redim
        internal static Array Redim(Array sourceArray, int size)
        {
            // Creates a new array of the same element type and copies the first min(old, new)
            // elements. Shrinking 5 elements to 3 keeps items 0 to 2, while growing 3 to 5 leaves
            // the last two at the element type's default. The source array is not modified, and a
            // negative size makes CreateInstance throw.
            int oldSize = sourceArray.Length;
            Array dest = Array.CreateInstance(sourceArray.GetType().GetElementType(), size);
            int preserveLength = Math.Min(oldSize, size);
            if (preserveLength > 0)
            {
                Array.Copy(sourceArray, dest, preserveLength);
            }
            return dest;
        } // Redim()

        // DocumentsAreSame
        internal bool DocumentsAreSame(object objDoc1, object objDoc2)
        {
            // Two objects count as the same document only when both are IManDocument, their
            // numbers match and their database names match ignoring case. Versions are not
            // compared, so two versions of one document are reported as the same.
            Com.Jaldenex.WorkSite.weldaVo.IManDocument ImanDoc1 = objDoc1 as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
            Com.Jaldenex.WorkSite.weldaVo.IManDocument ImanDoc2 = objDoc2 as Com.Jaldenex.WorkSite.weldaVo.IManDocument;

            if (ImanDoc1 != null
                && ImanDoc2 != null
                && ImanDoc1.Number == ImanDoc2.Number
                && string.Compare(ImanDoc1.Database.Name, ImanDoc2.Database.Name, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            else
                return false;
        } // DocumentsAreSame()

        // portableOpenDlg_OnCancel
        private void portableOpenDlg_OnCancel(object pMyInterface)
        {
            // Copies the chosen command and document list from the dialog into the shared fields
            // _lCmdSelected and _selDocs. The OK handler does the same, so callers read these
            // fields after the dialog closes whichever button ended it.
            IDlg.PortableDocOpenDlg openDlg = pMyInterface as IDlg.PortableDocOpenDlg;
            if (openDlg != null)
            {
                _lCmdSelected = openDlg.CommandSelected;
                _selDocs = openDlg.DocumentList;
            }
        } // portableOpenDlg_OnCancel()

        // portableOpenDlg_OnOK
        private void portableOpenDlg_OnOK(object pMyInterface)
        {
            // Identical to the cancel handler; a sender that is not a PortableDocOpenDlg leaves
            // both fields untouched.
            IDlg.PortableDocOpenDlg openDlg = pMyInterface as IDlg.PortableDocOpenDlg;
            if (openDlg != null)
            {
                _lCmdSelected = openDlg.CommandSelected;
                _selDocs = openDlg.DocumentList;
            }
           
        } // portableOpenDlg_OnOK()

        /// <summary>
        /// Chooses the local file for an operation on an NRTDocument and returns null for any other
        /// object. Except on save-as, an echo document uses its stored local path and a normal one
        /// uses its checkout path, and an existing checkout file is returned writable. When no such
        /// file exists, which is always so on save-as where the path stays null, a copy is fetched
        /// to a temporary location. The result is then a writable WSFile if that copy exists,
        /// otherwise null.
        /// </summary>
        internal WSFile HandleOfflineFileOperation(object objDocument, WSFile activeFile, EnumAttemptFileOperation enumAttFileOps, ref bool Cancel)
        {
            WSFile docFile = null;

            // If Document is actually an Nrt Object, then proceed else just revert back.

            IMAN.NRTDocument objNRTDoc = objDocument as IMAN.NRTDocument;

            if (objNRTDoc == null)
                return null;

            string strLocalPath = null;
            bool boolReadOnly = false;

            if (enumAttFileOps != EnumAttemptFileOperation.eSaveAs)
            {
                // Local checked out file takes care of the following situations
                // 1. When don't need to checkout the document again
                // 2. When Worksite disconnected;
                if (IsDocumentEcho(objDocument))
                {
                    // The local path attribute is read for echo documents on every non-save-as
                    // operation and may come back null or empty.
                    strLocalPath = objNRTDoc.GetAttributeByID(IMAN.AttributeID.imProfileAttrLocalPath) as string;
                    // Only an open runs the in-use guard and the echo-specific open; other
                    // operations go straight to the empty-path check.
                    if (enumAttFileOps == EnumAttemptFileOperation.eOpen)
                    {
                        //check file copied after document conversion in Word2010.
                        if (System.IO.File.Exists(strLocalPath) && _fileUtil.IsFileInUse(strLocalPath) && string.Compare(strLocalPath, activeFile.FullName, StringComparison.OrdinalIgnoreCase)==0 && activeFile.ReadOnly)
                        {
                        // is a copy
                            MessageBox.Show(LocalizableResources.IDS_FILE_READONLY_INUSE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // Refuses the open, after telling the user, when the local file
                            // exists, is in use, has the same path as the active file and that
                            // file was opened read-only.
                            return null;
                        }

                        // When PortableOpenEchoDocument returns false, the local path is used as
                        // is with the read-only flag that call set. When it returns true, control
                        // falls through to the shared export step below, which reuses the local
                        // file if it exists.
                        if (!PortableOpenEchoDocument(objNRTDoc, ref boolReadOnly))
                        {
                            docFile = new WSFile();
                            docFile.FullName = strLocalPath;
                            docFile.ReadOnly = boolReadOnly;
                            return docFile;
                        }
                    }
                    // An echo document without a local path attribute cannot be located here, so
                    // the method throws instead of going on to fetch a temporary copy.
                    if (string.IsNullOrEmpty(strLocalPath))
                        throw new Exception(LocalizableResources.IDS_MSG_INFO18 + "HandleOfflineFileOperation");
                }
                else
                { // Normal clause
                    // Non-echo documents use the checkout path. If that file exists it is returned
                    // writable; otherwise the path is only tested again below and then replaced by
                    // a temporary location.
                    strLocalPath = objNRTDoc.CheckoutPath;

                    if (System.IO.File.Exists(strLocalPath))
                    {
                        //check file copied after document conversion in Word2010.
                        if (enumAttFileOps == EnumAttemptFileOperation.eOpen && _fileUtil.IsFileInUse(strLocalPath) && string.Compare(strLocalPath, activeFile.FullName, StringComparison.OrdinalIgnoreCase) == 0 && activeFile.ReadOnly)
                        {
                            // is a copy
                            MessageBox.Show(LocalizableResources.IDS_FILE_READONLY_INUSE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // Applies the same in-use, read-only guard as the echo branch. Here
                            // the eOpen test is part of the condition because this branch runs for
                            // every non-save-as operation.
                            return null;

                        }

                        docFile = new WSFile();
                        docFile.FullName = strLocalPath;
                        docFile.ReadOnly = false;
                        return docFile;

                    }
                }
            }

            // Housekeeping if the file is not already exported ...
            if (!System.IO.File.Exists(strLocalPath))
            {
                // Reached on save-as, when PortableOpenEchoDocument handled an echo open, or when
                // the local or checkout file is missing. File.Exists returns false for a null
                // path, so save-as always fetches a fresh copy.
                strLocalPath = GetTemporaryLocation(objNRTDoc);
                objNRTDoc.GetCopy(strLocalPath, IMAN.GetCopyOptions.imGetCopyOptionsDefault);

            }

            // If the copy does not appear on disk, docFile stays null and the caller receives
            // null.
            if (System.IO.File.Exists(strLocalPath))
            {
                docFile = new WSFile();
                docFile.FullName = strLocalPath;
                docFile.ReadOnly = false;
            }

            return docFile;
        } // HandleOfflineFileOperation()

        // IsDocumentEcho
        internal bool IsDocumentEcho(object objDocument)
        {
            // True only for a CustomDocument flagged as echo; any other object, including null, is
            // not echo.
            CustomDocument customDoc = objDocument as CustomDocument;
            return customDoc != null && customDoc.IsEchoDocument;
        } // IsDocumentEcho()

        internal EnumApplicationMode GetApplicationModeFromAppMode(EnumApplicationMode defaultMode)
        {
            // Online and offline are cast by underlying value, so those members must share their
            // numbers in both enums. Disconnected-online maps to kDisconnectedMode and
            // connected-offline maps to kConnectedMode. Any other host mode returns defaultMode
            // unchanged.
            EnumApplicationMode wsAppMode = defaultMode;

            Com.Jaldenex.Worksite.iManExt.enumAppMode appMode = _wsApp.ApplicationMode;

            if (appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.amOnline || appMode == Com.Jaldenex.Worksite.iManExt.enumAppMode.amOffline)
            {
                wsAppMode = (EnumApplicationMode)appMode;
            }
            else if (appMode ==  Com.Jaldenex.Worksite.iManExt.enumAppMode.amDisconnectedOnline)
                wsAppMode = EnumApplicationMode.kDisconnectedMode;
            else if (appMode ==  Com.Jaldenex.Worksite.iManExt.enumAppMode.amConnectedOffline)
                wsAppMode = EnumApplicationMode.kConnectedMode;

            return wsAppMode;
        } // GetApplicationModeFromAppMode()

        // *****************************************
        // Microsoft.Word Specific Functions - BEGIN
        public string JustFileOfLink(string strFileToTrim)
        {
            // Reduces an OLE link string to its file part in three steps: it keeps the text after
            // the first '|' (only when '|' is not the first character), then the text before the
            // first '!', then trims surrounding single quotes. For example,
            // Excel.Sheet.12|C:\x\book.xlsx!Sheet1!R1C1 becomes C:\x\book.xlsx, and a plain path
            // passes through unchanged.
            string strReturnString = strFileToTrim;
            if (strReturnString.Contains("|"))
            {
                int intFilePathPos = strReturnString.IndexOf("|");
                if (intFilePathPos > 0)
                {
                    strReturnString = strReturnString.Substring(intFilePathPos + 1, strReturnString.Length - intFilePathPos - 1);
                }
            }
            if (strReturnString.Contains("!"))
            {
                strReturnString = strReturnString.Substring(0, strReturnString.IndexOf("!"));
            }
            // When a quote remains, the quotes around the file part are removed.
            if (strReturnString.Contains("'"))
            {
                strReturnString = strReturnString.Trim('\'');
            }
            return strReturnString;
        }

        public string ToYesNo(bool boolBoolean)
        {
            // Returns the localized yes or no resource string for display.
            string strReturn = string.Empty;
            if (boolBoolean)
            {
                strReturn = LocalizableResources.IDS_YES;
            }
            else
            {
                strReturn = LocalizableResources.IDS_NO;
            }
            return strReturn;
        }

        /// <summary>
        /// Retargets every Word link that points at the old source file to the new file. It returns
        /// true once all three passes (floating shapes, inline shapes, fields) complete. It returns
        /// false when the old and new file names are equal ignoring case, or when an error occurs.
        /// Any exception outside the inner try is swallowed.
        /// </summary>
        public bool ChangeWordLinkSource(string strOldLinkSource, string strNewLinkSourceFilename, Microsoft.Office.Interop.Word.Document objContainerDocument)
        {
            //Returns true if link changed, if not return false.
            bool boolReturn = false;
            string strLinkSourceName;
            string strLinkFilename;
            string strOldLinkFileName;
            object objDisplayAsIcon;
            string strLinkType;
            object objMissing;

            try
            {
                // Raised first so code reading UpdateInProgress can tell that a link update is
                // under way; the outer finally lowers it on every path.
                UpdateInProgress = true;

                strLinkSourceName = string.Empty;
                strLinkFilename = string.Empty;
                strOldLinkFileName = string.Empty;

                objMissing = System.Type.Missing;

                //Need to append the full path to the file, otherwise Word will try to break the link when it does not find the file
                //Intervoven WorkSite Portable does not change the name of the portable document but rather what directory it is in
                //When Word cannot find the document it ask that the location be updated
                strOldLinkFileName = JustFileOfLink(strOldLinkSource);

                // Nothing is done when the link already names the new file, and this branch
                // returns false without touching the document.
                if ((strOldLinkFileName.Equals(strNewLinkSourceFilename, StringComparison.OrdinalIgnoreCase) != true))
                {
                    try
                    {
                        // Marks the new source as not to be checked in for the duration of the
                        // relink; the inner finally clears the mark even if a pass fails.
                        _fileUtil.SetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                        //Process all the shapes which contain linkd OLE objects
                        foreach (Microsoft.Office.Interop.Word.Shape objShape in objContainerDocument.Shapes)
                        {
                            // Floating shapes are retargeted in place by setting SourceFullName.
                            // Only linked OLE shapes whose full source equals the old file name
                            // match.
                            if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject && objShape.LinkFormat.Type == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE && objShape.LinkFormat.SourceFullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                objShape.LinkFormat.SourceFullName = strNewLinkSourceFilename;
                            }
                        }

                        //Process all the inline shapes which contain linked OLE objects
                        System.Collections.Generic.List<Microsoft.Office.Interop.Word.Range> rnLinksToFix = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Range>();
                        strLinkType = string.Empty;
                        objDisplayAsIcon = null;

                        foreach (Microsoft.Office.Interop.Word.InlineShape objInlineShape in objContainerDocument.InlineShapes)
                        {
                            // Inline linked OLE objects are removed and rebuilt instead: their
                            // range is kept, and their source name and DisplayAsIcon value are
                            // read before deletion. These variables are overwritten at each match,
                            // so the display setting of the last match is applied to every rebuilt
                            // object.
                            if (objInlineShape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject && (int)objInlineShape.LinkFormat.Type == (int)Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE && objInlineShape.LinkFormat.SourceFullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                strLinkType = objInlineShape.LinkFormat.SourceName;
                                objDisplayAsIcon = objInlineShape.OLEFormat.DisplayAsIcon;
                                rnLinksToFix.Add(objInlineShape.Range);
                                objInlineShape.Delete();
                            }
                        }

                        // Rebuilds only when at least one inline object matched, which also
                        // ensures objDisplayAsIcon was assigned before it is cast to bool.
                        if (rnLinksToFix.Count > 0)
                        {
                            object objClassType = System.Type.Missing;
                            // Missing leaves the class, icon path, icon index and label to Word's
                            // defaults unless the icon branch below fills them.
                            object objFilename = strNewLinkSourceFilename;
                            object objLink = true;
                            object objIconPath = System.Type.Missing;
                            object objIconIndex = System.Type.Missing;
                            object objIconLabel = System.Type.Missing;

                            // For icon display, LinkHelperClass supplies the icon file and index
                            // for the new file. The label becomes the description of the document
                            // whose ID GetDocumentIDFromPRF finds for that file; without an ID or
                            // a document, the label stays Missing.
                            if ((bool)objDisplayAsIcon)
                            {
                                Com.Jaldenex.WorkSite.LinkHelperClass linkUtil = new Com.Jaldenex.WorkSite.LinkHelperClass();
                                string iconPath = string.Empty;
                                int iconIndex = 0;
                                linkUtil.GetIconFilePath(strNewLinkSourceFilename, out iconPath, out iconIndex);
                                string strdocIDOnly = GetDocumentIDFromPRF(strNewLinkSourceFilename);
                                if (!string.IsNullOrEmpty(strdocIDOnly))
                                {
                                    IMAN.IManDocument objDoc = GetObjectByID(strdocIDOnly) as IMAN.IManDocument;
                                    if (objDoc != null)
                                        objIconLabel = objDoc.Description;
                                }

                                objIconPath = iconPath;
                                objIconIndex = iconIndex;
                            }

                            // Each saved range receives a new linked OLE object pointing at the
                            // new file, with the same icon arguments for all of them.
                            foreach (Microsoft.Office.Interop.Word.Range rnText in rnLinksToFix)
                            {
                                //Missing parameter is DataType.
                                rnText.InlineShapes.AddOLEObject(ref objMissing, ref objFilename, ref objLink, ref objDisplayAsIcon, ref objIconPath, ref objIconIndex, ref objIconLabel, ref objMissing);
                            }
                        }//end.. rnLinksToFix

                        //Possible bug in Word fixed by MS in Hot Fix KB973909 where Type of link is reported to be wrong
                        //for wdFieldLink fields.
                        foreach (Microsoft.Office.Interop.Word.Field fdField in objContainerDocument.Fields)
                        {
                            // LINK, INCLUDETEXT and INCLUDEPICTURE fields are retargeted in place
                            // when their link type is OLE, text or picture and their full source
                            // equals the old file name. The int casts compare the link type by
                            // value.
                            if (fdField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldLink || fdField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludeText || fdField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludePicture)
                            {
                                if ((int)fdField.LinkFormat.Type == (int)Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE || fdField.LinkFormat.Type == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeText || (int)fdField.LinkFormat.Type == (int)Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE || fdField.LinkFormat.Type == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypePicture)
                                {
                                    if (fdField.LinkFormat.SourceFullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        fdField.LinkFormat.SourceFullName = strNewLinkSourceFilename;
                                    }
                                }
                            }
                        }

                        // Reached only when all three passes finished without an exception.
                        boolReturn = true;

                    }
                    catch (System.Exception ex)
                    {
                        // Inline links deleted above are not added back, so the error is reported.
                        LogHelper.PublishException(ExceptionType.kInternal, ex, string.Empty);
                        using (new EnableThemingInScope(true))
                        {
                            WSMessageBox.Show(LocalizableResources.ERROR_UPDATELINKS.Replace("%1", objContainerDocument.FullName) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                        }
                    }
                    finally
                    {
                        _fileUtil.UnsetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                    }
                }
                else
                {
                    boolReturn = false;
                }
            }
            catch
            {

            }
            finally
            {
                UpdateInProgress = false;
            }

            return boolReturn;
        }

        /// <summary>
        /// The backing flag _bUpdating is set and cleared by ChangeWordLinkSource around its edits.
        /// </summary>
        public bool UpdateInProgress
        {
            get { return _bUpdating; }
            set { _bUpdating = value; }
        }

        // Microsoft.Word Specific Functions - END.
        // ***************************************

        // *******************************************
        // Microsoft.Excel Specific Functions - BEGIN
        public bool ChangeExcelLinkSource(string strOldLinkSource, string strNewLinkSourceFilename, Microsoft.Office.Interop.Excel.Workbook objContainerWorkbook, bool boolCloseLink)
        {
            // Returns true if link changed, if wasn't possible to change the link it returns false.
            bool boolReturn = false;
            // Relinks a workbook in two passes, Excel links first and then OLE links. It returns
            // true whenever the file names differ, even if nothing matched, and false when the old
            // source already names the new file. With boolCloseLink set, an open workbook whose
            // FullName equals the old file name is closed after each matching link changes.
            Microsoft.Office.Interop.Excel.Workbook objTmpWorkbook = null;
            string strLinkSource = string.Empty;
            string strOldLinkFileName = string.Empty;
            object objsrcvals = null;
            object objsrcvalsOLE = null;
            // Both passes match against the file part only. For example, an old source of
            // Excel.Sheet.12|C:\a.xlsx!Sheet1 is compared as C:\a.xlsx.
            strOldLinkFileName = JustFileOfLink(strOldLinkSource);
            if ((strOldLinkFileName.Equals(strNewLinkSourceFilename, StringComparison.OrdinalIgnoreCase) != true))
            {
                // The new source is flagged here and unflagged after the relink, as in the Word path.
                _fileUtil.SetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                // LinkSources returns a 1-based array of source names, or null when the workbook
                // has no links of that kind, which is why each loop runs from 1 to Length.
                objsrcvals = objContainerWorkbook.LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlExcelLinks);
                if (objsrcvals != null)
                {
                    Array objLinkSources = (Array)objsrcvals;
                    for (int intLinks = 1; intLinks  <= objLinkSources.Length; intLinks ++)
                    {
                        strLinkSource = objLinkSources.GetValue(intLinks).ToString();

                        // Excel link sources are plain paths, so they are compared directly with
                        // the old file name.
                        if (strLinkSource.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            //Need to append the full path to the file, otherwise Excel will try to break the link when it does not find the file
                            //Intervoven WorkSite Portable does not change the name of the portable document but rather what directory it is in
                            //When Word or Excel cannot find the document it ask that the location be updated
                            objContainerWorkbook.ChangeLink(strLinkSource, strNewLinkSourceFilename, Microsoft.Office.Interop.Excel.XlLinkType.xlLinkTypeExcelLinks);

                            if (boolCloseLink)
                            {
                                // Close the orginal link source document, if it's open
                                objTmpWorkbook = FindExcelWorkbook(strOldLinkFileName, objContainerWorkbook.Application.Workbooks);

                                if (objTmpWorkbook != null)
                                {
                                    // Only the first open workbook whose FullName matches is
                                    // closed; FindExcelWorkbook returns null when none is open,
                                    // and then nothing is closed.
                                    objTmpWorkbook.Close(null, null, null);
                                }
                            }
                        }
                    }
                }

                objsrcvalsOLE = objContainerWorkbook.LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);
                if (objsrcvalsOLE != null)
                {
                    Array objLinkSourcesOLE = (Array)objsrcvalsOLE;
                    for (int intLinks = 1; intLinks  <= objLinkSourcesOLE.Length; intLinks++)
                    {
                        strLinkSource = objLinkSourcesOLE.GetValue(intLinks).ToString();
                        string strLink = string.Empty;
                        string strNewlinkexten = string.Empty;
                        // OLE link strings carry a program ID and an item around the path, so the
                        // file part is extracted before comparing. The new link is the old string
                        // with the old source text replaced by the new file name.
                        if ((JustFileOfLink(strLinkSource).Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase)))
                        {
                            strNewlinkexten = strLinkSource.Replace(strOldLinkSource, strNewLinkSourceFilename);
                            objContainerWorkbook.ChangeLink(strLinkSource, strNewlinkexten, Microsoft.Office.Interop.Excel.XlLinkType.xlLinkTypeOLELinks);
                            if (boolCloseLink)
                            {
                                // Close the orginal link source document, if it's open
                                objTmpWorkbook = FindExcelWorkbook(strOldLinkFileName, objContainerWorkbook.Application.Workbooks);

                                if (objTmpWorkbook != null)
                                {
                                    objTmpWorkbook.Close(null, null, null);
                                }
                            }
                        }
                    }
                }

                // Clears the not-to-be-checked-in mark set before the two passes.
                _fileUtil.UnsetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                boolReturn = true;
            }
            else
            {
                //Document was not open
                boolReturn = false;
            }

            return boolReturn;
        }

        // Search the workbooks collection for the workbook with the given FullName
        public Microsoft.Office.Interop.Excel.Workbook FindExcelWorkbook(string strOldLinkFileName, Microsoft.Office.Interop.Excel.Workbooks objWorkbooks)
        {
            // Linear search that returns the first workbook whose FullName equals the given name
            // ignoring case, or null when none matches.
            Microsoft.Office.Interop.Excel.Workbook objworkbook = null;

            foreach (Microsoft.Office.Interop.Excel.Workbook wbCurrentWorkbook in objWorkbooks)
            {
                if (wbCurrentWorkbook.FullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                {
                    objworkbook = wbCurrentWorkbook;
                    break;
                }

            } // Next wbCurrentWorkbook

            return objworkbook;
        } // FindExcelWorkbook()

        public Microsoft.Office.Interop.Word.Document FindWordDocument(string strOldLinkFileName, Microsoft.Office.Interop.Word.Documents objDocuments)
        {
            // Same first-match, case-insensitive FullName search as FindExcelWorkbook, run over
            // the open Word documents.
            Microsoft.Office.Interop.Word.Document objWordDoc = null;

            foreach (Microsoft.Office.Interop.Word.Document wrdDoc in objDocuments)
            {
                if (wrdDoc.FullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                {
                    objWordDoc = wrdDoc;
                    break;
                }

            } // Next wrdDoc
            return objWordDoc;
        } // FindWordDocument()

        public Microsoft.Office.Interop.PowerPoint.Presentation FindPowerPointPresentation(string strOldLinkFileName, Microsoft.Office.Interop.PowerPoint.Presentations objPresentations)
        {
            // Same first-match, case-insensitive FullName search, run over the open PowerPoint
            // presentations.
            Microsoft.Office.Interop.PowerPoint.Presentation objPresentation = null;

            foreach (Microsoft.Office.Interop.PowerPoint.Presentation prsCurrent in objPresentations)
            {
                if (prsCurrent.FullName.Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                {
                    objPresentation = prsCurrent;
                    break;
                }

            } // Next prsCurrent
            return objPresentation;
        } // FindPowerPointPresentation()

        public bool ChangePowerPointLinkSource(string strOldLinkSource, string strNewLinkSourceFilename, Microsoft.Office.Interop.PowerPoint.Presentation objContainerPresentation)
        {
            //Returns true if link changed, if not return false.
            bool boolReturn = false;

            // Walks every shape on every slide and retargets the linked OLE objects whose file
            // part matches the old file name. It returns true whenever the names differ, even if
            // no shape matched, and false when the old source already names the new file.
            string strOldLinkFileName = string.Empty;

            //Need to append the full path to the file, otherwise Word will try to break the link when it does not find the file
            //Intervoven WorkSite Portable does not change the name of the portable document but rather what directory it is in
            //When Word cannot find the document it ask that the location be updated
            strOldLinkFileName = JustFileOfLink(strOldLinkSource);

            if ((strOldLinkFileName.Equals(strNewLinkSourceFilename, StringComparison.OrdinalIgnoreCase) != true))
            {
                _fileUtil.SetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                foreach (Microsoft.Office.Interop.PowerPoint.Slide objSlide in objContainerPresentation.Slides)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape objShape in objSlide.Shapes)
                    {
                        if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject && JustFileOfLink(objShape.LinkFormat.SourceFullName).Equals(strOldLinkFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the file part of SourceFullName is swapped, so any prefix or
                            // item suffix around it is kept. For example, C:\a.xlsx!Sheet1 with
                            // new file C:\b.xlsx becomes C:\b.xlsx!Sheet1.
                            objShape.LinkFormat.SourceFullName = objShape.LinkFormat.SourceFullName.Replace(JustFileOfLink(objShape.LinkFormat.SourceFullName), strNewLinkSourceFilename);

                            //Need to alert the application to update
                            objShape.LinkFormat.AutoUpdate = Microsoft.Office.Interop.PowerPoint.PpUpdateOption.ppUpdateOptionAutomatic;
                            // Setting automatic update and then calling Update and UpdateLinks
                            // asks PowerPoint to refresh the object from the new source;
                            // UpdateLinks runs once per matching shape.
                            objShape.LinkFormat.Update();
                            objContainerPresentation.UpdateLinks();
                        }
                    }
                }

                _fileUtil.UnsetShouldNotBeCheckedIn(strNewLinkSourceFilename);
                boolReturn = true;
            }
            else
            {
                //Document was not open
                boolReturn = false;
            }

            return boolReturn;
        }
        // Microsoft.Excel Specific Functions - END.
        // ******************************************

        // +++++++++++++++++++++++++++++++++
        // Column Width - Second argument "Key" passed from the program, so that it can be used in different folder
        public int GetColumnWidth(int intColumnPosition, string Key)
        {
            // Starts from a per-column default. Positions 0, 1, 4 and 5 use the DEFAULTCOLUMNSIZE
            // constants, positions 2 and 3 use 42, and any other position uses 0.
            int intTmpReturn = 0;
            string strHitsString = string.Empty;


            switch (intColumnPosition)
            {
                case 0:
                    intTmpReturn = MiscUtil.DEFAULTCOLUMNSIZE_FILENAME;
                    break;
                case 1:
                    intTmpReturn = MiscUtil.DEFAULTCOLUMNSIZE_DATABASE;
                    break;
                case 2:
                    intTmpReturn = 42;
                    break;
                case 3:
                    intTmpReturn = 42;
                    break;
                case 4:
                    intTmpReturn = MiscUtil.DEFAULTCOLUMNSIZE_DESCRIPTION;
                    break;
                case 5:
                    intTmpReturn = MiscUtil.DEFAULTCOLUMNSIZE_ALWAYSLATEST;
                    break;

            }
            // Read the stored width for the column from the registry
            using (RegistryKey rkMRU = Registry.CurrentUser.OpenSubKey(Key))
            {
                if (rkMRU != null)
                {
                    // Values are named by the column position and hold the "position|width" text
                    // written by SetColumnWidth; a missing key or value leaves the string empty.
                    strHitsString = (string)rkMRU.GetValue((intColumnPosition).ToString(), strHitsString);
                    rkMRU.Close();
                }
            }

            int intReturn = 0;

            if (strHitsString.Length > 0)
            {
                string[] strArray = null;

                strArray = strHitsString.Split('|');

                // The last field holds the width. When it is at least 1, the second field is
                // returned, so "4|200" gives 200, while "4|0" falls back to the default. A
                // non-numeric field makes Convert.ToInt32 throw.
                if (Convert.ToInt32(strArray[strArray.GetUpperBound(0)]) >= 1)
                {
                    intReturn = Convert.ToInt32(strArray[1]);
                }
                else
                {
                    intReturn = intTmpReturn;
                }
            }
            else
            {
                intReturn = intTmpReturn;
            }

            return intReturn;
        }

        public void SetColumnWidth(int intColumnPosition, int intWidthOfColumn, string Key)
        {
            string strHitsString = string.Empty;
            // Stores "position|width", so position 4 with width 200 becomes value "4" = "4|200",
            // the form GetColumnWidth parses.
            strHitsString = intColumnPosition.ToString() + "|" + intWidthOfColumn.ToString();
            // Open (and create it if it does not exist) the main registry key
            RegistryKey rkMRU = Registry.CurrentUser.OpenSubKey(Key, true);
            if (rkMRU == null)
            {
                // Creates the key when it is missing, so the first save under a new Key path still
                // succeeds.
                rkMRU = Registry.CurrentUser.CreateSubKey(Key, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            if (rkMRU != null)
            {
                rkMRU.SetValue((intColumnPosition).ToString(), strHitsString);
                rkMRU.Close();
            }
        }

        internal void GetDocumentStatusInManage(EnumApplicationMode appMode, string fileName, string docType, ref EnumFileStatus enumFileStauts)
        {
            // Echo-like paths are classified first, before any mode test. Otherwise the file is
            // looked up on the server in online or connected mode, or in the portable store in
            // disconnected mode. A found document is same or different category by type name, a
            // missing one is not added, and any other mode is unknown.
            if (IsDocumentEchoLike(fileName))
            {
                enumFileStauts = EnumFileStatus.eDisconnectedDocEcho;
                return;
            }

            // Need connection for server refreshes.
            if (appMode == EnumApplicationMode.kOnlineMode || appMode == EnumApplicationMode.kConnectedMode)
            {
                IMAN.IManDocument wsDoc = GetDocumentFromFilename(fileName) as IMAN.IManDocument;

                // Get documents from worksite back for Worksite Tag Property
                if(wsDoc == null)
                {
                    enumFileStauts = EnumFileStatus.eNotAddedToManage;
                    return;
                }


                if (IsDocSameType(wsDoc as IMAN.NRTDocument, docType) == true)
                {
#pragma warning disable 612, 618
                    enumFileStauts = EnumFileStatus.eSameCategory;
#pragma warning restore 612, 618
                    
                }
                else
                {
                    enumFileStauts = EnumFileStatus.eDiffCategory;
                }
            }
            else if (appMode == EnumApplicationMode.kDisconnectedMode)
            {
                IMAN.NRTDocument wsDoc = GetPortableDocumentFromPath(fileName);

                if (wsDoc == null)
                {
                    enumFileStauts = EnumFileStatus.eNotAddedToManage;
                    return;
                }
                

                if (IsDocSameType(wsDoc, docType))
                {
#pragma warning disable 612, 618
                    enumFileStauts = EnumFileStatus.eSameCategory;
#pragma warning restore 612, 618
                }
                else
                {
                    enumFileStauts = EnumFileStatus.eDiffCategory;
                }
            }
            else
            {
                enumFileStauts = EnumFileStatus.eUnknown;
            }

        } // GetDocumentStatusInManage()

        #region "DocType"
        // Document type functions ...
        public bool IsDocSameType(IMAN.NRTDocument manDoc, string docType)
        {
            // Compares the document type's name with docType, trimmed of whitespace and ignoring
            // case. A null document or null docType throws NullReferenceException.
            IMAN.NRTDocumentType type = manDoc.Type;

            docType = docType.Trim();
            if (string.Compare(type.Name, docType, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        internal bool IsDocumentEchoLike(string fileName)
        {
            // Common trick to verify if the file is echo document
            if (fileName.IndexOf(GetEchoDirectory()) >= 0)
                return true;

            string[] pathItems = fileName.Split(new char[] {  Path.DirectorySeparatorChar });
            // A path with no separator has no folder to compare after the first part, so it is not
            // echo.
            if (pathItems.GetUpperBound(0) <= 0)
            {
                return false;
            }
            string firstFolder = pathItems[pathItems.GetLowerBound(0)];
            int nIndex = firstFolder.IndexOf(":");
            // Strips the colon so "X:" compares as "X". With echo drive X, the path
            // X:\<ECHO_DIR>\db\file.doc splits into X:, ECHO_DIR and so on, and matches. A first
            // part without a colon is compared whole.
            firstFolder = nIndex > 0 ? firstFolder.Substring(0, nIndex) : firstFolder;
            if (string.Compare(GetEchoDrive(), firstFolder, StringComparison.OrdinalIgnoreCase) == 0
                    && (string.Compare(pathItems[pathItems.GetLowerBound(0) + 1], ECHO_DIR, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }

            return false;
        }

        internal bool AlwaysUnlockDocument(ref IMAN.IManDocument wsDoc, string fileName, EnumAttemptFileOperation enumAttFileOps)
        {
            // ********* TRY/* CATCH BLOCK - BEGIN ********* //
            bool blnIsUnlocked = false;
            // Unlocks the document's content and, when that succeeds and the operation is not a
            // close, calls DoPortableCleanup for the file; a null document returns false.
            // Exceptions are logged and swallowed, so the result is false if unlocking throws but
            // stays true if only the cleanup throws.
            try
            {
                if (wsDoc != null)
                {
                    blnIsUnlocked = wsDoc.UnlockContent();
                    if (blnIsUnlocked && enumAttFileOps != EnumAttemptFileOperation.eClose)
                    {
                        DoPortableCleanup(fileName);
                    }
                }
            } // END OF TRY BLOCK 
            catch (System.Exception e)
            {
                LogHelper.PublishException(ExceptionType.kInternal, e, string.Empty);
            } // END '*OF CATCH BLOCK'
            return blnIsUnlocked;
        }

        internal bool IsFileModified(object applicationObject, string fileName)
        {
            // Decides whether the local file differs from the stored document by trying three
            // tests in order and returning false at the first that holds. For Excel, the profile
            // creation time equals the file's UTC write time. Next, the document's edit date and
            // time, converted to UTC, equal it. Last, the profile's LastSavedTimeUtc is within a
            // second of it. A file with no stored document also returns false.
            LogHelper.TraceEnter();
            IMAN.IManDocument wsDoc = GetDocumentFromFilename(fileName) as IMAN.IManDocument;
            if (wsDoc == null)
            {
                LogHelper.Debug("MiscUtil::IsFileModified End, Document is null");
                return false;
            }

            FileInfo datTmpFile = new System.IO.FileInfo(fileName);
            if (datTmpFile == null)
            {
                LogHelper.Debug("MiscUtil::IsFileModified End, Info is null");
                return false;
            }

            DateTime datFileDate = datTmpFile.LastWriteTimeUtc;
            LogHelper.Debug("MiscUtil::IsFileModified FileTime " + datFileDate.ToString());

            ExProfileClass exprofile = null;
            if (IsValidApplication(applicationObject, "Excel"))
            {
                // Only Excel files check the profile creation time; the profile object is kept so
                // the later lookup can reuse it.
                exprofile = new ExProfileClass();
                if (exprofile.ProfileExists(fileName))
                {
                    exprofile.LoadFromFile(fileName, false);
                    DateTime prfCreationTime = exprofile.GetPrfCreationTimeUtc();
                    if (datFileDate == prfCreationTime)
                    {
                        LogHelper.Debug("MiscUtil::IsFileModified FileDate and Profile date are same " + prfCreationTime.ToString() + datFileDate.ToString());
                        return false;
                    }
                }
            }

            DateTime wsDate = wsDoc.EditDate;
            System.DateTime wsTime = System.Convert.ToDateTime(wsDoc.GetAttributeByID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileAttrEditTime));
            // EditDate supplies the day and the EditTime attribute the time of day, so an edit
            // date of day D with edit time 10:15:30 gives D 10:15:30.
            System.DateTime dat = new System.DateTime(wsDate.Year, wsDate.Month, wsDate.Day, wsTime.Hour, wsTime.Minute,
                                                        wsTime.Second, wsTime.Millisecond);

            LogHelper.Debug("MiscUtil::IsFileModified Document EditDate " + wsDate.ToString());
            LogHelper.Debug("MiscUtil::IsFileModified Document EditTime " + wsTime.ToString());
            LogHelper.Debug("MiscUtil::IsFileModified Document EditDate:EditTime " + dat.ToString());

            System.DateTime dt = System.DateTime.Now;
            // Shifts the stored time by one hour when daylight saving differs between now and the
            // edit time, then treats the result as local time for ToUniversalTime. For example,
            // 10:00 stored in winter and checked in summer becomes 09:00 before conversion.
            if (dt.IsDaylightSavingTime() && !dat.IsDaylightSavingTime())
                dat = dat.AddHours(-1);
            else if (!dt.IsDaylightSavingTime() && dat.IsDaylightSavingTime())
                dat = dat.AddHours(1);

            dat = dat.ToUniversalTime();
            // Exact equality of the two UTC values is required here; any difference moves on to
            // the profile check.
            if (datFileDate == dat)
            {
                LogHelper.Debug("MiscUtil::IsFileModified to false: datFileDate == dt");
                return false;
            }

            if (exprofile == null)
                exprofile = new ExProfileClass();

            // WorkSite Clock might have changed
            if(exprofile.ProfileExists(fileName))
            {
                exprofile.LoadFromFile(fileName, false);

                object lastSavedTime = default(System.DateTime);
                exprofile.GetAdditionalProp("LastSavedTimeUtc", ref lastSavedTime, "LOCAL-TIME");
                if (lastSavedTime != null)
                {
                    System.DateTime dtLastSaved = System.Convert.ToDateTime(lastSavedTime);
                    // Treats the file as unchanged when the saved time has the same date, hour and
                    // minute and a seconds difference of -1, 0 or 1. Saved second 30 against file
                    // second 31 passes; 29 against 31 does not.
                    if (dtLastSaved.Date == datFileDate.Date
                        && dtLastSaved.Hour == datFileDate.Hour
                        && dtLastSaved.Minute == datFileDate.Minute
                        && (dtLastSaved.Second - datFileDate.Second) > -2
                        && (dtLastSaved.Second - datFileDate.Second) < 2)
                    {
                        LogHelper.Debug("MiscUtil::IsFileModified to false");
                        return false;
                    }
                }
            }

            LogHelper.TraceExit();
            return true;
        }

        ///<summary>
        ///Stores the document open location in the profile of the file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="strDocOpenLocaiton"></param>
        internal void PutLocationInProfile(string fileName, string strDocOpenLocaiton)
        {
            ExProfileClass currentprofile = new ExProfileClass();
            // Writes only when the file already has a profile; otherwise nothing is stored.
            if (currentprofile.ProfileExists(fileName))
            {
                currentprofile.LoadFromFile(fileName, false);
                currentprofile.SetAdditionalProp(DOCOPENLOCATION_KEY_NAME, strDocOpenLocaiton, EXPROFILE_DOCPROF);
            }
        }

    }
} // MiscUtil
#endregion // Misc Functions
