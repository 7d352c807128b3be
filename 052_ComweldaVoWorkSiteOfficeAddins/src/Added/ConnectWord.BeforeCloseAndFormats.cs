// Members of ConnectWord that its callers use (the Word event sink, ApplicationHelper, ConnectWord's own save and
// reopen paths) and neither copy of the class holds. Written after the Excel, PowerPoint and Visio connectors'
// counterparts.
using System;
using System.IO;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Microsoft.Office.Interop.Word;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord
    {
        // Word's WdSaveFormat values of the Save As list (index = WORD2007SAVEFORMATINDEX_*).
        static readonly int[] WordSaveFormats =
        {
            12, // wdFormatXMLDocument
            13, // wdFormatXMLDocumentMacroEnabled
            0,  // wdFormatDocument (97-2003)
            14, // wdFormatXMLTemplate
            15, // wdFormatXMLTemplateMacroEnabled
            1,  // wdFormatTemplate (97-2003)
            9,  // wdFormatWebArchive
            8,  // wdFormatHTML
            10, // wdFormatFilteredHTML
            6,  // wdFormatRTF
            2,  // wdFormatText
            19, // wdFormatFlatXML (Word XML document)
            11, // wdFormatXML (Word 2003 XML document)
        };

        #region DWordApplicationEvents: DocumentBeforeClose

        /// <summary>
        /// Word is about to close a document: the properties pane lets go of it, the extensibility clients are asked
        /// (DocumentBeforeClose2, then DocumentBeforeClose3) and, unless one of them cancels or takes the close over,
        /// the add-in's own close handling runs (save prompt, check-in, release) and the document's links are rewritten.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        public virtual void DocumentBeforeClose(_Document Doc, ref bool Cancel)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }

            _wsCmdMgr.GetWSPropertiesBarEvent().RaiseDestroyEvent(Doc);
            Cancel = false;

            global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            wsApp.SuspendSwitchManager();
            try
            {
                if (m_wdApp.Visible && !_fileUtil.ShouldNotBeCheckedIn(Doc.FullName))
                {
                    bool bIgnoreweldaVoSave = false;
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose2(Doc, ref bIgnoreweldaVoSave, ref Cancel);
                    if (!Cancel && !bIgnoreweldaVoSave)
                    {
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeClose3(Doc, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreweldaVoSave, ref Cancel);
                    }

                    if (!Cancel && !bIgnoreweldaVoSave && !IsOperatingInsideOtherContainer(Doc))
                    {
                        bool bRewriteOLELinks = _fileUtil.IsWorkSiteDocument(Doc.FullName) || (string.IsNullOrEmpty(Doc.Path) && !Doc.Saved);
                        bool handled = false;
                        OnCloseDocument(Doc, ref Cancel, ref handled);

                        if (!Cancel && bRewriteOLELinks)
                        {
                            _wsCmdMgr.OnCloseLinks(Doc.FullName, Doc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ERROR, ex, "DocumentBeforeClose");
            }
            wsApp.ResumeSwitchManager();

            _wsCmdMgr.OnStartUpdateUI();
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }

        #endregion

        /// <summary>
        /// A file read-only on disk, or open in Word read-only, counts as read-only; so does any path an error is
        /// raised for.
        /// </summary>
        internal virtual bool FileReadOnly(string filePathToCheck)
        {
            bool readOnly = true;
            try
            {
                if (_fileUtil.IsReadOnly(filePathToCheck))
                {
                    readOnly = true;
                }
                else
                {
                    readOnly = false;
                    foreach (Document doc in m_wdApp.Documents)
                    {
                        if (string.Compare(doc.FullName, filePathToCheck, true) == 0)
                        {
                            readOnly = doc.ReadOnly;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, "FileReadOnly");
            }
            return readOnly;
        }

        /// <summary>
        /// The Save As types Word offers (names and extensions at the same index). A negative index is replaced by the
        /// index of the type the file already has (its extension), Word document by default.
        /// </summary>
        internal virtual string[] GetWordDocumentSaveAsTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            bEnableSaveAsType = true;

            string[] saveTypes = new string[NUMBER_OF_FORMATS];
            extensions = new string[NUMBER_OF_FORMATS];

            saveTypes[WORD2007SAVEFORMATINDEX_DOCX] = LocalizableResources.WD_DOCUMENT_12;
            saveTypes[WORD2007SAVEFORMATINDEX_DOCM] = LocalizableResources.WD_MACRO_DOCUMENT_12;
            saveTypes[WORD2007SAVEFORMATINDEX_972003DOC] = LocalizableResources.WD_DOCUMENT97_12;
            saveTypes[WORD2007SAVEFORMATINDEX_DOTX] = LocalizableResources.WD_TEMPLATE_12;
            saveTypes[WORD2007SAVEFORMATINDEX_DOTM] = LocalizableResources.WD_MACRO_TEMPLATE_12;
            saveTypes[WORD2007SAVEFORMATINDEX_972003DOT] = LocalizableResources.WD_TEMPLATE97_12;
            saveTypes[WORD2007SAVEFORMATINDEX_SINGLEFILEWEB] = LocalizableResources.WD_SINGLE_WEBPAGE;
            saveTypes[WORD2007SAVEFORMATINDEX_HTML] = LocalizableResources.WD_HTML;
            saveTypes[WORD2007SAVEFORMATINDEX_FILTEREDHTML] = LocalizableResources.WD_FILTERED_HTML;
            saveTypes[WORD2007SAVEFORMATINDEX_RTF] = LocalizableResources.WD_RTF;
            saveTypes[WORD2007SAVEFORMATINDEX_TEXT] = LocalizableResources.WD_TEXT_12;
            saveTypes[WORD2007SAVEFORMATINDEX_WORDXML] = LocalizableResources.WD_XML_DOC_12;
            saveTypes[WORD2007SAVEFORMATINDEX_WORD2003XML] = LocalizableResources.WD_2003_XML_DOC_12;

            extensions[WORD2007SAVEFORMATINDEX_DOCX] = WORD2007EXTENSION_DOCX;
            extensions[WORD2007SAVEFORMATINDEX_DOCM] = WORD2007EXTENSION_DOCM;
            extensions[WORD2007SAVEFORMATINDEX_972003DOC] = WORD2007EXTENSION_972003DOC;
            extensions[WORD2007SAVEFORMATINDEX_DOTX] = WORD2007EXTENSION_DOTX;
            extensions[WORD2007SAVEFORMATINDEX_DOTM] = WORD2007EXTENSION_DOTM;
            extensions[WORD2007SAVEFORMATINDEX_972003DOT] = WORD2007EXTENSION_972003DOT;
            extensions[WORD2007SAVEFORMATINDEX_SINGLEFILEWEB] = WORD2007EXTENSION_SINGLEFILEWEB;
            extensions[WORD2007SAVEFORMATINDEX_HTML] = WORD2007EXTENSION_HTML;
            extensions[WORD2007SAVEFORMATINDEX_FILTEREDHTML] = WORD2007EXTENSION_FILTEREDHTML;
            extensions[WORD2007SAVEFORMATINDEX_RTF] = WORD2007EXTENSION_RTF;
            extensions[WORD2007SAVEFORMATINDEX_TEXT] = WORD2007EXTENSION_TEXT;
            extensions[WORD2007SAVEFORMATINDEX_WORDXML] = WORD2007EXTENSION_WORDXML;
            extensions[WORD2007SAVEFORMATINDEX_WORD2003XML] = WORD2007EXTENSION_WORD2003XML;

            if (lSaveAsTypesIndex < 0)
            {
                lSaveAsTypesIndex = WORD2007SAVEFORMATINDEX_DOCX;
                string ext = string.IsNullOrEmpty(FileFullName) ? "" : Path.GetExtension(FileFullName).TrimStart('.');
                for (int i = 0; i < extensions.Length; i++)
                {
                    if (string.Compare(extensions[i], ext, true) == 0)
                    {
                        lSaveAsTypesIndex = i;
                        break;
                    }
                }
            }
            return saveTypes;
        }

        /// <summary>Word's save format (WdSaveFormat) for a Save As list index; a Word document for any other index.</summary>
        internal virtual int GetWordFileSaveFormat(int lIndex, string fileType)
        {
            if (lIndex >= 0 && lIndex < WordSaveFormats.Length)
                return WordSaveFormats[lIndex];
            return WordSaveFormats[WORD2007SAVEFORMATINDEX_DOCX];
        }

        /// <summary>
        /// The format (WdOpenFormat) to reopen a document in, from the format (WdSaveFormat) it was saved in; formats
        /// without their own open format are left to Word (wdOpenFormatAuto).
        /// </summary>
        internal virtual int GetWordOpenDocumentType(int FileFormatType)
        {
            switch (FileFormatType)
            {
                case 0: return 1;   // wdFormatDocument -> wdOpenFormatDocument
                case 1: return 2;   // wdFormatTemplate -> wdOpenFormatTemplate
                case 6: return 3;   // wdFormatRTF -> wdOpenFormatRTF
                case 2: return 4;   // wdFormatText -> wdOpenFormatText
                case 7: return 5;   // wdFormatUnicodeText -> wdOpenFormatUnicodeText
                case 8:             // wdFormatHTML
                case 9:             // wdFormatWebArchive
                case 10: return 7;  // wdFormatFilteredHTML -> wdOpenFormatWebPages
                case 11: return 8;  // wdFormatXML -> wdOpenFormatXML
                case 12: return 9;  // wdFormatXMLDocument -> wdOpenFormatXMLDocument
                case 13: return 10; // wdFormatXMLDocumentMacroEnabled -> wdOpenFormatXMLDocumentMacroEnabled
                case 14: return 11; // wdFormatXMLTemplate -> wdOpenFormatXMLTemplate
                case 15: return 12; // wdFormatXMLTemplateMacroEnabled -> wdOpenFormatXMLTemplateMacroEnabled
                default: return 0;  // wdOpenFormatAuto
            }
        }

        /// <summary>The full name of the first open document that is a WorkSite document, or null.</summary>
        internal virtual string GetFirstOpenWorkSiteDocumentName()
        {
            try
            {
                foreach (Document objDocument in m_wdApp.Documents)
                {
                    if (_fileUtil.IsWorkSiteDocument(objDocument.FullName))
                    {
                        return objDocument.FullName;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.GENERAL, ex);
            }
            return null;
        }

        /// <summary>A hidden Word, or a document without a visible window, counts as not visible.</summary>
        internal virtual bool IsDocumentVisible(_Document Doc)
        {
            if (!m_wdApp.Visible)
                return false;

            bool bVisible = true;
            Windows wins = Doc.Windows;
            if (wins.Count == 0)
            {
                bVisible = false;
            }
            else
            {
                Window win = wins[1];
                if (!win.Visible)
                    bVisible = false;
                ComRelease(win);
            }
            ComRelease(wins);
            return bVisible;
        }
    }
}
