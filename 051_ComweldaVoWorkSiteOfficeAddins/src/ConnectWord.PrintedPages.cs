/*
 * Builds names and descriptions for the active Word document, works out how many pages a Word
 * print will produce, and helps with captions, cost recovery, table-of-contents refresh,
 * save-format checks and protected-view saving. Page counting starts in GetFilePrintDialogInfo,
 * which shows Word's print dialog and reads its settings by name. GetWDPrintedPages then splits
 * the dialog's page string on commas and sends each piece to the number, "p"/"s" or dash helpers.
 * Those helpers check page numbers against the document's numbering through GetAvailablePages and
 * count pages of the chosen parity through GetRealPrintedPages. The methods share m_wdApp, the
 * cached sFileOpenLocation and _miscUtils, and the print flags _bLogPrintHistoryFromDialog and
 * _bDisableFilePrint; most return early when no document is open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using ExtensibilityLib;
using Com.weldaVo.SafeSave;
using System.Reflection;
using COSTRE2KLib;
using System.IO;
using Com.weldaVo.Workspace.Service.Extensibility.Contract;
using Com.weldaVo.WorkSiteRes;
using dortaLiaInterop;
using System.Text.RegularExpressions;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteOfficeAddins;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        internal virtual void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            // Both outputs are reset first, so a caller gets null and "" when no document is open
            // or when an exception is logged before they are set.
            oFile = null;
            strFileName = "";
            if (this.m_wdApp.Documents.Count > 0)
            {
                try
                {
                    oFile = m_wdApp.ActiveDocument;
                    strFileName = m_wdApp.ActiveDocument.FullName;
                    // The localized blank-document name then goes through the same
                    // unsaved-document naming below as any other name without a path.
                    if (strFileName.Length == 0)
                        strFileName = LocalizableResources.IDS_BLANK_DOCUMENT_NAME;

                    // A name with no backslash that is not an http: or https: address is treated
                    // as having no file path, and only then is a name built from the content.
                    if (strFileName.IndexOf(@"\") < 0 && !(strFileName.StartsWith("http:")) && !(strFileName.StartsWith("https:")))
                    {
                        // The folder is worked out once and kept in a field, and later calls reuse
                        // it; its length also caps how many characters the paragraph-based name
                        // may keep.
                        if (sFileOpenLocation == null)
                        {
                            if (_miscUtils == null)
                                _miscUtils = this._wsCmdMgr.GetMiscUtils();
                            // PORTABLE_DIRECTORY takes priority; otherwise the PORTABLE_DRIVE
                            // letter is used, and if that is empty too, the first logical drive.
                            // Example: GetLogicalDrives gives "C:\", the colon is at index 1, so
                            // the letter is "C" and the folder becomes "C:\NrPortbl".
                            string option_value = _miscUtils.GetOptionValue("Common", "PORTABLE_DIRECTORY");
                            if (string.IsNullOrEmpty(option_value))
                            {

                                string portable_drive = _miscUtils.GetOptionValue("Common", "PORTABLE_DRIVE");
                                if (string.IsNullOrEmpty(portable_drive))
                                {
                                    string[] logicalDrives = Directory.GetLogicalDrives();
                                    if (logicalDrives.GetLength(0) > 0)
                                    {
                                        portable_drive = logicalDrives.GetValue(logicalDrives.GetLowerBound(0)).ToString();
                                        int iPos = portable_drive.IndexOf(":");
                                        // Everything from the first colon on is dropped, so an
                                        // option value of "D:" and one of "D" both give the letter
                                        // "D".
                                        portable_drive = iPos > 0 ? portable_drive.Substring(0, iPos) : portable_drive;
                                    }
                                }
                                sFileOpenLocation = portable_drive + @":\NrPortbl";
                            }
                            else
                                sFileOpenLocation = option_value;
                        }


                        if (m_wdApp.ActiveDocument.Paragraphs.Count > 0)
                        {
                            // Word collections are 1-based, so index 1 is the document's first
                            // paragraph.
                            Word.Paragraph para = m_wdApp.ActiveDocument.Paragraphs[1];
                            if (para != null)
                            {
                                Word.Range range = para.Range;
                                if (range != null)
                                {
                                    // Fix for the bug#491460, in order to generate proper DMS document name.
                                    string workSiteName = String.Empty;

                                    try
                                    {
                                        // Fix for the bug#171737, to strip any 'white spaces' at the start of first paragraph on the non-managed document.
                                        workSiteName = range.Text.Trim();

                                        int length = 0;
                                        // Keeps the leading run of letters, digits and spaces and
                                        // stops at the first other character. It also stops once
                                        // the length reaches WSEXT_MAX_FILEPATH minus the folder
                                        // length. Example: "Budget Q3: draft" keeps "Budget Q3".
                                        for (length = 0; length < workSiteName.Length &&
                                                        (length < WSEXT_MAX_FILEPATH - sFileOpenLocation.Length); length++)
                                        {
                                            if (' ' != workSiteName[length] && !Char.IsLetterOrDigit(workSiteName, length))
                                                break;
                                        }
                                        workSiteName = workSiteName.Substring(0, length);
                                        // A second Trim removes trailing spaces left behind when
                                        // the cut fell just after a space.
                                        workSiteName = workSiteName.Trim();

                                    }
                                    catch
                                    {
                                        // just ignore it
                                    }
                                    // Reached when the first paragraph gives nothing usable: it is
                                    // empty, it starts with punctuation, or reading it threw.
                                    if (workSiteName == null || (workSiteName.Length == 0))
                                    {
                                        int length = strFileName.Length;
                                        try
                                        {
                                            int i = 0;
                                            // Scans the current name and stops at the first
                                            // character that is neither a space nor a letter. If
                                            // index 3 is a letter, the first three characters are
                                            // kept, and the text from the stop point on is
                                            // appended. Example: "Document1" keeps "Doc", stops at
                                            // index 8 on '1', and gives "Doc1"; "Doc1" stops at
                                            // index 3 and gives "1".
                                            for (i = 0; i < length; i++)
                                            {
                                                if (' ' != strFileName[i])
                                                {
                                                    if (!Char.IsLetter(strFileName, i))
                                                        break;
                                                    else if (3 == i)
                                                        workSiteName = strFileName.Substring(0, i);
                                                }
                                            }
                                            workSiteName += strFileName.Substring(i, length - i);
                                        }
                                        catch
                                        {
                                            // If the substring step throws, the full current name
                                            // is used unchanged.
                                            workSiteName = strFileName;
                                        }
                                    }
                                    // Only the name output is replaced; oFile still refers to the
                                    // active document.
                                    strFileName = workSiteName;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged without any UI, and the outputs keep whatever was
                    // assigned before the failure.
                    LogHelper.PublishException(
                        ExceptionType.NonVisual,
                        e,
                        string.Empty);
                }
            }
        }

        /// <summary>
        /// Read by GetFilePrintDialogInfo: while it is false, the next dialog result is treated as
        /// not accepted and the flag is set back to true.
        /// </summary>
        internal virtual bool LogPrintHistoryFromDialogThisTime
        {
            get { return _bLogPrintHistoryFromDialog; }
            set { _bLogPrintHistoryFromDialog = value; }
        }

        /// <summary>
        /// Returns false without showing anything when no document is open. Otherwise it returns
        /// true only when Word's File Print dialog returns -1 from Show and the one-time
        /// suppression flag is not in effect.
        /// </summary>
        internal virtual bool GetFilePrintDialogInfo(ref int nNumcopies, ref int nOrder, ref string strRange, ref int pagePrinted, ref bool CancelDefault)
        {
            if (m_wdApp.Documents.Count == 0)
                return false;

            // _bDisableFilePrint is raised while the dialog is open and lowered again before the
            // method returns.
            _bDisableFilePrint = true;
            // The Saved state is captured here and written back at the end, so that showing the
            // dialog does not leave the document marked as changed.
            bool bSaved = m_wdApp.ActiveDocument.Saved;
            // Extensibility listeners are notified before the dialog opens.
            _wsCmdMgr.GetWSExtensibility().FireBeforePrintDialog();
            Word.Dialog wordDialog = m_wdApp.Dialogs[Word.WdWordDialog.wdDialogFilePrint];
            bool bDialogClosed = (wordDialog.Show(ref missing) == -1);
            // The default print action is always cancelled for the caller, whether or not the
            // dialog was accepted.
            CancelDefault = true;
            // When logging from the dialog is turned off for this time, the result is discarded so
            // no settings are read, and the flag is re-armed for the next call.
            if (!_bLogPrintHistoryFromDialog)
            {
                bDialogClosed = false;
                _bLogPrintHistoryFromDialog = true;
            }

            if (bDialogClosed)
            {
                // Word dialogs expose their settings only as late-bound members, so they are read
                // by name. Numeric values go through Convert.ChangeType, and a null value leaves
                // the caller's ref value as it was.
                string Pages = GetPropertyHelper(wordDialog, "Pages") as string;
                strRange = GetPropertyHelper(wordDialog, "Range") as string;
                object numCopies =  GetPropertyHelper(wordDialog, "NumCopies");
                if (numCopies != null)
                    nNumcopies= (int)Convert.ChangeType(numCopies, typeof(int));
                numCopies =  GetPropertyHelper(wordDialog, "Order");
                if (numCopies != null)
                    nOrder = (int)Convert.ChangeType(numCopies, typeof(int));
                // pagePrinted is written only when a page list was typed; otherwise the caller's
                // value stays. The order passed is the caller's nOrder when the dialog gave no
                // Order.
                if (!string.IsNullOrEmpty(Pages))
                {
                    pagePrinted = GetWDPrintedPages(Pages, nOrder);
                }
            }
            m_wdApp.ActiveDocument.Saved = bSaved;
            _bDisableFilePrint = false;
            return bDialogClosed;
        }

        /// <summary>
        /// Turns a Word page list such as "1,3-5,p2s3,s2" into a page count, summing each
        /// comma-separated piece with the parity rule in nOrder (0 all, 1 odd, 2 even). Returns 0
        /// with no document, an empty list, or a document with no pages.
        /// </summary>
        protected virtual int GetWDPrintedPages(string Pages, int nOrder)
        {
            if (m_wdApp.Documents.Count == 0 || string.IsNullOrEmpty(Pages))
                return 0;
            int TotalPages = m_wdApp.ActiveDocument.ComputeStatistics(Word.WdStatistic.wdStatisticPages, ref missing);
            if (TotalPages == 0)
                return 0;
            int iPos = Pages.IndexOf(",");
            int nDashPos = Pages.IndexOf("-");
            // A list that starts with a comma counts as nothing.
            if ((iPos == 0) || (iPos == Pages.Length))
                return 0;
            int nPPos = 0;
            int nSPos = 0;
            int nAllPage = 0;
            // A single item without a comma or dash is either a plain page number or a "p"/"s"
            // item. Example: "3" in a 10-page document numbered from 1, order 0, is checked as
            // page 3 and counts 1.
            if ((iPos < 0) && (nDashPos < 0))
            {
                if (IsNumeric(Pages))
                {
                    nAllPage = GetAvailablePages((int)Convert.ChangeType(Pages, typeof(int)), TotalPages, 0);
                    if (nAllPage > 0)
                        return GetRealPrintedPages(nAllPage, nAllPage, nOrder);
                    else
                        return 0;
                }
                else
                    return CheckPS(Pages, TotalPages, nOrder);
            }
            string rest_pages = Pages;
            string one_range;
            int nPagePrinted = 0;
            // A single dash item, such as "2-5" with order 0, counts 4 pages.
            if ((iPos < 0) && (nDashPos >= 0))
            {
                nPagePrinted += GetDashPortionPages(nDashPos, rest_pages, TotalPages, nOrder);
                return nPagePrinted;
            }
            
            // Each pass takes the text before the next comma as one item and keeps the lowercased
            // remainder for the next pass.
            while (iPos >= 0)
            {
                one_range = rest_pages.Substring(0, iPos).ToLowerInvariant();
                rest_pages = rest_pages.Substring(iPos + 1).ToLowerInvariant();  //Strip previous range
                nDashPos = one_range.IndexOf("-");
                if (IsNumeric(one_range) && ((nDashPos != 0) && (nDashPos != one_range.Length)))
                {
                    nAllPage = GetAvailablePages((int)Convert.ChangeType(one_range, typeof(int)), TotalPages, 0);
                    if (nAllPage > 0)
                        nPagePrinted += GetRealPrintedPages(nAllPage, nAllPage, nOrder);
                }
                else if (((one_range.Substring(0, 2)).IndexOf("p") >= 0) && (nDashPos < 0))
                {
                    nPagePrinted += GetPPosPages(one_range.IndexOf("p"), one_range.IndexOf("s"), one_range, TotalPages,
                        0, nOrder);
                }
                else if (((one_range.Substring(0, 2)).IndexOf("s") >= 0) && (nDashPos < 0))
                {
                    nPagePrinted += GetSPosPages(one_range.IndexOf("s"), one_range, nOrder == 0 ? -1 : nOrder);
                }
                else if (nDashPos >= 0)
                {
                    nPagePrinted += GetDashPortionPages(nDashPos, one_range, TotalPages, nOrder);
                }
                else
                {
                    // An item matching none of the forms ends parsing, returning the total so far
                    // and ignoring any later items.
                    return nPagePrinted;
                }
                // After each item, the remainder is checked. When it holds no further comma, it is
                // the last item and is counted here; the loop then ends because iPos is negative.
                rest_pages = rest_pages.ToLowerInvariant().Trim();
                iPos = rest_pages.IndexOf(",");
                nDashPos = rest_pages.IndexOf("-");
                // Example: "1,3" with order 0 counts 1 for "1" in the loop, then 1 for the
                // remainder "3", giving 2.
                if (IsNumeric(rest_pages) && ((nDashPos != 0) && (nDashPos != rest_pages.Length)))
                {
                    iPos = rest_pages.IndexOf(",");
                    if (iPos < 0)
                    {
                        
                        if (IsNumeric(rest_pages))
                        {
                            nAllPage = GetAvailablePages((int)Convert.ChangeType(rest_pages, typeof(int)), TotalPages, 0);
                            if (nAllPage > 0)
                                nPagePrinted += GetRealPrintedPages(nAllPage, nAllPage, nOrder);
                        }
                        else
                        {
                            if ((nPPos = rest_pages.IndexOf("p")) >= 0)
                                nPagePrinted += GetPPosPages(nPPos, rest_pages.IndexOf("s"), rest_pages, TotalPages, 0, nOrder);
                            else
                                return nPagePrinted;
                        }
                    }
                }
                else if (iPos < 0)
                {
                    if ((nDashPos >= 0))
                        nPagePrinted += GetDashPortionPages(nDashPos, rest_pages, TotalPages, nOrder);
                    else if ((nPPos = rest_pages.IndexOf("p")) >= 0)
                        nPagePrinted += GetPPosPages(nPPos, rest_pages.IndexOf("s"), rest_pages, TotalPages, 0, nOrder);
                    else if ((nSPos = rest_pages.IndexOf("s")) >= 0)
                        nPagePrinted += GetSPosPages(nSPos, rest_pages, nOrder == 0 ? -1 : nOrder);
                    else
                        return nPagePrinted;
                }
            }

            // The total is per copy; the number of copies is applied elsewhere.
            return nPagePrinted;
        }

        /// <summary>
        /// Counts one dash item. Text with an "s" but no "p" is a section range handled by
        /// GetSessionRangePages. Otherwise both ends are resolved to page numbers, and the span is
        /// counted inclusively with the ends in either order. Example: "5-2" with order 0 counts
        /// pages 2 to 5, that is 4.
        /// </summary>
        protected virtual int GetDashPortionPages(int nDashPos, string strRestPages, int nTotalPages, int nOrder)
        {
            if ((nDashPos < 0) || string.IsNullOrEmpty(strRestPages) || (nTotalPages == 0))
                return 0;
            int nSectionPos, nPagePos;
            int nPagePrinted=0;
            int nPageFrom = 0, nPageTo = 0;
            nSectionPos = strRestPages.ToLowerInvariant().IndexOf("s");
            nPagePos = strRestPages.ToLowerInvariant().IndexOf("p");
            if ((nSectionPos >= 0) && (nPagePos < 0))
            {
                nPagePrinted += GetSessionRangePages(strRestPages, nOrder);
            }
            else
            {
                nPageFrom = GetPageFrom(nDashPos, strRestPages, nTotalPages, true);
                // A start that cannot be resolved comes back as 0, and the item then counts
                // nothing.
                if (nPageFrom > 0)
                {
                    nPageTo = GetPageFrom(nDashPos, strRestPages, nTotalPages, false);
                    if (nPageFrom < nPageTo)
                        nPagePrinted += GetRealPrintedPages(nPageFrom, nPageTo, nOrder);
                    else if (nPageFrom == nPageTo)
                        nPagePrinted += GetRealPrintedPages(nPageFrom, nPageTo, nOrder);
                    else
                        nPagePrinted += GetRealPrintedPages(nPageTo, nPageFrom, nOrder);
                }
            }

            return nPagePrinted;
        }

        /// <summary>
        /// Handles one item that has no comma or dash. A "p" wins over an "s", and a section on its
        /// own with order 0 returns its raw page count.
        /// </summary>
        protected virtual int CheckPS(string pagesRange, int TotalPages, int printOrder)
        {
            if (string.IsNullOrEmpty(pagesRange))
                return 0;

            int nPPos = pagesRange.ToLowerInvariant().IndexOf("p");
            int nSPos = pagesRange.ToLowerInvariant().IndexOf("s");
            if (nPPos >= 0)
                return GetPPosPages(nPPos, nSPos, pagesRange, TotalPages, 0, printOrder);
            else if (nSPos >= 0)
                return GetSPosPages(nSPos, pagesRange, printOrder == 0 ? -1 : printOrder);
            else
                return 0;
        }

        /// <summary>
        /// Reads "pNsM" or "sMpN": the page is the text after "p" (up to a following "s"), and the
        /// section is the text after "s" (up to a following "p"). Example: "s3p2" gives page "2"
        /// and section "3". With printOrder -1 the checked page number itself is returned;
        /// otherwise the count is 1 or 0 depending on parity.
        /// </summary>
        protected virtual int GetPPosPages(int pPos, int sPos, string pagesRange, int TotalPages, int pageFrom,
            int printOrder)
        {
            if (pPos < 0)
                return 0;

            string strPageNum = "";
            if (sPos > pPos)
                strPageNum = pagesRange.Substring(pPos + 1, sPos - pPos - 1);
            else
                strPageNum = pagesRange.Substring(pPos + 1);
            if (IsNumeric(strPageNum))

            {
                int nPagePos = 0;
                if (sPos >= 0)
                {
                    // The page is checked against the named section's starting number but against
                    // the whole document's page total. A non-numeric section passes 0, which
                    // GetAvailablePages treats as section 1.
                    string strSectionNum = (sPos > pPos) ? pagesRange.Substring(sPos + 1) : pagesRange.Substring(sPos + 1, pPos - sPos - 1);
                    nPagePos = GetAvailablePages((int)Convert.ChangeType(strPageNum, typeof(int)), TotalPages, pageFrom,
                        IsNumeric(strSectionNum) ? (int)Convert.ChangeType(strSectionNum, typeof(int)) : 0);
                }
                else
                    nPagePos = GetAvailablePages((int)Convert.ChangeType(strPageNum, typeof(int)), TotalPages, pageFrom);
                if ((nPagePos > 0) && (printOrder >= 0))
                    return GetRealPrintedPages(nPagePos, nPagePos, printOrder);
                else
                    return nPagePos;
            }
            else
                return 0;

    }

        /// <summary>
        /// The text after "s" names a section, and its page count comes from GetSessionPages. When
        /// an order is given, parity is counted over pages 1 to that count. Example: a 5-page
        /// section with order 1 counts 3.
        /// </summary>
        protected virtual int GetSPosPages(int sPos, string pagesRange, int printOrder)
        {
            if (sPos < 0)
                return 0;
            
            string strSectionNum = pagesRange.Substring(sPos + 1);
            if (IsNumeric(strSectionNum))
            {
                int nSessionNum = GetSessionPages((int)(Convert.ChangeType(strSectionNum, typeof(int))));
                //printOrder is default, return the section pages directly 
                if (printOrder == -1)                     
                    return nSessionNum;
                else
                    return GetRealPrintedPages(1, nSessionNum, printOrder);
            }
            else
                return 0;
        }

        /// <summary>
        /// Resolves one end of a dash item to a page number: the left side when pageFrom is true,
        /// the right side when it is false. An empty left side means the first numbered page, and
        /// an empty right side means the last. Exceptions are shown to the user, and page is
        /// returned as it stood.
        /// </summary>
        protected virtual int GetPageFrom(int dashPos, string strRange, int TotalPages, bool pageFrom)
        {
            int page = 0;
            try
            {
                if (pageFrom) //pageFrom
                {
                    if (dashPos > 0)
                    {
                        string str1 = strRange.Substring(0, dashPos).ToLowerInvariant();  //section might also include p
                        if (IsNumeric(str1))
                        {
                            // Mode 1 pulls an out-of-range start back to the first numbered page;
                            // section 0 stands for section 1.
                            page = GetAvailablePages((int)Convert.ChangeType(str1, typeof(int)), TotalPages, 1, 0);
                        }
                        else
                        {
                            int pPos = str1.IndexOf("p");
                            int sPos = str1.IndexOf("s");
                            if (pPos >= 0)
                            { //"<Section>p1-<sec>p1" or "s1p2-s1p2"
                                // printOrder -1 makes the helpers return a page number, or a
                                // section's page count, instead of a parity count, so the value
                                // can serve as an end of the range.
                                page = GetPPosPages(pPos, sPos, str1, TotalPages, 1, -1);
                            }
                            else if (sPos >= 0)
                            {   //"s1-s1"
                                page = GetSPosPages(sPos, str1, -1);
                            }
                            else
                                return page;
                        }
                    }
                    else if (dashPos == 0)
                    {
                        // "-5": page 0 is below the first numbered page, so mode 1 returns the
                        // starting number.
                        page = GetAvailablePages(0, TotalPages, 1);        
                    }
                }
                else //pagesTo
                {
                    if (dashPos < strRange.Length - 1)
                    {
                        string str1 = strRange.Substring(dashPos + 1).ToLowerInvariant(); //section might also include p
                        if (IsNumeric(str1))
                        {
                            // Mode 2 lowers an end past the last page to the last page, but
                            // returns 0 for an end below the first numbered page.
                            page = GetAvailablePages((int)Convert.ChangeType(str1, typeof(int)), TotalPages, 2);
                        }
                        else
                        {
                            int pPos = str1.IndexOf("p");
                            int sPos = str1.IndexOf("s");
                            if (pPos >= 0)
                            {   //"1p-1p<Section>" or "s1p2-s1p2"
                                page = GetPPosPages(pPos, sPos, str1, TotalPages, 1, -1);
                            }
                            else if (sPos >= 0)
                            {   //"s1-s1"
                                page = GetSPosPages(sPos, str1, -1);
                            }
                            else
                                return page;
                        }
                    }
                    else if (dashPos == strRange.Length - 1)
                    {
                        // "5-": the last page is the total plus the footer starting number minus
                        // 1. The starting number is read from section 1, or from the named section
                        // when an "s" is present, and only for an unprotected document. Example:
                        // 10 pages numbered from 1 give 10.
                        int sPos = strRange.ToLowerInvariant().IndexOf("s");
                        int pPos = strRange.ToLowerInvariant().IndexOf("p");

						// Totalpages consider as per sections.
                        int StartingNumber = 0;
                        if (sPos < 0)
                        {
                            if (m_wdApp.ActiveDocument.ProtectionType == Word.WdProtectionType.wdNoProtection)
                                StartingNumber = m_wdApp.ActiveDocument.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary]
                                    .PageNumbers.StartingNumber;
                        }
                        else
                        {
                            string sectionStr;
                            if (pPos >= 0)
                            {
                               // The section number is the text after "s", up to a following "p"
                               // or the end.
                               if (sPos > pPos)
                                   sectionStr = strRange.Substring(sPos + 1, strRange.Length - sPos - 1);
                               else 
                                   sectionStr = strRange.Substring(sPos + 1, pPos - sPos - 1);
                            }
                            else
                                sectionStr = strRange.Substring(sPos + 1, strRange.Length - sPos - 1);
                            
                            if (IsNumeric(sectionStr) && m_wdApp.ActiveDocument.ProtectionType == Word.WdProtectionType.wdNoProtection)
                               StartingNumber = m_wdApp.ActiveDocument.Sections[(int)Convert.ChangeType(sectionStr, typeof(int))]
                                   .Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.StartingNumber;
                                  
                        }
                        page = TotalPages + StartingNumber - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error, with its full stack trace, is shown in a themed message box rather
                // than passed up.
                using (new EnableThemingInScope(true))
                {
                    string title = LocalizableResources.ERROR_GETPAGEFROM;
                    WSMessageBox.Show(title, ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return page;
        }

        protected virtual int GetSessionRangePages(string strRestRange, int nOrder)
        {
            int i, j, k;
            string pageSStr = "";
            int dashPos = strRestRange.IndexOf("-");
            int pPos = strRestRange.ToLowerInvariant().IndexOf("p");
            int sPos = strRestRange.ToLowerInvariant().IndexOf("s");
            int sessionPrintedPages = 0;
            if ((sPos >= 0) && (pPos < 0))
            {
                // The start section is the text after the first "s" on the left side of the dash.
                string As = strRestRange.Substring(0, dashPos).ToLowerInvariant();
                pageSStr = As.Substring(As.IndexOf("s") + 1);
                if (IsNumeric(pageSStr))
                {
                    i = (int)Convert.ChangeType(pageSStr, typeof(int));
                    string Ast = strRestRange.Substring(dashPos + 1).ToLowerInvariant();       //e.g. s3-s4
                    sPos = Ast.IndexOf("s");
                    if (sPos >= 0)
                        pageSStr = Ast.Substring(sPos + 1);
                    else
                        pageSStr = Ast;
                    if (IsNumeric(pageSStr))
                    {
                        j = (int)Convert.ChangeType(pageSStr, typeof(int));
                        if (j > m_wdApp.ActiveDocument.Sections.Count)
                            j = m_wdApp.ActiveDocument.Sections.Count;
                        if (j >= i)
                        {
                            for (k = j; k >= i; k--)
                            {
                                sessionPrintedPages += GetRealPrintedPages(1, GetSessionPages(k), nOrder);
                            }
                        }
                    }
                }
            }
            return sessionPrintedPages;
        }

        /// <summary>
        /// Pages in section sNum, taken from its Range statistics. Every section except the last,
        /// when it spans more than one page, has one page removed. Example: section 2 of 3 spanning
        /// 4 pages gives 3. Numbers below 1 give 0; numbers past the last section give 0, or the
        /// last section when bCheckBound is set.
        /// </summary>
        protected virtual int GetSessionPages(int sNum, bool bCheckBound)
        {
            if (bCheckBound && (sNum > m_wdApp.ActiveDocument.Sections.Count))
                sNum = m_wdApp.ActiveDocument.Sections.Count;
            if ((sNum > 0) && sNum <= m_wdApp.ActiveDocument.Sections.Count)
            {
                int nSessionPages = m_wdApp.ActiveDocument.Sections[sNum].Range.
                    ComputeStatistics(Word.WdStatistic.wdStatisticPages);
                if ((sNum < m_wdApp.ActiveDocument.Sections.Count) && (nSessionPages > 1))
                {
                    return nSessionPages - 1;
                }
                else
                    return nSessionPages;
            }
            else
                return 0;
        }

        /// <summary>
        /// This overload always lowers an out-of-range section number to the last section.
        /// </summary>
        protected virtual int GetSessionPages(int sNum)
        {
            return GetSessionPages(sNum, true);
        }

        /// <summary>
        /// Counts pages in the inclusive span by order: 1 counts odd numbers, 2 counts even
        /// numbers, 0 counts all, and any other value gives 0. Example: 3 to 8 gives 3 odd, 3 even,
        /// or 6 in all. For order 0, a start of 0 counts nothing, which is how unresolved starts
        /// are dropped.
        /// </summary>
        protected virtual int GetRealPrintedPages(int PagesStart, int PagesEnd, int nOrder)
        {
            int nPrintedPages = 0;
            switch (nOrder)
            {
                case 1:     //odd pages only
                    for (int i = PagesStart; i <= PagesEnd; i++)
                    {
                        if (i % 2 != 0)
                            nPrintedPages++;
                    }
                    break;
                case 2:     //even pages only
                    for (int i = PagesStart; i <= PagesEnd; i++)
                    {
                        if (i % 2 == 0)
                            nPrintedPages++;
                    }
                    break;
                case 0:     //all pages
                    if (PagesStart != 0)
                        nPrintedPages = PagesEnd - PagesStart + 1;
                    break;
            }
            return nPrintedPages;
        }
        /// <summary>
        /// Without a section argument, section 1's page numbering is used.
        /// </summary>
        protected virtual int GetAvailablePages(int pageNum, int TotalPages, int pageFrom)
        {
            return GetAvailablePages(pageNum, TotalPages, pageFrom, 1);
        }

        //Update for the Bug#449369 NULLREF:Microsoft.Office.Interop.Word.Sections.get_Item
        protected virtual int GetAvailablePages(int pageNum, int TotalPages, int pageFrom, int sectionNum)
        {
            // Checks pageNum against the visible numbering, which runs from StartingNumber to
            // TotalPages+StartingNumber-1. Mode 0 returns the page or 0; mode 1 replaces an
            // out-of-range page with StartingNumber; any other mode lowers a page past the end to
            // the last page and gives 0 below the start. Example: 10 pages from 5 is range 5 to
            // 14, so page 20 gives 0, 5 or 14 in modes 0, 1 and 2.
            int nAvailablePages = 0;
            int StartingNumber = 0;

            // Sections are 1-based, so section 0, meaning none given, is read as section 1.
            if (sectionNum == 0)
                sectionNum = 1;

            // The footer numbering is read only when the document has no protection; otherwise the
            // starting number stays 0.
            if (m_wdApp.ActiveDocument.ProtectionType ==  
                Word.WdProtectionType.wdNoProtection)
                StartingNumber = m_wdApp.ActiveDocument.Sections[sectionNum].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary]
                .PageNumbers.StartingNumber;
            // A starting number of 0, whether from a protected document or from what the footer
            // reports, is treated as numbering from 1.
            if (StartingNumber == 0)
                StartingNumber = 1;
            //This code is used to verify whether the page where the section_pos is < pageNum <_s.page is
            //in fact in the range pages <_s.Page - pageNum> of WD doc
            switch (pageFrom)
            {
                case 0:     //non session-specific spec
                    if (pageNum >= StartingNumber && (pageNum <= (TotalPages+ StartingNumber - 1)))
                        nAvailablePages = pageNum;
                    break;
                case 1:     //session-specific spec from, If pageNum> TotalPages,1
                    if (pageNum >= StartingNumber && (pageNum <= (TotalPages + StartingNumber - 1)))
                    {
                        nAvailablePages = pageNum;
                    }
                    else
                        nAvailablePages = StartingNumber;
                        break;
                default:    //session-specific spec to.
                    if (pageNum >= StartingNumber)
                    {
                        if (pageNum > TotalPages  + StartingNumber - 1)
                            nAvailablePages = TotalPages + StartingNumber - 1;
                        else
                            nAvailablePages = pageNum;
                    }
                    break;
            }

            return nAvailablePages;
        }

        /// <summary>
        /// Reads a public instance property by name through late binding with the current culture.
        /// Exceptions raised by the lookup are passed to the caller.
        /// </summary>
        protected virtual object GetPropertyHelper(object targetObject, string propertyName)
        {
            return targetObject.GetType().InvokeMember(propertyName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                null, targetObject,
                null,
                System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Default description: the file name when the document has a path; otherwise the first run
        /// of word characters and spaces in the first paragraph, or the document Name when there is
        /// none. The text from the last dot on is then removed. On failure the error is logged and
        /// shown, and the name built so far, possibly null, is returned.
        /// </summary>
        internal virtual string GetActiveDocumentDefaultDescription()
        {
            //generates document name
            string docName = null;
            try
            {
                Word.Document activeDoc = (Word.Document)GetActiveDocument;
                if (activeDoc == null)
                    return String.Empty;
                //if the doc has a path then use its name
                if (!string.IsNullOrEmpty(activeDoc.Path))
                    docName = activeDoc.Name;
                else
                {
                    //else generate the document name by scanning the first paragraph
                    string proposedDocName = "";
                    if (activeDoc.Paragraphs.Count > 0)
                    {
                        Word.Paragraph para = activeDoc.Paragraphs[1];
                        if (para != null)
                        {
                            Word.Range range = para.Range;
                            if (range != null)
                            {
                                string firstParagraph = range.Text;
                                // The regex skips leading punctuation and takes the first run of
                                // word characters and spaces. Example: "  Meeting notes - draft"
                                // gives "Meeting notes" after Trim.
                                Match m = Regex.Match(firstParagraph, @"[\w\d ]+");
                                proposedDocName = m.Value.Trim();
                            }
                        }
                    }

                    if (proposedDocName.Length > 0)
                        docName = proposedDocName;
                    else
                        docName = activeDoc.Name;
                }
                // A dot at index 0 is kept, so names such as ".config" are not emptied.
                int iPos = docName.LastIndexOf(".");
                if (iPos > 0)
                    docName = docName.Substring(0, iPos);

            }
            catch (Exception e)
            {
                LogHelper.PublishException(
                       ExceptionType.NonVisual,
                       e,
                       string.Empty);

                using (new EnableThemingInScope(true))
                {
                    string title = LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
                    WSMessageBox.Show(title, e.GetType().ToString() + Environment.NewLine + e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            return docName;
        }

        /// <summary>
        /// Asks the command manager for caption text based on the full name, and sets it on the
        /// document's window only when the text is non-empty and the window is visible. The window
        /// reference is always released. The document is released only when this method fetched it,
        /// which the flag records.
        /// </summary>
        internal virtual void UpdateWindowCaption(Word._Document doc)
        {
            bool flag = false;
            if (this.m_wdApp.Documents.Count > 0)
            {
                if (doc == null)
                {
                    doc = this.m_wdApp.ActiveDocument;
                    if (doc != null)
                    {
                        flag = true;
                    }
                    else
                    {
                        // No active document means there is nothing to caption.
                        return;
                    }
                }
                string text = this._wsCmdMgr.OnOpenDocument(doc.FullName, doc, true);
                if (!string.IsNullOrEmpty(text))
                {
                    Word.Window activeWindow = doc.ActiveWindow;
                    if (activeWindow.Visible)
                    {
                        activeWindow.Caption = text;
                    }
                    ComRelease(activeWindow);
                }
            }
            if (flag)
            {
                ComRelease(doc);
            }
        }

        /// <summary>
        /// Asks the command manager for text on close; when it is non-empty, the window caption,
        /// full name and that text are passed to the cost-recovery object from _miscUtils.
        /// </summary>
        internal virtual void SetCostRecoveryCaption(Word._Document doc)
        {
            if (this.m_wdApp.Documents.Count <= 0)
            {
                return;
            }
            if (doc == null)
            {
                doc = this.m_wdApp.ActiveDocument;
            }
            string s = this._wsCmdMgr.OnCloseDocument(doc.FullName, doc);
            if (!string.IsNullOrEmpty(s))
            {
                COSTRE2KLib.ICostRecovery costRecovery = (COSTRE2KLib.ICostRecovery)this._miscUtils.GetCostRecovery();
                costRecovery.SetDocInfo(doc.ActiveWindow.Caption, doc.FullName, s);
            }
        }

        /// <summary>
        /// Calculate the no.of pages printed using MSWord
        /// </summary>
        internal virtual void CountWDPagesPrinted(int PageRange, int CopiesPrinted, ref int PagesPrinted, int printOrder)
        {
            // PageRange 0 counts all pages, 1 the selection, 2 and unknown codes one page. Code 4
            // leaves PagesPrinted as the caller supplied it, such as a total from
            // GetWDPrintedPages. The result is then multiplied by CopiesPrinted.
            if (m_wdApp.ActiveDocument == null)
                return;

            bool bSaved = m_wdApp.ActiveDocument.Saved;
            int nTotalPage = m_wdApp.ActiveDocument.ComputeStatistics(Word.WdStatistic.wdStatisticPages, ref missing);
            switch (PageRange)
            {
                case 0:     //All
                    PagesPrinted = GetRealPrintedPages(1, nTotalPage, printOrder);
                    break;
                case 1:     //Selection
                    nTotalPage = m_wdApp.Selection.Range.ComputeStatistics(Word.WdStatistic.wdStatisticPages);
                    int nPageEnd = (int)Convert.ChangeType(m_wdApp.Selection.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber), typeof(int));
                    // The selection's first page is its end page minus its page count plus 1.
                    // Example: the end on page 6 over 3 pages gives 4 to 6; order 2 counts 2, and
                    // 2 copies give 4.
                    int nPageFrom = nPageEnd - nTotalPage + 1;
                    PagesPrinted = GetRealPrintedPages(nPageFrom, nPageEnd, printOrder);
                    // A selection with no page of the chosen parity still counts as one page.
                    if (PagesPrinted == 0)
                        PagesPrinted = 1;
                    break;
                case 2:     //Current Page
                    PagesPrinted = 1;
                    break;
                case 4:     //Page Range
                    //This is computed outside this method. Since all page ranges are to be considered, 
                    //its not possible to do the same here.
                    break;
                default:
                    PagesPrinted = 1;
                    break;
            }
            // Saved is written back only when the document was saved before, so a changed document
            // is never marked as saved.
            if (bSaved)
                m_wdApp.ActiveDocument.Saved = bSaved;

            PagesPrinted = PagesPrinted * CopiesPrinted;
        }

        /// <summary>
        /// Returns false with no document, or when the user cancels. When Word's print options have
        /// UpdateFields set and the document has tables of contents, the user chooses between
        /// refreshing page numbers only or a full update, applied to every table; otherwise it
        /// returns true.
        /// </summary>
        internal virtual bool UpdateTOC()
        {
            if (m_wdApp.Documents.Count == 0)
                return false;

            Word.Dialog updateTOCDialog = m_wdApp.Dialogs[Word.WdWordDialog.wdDialogToolsOptionsPrint];
            if (updateTOCDialog != null)
            {
                bool canUpdateTOC = (bool)Convert.ChangeType(GetPropertyHelper(updateTOCDialog,
                    "UpdateFields"), typeof(bool));
                if (canUpdateTOC && m_wdApp.ActiveDocument.TablesOfContents.Count != 0)
                {
                    using (new EnableThemingInScope(true))
                    {
                        frmUpdateTOC dlg = new frmUpdateTOC();
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            foreach (Word.TableOfContents tOC in m_wdApp.ActiveDocument.TablesOfContents)
                            {
                                if (dlg.UpdateTOCType == TOCUpdateType.Update_Page_Numbers_Only)
                                    tOC.UpdatePageNumbers();
                                else
                                    tOC.Update();
                            }
                        }
                        else
                            return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Check whether the file is a Word2007 file format
        /// </summary>
        internal virtual bool IsActiveDocumentIn2007Format()
        {
            // With no document, the answer is true.
            if (this.m_wdApp.Documents.Count == 0)
                return true;
            try
            {
                int fileFormat = m_wdApp.ActiveDocument.SaveFormat;
                // SaveFormat values from WORD2007SAVEFORMATINDEX_WORD2003XML through that value
                // plus 3, inclusive, count as this format; any exception counts as not.
                if(WORD2007SAVEFORMATINDEX_WORD2003XML<=fileFormat && fileFormat <= WORD2007SAVEFORMATINDEX_WORD2003XML+3)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // nothing here, just indicate that this is not a WS Word 2007 document
            }
            return false;
        }

        /// <summary>
        /// Returns the Office Object of the opened file in Word with the filename specified
        /// </summary>
        internal virtual object GetOfficeObjectByFileName(string fileName)
        {
            // The first open document whose FullName matches without regard to case is returned;
            // an empty name or no match gives null.
            Word.Document retDoc = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                foreach (Microsoft.Office.Interop.Word.Document doc in m_wdApp.Documents)
                {
                    if (string.Compare(doc.FullName, fileName, true) == 0)
                    {
                        retDoc = doc;
                        break;
                    }
                }
            }
            return retDoc;
        }

        /// <summary>
        /// Handle Word2010's protected view file.
        /// <param name="msgNoDocumentOpened">msgs to show when no office document is opened</param>
        /// <param name="promptEnableEditing">whether shows prompt to ask the user to enable editing before saving the protected view document</param>
        /// <returns>whether allow save or not: true-allow save, false-not to save</returns>
        /// </summary>
        internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            // Before Word 2010, saving depends only on GetWordDocumentCount returning a positive
            // count.
            if (!MiscUtils.IsWord2010OrLater(m_wdApp))
            {
                if (GetWordDocumentCount(msgNoDocumentOpened) <= 0)
                    return false;
                else
                    return true;
            }

            return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
        }

        /// <summary>
        /// In protected view, saving is allowed only when prompting is requested, the user presses
        /// OK, and EnableSaving succeeds. Outside protected view, it is refused only when the
        /// document count is 0.
        /// </summary>
        protected virtual bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            bool bIsAllow = true;
            if (WordO14Patcher.IsProtectedViewActivated(m_wdApp))
            {
                if (promptEnableEditing)
                {
                    if (MessageBox.Show(LocalizableResources.IDS_PROTECTEDVIEW_SAVE, LocalizableResources._WORKSITE,
                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {//"When editing a document in Protected View, enable saving to save the document. Do you want to enable saving and save the document?"
                        if (!WordO14Patcher.EnableSaving(m_wdApp))
                            bIsAllow = false;
                    }
                    else
                        bIsAllow = false;
                }
                else
                    bIsAllow = false;
            }
            else
            {
                if (GetWordDocumentCount(msgNoDocumentOpened) == 0)
                    bIsAllow = false;
            }

            return bIsAllow;
        }

        /// <summary>
        /// Detect document is Active ThisAddin.Application.ActiveDocument or not.
        /// </summary>
        /// <param name="document"></param>
        /// <returns>-1 - invalid input document; 0 - no, 1 - yes</returns>
        internal virtual int IsActiveDocument(object document)
        {
            // -1 for anything that is not a Word document, including null. Otherwise 1 or 0
            // depending on whether it is the same reference as ActiveDocument. An exception while
            // reading ActiveDocument leaves -1.
            int result = -1;
            Word.Document wordDoc = document as Word.Document;
            if (wordDoc != null)
            {
                try
                {
                    if (m_wdApp.ActiveDocument == wordDoc)
                        result = 1;
                    else
                        result = 0;
                }
                catch {}
            }

            return result;
        }
    }
}
