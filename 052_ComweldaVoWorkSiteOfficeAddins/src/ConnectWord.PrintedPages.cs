/*
 * Works out how many pages a Word print job produces from the print dialog's range settings. It
 * also redirects saves of unsaved or read-only documents into a WorkSite check-in, and holds
 * smaller helpers for captions, descriptions, table-of-contents updates and save checks. Range
 * parsing flows from GetPageFrom into GetPPosPages or GetSPosPages, then into GetAvailablePages
 * and GetSessionPages. GetRealPrintedPages applies the front/back (odd/even) filter last. Every
 * method reads the active document through the shared m_wdApp, and the save paths share _wsCmdMgr
 * and _miscUtils.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib;
using System.IO;
using System.Reflection;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteOfficeAddins.Patcher;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        //get page number of  p..s where p is not a number and s number
        protected virtual int GetPPosPages(int pPos, int sPos, string pagesRange, int TotalPages, int pageFrom, int printOrder)
        {
			
            // Handles a piece that holds a "p" at pPos and maybe an "s" at sPos. The page number
            // is read after the "p", and the section number after the "s". For "p2s1", pPos is 0
            // and sPos is 2, so str is "2" and the section is "1". The result is
            // GetAvailablePages(2, TotalPages, pageFrom, 1), which is page 2 if it lies in range.
            // A missing "p" or a non-numeric page gives 0.
            if (pPos < 0)
            {
				return 0;
            }
			string str;
			// When the "s" comes after the "p", only the digits between them form the page number.
			// Otherwise everything after the "p" is taken, as in "p3".
			if (sPos > pPos)
			{
				str = pagesRange.Substring(pPos + 1, sPos - pPos - 1);
			}
			else
			{
				str = pagesRange.Substring(pPos + 1);
			}
			if (IsNumeric(str))
			{
				int AvailablePages = 0;
				if (sPos >= 0)
				{
					AvailablePages = this.GetAvailablePages((int)Convert.ChangeType(str, typeof(int)), TotalPages, pageFrom, (int)Convert.ChangeType(pagesRange.Substring(sPos + 1), typeof(int)));
				}
				else
				{
					AvailablePages = this.GetAvailablePages((int)Convert.ChangeType(str, typeof(int)), TotalPages, pageFrom);
				}
				// A printOrder of -1, which every caller in this file passes, returns the page
				// number itself. With printOrder 0 to 2 the same page is counted once, so the
				// result becomes 1 or 0 depending on whether it passes the odd/even filter.
				if (AvailablePages > 0 && printOrder >= 0)
				{
					return this.GetRealPrintedPages(AvailablePages, AvailablePages, printOrder);
				}
				return AvailablePages;
			}
			return 0;
        }

        //get page number of  s..., where s is a number
        protected virtual int GetSPosPages(int sPos, string pagesRange, int printOrder)
        {
	
            // Handles a piece of the form "s<number>" by counting the pages in that section. For
            // example, with "s2" and printOrder -1, the result is GetSessionPages(2). With
            // printOrder 1 or 2, the section's pages are numbered from 1 and only the odd or even
            // ones are counted. A missing "s" or a non-numeric section gives 0.
            if (sPos < 0)
            {
				return 0;
            }
			string sNum = pagesRange.Substring(sPos + 1);
			if (IsNumeric(sNum))
			{
				int PagesInSection = this.GetSessionPages((int)Convert.ChangeType(sNum, typeof(int)));
				if (printOrder == -1)
				{
					return PagesInSection;
				}
				return this.GetRealPrintedPages(1, PagesInSection, printOrder);
			}
			return 0;
        }

        //get the actual page # of the pageRange up to the _Document.ComputeStatistics(PageNumber, WdHeaderFooterIndex.wdHeaderFooterPrimary).StartingNumber and dashPos(one
        //before -) of the string strRange to get the range.  
        protected virtual int GetPageFrom(int dashPos, string strRange, int TotalPages, bool pageFrom)
        {
            // Returns 0 when nothing matches. When an exception occurs, it also returns whatever
            // value was reached before the exception, after the error has been shown to the user.
            int pageNum = 0;

            try
            {
                // The start of the range is read from the text before the dash. When there is no
                // dash (dashPos below 0), this branch leaves pageNum at 0.
                if (pageFrom)
                {
                    if (dashPos > 0)
                    {
                        string strLeftHalf = strRange.Substring(0, dashPos).ToLowerInvariant();
                        if (IsNumeric(strLeftHalf))
                        {
                            // A section number of 0 is mapped to section 1 by GetAvailablePages.
                            // Mode 1 falls back to the first page number when the value is out of
                            // range, so "99-" on a 10-page document starts at the first page.
                            pageNum = GetAvailablePages((int)Convert.ChangeType(strLeftHalf, typeof(int)), TotalPages, 1, 0);
                        }
                        else
                        {
                            int posP = strLeftHalf.IndexOf("p");
                            int posS = strLeftHalf.IndexOf("s");
                            if (posP >= 0)
                            {
                                pageNum = GetPPosPages(posP, posS, strLeftHalf, TotalPages, 1, -1);
                            }
                            else if (posS >= 0)
                            {
                                // For an "s" without a "p", the result here is the section's page
                                // count, not a page number.
                                pageNum = GetSPosPages(posS, strLeftHalf, -1);
                            }
                            else
                                return pageNum;
                        }

                    }
                    else if (dashPos == 0)
                        pageNum = GetAvailablePages(0, TotalPages, 1);
                    //p2s1-p1s2
                    //p1-p1s2
                    //-p1s2
                    //page4-page1
                    //p2s1
                    //p2s
                    //p3
                    //-p1
                    //p1-
                    //p2s2-
                }
                else
                {   //page #
                    // A dash as the last character means there is no right half. That case falls
                    // through to the document's last page.
                    if (dashPos < strRange.Length - 1)
                    {
                        string strRightHalf = strRange.Substring(dashPos + 1).ToLowerInvariant();
                        if (IsNumeric(strRightHalf))
                        {
                            // Mode 2 clamps a number past the end down to the last page number. A
                            // number below the first page number gives 0.
                            pageNum = GetAvailablePages((int)Convert.ChangeType(strRightHalf, typeof(int)), TotalPages, 2);
                        }
                        else
                        {
                            int posP = strRightHalf.IndexOf("p");
                            int posS = strRightHalf.IndexOf("s");
                            if (posP >= 0)
                            {
                                pageNum = GetPPosPages(posP, posS, strRightHalf, TotalPages, 1, -1);
                            }
                            else if (posS >= 0)
                            {
                                pageNum = GetSPosPages(posS, strRightHalf, -1);
                            }
                            else
                                return pageNum;
                        }
                    }
                    else if (dashPos == strRange.Length - 1)
                    {
                        // For a trailing dash, the range runs to the last page number, which is
                        // TotalPages + PageStart - 1. PageStart comes from section 1's primary
                        // footer, or from the section named after "s". It is read only when the
                        // document is unprotected, and otherwise stays 0.
                        int posS = strRange.ToLowerInvariant().IndexOf("s");
                        int posP = strRange.ToLowerInvariant().IndexOf("p");
                        int PageStart = 0;
                        if (posS < 0)
                        {
                            if (m_wdApp.ActiveDocument.ProtectionType == WdProtectionType.wdNoProtection)
                            {
                                PageStart = m_wdApp.ActiveDocument.Sections[1].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.StartingNumber;
                            }
                        }
                        else
                        {
                            string sectionNum;
                            if (posP >= 0)
                            {
                                // The section digits are cut out from just after the "s", up to
                                // the "p" when the "p" comes later in the string, or to the end of
                                // the string otherwise.
                                if (posS > posP)
                                    sectionNum = strRange.Substring(posS + 1, strRange.Length - posS - 1);
                                else
                                    sectionNum = strRange.Substring(posS + 1, posP - posS - 1);
                            }
                            else
                                sectionNum = strRange.Substring(posS + 1, strRange.Length - posS - 1);

                            if (IsNumeric(sectionNum) && m_wdApp.ActiveDocument.ProtectionType == WdProtectionType.wdNoProtection)
                                PageStart = m_wdApp.ActiveDocument.Sections[(int)Convert.ChangeType(sectionNum, typeof(int))].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.StartingNumber;

                        }
                        pageNum = TotalPages + PageStart - 1;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are reported in a themed message box with the exception type, the
                // message and the full stack trace. They are not rethrown.
                using (new EnableThemingInScope(true))
                {
                    string ErrorMsg = Properties.LocalizableResources.ERROR_GETPAGEFROM;
                    WSMessageBox.Show(ErrorMsg, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
            return pageNum;
        }
        //p3-s2 or p3s1-s2
        protected virtual int GetSessionRangePages(string strRestRange, int nOrder) 
        {
			// Sums the printed pages over a run of sections written without any "p", such as
			// "s2-s4" or "s2-4". The left half must be "s<number>". The right half may drop the
			// "s". nOrder must be 0, 1 or 2, because GetRealPrintedPages returns 0 for any other
			// value. With sections of 3, 2 and 4 pages, "s1-s3" and nOrder 0 gives 3 + 2 + 4 = 9.
			// A reversed range such as "s3-s1", or any non-numeric part, gives 0.
			int Pages = 0;
			string sNum = "";
			int posDash = strRestRange.IndexOf("-");
			int posP = strRestRange.ToLowerInvariant().IndexOf("p");
			int posS = strRestRange.ToLowerInvariant().IndexOf("s");
			int pagesInSection = 0;
			int idx;
			int start;
			int end;

			if (posS >= 0 && posP < 0)
			{
				string leftHalfRange = strRestRange.Substring(0, posDash).ToLowerInvariant();
				sNum = leftHalfRange.Substring(leftHalfRange.IndexOf("s") + 1);
				if (IsNumeric(sNum))
				{
					idx = (int)Convert.ChangeType(sNum, typeof(int));
					string rightHalfRange = strRestRange.Substring(posDash + 1).ToLowerInvariant();
					posS = rightHalfRange.IndexOf("s");
					if (posS >= 0)
					{
						sNum = rightHalfRange.Substring(posS + 1);
					}
					else
					{
						sNum = rightHalfRange;
					}
					// The right half must be a number, with or without a leading "s", to count.
					if (IsNumeric(sNum))
					{
						int endIdx = (int)Convert.ChangeType(sNum, typeof(int));
						//NT 20057
						if (endIdx > this.m_wdApp.ActiveDocument.Sections.Count) { endIdx = this.m_wdApp.ActiveDocument.Sections.Count; }
						if (endIdx >= idx)
						{
							start = idx;
							end = endIdx;
							for (int index = start; index <= end; index++)
							{
								// Each section is numbered from 1 on its own before the filter is
								// applied. For nOrder 1, a 3-page section therefore counts 2 pages
								// (pages 1 and 3).
								pagesInSection = this.GetRealPrintedPages(1, this.GetSessionPages(index), nOrder);
								Pages += pagesInSection;
							}
						}
					}
				}
			}
			return Pages;
        }
        protected virtual int GetSessionPages(int sNum, bool bCheckBound)
        {
			// With bCheckBound, a section number past the end is treated as the last section. A
			// section number of 0 or below still gives 0.
			if (bCheckBound && sNum > this.m_wdApp.ActiveDocument.Sections.Count)
			{
				sNum = this.m_wdApp.ActiveDocument.Sections.Count;
			}
			if (sNum > 0 && sNum <= this.m_wdApp.ActiveDocument.Sections.Count)
			{
				// Page count of the section's range, from Word's statistics.
				int pp = this.m_wdApp.ActiveDocument.Sections[sNum].Range.ComputeStatistics(WdStatistic.wdStatisticPages);
				// For any section except the last, one page is subtracted when the count is over
				// 1. A 4-page middle section therefore yields 3, while the last section keeps its
				// full count.
				if (sNum < this.m_wdApp.ActiveDocument.Sections.Count && pp > 1)
				{
					return pp - 1;
				}
				return pp;
			}
			return 0;
        }
        protected virtual int GetSessionPages(int sNum)
        {
            // Always clamps to the last section.
            return GetSessionPages(sNum, true);

        }
        protected virtual int GetRealPrintedPages(int PagesStart, int PagesEnd, int nOrder)
        {   //nOrder: *0-everything 1-Front Page Only 2-Back Page Only
            // Counts page numbers from PagesStart to PagesEnd that pass the filter. nOrder 1 keeps
            // odd numbers and nOrder 2 keeps even numbers. Any value other than 0, 1 or 2 gives 0.
            // For pages 3 to 7, nOrder 1 counts 3, 5 and 7, giving 3. nOrder 2 counts 4 and 6,
            // giving 2. nOrder 0 gives 5. An empty span, where PagesEnd is below PagesStart, gives
            // 0.
            int ActualPages = 0;
		   //Loop From Page Start to EndNumber and check if it is an odd or even number
		   switch (nOrder)
		   {   // 0-everything, 1-F
			   case 1:
				   {
					   for (int i = PagesStart; i <= PagesEnd; i++)
					   {
						   if (i % 2 != 0) { ActualPages++; }
					   }
					   break;
				   }
			   case 2:
				   {   // 0-everything, 1-F,2-B
					   for (int i = PagesStart; i <= PagesEnd; i++)
					   {
						   if (i % 2 == 0) { ActualPages++; }
					   }
					   break;
				   }
			   case 0: //0-everything, 1-F,2-B
				   {
					   // With nOrder 0, a PagesStart of 0 makes the count 0 instead of PagesEnd +
					   // 1.
					   if (PagesStart != 0)
					   {
						   ActualPages = PagesEnd - PagesStart + 1;
					   }
					   break;
				   }

		   }
		   return ActualPages;
        }
        protected virtual int GetAvailablePages(int pageNum, int TotalPages, int pageFrom)
        {
            // Checks against section 1's page numbering.
            return GetAvailablePages(pageNum, TotalPages, pageFrom, 1);
        }
        protected virtual int GetAvailablePages(int pageNum, int TotalPages, int pageFrom, int sectionNum)
        {
            //check the "pagenum" array or session value if it exists or not. If it exists, return it, if not, return PageStart or TotalPages
            int returnPageNum = 0;
            // The valid page numbers run from PageStart to TotalPages + PageStart - 1. PageStart
            // is the section's primary footer starting number, and falls back to 1 when that is 0
            // or when the document is protected. For example, with a starting number of 5 and 10
            // pages, the valid numbers are 5 to 14. Mode 0 returns pageNum only inside that
            // window, and 0 otherwise. Mode 1 returns PageStart when outside it (3 becomes 5). Any
            // other mode clamps values above the window to 14 (20 becomes 14) and returns 0 for
            // values below 5.
            int PageStart = 0;
            // Section 0 is treated as section 1.
            if (sectionNum == 0) { sectionNum = 1;}
            if (m_wdApp.ActiveDocument.ProtectionType == WdProtectionType.wdNoProtection)
            {
                PageStart = m_wdApp.ActiveDocument.Sections[sectionNum].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.StartingNumber;
            }
            if (PageStart == 0) { PageStart = 1; }
			switch (pageFrom)
			{   // 0-LEFT,1-Start,2-End
				case 0:
					{
						if (pageNum >= PageStart && pageNum <= TotalPages + PageStart - 1)
						{
							returnPageNum = pageNum;
						}
						break;
					}
				case 1:
					{
						if (pageNum >= PageStart && pageNum <= TotalPages + PageStart - 1)
						{
							returnPageNum = pageNum;
						}
						else
						{
							returnPageNum = PageStart;
						}
						break;
					}
				default:
					{
						if (pageNum >= PageStart)
						{
							if (pageNum > TotalPages + PageStart - 1)
							{
								returnPageNum = TotalPages + PageStart - 1;
							}
							else
							{
								returnPageNum = pageNum;
							}
						}
						break;
					}
			}
			return returnPageNum;
        }

        protected virtual object GetPropertyHelper(object targetObject, string propertyName)
        {
            // Reads a public instance property by name through late binding, so the property does
            // not have to exist on the object's compile-time interop type. The dialog's
            // UpdateFields setting is read this way.
            return targetObject.GetType().InvokeMember(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, targetObject, null, System.Globalization.CultureInfo.CurrentCulture);
        }

        internal virtual string GetActiveDocumentDefaultDescription()
        {
			// Builds a default description for the active document. A document that has a path
			// uses its Name. An unsaved document uses the first run of word characters, digits and
			// spaces in its first paragraph, trimmed, and falls back to its Name when that run is
			// empty. Any trailing extension after the last dot is then removed. Returns an empty
			// string when there is no active document.
			string DefaultDesc = null;

            try
            {

                Microsoft.Office.Interop.Word.Document currentDoc = (Microsoft.Office.Interop.Word.Document)GetActiveDocument;
                if (currentDoc == null)
                {
                    return string.Empty;
                }

                if (!string.IsNullOrEmpty(currentDoc.Path))
                {
                    DefaultDesc = currentDoc.Name;
                }
                else
                {
                    string firstNonBlankLine = "";
                    if (currentDoc.Paragraphs.Count > 0)
                    {
                        Microsoft.Office.Interop.Word.Paragraph firstPara = currentDoc.Paragraphs[1];
                        if (firstPara != null)
                        {
                            Microsoft.Office.Interop.Word.Range firstParaRange = firstPara.Range;
                            if (firstParaRange != null)
                            {
                                string firstParaText = firstParaRange.Text;
                                // Only the first match is used, and it stops at punctuation. For
                                // example, "  Hello, world" gives "Hello" and "...Title" gives
                                // "Title". The matched text never contains a dot, so the extension
                                // cut below only affects a Name.
                                Match match = Regex.Match(firstParaText, @"[\w\d ]+");
                                firstNonBlankLine = match.Value.Trim();
                            }
                        }
                    }

                    if (firstNonBlankLine.Length > 0)
                    {
                        DefaultDesc = firstNonBlankLine;
                    }
                    else
                    {
                        DefaultDesc = currentDoc.Name;
                    }
                }

                int nLastDotPos = DefaultDesc.LastIndexOf(".");
                // A dot in position 0 is kept, so a Name such as ".docx" stays whole, while
                // "Report.v2.docx" becomes "Report.v2".
                if (nLastDotPos > 0)
                {
                    DefaultDesc = DefaultDesc.Substring(0, nLastDotPos);
                }
            }
            catch (Exception ex)
            {
                // On failure, the exception is logged and shown. DefaultDesc is then returned as
                // it stood, which may still be null.
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    string ErrorMsg = Properties.LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
                    WSMessageBox.Show(ErrorMsg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return DefaultDesc;
        }

        internal virtual void UpdateWindowCaption(Microsoft.Office.Interop.Word._Document doc)
        {
            // bCreateDoc records that this method fetched the active document itself, so only that
            // reference is released at the end. A document passed in by the caller is left for the
            // caller to release.
            bool bCreateDoc = false;
            if (m_wdApp.Documents.Count > 0)
            {
                if (doc == null)
                {
                    doc = m_wdApp.ActiveDocument;
                    if (doc != null)
                    {
                        bCreateDoc = true;
                    }
                    else
                    {
                        return;
                    }
                }

                // The caption comes from the WorkSite command manager. An empty result leaves the
                // window caption unchanged.
                string newCaption = _wsCmdMgr.OnOpenDocument(doc.FullName, doc, true);
                if (!string.IsNullOrEmpty(newCaption))
                {
                    Window theWin = doc.ActiveWindow;
                    // Only a visible window is retitled, but the window's COM reference is
                    // released either way.
                    if (theWin.Visible)
                    {
                        theWin.Caption = newCaption;
                    }
                    ComRelease(theWin);
                }
            }

            if (bCreateDoc)
            {
                ComRelease(doc);
            }

        }

		internal virtual void SetCostRecoveryCaption(Microsoft.Office.Interop.Word._Document doc)
		{
			// Sends the document's current caption and full name, together with the caption from
			// OnCloseDocument, to the cost-recovery object. This happens only when that caption is
			// non-empty. A null doc means the active document, and nothing happens when no
			// document is open.
			if (m_wdApp.Documents.Count > 0)
			{
				if (doc == null)
				{
					doc = m_wdApp.ActiveDocument;
				}

				string newCaption = _wsCmdMgr.OnCloseDocument(doc.FullName, doc);
				if (!string.IsNullOrEmpty(newCaption))
				{
					COSTRE2KLib.ICostRecovery costRecObj = (COSTRE2KLib.ICostRecovery)_miscUtils.GetCostRecovery();
					costRecObj.SetDocInfo(doc.ActiveWindow.Caption, doc.FullName, newCaption);
				}
			}
		}

        internal virtual void CountWDPagesPrinted(int PageRange, int CopiesPrinted, ref int PagesPrinted, int printOrder)
        {   // Parameter: PageRange - 0- everything, 1 - current page, 2 - sessions, 3 - pages, 4 - selection
            // Parameter: printOrder - 0-everything, 1-Front Page Only, 2-Back Page Only
            if (m_wdApp.ActiveDocument == null)
            {
                return;
            }
            // If the document was saved before counting, Saved is set back to true afterwards, so
            // the counting does not leave it flagged as changed.
            bool bSaved = m_wdApp.ActiveDocument.Saved;
			int TotalPages = m_wdApp.ActiveDocument.ComputeStatistics(WdStatistic.wdStatisticPages, ref missing);
            if (PageRange == 0) // Everything
            {
                // For example, 7 pages printed back-only gives pages 2, 4 and 6, so 3. With 2
                // copies the final result is 6.
                PagesPrinted = GetRealPrintedPages(1, TotalPages, printOrder);

            }
            else if (PageRange == 1) //current page
            {   //NT 22669 
				// TotalPages is reused here as the number of pages the selection spans. The span
				// is counted back from the page number at the selection's active end. A selection
				// covering pages 4 and 5 gives PagesEnd 5 and PagesStart 4.
				TotalPages = m_wdApp.Selection.Range.ComputeStatistics(WdStatistic.wdStatisticPages);
				int PagesEnd = (int)Convert.ChangeType(m_wdApp.Selection.Range.Information[WdInformation.wdActiveEndPageNumber], typeof(int));
				int PagesStart = PagesEnd - TotalPages + 1;

				//in the situation of last sheet of duplex
				PagesPrinted = GetRealPrintedPages(PagesStart, PagesEnd, printOrder);
				// A filter that matches no page, such as back-only on a single odd page, still
				// counts as 1 page.
				if (PagesPrinted == 0) { PagesPrinted = 1; } //if the current page cannot be found
            }
            else if (PageRange == 2 || PageRange == 4) // session / selection
            {
                PagesPrinted = 1;
            }
            else // (PageRange == 3) // Pages
            {
                PagesPrinted = 1;
            }

            if (bSaved == true)
            {
                m_wdApp.ActiveDocument.Saved = bSaved;
            }

            PagesPrinted = PagesPrinted * CopiesPrinted;
        }
        internal virtual bool UpdateTOC()
        {
			// Returns false only when no document is open or when the user cancels the update
			// dialog. Every other path returns true.
			if (m_wdApp.Documents.Count == 0)
			{
				return false;
			}

            bool ret;
            WdWordDialog wdDlgIndex =  WdWordDialog.wdDialogToolsOptionsPrint;
            Dialog dlgPrint = m_wdApp.Dialogs[wdDlgIndex];
            if ( dlgPrint != null)
            {
                // UpdateFields is read from the print options dialog by late binding. The prompt
                // appears only when that option is on and the active document has at least one
                // table of contents.
                bool UpdateFields = (bool)Convert.ChangeType(GetPropertyHelper(dlgPrint, "UpdateFields"), typeof(bool));
                if (UpdateFields && m_wdApp.ActiveDocument.TablesOfContents.Count != 0)
                {
                    using (new EnableThemingInScope(true))
                    {
                        frmUpdateTOC dlgUpdateTOC = new frmUpdateTOC();
                        if(dlgUpdateTOC.ShowDialog() == DialogResult.OK)
                        {
                            foreach (Microsoft.Office.Interop.Word.TableOfContents TOC in m_wdApp.ActiveDocument.TablesOfContents)
                            {
                                // An UpdateTOCType of 0 refreshes only page numbers. Any other
                                // value rebuilds each table of contents in full.
                                if ((int)dlgUpdateTOC.UpdateTOCType == 0)
                                {
                                    TOC.UpdatePageNumbers();
                                }
                                else
                                {
                                    TOC.Update();
                                }
                            }
                        }
                        else
                        {
                            ret = false;
                            return ret;
                        }
                    }
                }
            }
            return true;
        }
		internal virtual bool IsActiveDocumentIn2007Format()
		{
			// With no document open, the method answers true. Otherwise the active document's
			// SaveFormat must be one of the four listed codes. Any other code, or an exception
			// while reading the format, gives false.
			if (m_wdApp.Documents.Count == 0)
			{
				return true;
			}
			else
			{
				try
				{
					int saveFormat = m_wdApp.ActiveDocument.SaveFormat;

					switch (saveFormat)
					{
						case 12:
						case 13:
						case 14:
						case 15:
							return true;
					}
				}
				catch 
				{}
			}

			return false;
		}

		internal virtual object GetOfficeObjectByFileName(string fileName)
        {
			// Returns the first open document whose FullName equals fileName, ignoring case.
			// Returns null for a null or empty name, or when no document matches.
			Microsoft.Office.Interop.Word.Document doc = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                foreach (Microsoft.Office.Interop.Word.Document doc2 in m_wdApp.Documents)
                {
                    if (string.Compare(doc2.FullName, fileName, true) == 0)
                    {
						doc = doc2;
                        break;
                    }
                }
            }

            return doc;
        }

		internal virtual bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			// Word 2010 or later goes through the protected-view check. Older versions only
			// require GetWordDocumentCount to be above 0.
			if (MiscUtils.IsWord2010OrLater(m_wdApp))
			{
				return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
			}
			else
			{
				if (GetWordDocumentCount(msgNoDocumentOpened) <= 0)
				{
					return false;
				}
			}

			return true;
		}

		protected virtual bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
		{
			bool retVal = true;

			// In protected view, saving is allowed only if promptEnableEditing is set, the user
			// confirms with OK, and EnableSaving succeeds. When promptEnableEditing is false, no
			// message is shown and the answer is false.
			if (WordO14Patcher.IsProtectedViewActivated(m_wdApp))
			{
				if (promptEnableEditing &&
					MessageBox.Show(
						LocalizableResources.IDS_PROTECTEDVIEW_SAVE,
						LocalizableResources._WORKSITE,
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					if (!WordO14Patcher.EnableSaving(m_wdApp))
					{
						retVal = false;
					}
				}
				else
				{
					retVal = false;
				}
			}
			else if (GetWordDocumentCount(msgNoDocumentOpened) == 0)
			{
				retVal = false;
			}

			return retVal;
		}

		internal virtual int IsActiveDocument(object document)
		{
			// Tri-state result. It is 1 when the argument is the same object reference as the
			// active document, and 0 when it is a different document. It is -1 when the argument
			// is not a Word Document or reading the active document throws.
			int retVal = -1;

			Microsoft.Office.Interop.Word.Document doc = document as Microsoft.Office.Interop.Word.Document;
			if (doc != null)
			{
				try
				{
					if ((object)m_wdApp.ActiveDocument == (object)doc)
					{
						retVal = 1;
					}
					else
					{
						retVal = 0;
					}
				}
				catch
				{ }
			}


			return retVal;
		}

        private bool IsAutoRecoveredFileExisted(Microsoft.Office.Interop.Word._Document Doc)
        {//NT 33329
			// Null documents and WorkSite documents are never reported as having an autorecover
			// file.
			if (Doc == null) { return false; }
            if (_fileUtil.IsWorkSiteDocument(Doc.FullName)) { return false; }
			
            bool autoRecoveredFileExisted = false;
            string autosavePath = null;
            bool keepUnsavedChanges = false;
            // Word's options are read from the current user's key for the running Word version. An
            // AutosaveInterval above 0 is required, and defaults to 10 when absent.
            // KeepUnsavedChanges must be 1, and also defaults to 1 when absent. Only then is the
            // search done.
            string wordAutoSaveKey = @"Software\Microsoft\Office\" + m_wdApp.Version + @"\Word\Options\";
            using (RegistryKey ro = Registry.CurrentUser.OpenSubKey(wordAutoSaveKey, false))
            {
                if (ro != null)
                {
                    object autoSaveInterval = ro.GetValue("AutosaveInterval", 10);
                    if (autoSaveInterval != null && (int)Convert.ChangeType(autoSaveInterval, typeof(int)) > 0)
                    {
                        object keepUnsaved = ro.GetValue("KeepUnsavedChanges", 1);
                        if (keepUnsaved != null && (int)Convert.ChangeType(keepUnsaved, typeof(int)) == 1)
                        {
                            keepUnsavedChanges = true;
                        }
                        if (keepUnsavedChanges)
                        {
                            autosavePath = ro.GetValue("AUTOSAVE-PATH") as string;
                        }
                    }
                }
            }

            if (keepUnsavedChanges)
            {
                if (string.IsNullOrEmpty(autosavePath))
                {
                    // Without an AUTOSAVE-PATH value, the search falls back to Microsoft\Word
                    // under the roaming application data folder.
                    autosavePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Microsoft\Word\");
                }
                if(System.IO.Directory.Exists(autosavePath))
                {
                    DirectoryInfo di = new DirectoryInfo(autosavePath);
                    // A match only needs to end with the document name without extension plus
                    // ".asd". For "Memo.docx", any file ending in "Memo.asd" counts, prefixed
                    // names included.
                    string trimmedFileName = System.IO.Path.GetFileNameWithoutExtension(Doc.Name) + ".asd";
                    foreach (System.IO.FileInfo fi in di.EnumerateFiles())
                    {
                        if (fi.Name.EndsWith(trimmedFileName))
                        {
                            autoRecoveredFileExisted = true;
                            break;
                        }

                    }
                }
            }
            return autoRecoveredFileExisted;
        }

        private bool IsSavePormptDisabled(string sExt)
        {
			// The configured list is split on commas, and each entry is trimmed and lower-cased
			// before it is compared. For example, ".DOCX" against "docx, rtf" is disabled. Once a
			// match is found, later entries are not compared. An empty list or extension gives
			// false.
			bool isDisabled = false;
            string sextList = GetDisableSavePromptOnCloseExt();
            LogHelper.Debug("IsSavePormptDisabled NT-65777 ext excluded:" + sextList);

			if (!string.IsNullOrWhiteSpace(sextList) && !string.IsNullOrWhiteSpace(sExt)) 
            {
				// The extension is trimmed and lower-cased only when it starts with a dot. Without
				// a dot, it is compared exactly as given.
				if (sExt.IndexOf(".") == 0)
				{
					sExt = sExt.Substring(1).Trim().ToLower();
				}
                string[] Exts = sextList.Split(new[] {','});
                foreach (string ext in Exts)
                {
                    LogHelper.Debug("IsSavePormptDisabled NT-65777 ext:  " + ext);
                    if (!isDisabled && !string.IsNullOrEmpty(ext))
                    {
                        isDisabled = sExt == ext.Trim().ToLower();
                        LogHelper.Debug("IsSavePormptDisabled NT-65777 save on close will be excluded for " + sExt);
                    }
                }
            }
			return isDisabled;
        }

		internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
		{
			try
			{
				// Each early return leaves handled and CancelDefault as the caller set them, so
				// Word's own save goes ahead. This happens in protected view, with no document
				// open, inside another container, in passive mode, or offline.
				if (IsProtectedViewActivated())
				{
					return;
				}
				if (m_wdApp.Documents.Count == 0)
				{
					return;
				}
				if (IsOperatingInsideOtherContainer(m_wdApp.ActiveDocument))
				{
					return;
				}
				if (_miscUtils.IsPassiveMode())
				{
					return;
				}
				if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Offline)
				{
					return;
				}

				// handled is set to true from here on. A document that already has a path and is
				// writable passes through neither branch, with CancelDefault untouched. Any
				// exception is swallowed.
				handled = true;
				if (string.IsNullOrEmpty(m_wdApp.ActiveDocument.Path))
				{
					SaveBlankToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
				}
				else if (m_wdApp.ActiveDocument.ReadOnly)
				{
					SaveLocalToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
				}
			}
			catch
			{ }
		}

		internal virtual bool SaveBlankToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
		{
			//Weird protection users from getting out of window when they save a word file and connection was lost.
			handled = true;
			// Flow: reconnect, ask WorkSite for a target path, save the document there in the
			// chosen format, then check it in as a new document. The steps must run in that order,
			// because check-in needs the saved file. A connection that is not OnlineDirect hands
			// the save back to Word with both flags false.
			CancelDefault = true;
			try
			{
				_wsCmdMgr.SnapConnect(false);
				EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
				if (connectionMode != EnumApplicationMode.OnlineDirect)
				{
					CancelDefault = false;
					handled = false;
					return false;
				}

				WSFile curRibbonFile = new WSFile();
				curRibbonFile.FullName = document.FullName;
				curRibbonFile.Object = document;

				IWSCheckinDocument iWSCheckinDoc = null;
				int saveAsIndex = -1;
				WSFile newFile = new WSFile();
				bool bCancelled = false;
				if (!_wsCmdMgr.GetFilePathForNewDocument(curRibbonFile, ref iWSCheckinDoc, ref saveAsIndex, ref newFile, ref bCancelled)
					|| bCancelled)
				{
					curRibbonFile.Object = null;
					handled = false;
					// If the path step fails without the user cancelling, Word's save runs. If the
					// user cancels, CancelDefault stays true and Word's save is suppressed as
					// well.
					CancelDefault = bCancelled;
					return false;
				}
				int iSaveFormat = GetWordFileSaveFormat(saveAsIndex, iWSCheckinDoc.NativeFileType);

				bool bVersioned = SaveDocumentAs(document, newFile.FullName, iSaveFormat);

				// The document reference is dropped from the temporary WSFile once the file has
				// been written.
				curRibbonFile.Object = null;

				if (!bVersioned)
				{
					return false;
				}

				bCancelled = false;
				IWSCheckinDocument2 iWSCheckinDoc2 = iWSCheckinDoc as IWSCheckinDocument2;
				bool bCheckedIn = iWSCheckinDoc2.CheckinNewDocument(ref bCancelled);
				if (!bCheckedIn)
				{
					// A failed check-in removes WorkSite's auxiliary files for the new path before
					// the error is shown. CancelDefault stays true.
					_miscUtils.DeleteWorkSiteAuxiliarFiles(newFile.FullName);
					MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				iWSCheckinDoc.ActiveFile = newFile;
				// Passing null makes UpdateWindowCaption fetch the active document and release
				// that reference afterwards.
				UpdateWindowCaption(null);
				_wsCmdMgr.OnStartUpdateUI();

				// After a successful check-in, StatusChanged is cleared and the global cache is
				// updated from this check-in's cache.
				iWSCheckinDoc.StatusChanged = false;
				_wsCmdMgr.UpdateGlobalCache(iWSCheckinDoc.WSCache);

				return true;

			}
			catch (Exception exception)
			{
				LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
				MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
		{
			handled = true;
			// Wraps the current document, including its read-only flag, and delegates to the
			// overload below. That overload fills in the check-in object and the save-as type
			// index through its ref arguments. Here failures are only logged, with no message box.
			CancelDefault = true;
			try
			{
				_wsCmdMgr.SnapConnect(false);

				EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
				if (connectionMode != EnumApplicationMode.OnlineDirect)
				{
					CancelDefault = false;
					handled = false;
					return false;
				}

				WSFile curRibbonFile = new WSFile();
				curRibbonFile.FullName = document.FullName;
				curRibbonFile.Object = document;
				curRibbonFile.ReadOnly = document.ReadOnly;

				IWSCheckinDocument iWSCheckinDoc = null;
				int saveAsIndex = -1;

				return SaveLocalToWorkSite(document, curRibbonFile, iWSCheckinDoc, saveAsIndex, ref CancelDefault, ref handled);
			}
			catch (Exception exception)
			{
				LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
			}
			return false;
		}

		internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document, Com.weldaVo.WorkSiteAddinInterfaces.WSFile wsCurrentFile, Com.weldaVo.WorkSiteAddinInterfaces.IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
		{
			// Both flags start as true and, unlike the blank-document path, stay true on every
			// failure, including a path step that fails or is cancelled. Word's own save is
			// therefore suppressed even when nothing is written.
			handled = true;
			CancelDefault = true;
			try
			{
				WSFile newFile = new WSFile();
				bool bCancelled = false;
				if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref newFile, ref bCancelled)
					|| bCancelled)
				{
					wsCurrentFile.Object = null;
					return false;
				}
				// The Word save format is derived from the save-as type index chosen in the path
				// step and the check-in document's native file type.
				int iSaveFormat = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

				bool bVersioned = SaveDocumentAs(document, newFile.FullName, iSaveFormat);

				wsCurrentFile.Object = null;

				if (!bVersioned)
				{
					return false;
				}
				bCancelled = false;
				IWSCheckinDocument2 iWSCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
				bool bCheckedIn = iWSCheckinDoc2.CheckinNewDocument(ref bCancelled);
				if (!bCheckedIn)
				{
					_miscUtils.DeleteWorkSiteAuxiliarFiles(newFile.FullName);
					MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				
				// The local save time is recorded for the new file before it becomes the active
				// file and the caption and UI are refreshed.
				_wsCmdMgr.SetLastLocalSavedTime(newFile.FullName);
				wsCheckinDoc.ActiveFile = newFile;
				UpdateWindowCaption(null);
				_wsCmdMgr.OnStartUpdateUI();

				wsCheckinDoc.StatusChanged = false;
				_wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

				return true;

			}
			catch (Exception exception)
			{
				LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
			}

			return false;
		}

	}
}
