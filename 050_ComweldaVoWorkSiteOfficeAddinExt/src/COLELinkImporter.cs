/*
 * Finds linked files in an open Excel workbook, Word document or PowerPoint presentation that are
 * not yet mapped to a document in the database, offers each one in an import dialog, and imports
 * the chosen ones. The public Import*Container methods call the matching *GetAllNonImportedLinks
 * scan. That scan returns null when nothing qualifies; otherwise it returns a string array whose
 * element 0 is the container's full name and whose other elements are link paths, and it also
 * fills a caller-supplied list with paths missing on disk. Each remaining link goes through
 * ShowImportLinksDialog and then Import*Links, which frees the file with *UnlockLink, imports it
 * through ImportLink, records an uncommitted link, points the container at the exported copy and
 * may relate the two documents. Import*Links and ImportLink read their options from
 * m_objImportLinksDlg, so that field must hold a dialog before they run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    partial class COLELinkImporter
    {
        /// <summary>
        /// Supplies IsFileInUse, which each unlock method checks twice: once to decide whether to
        /// look for an open copy, and again afterwards to decide success.
        /// </summary>
        Com.weldaVo.WorkSiteLib.FileUtil           _fileUtil;
        Com.weldaVo.WorkSiteLib.LogEvent           _logEvent;
        /// <summary>
        /// Instance helper for link path trimming, changing link sources, locating open Office
        /// documents and exporting imported documents; static MiscUtil members are called directly
        /// elsewhere.
        /// </summary>
        MiscUtil           _miscUtil;

        /// <summary>
        /// Host Office application given to the constructor. The unlock methods cast it with "as"
        /// to an Excel, Word or PowerPoint Application, so only the branch matching the host's real
        /// type can find and close an open copy of a link.
        /// </summary>
        private object m_applicationObject;
        /// <summary>
        /// Import dialog whose DocumentIndexArray, LatestVersion, RelateLinks and CommonProfile
        /// values are read during import; its OnOK and OnCancel handlers below write m_bBeginImport
        /// and CloseOnOK.
        /// </summary>
        private Com.Jaldenex.Worksite.iIntegrationDlg.ImportLinksDlg m_objImportLinksDlg;
        /// <summary>
        /// Set only by the dialog handlers: true after the user confirms in OnOK, false on cancel
        /// or when the confirmation is declined.
        /// </summary>
        private bool m_bBeginImport = false;

        /// <summary>
        /// Keeps the host application object and creates the three helper instances used by the
        /// scan, unlock and import methods.
        /// </summary>
        public COLELinkImporter(object applicationObject)
        {
            m_applicationObject = applicationObject;
            _miscUtil = new MiscUtil();
            _fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();
            _logEvent = new Com.weldaVo.WorkSiteLib.LogEvent();
        }

        /// <summary>
        /// Entry point for Excel: scans the workbook, warns once if any link file is missing, then
        /// offers each remaining link through the dialog one at a time.
        /// </summary>
        public void ImportLinksExcelContainer(Microsoft.Office.Interop.Excel.Workbook objWorkbookToImportLinks)
        {
            object varAllNonImportedLinks_ = null;
            List<string> InvalidLinkNames = new List<string>();

            // The scan fills InvalidLinkNames with link paths that File.Exists rejects; those
            // names are still present in the returned array and are filtered out in the loop
            // below.
            varAllNonImportedLinks_ = ExcelGetAllNonImportedLinks(objWorkbookToImportLinks, InvalidLinkNames);

            // Null means the workbook has no links, or every link already maps to a document, so
            // no message or dialog is shown.
            if (varAllNonImportedLinks_ == null)
            {
                return;
            }

            // A single message covers all missing files, however many there are.
            if (InvalidLinkNames.Count != 0)
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_INVALIDOLELINKS_FOUND,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            {
                string[] AllNonImportedLinks_ = (string[])varAllNonImportedLinks_;
                // Index 0 holds the workbook name, so the loop starts one past the lower bound;
                // for [book.xlsx, a.xlsx, b.xlsx] it visits indexes 1 and 2.
                for (long xx = AllNonImportedLinks_.GetLowerBound(0) + 1/*first one is container name*/; xx <= AllNonImportedLinks_.GetUpperBound(0); xx++)
                {
                    // Builds a two-slot array in the same layout as the scan result, container at
                    // 0 and one link at 1, so the import method's loop from index 1 reads this
                    // link.
                    string[] File_ = new string[2];
                    File_[0] = objWorkbookToImportLinks.FullName;
                    File_[1] = AllNonImportedLinks_[xx];
                    // Missing files are skipped without a dialog, since they cannot be imported.
                    if (!(InvalidLinkNames.Contains(File_[1])))
                    {
                        // The dialog is shown per link; only a true result leads to the import of
                        // that single link.
                        if (ShowImportLinksDialog(File_))
                        {
                            ImportExcelLinks(objWorkbookToImportLinks, File_);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Word counterpart of ImportLinksExcelContainer: same scan, warning, per-link dialog and
        /// import, using WordGetAllNonImportedLinks and ImportWordLinks.
        /// </summary>
        public void ImportLinksWordContainer(Microsoft.Office.Interop.Word.Document objDocumentToImportLinks)
        {
            object varAllNonImportedLinks_ = null;
            List<string> InvalidLinkNames = new List<string>();

            varAllNonImportedLinks_ = WordGetAllNonImportedLinks(objDocumentToImportLinks, InvalidLinkNames);

            if (varAllNonImportedLinks_ == null)
            {
                return;
            }

            if (InvalidLinkNames.Count != 0)
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_INVALIDOLELINKS_FOUND,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            {
                string[] AllNonImportedLinks_ = (string[])varAllNonImportedLinks_;
                // Starts after element 0, which holds the document's own name rather than a link.
                for (int xx = AllNonImportedLinks_.GetLowerBound(0) + 1/*first one is container name*/; xx <= AllNonImportedLinks_.GetUpperBound(0); xx++)
                {
                    // Pairs the container path with one link so ImportWordLinks finds that link at
                    // index 1.
                    string[] File_ = new string[2];
                    File_[0] = objDocumentToImportLinks.FullName;
                    File_[1] = AllNonImportedLinks_[xx];

                    if (!(InvalidLinkNames.Contains(File_[1])))
                    {
                        if (ShowImportLinksDialog(File_))
                        {
                            ImportWordLinks(objDocumentToImportLinks, File_);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// PowerPoint counterpart of ImportLinksExcelContainer, scanning linked OLE shapes on every
        /// slide and importing through ImportPowerPointLinks.
        /// </summary>
        public void ImportLinksPowerPointContainer(Microsoft.Office.Interop.PowerPoint.Presentation objPresentationToImportLinks)
        {
            object varAllNonImportedLinks_ = null;
            List<string> InvalidLinkNames = new List<string>();

            varAllNonImportedLinks_ = PowerPointGetAllNonImportedLinks(objPresentationToImportLinks, InvalidLinkNames);

            if (varAllNonImportedLinks_ == null)
            {
                return;
            }

            if (InvalidLinkNames.Count != 0)
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_INVALIDOLELINKS_FOUND,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            {
                string[] AllNonImportedLinks_ = (string[])varAllNonImportedLinks_;
                // Element 0 is the presentation name, so links start one past the lower bound.
                for (int xx = AllNonImportedLinks_.GetLowerBound(0) + 1/*first one is container name*/; xx <= AllNonImportedLinks_.GetUpperBound(0); xx++)
                {
                    // Same two-slot layout as the other containers: presentation path at 0, the
                    // link at 1.
                    string[] File_ = new string[2];
                    File_[0] = objPresentationToImportLinks.FullName;
                    File_[1] = AllNonImportedLinks_[xx];

                    if (!(InvalidLinkNames.Contains(File_[1])))
                    {
                        if (ShowImportLinksDialog(File_))
                        {
                            this.ImportPowerPointLinks(objPresentationToImportLinks, File_);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Import the selected links from the active Excel container
        /// </summary>
        /// <param name="objContainerWorkbook"></param>
        /// <param name="varAllNonImportedLinks_"></param>
        private void ImportExcelLinks(Microsoft.Office.Interop.Excel.Workbook objContainerWorkbook, object varAllNonImportedLinks_)
        {
            // Passed by ref to each GetPrintingDocumentFromFilename call and reused for the
            // container and every imported file lookup.
            bool boolIsNRTDoc = false;

            // Resolves the workbook's file path to its database document; this document becomes
            // the import destination's reference and the relation source.
            Com.Jaldenex.WorkSite.weldaVo.INRTDocument objContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(objContainerWorkbook.FullName, ref boolIsNRTDoc,  false);

            // The dialog's index array sets how many entries the loop below reads from the passed
            // array.
            Array DocumentIndexArray_ = (Array)m_objImportLinksDlg.DocumentIndexArray;
            Array AllNonImportedLinks_ = (Array)varAllNonImportedLinks_;

            // Index 0 is skipped because it holds the container path; the loop runs
            // DocumentIndexArray_.Length - 1 times, so a two-element index array reads only index
            // 1.
            for (int xx = 1 ; xx < DocumentIndexArray_.Length ; xx++)
            {
                // The link file path that must be freed and imported.
                string strLinkToUnlock = (string)AllNonImportedLinks_.GetValue(xx);
                // Import only proceeds when the file is not in use, or when closing its open copy
                // released it; otherwise the unlock method has already shown a warning.
                if (ExcelUnlockLink(strLinkToUnlock, objContainerWorkbook.Application.Workbooks))
                {
                    // A fresh manager per link records the uncommitted link between container and
                    // imported copy.
                    Com.Jaldenex.WorkSite.LinkProfileManager objLinkProfileManager = new Com.Jaldenex.WorkSite.LinkProfileManagerClass();
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument objDocImported = null;
                    string strTempName = string.Empty;
                    string strImportedDocNum = string.Empty;

                    // Returns the path of the exported local copy of the newly imported document,
                    // or an empty string when no document came back from the import command.
                    strTempName = ImportLink(strLinkToUnlock, (Com.Jaldenex.WorkSite.weldaVo.IManDocument)objContainerDocument);

                    // Looks the exported path up as a document; an empty or unknown path yields
                    // null and the rest of this link's steps are skipped.
                    objDocImported = MiscUtil.GetPrintingDocumentFromFilename(strTempName, ref boolIsNRTDoc, false);
                    if (objDocImported != null)
                    {
                        // Registers the container path, exported path, new document ID and the
                        // dialog's latest-version choice as an uncommitted link.
                        objLinkProfileManager.AddUncommittedLink(objContainerWorkbook.FullName,
                                                                              strTempName,
                                                                              objDocImported.ID,
                                                                              m_objImportLinksDlg.LatestVersion);
                        Microsoft.Office.Interop.Excel.Application objExcel;
                        objExcel = objContainerWorkbook.Application;
                        // Repoints the workbook's link from the original file to the exported
                        // copy, so the container now refers to the imported document.
                        _miscUtil.ChangeExcelLinkSource(strLinkToUnlock,
                                                        strTempName,
                                                        objContainerWorkbook,
                                                        true);

                        // The relation between container and imported document is only made when
                        // the user ticked that option in the dialog.
                        if (m_objImportLinksDlg.RelateLinks)
                        {
                            RelateContainerAndLink(objContainerDocument,
                                                   objDocImported);
                        }
                    }
                }
            }
         }


        /// <summary>
        /// Word counterpart of ImportExcelLinks: frees each link file, imports it, records the
        /// uncommitted link, repoints the document's link and optionally relates the documents.
        /// </summary>
        private void ImportWordLinks(Microsoft.Office.Interop.Word.Document objWordDocument, object varAllNonImportedLinks_)
        {
            bool boolIsNRTDoc = false;

            // Container document resolved from the Word document's full path.
            Com.Jaldenex.WorkSite.weldaVo.INRTDocument objContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(objWordDocument.FullName, ref boolIsNRTDoc, false);

            Array DocumentIndexArray_ = (Array)m_objImportLinksDlg.DocumentIndexArray;
            Array AllNonImportedLinks_ = (Array)varAllNonImportedLinks_;

            // Starts at 1 to skip the container slot; reads DocumentIndexArray_.Length - 1 entries
            // from the passed array.
            for (int xx = 1 ; xx < DocumentIndexArray_.Length ; xx++)
            {
                string strLinkToUnlock = (string)AllNonImportedLinks_.GetValue(xx);

                // WordUnlockLink gets the Word Documents collection so it can look for the link
                // open in this Word instance first.
                if (WordUnlockLink(strLinkToUnlock, objWordDocument.Application.Documents))
                {
                    Com.Jaldenex.WorkSite.LinkProfileManager objLinkProfileManager = new Com.Jaldenex.WorkSite.LinkProfileManagerClass();
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument objDocImported = null;
                    string strTempName = string.Empty;
                    string strImportedDocNum = string.Empty;

                    // Empty result means no document came back from the import command, which
                    // makes the lookup below return null.
                    strTempName = ImportLink(strLinkToUnlock, (Com.Jaldenex.WorkSite.weldaVo.IManDocument)objContainerDocument);

                    objDocImported = MiscUtil.GetPrintingDocumentFromFilename(strTempName, ref boolIsNRTDoc, false);
                    if (objDocImported != null)
                    {
                        // Records the link with the dialog's latest-version flag for this
                        // container path.
                        objLinkProfileManager.AddUncommittedLink(objWordDocument.FullName,
                                                                              strTempName,
                                                                              objDocImported.ID,
                                                                              m_objImportLinksDlg.LatestVersion);
                        Microsoft.Office.Interop.Word.Application objWord;
                        objWord = objWordDocument.Application;
                        // Replaces the original link source with the exported copy inside the Word
                        // document.
                        _miscUtil.ChangeWordLinkSource(strLinkToUnlock,
                                                        strTempName,
                                                        objWordDocument);

                        // Relating is optional and driven by the dialog's RelateLinks setting.
                        if (m_objImportLinksDlg.RelateLinks)
                        {
                            RelateContainerAndLink(objContainerDocument,
                                                   objDocImported);
                        }
                    }
                }
            }
         }


        /// <summary>
        /// PowerPoint counterpart of ImportExcelLinks with the same per-link unlock, import,
        /// record, repoint and relate sequence.
        /// </summary>
        private void ImportPowerPointLinks(Microsoft.Office.Interop.PowerPoint.Presentation objContainerPresentation, object varAllNonImportedLinks_)
        {
            bool boolIsNRTDoc = false;
            // Container document looked up from the presentation's full path.
            NRTDocument objContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(objContainerPresentation.FullName, ref boolIsNRTDoc, false);

            Array DocumentIndexArray_ = (Array)m_objImportLinksDlg.DocumentIndexArray;
            Array AllNonImportedLinks_ = (Array)varAllNonImportedLinks_;

            // Skips index 0, the container slot, and reads DocumentIndexArray_.Length - 1 link
            // entries.
            for (int xx = 1; xx < DocumentIndexArray_.Length; xx++)
            {
                string strLinkToUnlock = (string)AllNonImportedLinks_.GetValue(xx);
                // Unlocking searches the host's Presentations collection first for an open copy of
                // the link file.
                if (PowerPointUnlockLink(strLinkToUnlock, objContainerPresentation.Application.Presentations))
                {
                    Com.Jaldenex.WorkSite.LinkProfileManager objLinkProfileManager = new Com.Jaldenex.WorkSite.LinkProfileManagerClass();
                    Com.Jaldenex.WorkSite.weldaVo.NRTDocument objDocImported = null;
                    string strTempName = string.Empty;
                    string strImportedDocNum = string.Empty;

                    // Imports into the container's folder or database; returns the exported copy's
                    // path, or empty when no document came back.
                    strTempName = ImportLink(strLinkToUnlock, (Com.Jaldenex.WorkSite.weldaVo.IManDocument)objContainerDocument);

                    objDocImported = MiscUtil.GetPrintingDocumentFromFilename(strTempName, ref boolIsNRTDoc, false); ;
                    if (objDocImported != null)
                    {
                        // Uncommitted link entry for this presentation, the new copy and its
                        // document ID.
                        objLinkProfileManager.AddUncommittedLink(objContainerPresentation.FullName,
                                                                 strTempName,
                                                                 objDocImported.ID,
                                                                 m_objImportLinksDlg.LatestVersion);
                        Microsoft.Office.Interop.PowerPoint.Application objPowerPoint;
                        objPowerPoint = objContainerPresentation.Application;
                        // Points the linked shapes at the exported copy instead of the original
                        // file.
                        _miscUtil.ChangePowerPointLinkSource(strLinkToUnlock,
                                                        strTempName,
                                                        objContainerPresentation);

                        if (m_objImportLinksDlg.RelateLinks)
                        {
                            RelateContainerAndLink(objContainerDocument,
                                                   objDocImported);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Two passes over every shape on every slide: the first counts linked OLE objects so the
        /// link collection is only built when there is at least one; the second collects those not
        /// yet mapped to a document.
        /// </summary>
        public object PowerPointGetAllNonImportedLinks(Microsoft.Office.Interop.PowerPoint.Presentation objContainerPresentation, List<string> InvalidLinkNames)
        {
            long lNumberOfLinks = 0;
            CLinkCollection objLinkCollection = null;
            
            string strFullLinkName = string.Empty;
            string strLinkToCheck = string.Empty;
            object varAllNonImportedLinks_ = null;    

            // Counting pass only; no link names are read here.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide objSlide in objContainerPresentation.Slides)
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape objShape in objSlide.Shapes)
                {
                    if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                    {
                        lNumberOfLinks++;
                    }
                }
            }

            if (lNumberOfLinks > 0)
            {
                objLinkCollection = new CLinkCollection();
                // The link collection is filled from the container's own name. IsWeldaVoLink uses
                // it to find links that are already mapped to a document ID.
                objLinkCollection.InitializeCollection(objContainerPresentation.FullName, "");
                // Keyed by the reduced link name, so two shapes linking into the same file
                // contribute one entry.
                Hashtable objAllNonImportedLinks = new Hashtable();         
                foreach (Microsoft.Office.Interop.PowerPoint.Slide objSlide in objContainerPresentation.Slides)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape objShape in objSlide.Shapes)
                    {
                        if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                        {
                            // SourceFullName is reduced with JustFileOfLink, and the reduced value
                            // is both the one tested and the one stored.
                            strFullLinkName = objShape.LinkFormat.SourceFullName;
                            strLinkToCheck = _miscUtil.JustFileOfLink(strFullLinkName);
                            // Links that already resolve to a document, or that the collection
                            // maps to a document ID, are left out.
                            if (!IsWeldaVoLink(strLinkToCheck, objLinkCollection))
                            {                                      
                                if (!objAllNonImportedLinks.ContainsKey(strLinkToCheck))
                                {
                                    objAllNonImportedLinks.Add(strLinkToCheck, strLinkToCheck);
                                }
                            }
                        }
                    }
                }
                // Fill position starts at 1 because slot 0 is reserved for the presentation name.
                long xx = 1;
                if (objAllNonImportedLinks.Count > 0)
                {
                    // One extra slot for the container name; three distinct links give an array of
                    // four.
                    string[] strAllNonImportedLinks = new string[objAllNonImportedLinks.Count + 1];
                    //strAllNonImportedLinks[0] is a placeholder for the current container document;
                    strAllNonImportedLinks[0] = objContainerPresentation.FullName;
                    // Order follows Hashtable enumeration, not slide order.
                    foreach (object keyname in objAllNonImportedLinks.Keys)
                    {
                        string strNonImportedLink = string.Empty;                           
                        strNonImportedLink = (string)objAllNonImportedLinks[keyname];
                        strAllNonImportedLinks[xx] = strNonImportedLink;
                        // A missing file is reported through InvalidLinkNames but stays in the
                        // array, so callers must filter it themselves.
                        if (!System.IO.File.Exists(strNonImportedLink))
                        {
                            InvalidLinkNames.Add(strNonImportedLink);
                        }
                        xx = xx + 1;
                    }
                    varAllNonImportedLinks_ = (object)strAllNonImportedLinks;
                }                                  
            }
            // Null when there are no linked OLE shapes or when all of them are already mapped.
            return varAllNonImportedLinks_;
        }


        /// <summary>
        /// A link counts as already mapped when its path resolves directly to a database document,
        /// or, failing that, when the container's link collection returns a non-empty document ID
        /// for it.
        /// </summary>
        bool IsWeldaVoLink(string strLinkToCheck, CLinkCollection objLinkCollection)
        {
            bool bIsIManLink = false;

            bool boolIsNRTDoc = false;
            // First check: the path itself resolves to a document, so the collection lookup is
            // skipped.
            if (MiscUtil.GetPrintingDocumentFromFilename(strLinkToCheck, ref boolIsNRTDoc, false) != null)
            {
                bIsIManLink = true;
            }
            else
            {
                bool bIsVersioned = false;
                string strDocId = string.Empty;
                // Second check against the container's stored link information; the versioned flag
                // is read but does not affect the result.
                objLinkCollection.GetLinkInfo(strLinkToCheck, out strDocId, out bIsVersioned);
                if (!(string.IsNullOrEmpty(strDocId)))
                {
                    bIsIManLink = true;
                }
            }
            
            return bIsIManLink;
        }

        /// <summary>
        /// Runs the full scan only to see whether it returns an array; the missing-file list is
        /// discarded, so links that are all missing on disk still give true.
        /// </summary>
        public bool PowerPointLinksToImportExist(Microsoft.Office.Interop.PowerPoint.Presentation objPresentationToCheck)
        {
           bool bLinksToImportExist = false;
           List<string> InvalidLinkNames = new List<string>();

           if (PowerPointGetAllNonImportedLinks(objPresentationToCheck, InvalidLinkNames) != null)
           {
               bLinksToImportExist = true;
           }
           else
           {
               bLinksToImportExist = false;
           }
           return bLinksToImportExist;
        }
        /// <summary>
        /// Same test as PowerPointLinksToImportExist, using the Word scan.
        /// </summary>
        public bool WordLinksToImportExist(Microsoft.Office.Interop.Word.Document objDocumentToCheck)
        {
            bool bLinksToImportExist = false;
            List<string> InvalidLinkNames = new List<string>();

            if (WordGetAllNonImportedLinks(objDocumentToCheck, InvalidLinkNames) != null)
            {
                bLinksToImportExist = true;
            }
            else
            {
                bLinksToImportExist = false;
            }
            return bLinksToImportExist;
        }
        
        /// <summary>
        /// Same test for a workbook, using the Excel scan.
        /// </summary>
        public bool ExcelLinksToImportExist(Microsoft.Office.Interop.Excel.Workbook objDocumentToCheck)
        {
            bool bLinksToImportExist = false;
            List<string> InvalidLinkNames = new List<string>();

            if (ExcelGetAllNonImportedLinks(objDocumentToCheck, InvalidLinkNames) != null)
            {
                bLinksToImportExist = true;
            }
            else
            {
                bLinksToImportExist = false;
            }
            return bLinksToImportExist;
        }
   
        /// <summary>
        /// Returns true when the link file is not in use, or when closing an open copy released it.
        /// Otherwise it shows one of two warnings and returns false.
        /// </summary>
        bool PowerPointUnlockLink(string strLinkToUnlock,
                                  Microsoft.Office.Interop.PowerPoint.Presentations objPresentations)
        {
            bool boolIsDocumentOpened = false;
            bool UnlockSuccess = false;

            // A file that is not in use needs no closing and counts as unlocked straight away.
            if (_fileUtil.IsFileInUse(strLinkToUnlock))
            {

                //Search the PowerPoint presentations to see if the linked file is open
                Microsoft.Office.Interop.PowerPoint.Presentation objPowerPointPreentation 
                    = _miscUtil.FindPowerPointPresentation(strLinkToUnlock, objPresentations);
                // An open copy in this PowerPoint instance is closed first.
                if (objPowerPointPreentation != null)
                {
                    objPowerPointPreentation.Close();
                    boolIsDocumentOpened = true;
                }
                else
                {
                    Microsoft.Office.Interop.Excel.Workbook objTargetExcelDocument = null;
                    Microsoft.Office.Interop.Excel.Application objExcelApplication = null;
                    // The cast yields null unless the host application is Excel, in which case
                    // this branch is skipped.
                    objExcelApplication = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
                    if (objExcelApplication != null)
                    {
                        // Looks the workbook up in the host's Workbooks collection by the link
                        // path.
                        objTargetExcelDocument = objExcelApplication.Workbooks[strLinkToUnlock];
                        if (objTargetExcelDocument != null)
                        {
                            objTargetExcelDocument.Close(null, null, null);
                            boolIsDocumentOpened = true;
                        }
                    }

                    // Word is tried only when neither PowerPoint nor Excel closed a copy.
                    if (!boolIsDocumentOpened)
                    {
                        //Search the Word documents to see if the linked file is open
                        Microsoft.Office.Interop.Word.Document objTargetWordDocument = null;
                        Microsoft.Office.Interop.Word.Application objWordApplication = null;
                        // Yields null unless the host is Word, which skips the Word search.
                        objWordApplication = m_applicationObject as Microsoft.Office.Interop.Word.Application;
                        if (objWordApplication != null)
                        {
                            // FindWordDocument is only called when Word has at least one open
                            // document.
                            if (objWordApplication.Documents.Count > 0)
                            {
                                objTargetWordDocument = _miscUtil.FindWordDocument(strLinkToUnlock, objWordApplication.Documents);
                            }
                            if (objTargetWordDocument != null)
                            {
                                //move focus to Word application
                                objWordApplication.Activate();
                                // Closes the Word copy saving its changes in Word format, so edits
                                // made there are kept in the file that is about to be imported.
                                object SaveDocument = (object)WdSaveOptions.wdSaveChanges;
                                object OriginalFormat = (object)WdOriginalFormat.wdWordDocument;
                                object RouteDocument = true;
                                objTargetWordDocument.Close(ref SaveDocument, ref OriginalFormat, ref RouteDocument);
                                boolIsDocumentOpened = true;
                            }
                        }
                    }
                }
                // Checked again because closing a copy may not free the file, and the lock may
                // belong to another program.
                if (_fileUtil.IsFileInUse(strLinkToUnlock))
                {
                    UnlockSuccess = false;
                    // The warning differs by case: a copy was closed but the file is still locked,
                    // or no copy was found in any searched application.
                    if (boolIsDocumentOpened)
                    {
                        // %1 in the resource text is replaced with the link path.
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKATTEMPTED.Replace("%1", strLinkToUnlock),
                                   Properties.LocalizableResources._WORKSITE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKOTHERAPP.Replace("%1", strLinkToUnlock),
                                   Properties.LocalizableResources._WORKSITE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    UnlockSuccess = true;
                }
            }
            else
            {
                UnlockSuccess = true;
            }

            return (UnlockSuccess);
        }


        /// <summary>
        /// Cancel in the dialog clears the start flag.
        /// </summary>
        private void m_objImportLinksDlg_OnCancel(object pMyInterface)
        {
            m_bBeginImport = false;
        }


        /// <summary>
        /// Asks the user to confirm before importing; Yes sets the start flag and tells the dialog
        /// to close, No clears the flag and sets CloseOnOK to false.
        /// </summary>
        private void m_objImportLinksDlg_OnOK(object pMyInterface)
        {
            DialogResult dlgResult = MessageBox.Show(Properties.LocalizableResources.IDS_CONTINUE_IMPORT_CLOSE,
                                                     Properties.LocalizableResources._WORKSITE,
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Yes)
            {
                m_bBeginImport = true;
                m_objImportLinksDlg.CloseOnOK = true;
            }
            else
            {
                m_bBeginImport = false;
                m_objImportLinksDlg.CloseOnOK = false;
            }
        }
        /// <summary>
        /// Relates the container document to the imported link document and, when two-way relations
        /// are enabled for the container's session, also relates the link document back to the
        /// container.
        /// </summary>
        private void RelateContainerAndLink(Com.Jaldenex.WorkSite.weldaVo.INRTDocument objContainerDocument,
                                            Com.Jaldenex.WorkSite.weldaVo.INRTDocument objLinkDocument)
        {
            if ((objContainerDocument != null) && (objLinkDocument != null))
            {
                // The forward relation is made only when both documents are present, using the
                // link document's Number and an empty second argument.
                objContainerDocument.RelateDocument(objLinkDocument.Number, string.Empty);
            }
            // The two-way setting is read from the container document's database session.
            if (_miscUtil.IsTwoWayRelationEnabled(objContainerDocument.Database.Session as IManSession))
            {
                objLinkDocument.RelateDocument(objContainerDocument.Number, string.Empty);
            }
        }

        /// <summary>
        /// Builds a context for the import command, picks the destination folder or database, runs
        /// the command with Office windows disabled, then exports the imported document and returns
        /// the exported file's path, or an empty string when no document was imported.
        /// </summary>
        string ImportLink(string strFileNameToImport, Com.Jaldenex.WorkSite.weldaVo.IManDocument objContainerDocument)
        {
            // oCtx wraps objContextItems: values are added through oCtx, the command is
            // initialized with objContextItems, and the imported document is read back through
            // oCtx after Execute.
            ContextItems objContextItems = new ContextItemsClass();
            global::Jaldenex.Worksite.Common.WSContextItems oCtx = new global::Jaldenex.Worksite.Common.WSContextItems(objContextItems);
            ICommand objCommand;
            string strTempName = string.Empty;
            string strFilePath = string.Empty;
            IManDocument objLinkContainer = (IManDocument)objContainerDocument;
            IManFolder objWorksiteFolder = null;
            IManDatabase objWorksiteDatabase = null;

            // When the container is filed in exactly one folder, that folder is the destination.
            if ((objLinkContainer.Folders.Count) == 1)
            {
                objWorksiteFolder = (IManFolder)objLinkContainer.Folders.ItemByIndex(1);
            }
            else
            {
                string strLastLocationToken = string.Empty;
                // With several or no folders, the location stored for the container's checkout
                // path is read and its last backslash token is matched against each folder's
                // ObjectID.
                strFilePath = _miscUtil.GetLocationFromProfile(objContainerDocument.CheckoutPath);
                if (!string.IsNullOrEmpty(strFilePath))
                {
                    strLastLocationToken = LastLocationToken(strFilePath);
                }
                // An empty location or token leaves objWorksiteFolder null, which later makes the
                // database the destination.
                if (!string.IsNullOrEmpty(strLastLocationToken))
                {
                    foreach (IManFolder objFolder in objLinkContainer.Folders)
                    {
                        // Case-insensitive match; the first matching folder wins.
                        if (objFolder.ObjectID.Equals(strLastLocationToken, StringComparison.OrdinalIgnoreCase))
                        {
                            objWorksiteFolder = (IManFolder)objFolder;
                            break;
                        }
                    }
                }
            }
            // The container's database is the fallback destination and is also used for the
            // permission checks below.
            objWorksiteDatabase = (IManDatabase)objContainerDocument.Database;
            // The no-UI flag is added only when a common profile is requested and either the
            // database allows setting common profile values or a destination folder was found.
            if (m_objImportLinksDlg.CommonProfile)
            {
                if ((objWorksiteDatabase.IsOperationAllowed(imDatabaseOperation.imDatabaseSetCommonProfileValue))
                    || (!(objWorksiteFolder == null)))
                {
                    oCtx.Add("IManExt.OpenCmd.NoCmdUI", true);
                }
            }
            // The destination is the folder when one was found, otherwise the whole database.
            if (objWorksiteFolder != null)
            {
                oCtx.Add("DestinationObject", objWorksiteFolder);
            }
            else
            {
                oCtx.Add("DestinationObject", objWorksiteDatabase);
            }
            // Description is the link's file name followed by the container's description in
            // parentheses; if GetFileNameOnly returns "Q1" and the container description is
            // "Budget", the result is "Q1(Budget)".
            string strDocDescription = _miscUtil.GetFileNameOnly(strFileNameToImport) + "(" + objContainerDocument.Description + ")";
            oCtx.Add("IManExt.Import.Filename", strFileNameToImport);
            oCtx.Add("IManExt.Import.DocDescription", strDocDescription);
            oCtx.Add("IManExt.Import.NoCompoundFileImport", false);
            oCtx.Add("IManExt.DocumentType", false);
            oCtx.Add("IManExt.ImportLinksCmd.ImportLinksInvFmOffice", true);
            // Passes the dialog's latest-version choice on to the import command.
            oCtx.Add("IManExt.ImportLinksCmd.LinkToLatestVersion", m_objImportLinksDlg.LatestVersion);
            // The newer command is used only when UseNewImportCmd is true and the same profile and
            // folder conditions as the no-UI flag hold, or no common profile was requested; only
            // it receives the open location, which is empty when the container had exactly one
            // folder.
            if (_miscUtil.UseNewImportCmd())
            {
                if (!m_objImportLinksDlg.CommonProfile
                     || (objWorksiteDatabase.IsOperationAllowed(imDatabaseOperation.imDatabaseSetCommonProfileValue))
                     || (!(objWorksiteFolder == null)))
                {
                    oCtx.Add("IManExt2.DocOpenLocation", strFilePath);
                    objCommand = (ICommand)new NewImportCmdClass();
                }
                else
                {
                    objCommand = (ICommand)new ImportCmdClass();
                }
            }
            else
            {
                objCommand = (ICommand)new ImportCmdClass();
            }
            // The command reads the context prepared above, so every entry must be added before
            // this call.
            objCommand.Initialize(objContextItems);
            // Office windows are disabled while the import command runs; the finally block
            // re-enables them even if Execute throws.
            MiscUtil.EnableOfficeWindows(false);
            try
            {
                objCommand.Execute();
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
            }
            IManDocument objImportedDocument = oCtx.Item(global::Jaldenex.Worksite.Common.WSContextItems.g_bstrImportedDocument) as Com.Jaldenex.WorkSite.weldaVo.IManDocument; //will be null if import cancelled
            if (objImportedDocument != null)
            {
                IManDocument objNewDoc = (IManDocument)objImportedDocument;
                bool bUpgradeDocumentVersion = false;
                // Exports the imported document to a local file and returns its path, which
                // callers use as the new link source.
                strTempName = _miscUtil.ExportLink(objNewDoc, false, bUpgradeDocumentVersion);
            }
            // Clears the context entries after the result has been read.
            oCtx.RemoveAll();
            return strTempName;
        }

        /// <summary>
        /// Collects workbook links from two sources: Excel workbook links by full name, and OLE
        /// links reduced with JustFileOfLink. It removes those already mapped to a document and
        /// returns the same container-first array as the other scans, or null.
        /// </summary>
        object ExcelGetAllNonImportedLinks(Microsoft.Office.Interop.Excel.Workbook objContainerWorkbook, List<string> InvalidLinkNames)
        {
            Hashtable objAllNonImportedLinks = new Hashtable();
            
            object varExcelLinks_ = null;
            object varOLELinks_   = null;
            
            object varAllNonImportedLinks_ = null;

            CLinkCollection objLinkCollection = new CLinkCollection();

            // LinkSources gives null when the workbook has no links of that kind, which the checks
            // below rely on.
            varExcelLinks_ = objContainerWorkbook.LinkSources(XlLink.xlExcelLinks);
            varOLELinks_ = objContainerWorkbook.LinkSources(XlLink.xlOLELinks);

            string strLinkName = string.Empty;
            // The link collection is only filled from the workbook's name when at least one kind
            // of link exists.
            if ((varExcelLinks_ != null) || (varOLELinks_ != null))
            {
                objLinkCollection.InitializeCollection(objContainerWorkbook.FullName, string.Empty);
            }

            if (varExcelLinks_ != null)
            {
                //strLinkSourcesをArrayにキャストすることで、低速処理ではなく高速処理を可能にする。
                //rf. Office ドキュメント内のリンクを列挙、変更する C# のコード例
                //    http://support.microsoft.com/kb/841812#howto7
                Array _varExcelLinks_ = (Array)varExcelLinks_;

                // The arrays from LinkSources are 1-based, so the loop runs from 1 to Length
                // inclusive.
                for (int xx = 1 ; xx <= _varExcelLinks_.Length ; xx ++)
                {
                    strLinkName = _varExcelLinks_.GetValue(xx).ToString();

                    if (!IsWeldaVoLink(strLinkName, objLinkCollection))
                    {                          
                        // Excel links are stored by their full name.
                        objAllNonImportedLinks.Add(strLinkName, strLinkName);
                    }
                }
            }

            string strLinkToCheck = string.Empty;
            
            if (varOLELinks_ != null)
            {
                Array _varOLELinks_ = (Array)varOLELinks_;
                for (int yy = 1 ; yy <= _varOLELinks_.Length ; yy ++)
                {
                    strLinkName = _varOLELinks_.GetValue(yy).ToString();
                    // OLE link names are reduced to their file part before the mapped check and
                    // the duplicate check.
                    strLinkToCheck = _miscUtil.JustFileOfLink(strLinkName);
                    if (!IsWeldaVoLink(strLinkToCheck, objLinkCollection))
                     {                          
                         // Skips a file already collected, including one first found among the
                         // Excel links.
                         if (!objAllNonImportedLinks.ContainsKey(strLinkToCheck))
                         {
                             objAllNonImportedLinks.Add(strLinkToCheck, strLinkToCheck);
                         }
                     }
                }
            }

            // Null is returned when every link was already mapped.
            if (objAllNonImportedLinks.Count > 0)
            {
                long xx = 1;
                // Slot 0 takes the workbook name and the links fill slots 1 to Count.
                string[] strAllNonImportedLinks = new string[objAllNonImportedLinks.Count + 1];
                //strAllNonImportedLinks[0] is a placeholder for the current container document;
                strAllNonImportedLinks[0] = objContainerWorkbook.FullName;
                string strNonImportedLink = string.Empty;
                foreach (object keyname in objAllNonImportedLinks.Keys)
                {                           
                    strNonImportedLink = (string)objAllNonImportedLinks[keyname];
                    strAllNonImportedLinks[xx] = strNonImportedLink;
                    // Missing files are listed in InvalidLinkNames but kept in the array.
                    if (!System.IO.File.Exists(strNonImportedLink))
                    {
                        InvalidLinkNames.Add(strNonImportedLink);
                    }  
                    xx = xx + 1;
                }
                varAllNonImportedLinks_ = (object)strAllNonImportedLinks;
            }
            return varAllNonImportedLinks_;
        }

        /// <summary>
        /// Scans three kinds of Word links: floating shapes, inline shapes holding linked OLE
        /// objects, and LINK, INCLUDETEXT and INCLUDEPICTURE fields. A first pass counts them so
        /// the link collection is only built when one exists; a second pass collects full source
        /// names not yet mapped.
        /// </summary>
        object WordGetAllNonImportedLinks(Microsoft.Office.Interop.Word.Document objContainerDocument, List<string> InvalidLinkNames)
        {       
            long lNumberOfLinks = 0;

            Hashtable objAllNonImportedLinks = new Hashtable();

            object varAllNonImportedLinks_ = null;    

            CLinkCollection objLinkCollection = new CLinkCollection();

            // Counting pass over floating shapes: only linked OLE shapes whose link type is OLE
            // count.
            foreach (Microsoft.Office.Interop.Word.Shape objShape in objContainerDocument.Shapes)
            {
                if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                {
                    if (objShape.LinkFormat.Type == WdLinkType.wdLinkTypeOLE)
                    {
                        lNumberOfLinks ++;
                    }
                }
            }

            // Inline shapes count under the same two conditions.
            foreach (Microsoft.Office.Interop.Word.InlineShape objShape in objContainerDocument.InlineShapes)
            {
                if (objShape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                {
                    if (objShape.LinkFormat.Type == WdLinkType.wdLinkTypeOLE)
                    {
                        lNumberOfLinks ++;
                    }
                }
            }

            // Fields count when both the field type and its link type are among the three accepted
            // kinds.
            foreach (Microsoft.Office.Interop.Word.Field objField in objContainerDocument.Fields)
            {
                if ((objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldLink) ||
                    (objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludeText) ||
                    (objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludePicture))
                {
                    if ((objField.LinkFormat.Type == WdLinkType.wdLinkTypeOLE) ||
                        (objField.LinkFormat.Type == WdLinkType.wdLinkTypeText) ||
                        (objField.LinkFormat.Type == WdLinkType.wdLinkTypePicture))
                    {
                        lNumberOfLinks ++;
                    }
                }
            }

            if (lNumberOfLinks > 0)
            {
                // The container's link collection is loaded only after at least one link was
                // counted.
                objLinkCollection.InitializeCollection(objContainerDocument.FullName, string.Empty);
                foreach (Microsoft.Office.Interop.Word.Shape objShape in objContainerDocument.Shapes)
                {
                    if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                    {
                        if (objShape.LinkFormat.Type == WdLinkType.wdLinkTypeOLE)
                        {
                            // Word links are tested and stored by their full SourceFullName, not
                            // reduced to a file part as in the other two scans.
                            if (!IsWeldaVoLink(objShape.LinkFormat.SourceFullName, objLinkCollection))
                            {                                      
                                // Key and value are the same string, so ContainsValue here
                                // prevents duplicate keys the same way ContainsKey would.
                                if (!objAllNonImportedLinks.ContainsValue(objShape.LinkFormat.SourceFullName))
                                {
                                    objAllNonImportedLinks.Add(objShape.LinkFormat.SourceFullName,
                                                               objShape.LinkFormat.SourceFullName);
                                }
                            }
                        }
                    }
                }

                foreach (Microsoft.Office.Interop.Word.InlineShape objShape in objContainerDocument.InlineShapes)
                {
                    if (objShape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                    {
                        if (objShape.LinkFormat.Type == WdLinkType.wdLinkTypeOLE)
                        {
                            // Inline shapes go through the same mapped and duplicate checks, so a
                            // source already seen among floating shapes is not added twice.
                            if (!IsWeldaVoLink(objShape.LinkFormat.SourceFullName, objLinkCollection))
                            {
                                if (!objAllNonImportedLinks.ContainsValue(objShape.LinkFormat.SourceFullName))
                                {
                                    objAllNonImportedLinks.Add(objShape.LinkFormat.SourceFullName,
                                                               objShape.LinkFormat.SourceFullName);
                                }
                            }
                        }
                    }
                }

                foreach (Microsoft.Office.Interop.Word.Field objField in objContainerDocument.Fields)
                {
                    if ((objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldLink) ||
                        (objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludeText) ||
                        (objField.Type == Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludePicture))
                    {
                        if ((objField.LinkFormat.Type == WdLinkType.wdLinkTypeOLE) ||
                            (objField.LinkFormat.Type == WdLinkType.wdLinkTypeText) ||
                            (objField.LinkFormat.Type == WdLinkType.wdLinkTypePicture))
                        {
                            // Field links are checked the same way; a source seen in any earlier
                            // pass is skipped.
                            if (!IsWeldaVoLink(objField.LinkFormat.SourceFullName, objLinkCollection))
                            {
                                if (!objAllNonImportedLinks.ContainsValue(objField.LinkFormat.SourceFullName))
                                {
                                    objAllNonImportedLinks.Add(objField.LinkFormat.SourceFullName,
                                                               objField.LinkFormat.SourceFullName);
                                }
                            }
                        }
                    }
                }

                if (objAllNonImportedLinks.Count > 0)
                {
                    long xx = 1;
                    // One slot more than the number of distinct links; slot 0 takes the document's
                    // name.
                    string[] strAllNonImportedLinks = new string[objAllNonImportedLinks.Count + 1];
                    //strAllNonImportedLinks[0] is a placeholder for the current container document;
                    strAllNonImportedLinks[0] = objContainerDocument.FullName;
                    foreach (object keyname in objAllNonImportedLinks.Keys)
                    {
                        string strNonImportedLink = string.Empty;                           
                        strNonImportedLink = (string)objAllNonImportedLinks[keyname];
                        strAllNonImportedLinks[xx] = strNonImportedLink;
                        // The missing-file check runs on the full source name; matches go to
                        // InvalidLinkNames and stay in the array.
                        if (!System.IO.File.Exists(strNonImportedLink))
                        {
                            InvalidLinkNames.Add(strNonImportedLink);
                        }
                        xx = xx + 1;
                    }
                    varAllNonImportedLinks_ = (object)strAllNonImportedLinks;
                }
            }
            //else return NULL
            return varAllNonImportedLinks_;
        }
       

        /// <summary>
        /// Same contract as PowerPointUnlockLink, but the search order is the given Excel
        /// workbooks, then Word when the host is Word, then PowerPoint when the host is PowerPoint.
        /// </summary>
        bool ExcelUnlockLink(
            string strLinkToUnlock,
            Microsoft.Office.Interop.Excel.Workbooks objWorkbooks)
        {
            bool boolIsDocumentOpened = false;
            bool UnlockSuccess = false;

            // A file that is not in use is treated as unlocked without any search.
            if (_fileUtil.IsFileInUse(strLinkToUnlock))
            {
                {
                    //Search the Excel workbooks to see if the linked file is open
                    Microsoft.Office.Interop.Excel.Workbook objTargetExcelDocument = 
                        _miscUtil.FindExcelWorkbook(strLinkToUnlock, objWorkbooks);
                    if (objTargetExcelDocument != null)
                    {
                        // Closes the open workbook copy of the link.
                        objTargetExcelDocument.Close(null, null, null);
                        boolIsDocumentOpened = true;
                    }
                    else
                    {
                        //Search the Word documents to see if the linked file is open
                        Microsoft.Office.Interop.Word.Document objTargetWordDocument = null;
                            Microsoft.Office.Interop.Word.Application objWordApplication = null;
                            // Null unless the host is Word, in which case the Word search is
                            // skipped.
                            objWordApplication = m_applicationObject as Microsoft.Office.Interop.Word.Application;
                            if (objWordApplication != null)
                            {
                                objTargetWordDocument = _miscUtil.FindWordDocument(strLinkToUnlock, objWordApplication.Documents);
                                if (objTargetWordDocument != null)
                                {
                                    //move focus to the Word document
                                    objTargetWordDocument.Activate();
                                    // The Word copy is closed saving changes in Word format.
                                    object SaveDocument = (object)WdSaveOptions.wdSaveChanges;
                                    object OriginalFormat = (object)WdOriginalFormat.wdWordDocument;
                                    object RouteDocument = true;
                                    objTargetWordDocument.Close(ref SaveDocument, ref OriginalFormat, ref RouteDocument);
                                    boolIsDocumentOpened = true;
                                }
                            }

                        // PowerPoint is tried only when no Excel or Word copy was closed.
                        if (!boolIsDocumentOpened)
                        {
                            //Search the PowerPoint presentations to see if the linked file is open
                            Microsoft.Office.Interop.PowerPoint.Presentation objPowerPointPreentation = null;
                            Microsoft.Office.Interop.PowerPoint.Application objPowerPointApplication = null;
                            objPowerPointApplication = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                            if (objPowerPointApplication != null)
                            {
                                // Looks the presentation up in the host's Presentations collection
                                // by the link path.
                                objPowerPointPreentation = objPowerPointApplication.Presentations[strLinkToUnlock];
                                if (objPowerPointPreentation != null)
                                {
                                    objPowerPointApplication.Activate();
                                    objPowerPointPreentation.Close();
                                    boolIsDocumentOpened = true; ;
                                }
                            }
                        }
                   }
                }

                // Re-checks the lock after any close; success requires the file to be free now.
                if (_fileUtil.IsFileInUse(strLinkToUnlock))
                {
                    UnlockSuccess = false;
                    // The message says whether a copy was closed without freeing the file or no
                    // copy was found.
                    if (boolIsDocumentOpened)
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKATTEMPTED.Replace("%1", strLinkToUnlock),
                                       Properties.LocalizableResources._WORKSITE,
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKOTHERAPP.Replace("%1", strLinkToUnlock),
                                   Properties.LocalizableResources._WORKSITE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    UnlockSuccess = true;
                }
            }
            else
            {
                UnlockSuccess = true;
            }

            return (UnlockSuccess);
        }


        /// <summary>
        /// Same contract as the other unlock methods, searching the given Word documents first,
        /// then Excel and PowerPoint when the host is of that type.
        /// </summary>
        bool WordUnlockLink(
            string strLinkToUnlock,
            Microsoft.Office.Interop.Word.Documents objDocuments)
        {
            bool boolIsDocumentOpened = false;
            bool UnlockSuccess = false;

            // A file not in use is reported as unlocked immediately.
            if (_fileUtil.IsFileInUse(strLinkToUnlock))
            {
                //Search the Word documents to see if the linked file is open
                Microsoft.Office.Interop.Word.Document objTargetWordDocument = 
                    _miscUtil.FindWordDocument(strLinkToUnlock, objDocuments);
                if (objTargetWordDocument != null)
                {
                    // Saves changes in Word format as it closes, so edits in the open copy reach
                    // the file that will be imported.
                    object SaveDocument = (object)WdSaveOptions.wdSaveChanges;
                    object OriginalFormat = (object)WdOriginalFormat.wdWordDocument;
                    object RouteDocument = true;
                    objTargetWordDocument.Close(ref SaveDocument, ref OriginalFormat, ref RouteDocument);
                    boolIsDocumentOpened = true;
                }
                else
                {
                    //Search the Excel workbooks to see if the linked file is open
                    Microsoft.Office.Interop.Excel.Workbook objTargetExcelDocument = null;
                    Microsoft.Office.Interop.Excel.Application objExcelApplication = null;
                    // Null unless the host is Excel, which skips the workbook lookup.
                    objExcelApplication = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
                    if (objExcelApplication != null)
                    {
                        objTargetExcelDocument = objExcelApplication.Workbooks[strLinkToUnlock];
                        if (objTargetExcelDocument != null)
                        {
                            objTargetExcelDocument.Close(null, null, null);
                            boolIsDocumentOpened = true;
                        }
                    }

                    // PowerPoint is searched only when no copy was closed yet.
                    if (!boolIsDocumentOpened)
                    {
                        //Search the PowerPoint presentations to see if the linked file is open
                        Microsoft.Office.Interop.PowerPoint.Presentation objPowerPointPreentation = null;
                        Microsoft.Office.Interop.PowerPoint.Application objPowerPointApplication = null;
                        objPowerPointApplication = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                        if (objPowerPointApplication != null)
                        {
                            objPowerPointPreentation = objPowerPointApplication.Presentations[strLinkToUnlock];
                            if (objPowerPointPreentation != null)
                            {
                                objPowerPointApplication.Activate();
                                objPowerPointPreentation.Close();
                                boolIsDocumentOpened = true; ;
                            }
                        }
                    }
                }

                // Success is judged by the lock state after the close attempts, not by whether a
                // copy was found.
                if (_fileUtil.IsFileInUse(strLinkToUnlock))
                {
                    UnlockSuccess = false;
                    // Chooses between the "closed but still locked" and "locked by another
                    // program" warnings.
                    if (boolIsDocumentOpened)
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKATTEMPTED.Replace("%1", strLinkToUnlock),
                                       Properties.LocalizableResources._WORKSITE,
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(Properties.LocalizableResources.IDS_COULDNOTUNLOCKOTHERAPP.Replace("%1", strLinkToUnlock),
                                   Properties.LocalizableResources._WORKSITE,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    UnlockSuccess = true;
                }
            }
            else
            {
                UnlockSuccess = true;
            }

            return (UnlockSuccess);
        }

        /// <summary>
        /// Returns the part after the last backslash of a location; "A\B\C" gives "C", and a
        /// location ending in a backslash gives an empty string, which makes ImportLink skip the
        /// folder match.
        /// </summary>
        string LastLocationToken(string strLocation)
        {
            string strLastToken = string.Empty;
            string[] arLocationTokens = null;
            arLocationTokens = strLocation.Split(new char[] { '\\' });
            if ((arLocationTokens.GetUpperBound(0) - arLocationTokens.GetLowerBound(0) + 1) > 0)
            {
                strLastToken = arLocationTokens[arLocationTokens.GetUpperBound(0)];
            }
            return strLastToken;
        }
    }
}
