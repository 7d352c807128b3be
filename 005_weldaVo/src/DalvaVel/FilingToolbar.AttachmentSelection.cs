/*
 * Runs the toolbar's "save attachments" menu, its search-language picker and the tooltips for
 * disabled child controls. The select-all click gathers attachment names from m_oAttachments,
 * renames duplicates and sorts them, and passes them through the shared m_oContext to a
 * SelectAttachsCmd dialog. It then saves the chosen attachments under m_strTempDir and runs
 * SaveAttachmentsCmd or SaveAttsAsVersCmd, depending on the flags the dialog leaves in the
 * context. When IsFileSiteNodeSelected returns true, or an entry is not an Outlook Attachment,
 * SelectAttachmentsForWorkSiteDocuments does the same job instead: it parses string entries
 * carrying an attachment number and downloads each one through DownloadAttachmentName. The
 * language menu is filled from IDOLLanguageKeys, with "*" standing for any language, and every
 * handler keeps the check marks, the button tooltip and m_selectedLangKey in step with the stored
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using RenreDex;

using weldaVo.Worksite.Common.EmailAssist;

using Interop.quadeZo;

using Outlook = Microsoft.Office.Interop.Outlook;
using Properties = WorkSiteEmailManagement.Properties;

namespace DalvaVel
{
    public partial class FilingToolbar : UserControl
    {
        /// <summary>
        /// Returns true as soon as one selected item is a MailItem with at least one attachment.
        /// Items that are not mail items are skipped. It returns false when there is no explorer
        /// wrapper, when the selection is null or empty, and on any exception, which is logged.
        /// </summary>
        private bool SelectionHasAttachment()
        {
            bool bRet = false;
            try
            {
                Outlook.Selection currentSelection = null;
                if (m_oExplorerWrapper != null)
                {
                    currentSelection = m_oExplorerWrapper.Explorer.Selection;
                }

                if (currentSelection != null)
                {
                    // The COM selection is enumerated as dynamic items, and the loop stops at the
                    // first mail item that has an attachment.
                    foreach (dynamic objSelItem in currentSelection)
                    {
                        if (objSelItem is Microsoft.Office.Interop.Outlook.MailItem)
                        {
                            Microsoft.Office.Interop.Outlook.MailItem mailItem = (Outlook.MailItem) objSelItem;
                            Microsoft.Office.Interop.Outlook.Attachments oAtt = mailItem.Attachments;
                            if (oAtt != null && oAtt.Count > 0)
                            {
                                bRet = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is reported as "no attachment", so callers never act on a half-read
                // selection.
                bRet = false;
                m_Log.Add(0, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.SelectionHasAttachment");
            }

            return bRet;
        }

        /// <summary>
        /// Adds a menu entry under m_oSaveAttachments that opens a new group and is wired to
        /// SelectAllAttachments_Click. When m_bGDIIssue is set, hot tracking is limited to the
        /// image.
        /// </summary>
        private void AddSelectAllToSaveAttachments()
        {
            ButtonItem btAll = new ButtonItem();
            btAll.Text = WorkSiteEmailManagement.Properties.Resources.SelectAttachmentsFromList;
            btAll.Name = "SelectAll";
            btAll.Visible = true;
            if (m_bGDIIssue)
            {
                btAll.HotTrackingStyle = eHotTrackingStyle.Image;
            }
            
            btAll.BeginGroup = true;
            btAll.Click += new System.EventHandler(this.SelectAllAttachments_Click);

            // The icon resource is drawn at the system small-icon size, so the image matches the
            // other menu entries on any display scaling.
            Bitmap bm = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
            bm.MakeTransparent();
            btAll.Image = bm;

            m_oSaveAttachments.SubItems.Add(btAll);
        }

        /// <summary>
        /// Files the current item's attachments through two commands that share m_oContext. The
        /// first command shows a selection dialog over the sorted attachment names. Each chosen
        /// attachment is then written to m_strTempDir, and the second command files those temp
        /// paths as new documents or as new versions. Errors that escape the inner handlers are
        /// logged, and the click then ends.
        /// </summary>
        private void SelectAllAttachments_Click(object sender, System.EventArgs e)
        {
            try
            {
                //v7.5
                if (IsPortableMode())
                {
                    // In portable mode nothing is filed and no command is created.
                    return;
                }
                //V7.8 - check if the selected node in workspace/filesite is a folder. If NOT, then abort processing save attachments
                bool bFileSiteNodeSelected = IsFileSiteNodeSelected();
                if (bFileSiteNodeSelected)
                {
                    //V7.7 - just file them as workspace's SelectAttachments option
                    SelectAttachmentsForWorkSiteDocuments(sender);
                    return;
                }
                
                // InitializeContextItems runs before m_oAttachments and m_oContext are read below,
                // so the count and the context reflect the current item.
                Interop.quadeZo.SelectAttachsCmd oCmd = new Interop.quadeZo.SelectAttachsCmdClass();

                InitializeContextItems();

                int iAttachmentCount = m_oAttachments.Count;
                // sFiles is sized for every attachment, but skipped entries leave null slots.
                // iArrCnt counts only the filled slots.
                string[] sFiles = new string[iAttachmentCount];

                string[] sFilesArray = null;

                List<String> sDupFileNames = new List<String>();
                // Maps each name shown in the dialog, after any renaming, to its Attachment
                // object. The names the dialog returns are looked up here later.
                Hashtable oTable = new Hashtable();

                int iArrCnt = 0;
                bool bOldOLApproach = false;
                for (int i = 0; i < iAttachmentCount; i++)
                {
                    try
                    {
                        Microsoft.Office.Interop.Outlook.Attachment oAtt = null;

                        try
                        {
                            // The "as" cast gives null for an entry that is not an Outlook
                            // Attachment, and that null triggers the fallback below.
                            oAtt = m_oAttachments[i] as Microsoft.Office.Interop.Outlook.Attachment;
                        }
                        catch (System.Exception excp)
                        {
                        }

                        if (oAtt != null)
                        {
                            string sFileName = oAtt.FileName;

                            string extn = GetExtension(sFileName);

                            // Attachments whose extension is exactly ".nrl" are left out of the
                            // list and are never saved.
                            if (extn == ".nrl")
                            {
                                continue;
                            }

                            string sTempFile = "";

                            // Example: two "report.pdf" entries at positions 0 and 2. The first
                            // keeps its name and the second becomes "report_3.pdf", because the
                            // suffix is the 1-based position. If the extension sits at index 0,
                            // the whole name is used as the stem.
                            if (oTable.ContainsKey(sFileName))
                            {
                                string str_no_ext = sFileName;
                                if (extn.Length > 0)
                                {
                                    int idx = sFileName.LastIndexOf(extn);
                                    if (idx >= 1)
                                    {
                                        str_no_ext = sFileName.Substring(0, idx);
                                    }
                                }
                                sFileName = str_no_ext + "_" + (i + 1).ToString() + extn;
                            }

                            sTempFile = m_strTempDir + sFileName;

                            // The indexer assignment overwrites an existing key instead of
                            // throwing.
                            oTable[sFileName] = oAtt;
                            sFiles[iArrCnt++] = sFileName;
                        }
                        else
                        {
                            // The first entry that is not an Outlook Attachment abandons this
                            // path, and the whole selection is redone by the string-based method.
                            bOldOLApproach = true;
                            break;
                        }
                    }
                    catch (System.Exception excp)
                    {
                    }
                }

                //v7.7.0
                if (bOldOLApproach)
                {
                    SelectAttachmentsForWorkSiteDocuments(sender);
                    return;
                }

                // Sorts with the default string comparer. Null slots sort first and are dropped,
                // so sFilesArray holds exactly iArrCnt names in order.
                sFilesArray = new string[iArrCnt];

                iArrCnt = 0;

                foreach (var item in sFiles.OrderBy(x => x))
                {
                    if (item != null)
                    {
                        sFilesArray[iArrCnt++] = item;
                    }
                }

                // Both flags start true and the sorted names become the source files. After the
                // dialog both flags are read back, and new-document wins when both are still true.
                m_oContext.Add(Constants.quadeZo_SaveAsNewDocument, true);
                m_oContext.Add(Constants.quadeZo_SaveAsNewVersion, true);
                m_oContext.Add(Constants.quadeZo_SourceFiles, sFilesArray);

                try
                {
                    // Clears any cancel flag left by an earlier run so it cannot end this run
                    // early. An exception from Remove is ignored, so a missing flag does not stop
                    // the method.
                    m_oContext.Remove("quadeZo.Cancel");
                }
                catch (System.Exception excp)
                {
                }

                // Initialize must see the fully prepared context before Execute shows the dialog.
                oCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                oCmd.Execute();

                try
                {
                    // A cancel value that converts to true ends the click without saving anything.
                    // A missing value or a failed read lets saving go on.
                    object objCancel = m_oContext.Item("quadeZo.Cancel");
                    if (objCancel != null)
                    {
                        bool bCancel = Convert.ToBoolean(objCancel);

                        //now let us check wether the user cancelled save interactive dialog
                        if (bCancel)
                        {
                            return;
                        }
                    }
                }
                catch (System.Exception excp)
                {
                }

                // These are the names picked in the dialog. If there are none, or the entry is
                // null, nothing is saved.
                object[] names = (System.Object[])m_oContext.Item(Constants.quadeZo_SaveAttachmentFileNames);
                if (names != null && names.Length > 0)
                {
                    string[] filenames = new string[names.Length];

                    for (int i = 0; i < names.Length; i++)
                    {
                        //V7.9 - using filename to get the attachment would fail as user may have changed the name
                        //in the save interactive dialog
                        bool bUseOldFileName = false;
                        object o = names[i];
                        string strTempFileName = (string)o;
                        string strTempFileNameBack = strTempFileName;

                        Microsoft.Office.Interop.Outlook.Attachment oAtt = (Microsoft.Office.Interop.Outlook.Attachment)oTable[strTempFileName];

                        // Prefixing the dialog index keeps saves with the same name apart. For
                        // example, index 0 and "report.pdf" give m_strTempDir + "0__report.pdf".
                        // The directory is joined by plain concatenation, so the path is valid
                        // only if m_strTempDir ends with a separator.
                        strTempFileName = m_strTempDir + i.ToString() + "__" + strTempFileName;

                        try
                        {
                            // On success filenames[i] holds the temp path. On failure the error is
                            // logged and the retry below runs.
                            oAtt.SaveAsFile(strTempFileName);
                            filenames[i] = strTempFileName;
                        }
                        catch (System.Exception excp)
                        {
                            m_Log.Add(0, "Exception::SaveAs - " + excp.Message, "SelectAllAttachments_Click");
                            bUseOldFileName = true;
                        }

                        //Outlook bug
                        try
                        {
                            if (bUseOldFileName)
                            {
                                // The retry drops the index prefix, cuts the name to 100
                                // characters and appends ".msg". For example, a 130-character name
                                // becomes its first 100 characters plus ".msg". If this also
                                // fails, filenames[i] stays null.
                                if (strTempFileNameBack.Length > 100)
                                {
                                    strTempFileName = strTempFileNameBack.Substring(0, 100);
                                }
                                else
                                {
                                    strTempFileName = strTempFileNameBack;
                                }
                                strTempFileName = m_strTempDir + strTempFileName + ".msg";
                                oAtt.SaveAsFile(strTempFileName);
                                filenames[i] = strTempFileName;
                            }
                        }
                        catch (System.Exception excp)
                        {
                            m_Log.Add(0, "2nd Exception::SaveAs - " + excp.Message, "SelectAllAttachments_Click");
                        }
                    }

                    // The dialog's name list is removed before the same key is added again with
                    // the temp paths.
                    m_oContext.Remove(Constants.quadeZo_SaveAttachmentFileNames);

                    // Unboxing casts: both flags must still be present as booleans. If neither is
                    // true, the saved temp files are not filed.
                    bool bNewDoc = (bool)m_oContext.Item(Constants.quadeZo_SaveAsNewDocument);
                    bool bNewVersion = (bool)m_oContext.Item(Constants.quadeZo_SaveAsNewVersion);

                    if (bNewDoc)
                    {
                        // The same temp-path array goes under both the plain and the Unicode name
                        // keys. AddSuggestedLocation and RemoveSuggestedLocation bracket
                        // Initialize and Execute, so the suggested location is in the context only
                        // while the save runs.
                        Interop.quadeZo.SaveAttachmentsCmd oCmd2 = new Interop.quadeZo.SaveAttachmentsCmdClass();
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, filenames);
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, filenames);
                        //v8.2t4
                        AddSuggestedLocation();
                        oCmd2.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                        oCmd2.Execute();
                        //v8.2t4
                        RemoveSuggestedLocation();
                    }
                    else if (bNewVersion)
                    {
                        // The version branch uses the same steps with SaveAttsAsVersCmd, so the
                        // files are added as versions instead of new documents.
                        Interop.quadeZo.SaveAttsAsVersCmd oCmd2 = new Interop.quadeZo.SaveAttsAsVersCmdClass();
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, filenames);
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, filenames);
                        //v8.2t4
                        AddSuggestedLocation();
                        oCmd2.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                        oCmd2.Execute();
                        //v8.2t4
                        RemoveSuggestedLocation();
                    }
                }
            }
            catch (System.Exception excp)
            {
                // Any failure not handled above ends the click after one log entry.
                m_Log.Add(0, "Exception - " + excp.Message, "SelectAllAttachments_Click");
            }
        }

        /// <summary>
        /// The same two-command flow as SelectAllAttachments_Click, but for attachments listed as
        /// strings. Each string holds a source part, then DELIMITER, then a number, one separator
        /// character and the file name. After the dialog, each chosen entry is parsed again and
        /// fetched through DownloadAttachmentName instead of Attachment.SaveAsFile.
        /// </summary>
        private void SelectAttachmentsForWorkSiteDocuments(object sender)
        {
            try
            {
                // Worked example with an invented entry "S;AttachmentNumber: 3 report.pdf". This
                // gives strNumber "3 report.pdf", numStr "3", iNumber 3 and the file name
                // "report.pdf".
                string DELIMITER = ";AttachmentNumber: ";
                Interop.quadeZo.SelectAttachsCmd oCmd = new Interop.quadeZo.SelectAttachsCmdClass();

                InitializeContextItems();

                int iAttachmentCount = m_oAttachments.Count;
                string[] sFiles = new string[iAttachmentCount];
                string[] sFilesArray = null;

                List<String> sDupFileNames = new List<String>();
                Hashtable oTable = new Hashtable();

                int iArrCnt = 0;
                for (int i = 0; i < iAttachmentCount; i++)
                {
                    try
                    {
                        string strAttachment = "";

                        // A non-string entry leaves strAttachment empty, so numStr stays empty.
                        // Convert.ToInt32("") then throws a FormatException, and the catch skips
                        // the entry.
                        if (m_oAttachments[i] is string)
                        {
                            strAttachment = (string)m_oAttachments[i];
                        }

                        string strNumber = "";

                        int pos = strAttachment.IndexOf(DELIMITER);

                        if (pos != -1)
                        {
                            strNumber = strAttachment.Substring(pos + DELIMITER.Length);
                        }

                        string numStr = "";
                        foreach (char c in strNumber)
                        {
                            // Only the leading run of digits is taken as the number, and
                            // collection stops at the first other character.
                            if (Char.IsDigit(c))
                                numStr += c;
                            else
                                break;
                        }

                        int iNumber = Convert.ToInt32(numStr);
                        int iLen = strNumber.Length - numStr.Length;

                        // Exactly one character after the digits is skipped. If nothing follows
                        // the digits, Substring throws and the entry is skipped. A single trailing
                        // character gives an empty name.
                        string sFileName = strNumber.Substring(numStr.Length + 1);

                        string sTempFile = "";

                        // Duplicate names get the same 1-based position suffix as in
                        // SelectAllAttachments_Click.
                        if (oTable.ContainsKey(sFileName))
                        {
                            string extn = GetExtension(sFileName);

                            string str_no_ext = sFileName;
                            if (extn.Length > 0)
                            {
                                int idx = sFileName.LastIndexOf(extn);
                                if (idx >= 1)
                                {
                                    str_no_ext = sFileName.Substring(0, idx);
                                }
                            }
                            sFileName = str_no_ext + "_" + (i + 1).ToString() + extn;
                        }

                        sTempFile = m_strTempDir + sFileName;

                        // The table keeps the whole encoded string, so the source and number can
                        // be parsed again after the user picks names.
                        oTable[sFileName] = strAttachment;
                        sFiles[iArrCnt++] = sFileName;                        
                    }

                    catch (System.Exception excp)
                    {
                    }
                }

                sFilesArray = new string[iArrCnt];

                iArrCnt = 0;

                foreach (var item in sFiles.OrderBy(x => x))
                {
                    if (item != null)
                    {
                        sFilesArray[iArrCnt++] = item;
                    }
                }

                // The context is prepared and the dialog is run the same way as in
                // SelectAllAttachments_Click, including clearing and checking the cancel flag.
                m_oContext.Add(Constants.quadeZo_SaveAsNewDocument, true);
                m_oContext.Add(Constants.quadeZo_SaveAsNewVersion, true);
                m_oContext.Add(Constants.quadeZo_SourceFiles, sFilesArray);

                try
                {
                    m_oContext.Remove("quadeZo.Cancel");
                }
                catch (System.Exception excp)
                {
                }

                oCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                oCmd.Execute();

                try
                {
                    object objCancel = m_oContext.Item("quadeZo.Cancel");
                    if (objCancel != null)
                    {
                        bool bCancel = Convert.ToBoolean(objCancel);

                        //now let us check wether the user cancelled save interactive dialog
                        if (bCancel)
                        {
                            return;
                        }
                    }
                }
                catch (System.Exception excp)
                {
                }

                object[] names = (System.Object[])m_oContext.Item(Constants.quadeZo_SaveAttachmentFileNames);
                if (names != null && names.Length > 0)
                {
                    string[] filenames = new string[names.Length];


                    for (int i = 0; i < names.Length; i++)
                    {
                        //V7.9 - using filename to get the attachment would fail as user may have changed the name
                        //in the save interactive dialog
                        string strAttachment = "";
                        object o = names[i];
                        string strTempFileName = (string)o;

                        // A name the dialog returns that is not in the table gives null here. The
                        // exception from IndexOf then reaches the outer catch, which ends the
                        // method without saving.
                        string strOrigTempFileName = (string)oTable[strTempFileName];

                        string strNumber = "";

                        int pos = strOrigTempFileName.IndexOf(DELIMITER);

                        if (pos != -1)
                        {
                            strNumber = strOrigTempFileName.Substring(pos + DELIMITER.Length);
                            // The part before the delimiter and the parsed number together
                            // identify the attachment for DownloadAttachmentName.
                            strAttachment = strOrigTempFileName.Substring(0, pos);
                        }

                        string numStr = "";
                        foreach (char c in strNumber)
                        {
                            if (Char.IsDigit(c))
                                numStr += c;
                            else
                                break;
                        }

                        int iNumber = Convert.ToInt32(numStr);
                        int iLen = strNumber.Length - numStr.Length;

                        string sFileName = strNumber.Substring(numStr.Length + 1);

                        try
                        {
                            // The parsed file name is passed by ref, and whatever value it holds
                            // after the call is stored as the file to file. On a failure the error
                            // is logged and that slot stays null.
                            strTempFileName = sFileName;
                            DownloadAttachmentName(strAttachment, iNumber, ref strTempFileName);
                            filenames[i] = strTempFileName;
                        }
                        catch (System.Exception excp)
                        {
                            m_Log.Add(0, "Exception::SaveAs - " + excp.Message, "SelectAllAttachments_Click");
                        }
                    }

                    // Filing works as in SelectAllAttachments_Click: new document if that flag is
                    // true, otherwise new version, with the suggested location added only around
                    // Execute.
                    m_oContext.Remove(Constants.quadeZo_SaveAttachmentFileNames);

                    bool bNewDoc = (bool)m_oContext.Item(Constants.quadeZo_SaveAsNewDocument);
                    bool bNewVersion = (bool)m_oContext.Item(Constants.quadeZo_SaveAsNewVersion);

                    if (bNewDoc)
                    {
                        Interop.quadeZo.SaveAttachmentsCmd oCmd2 = new Interop.quadeZo.SaveAttachmentsCmdClass();
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, filenames);
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, filenames);
                        //v8.2t4
                        AddSuggestedLocation();
                        oCmd2.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                        oCmd2.Execute();
                        //v8.2t4
                        RemoveSuggestedLocation();
                    }
                    else if (bNewVersion)
                    {
                        Interop.quadeZo.SaveAttsAsVersCmd oCmd2 = new Interop.quadeZo.SaveAttsAsVersCmdClass();
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, filenames);
                        m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, filenames);
                        //v8.2t4
                        AddSuggestedLocation();
                        oCmd2.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                        oCmd2.Execute();
                        //v8.2t4
                        RemoveSuggestedLocation();
                    }
                }
            }
            catch (System.Exception excp)
            {
            }
        }

        /// <summary>
        /// Adds a placeholder entry whose text and name are the "None" resource. It has no click
        /// handler, so choosing it does nothing. Existing sub items are kept.
        /// </summary>
        private void AddDummyItemToSaveAttachments()
        {
            ButtonItem btAll = new ButtonItem();
            btAll.Text = WorkSiteEmailManagement.Properties.Resources.None;
            btAll.Name = WorkSiteEmailManagement.Properties.Resources.None;
            btAll.Visible = true;
            if (m_bGDIIssue)
            {
                btAll.HotTrackingStyle = eHotTrackingStyle.Image;
            }
            
            m_oSaveAttachments.SubItems.Add(btAll);
        }

        private void AddDummyItemToWhereFiled()
        {
            // Clearing first makes the "None" placeholder the only entry under the where-filed
            // button.
            m_oWhereFiledBtn.SubItems.Clear();
            ButtonItem btAll = new ButtonItem();
            btAll.Text = WorkSiteEmailManagement.Properties.Resources.None;
            btAll.Name = WorkSiteEmailManagement.Properties.Resources.None;
            btAll.Visible = true;
            if (m_bGDIIssue)
            {
                btAll.HotTrackingStyle = eHotTrackingStyle.Image;
            }
            
            m_oWhereFiledBtn.SubItems.Add(btAll);
        }

        //v7.5
        private bool IsPortableMode()
        {
            // The mail-item wrapper is checked first. The explorer wrapper is asked only when no
            // mail-item wrapper exists, so a mail-item wrapper that reports false decides the
            // result. With neither wrapper the result is false.
            bool bRet = false;
            if (m_oMailItemWrapper != null)
            {
                if (m_oMailItemWrapper.IsPortableMode())
                {
                    bRet = true;
                }
            }
            else if (m_oExplorerWrapper != null)
            {
                if (m_oExplorerWrapper.IsPortableMode())
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        public string getSelectedLanguageKey()
        {
            // Returns "*" for any language, or the key of the checked language, as last set by the
            // language handlers.
            return m_selectedLangKey;
        }

        //v8.5 - start- Language search user preference added
        private void InitializeSearchLanguages()
        {
            try
            {
                // Prepares the language button, the any-languages item and one item per language
                // from IDOLLanguageKeys. It then checks the item matching the stored key and sets
                // the tooltip and m_selectedLangKey to match. Any failure is logged and leaves the
                // menu partly built.
                buttonXLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip;
                buttonXLanguages.Height = m_oTextBoxX1.Height;
                buttonXLanguages.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Center;

                //Insert any langauges option
                if (buttonItemAnyLanguages != null)
                {
                    buttonItemAnyLanguages.Text = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                    buttonItemAnyLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                    // "*" is the key stored through SetSelectedKey for any language, and the
                    // selection checks compare against it.
                    buttonItemAnyLanguages.Tag = "*";
                    buttonItemAnyLanguages.AutoCheckOnClick = true;
                    buttonItemAnyLanguages.AutoCollapseOnClick = true;
                    buttonItemAnyLanguages.Click += new EventHandler(buttonItemAnyLanguages_Click);
                }

                //Get all the languages listed
                IDOLLanguageKeys oIDOLLanguageKeys = new IDOLLanguageKeysClass();
                if (oIDOLLanguageKeys != null)
                {
                    String selectedKey = String.Empty;
                    String selectedDescription = String.Empty;
                    try
                    {
                        // The return value is the stored key, and the description comes through
                        // the out parameter. If the call fails, selectedKey stays empty and the
                        // any-languages item is checked below.
                        selectedKey = oIDOLLanguageKeys.GetLastSelectedKey(out selectedDescription);
                    }
                    catch (Exception e)
                    {
                        string strError = e.Message;
                    }

                    Object keys, values;
                    String lastSelectedKeys;
                    // keys and values are parallel arrays. The loop runs over the values and reads
                    // the key at the same index.
                    oIDOLLanguageKeys.GetAllValues(out keys, out values ,  out lastSelectedKeys);                    
                    
                    String[] strKeys = (String[])keys;
                    String[] strValues = (String[])values;
                    String strTooltip = String.Empty;

                    for (int i = 0; i < strValues.Length; i++)
                    {
                        ButtonItem btItem = new ButtonItem();
                        if (btItem != null)
                        {
                            // The name is the key followed by the 1-based position, so items stay
                            // uniquely named even if keys repeat. Index 2 gives the suffix "3".
                            btItem.Name = strKeys[i] + (i + 1).ToString();
                            btItem.Text = strValues[i];
                            btItem.AutoCheckOnClick = true;
                            btItem.AutoCollapseOnClick = true;
                            btItem.Tooltip = strValues[i];
                            btItem.Tag = strKeys[i];
                            
                            //Set the default selected language as selected item in the menu

                            //if the selectedKey is set, check against the last saved
                            //else its the default which is "*"
                            if (!String.IsNullOrEmpty(selectedKey))
                            {
                                // Keys match without regard to case. A match checks the item and
                                // sets the tooltip to "<tooltip text> : <language>". When the
                                // stored key is "*", each item that does not match checks the
                                // any-languages item again instead.
                                if (string.Compare(strKeys[i], selectedKey, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    btItem.Checked = true;
                                    strTooltip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, strValues[i]);
                                    m_selectedLangKey = strKeys[i];
                                }
                                else
                                {
                                    if (selectedKey == "*")
                                    {
                                        buttonItemAnyLanguages.Checked = true;
                                        strTooltip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                        m_selectedLangKey = "*";
                                    }
                                }
                            }
                            else
                            {
                                buttonItemAnyLanguages.Checked = true;
                                strTooltip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                m_selectedLangKey = "*";
                            }
                                
                            btItem.Click += new EventHandler(btItem_Click);
                            // Inserting at index i places the languages in order ahead of any sub
                            // items already on the button.
                            buttonXLanguages.SubItems.Insert(i, btItem);                            
                        }
                    }

                    // If the stored key matches no item and is not "*", nothing is checked, the
                    // tooltip is set to an empty string and m_selectedLangKey is left unchanged.
                    buttonXLanguages.Tooltip = strTooltip;
                    
                }
                
            }
            catch(Exception e)
            {
                m_oLog.Add(0, "Error: " + e.Message + " - " + e.StackTrace, "FilingToolbar : InitializeSearchLanguages()");
            }
        }

        /// <summary>
        /// Acts only when the click leaves the any-languages item checked. AutoCheckOnClick toggles
        /// the item, so a second click that unchecks it does nothing. Every other item is
        /// unchecked, "*" is stored, and the tooltip and key are updated.
        /// </summary>
        private void buttonItemAnyLanguages_Click(object sender, System.EventArgs e)
        {
            try
            {
                //If user selects any language
                ButtonItem oItem = sender as ButtonItem;
                if ( (oItem != null) && (oItem.Checked == true))
                {
                    //disable any selected

                    for (int i = 0; i< buttonXLanguages.SubItems.Count; i++)
                    {
                        ButtonItem btItem = buttonXLanguages.SubItems[i] as ButtonItem;

                        if (btItem != null)
                        {
                            // Items are matched by their text, ignoring case, not by reference. An
                            // item with the same text as the any-languages item keeps its check.
                            if ( 0!= (string.Compare(oItem.Text, btItem.Text, StringComparison.OrdinalIgnoreCase)))
                                btItem.Checked = false;
                        }
                    }

                    IDOLLanguageKeys oIDOLLanguageKeys = new IDOLLanguageKeysClass();

                    if ( (oIDOLLanguageKeys != null) && (oItem.Tag != null))
                    {
                        oIDOLLanguageKeys.SetSelectedKey(oItem.Tag.ToString());
                    }

                    ButtonItem btPreviousItem = new ButtonItem();
                    IsSearchLanguagesSelected(oItem, ref btPreviousItem);

                    string toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                    buttonXLanguages.Tooltip = toolTip;
                    m_selectedLangKey = oItem.Tag.ToString();
                }
            }
            catch(Exception ex)
            {
                m_oLog.Add(0, "Error : " + ex.Message + " - " + ex.StackTrace, "FilingToolbar::buttonItemAnyLanguages_Click()");
            }
        }

        

        /// <summary>
        /// Acts only when the click leaves the language checked. It stores the item's Tag as the
        /// selected key and unchecks the first other checked item, so one choice stays checked.
        /// Clicking the checked item again unchecks it and leaves the stored key as it was.
        /// </summary>
        private void btItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                //If user selects a language
                ButtonItem oItem = sender as ButtonItem;
                if ((oItem != null) && (oItem.Checked == true))
                {
                    IDOLLanguageKeys oIDOLLanguageKeys = new IDOLLanguageKeysClass();
                    if ((oIDOLLanguageKeys != null) && (oItem.Tag != null))
                    {
                        oIDOLLanguageKeys.SetSelectedKey(oItem.Tag.ToString());
                    }

                    // The new ButtonItem is only a placeholder. It is replaced through the ref
                    // argument when another checked item is found.
                    ButtonItem btPreviousItem = new ButtonItem();
                    if (IsSearchLanguagesSelected(oItem, ref btPreviousItem))
                    {
                            btPreviousItem.Checked = false;
                    }

                    string toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, oItem.Text);
                    buttonXLanguages.Tooltip = toolTip;
                    m_selectedLangKey = oItem.Tag.ToString();
                }
            }
            catch (Exception ex)
            {
                m_oLog.Add(0, "Error : " + ex.Message + " - " + ex.StackTrace, "FilingToolbar::btItem_Click()");
            }
        }

        //Check if the languages other than the triggered one is selected
        //return if another language is selected
        private bool IsSearchLanguagesSelected(ButtonItem btSelectedItem, ref ButtonItem btPreviouslySelectedItem)
        {
            // Scans the sub items in order and skips any whose text matches the clicked item,
            // ignoring case. It reports only the first other checked item, so with two others
            // checked only one is unchecked by the caller. A null selected item gives false.
            bool bRet = false;
            for (int i = 0; i < buttonXLanguages.SubItems.Count; i++)
            {
                ButtonItem btItem = buttonXLanguages.SubItems[i] as ButtonItem;
                if (btItem != null)
                {
                    if ((btSelectedItem != null) && (string.Compare(btItem.Text, btSelectedItem.Text, StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        if (btItem.Checked == true)
                        {
                            bRet = true;
                            btPreviouslySelectedItem = btItem;
                            break;
                        }
                    }
                }
            }

            return bRet;
        }
        //v8.5 - END

        private void buttonXLanguages_Leave(object sender, System.EventArgs e)
        {
            // Moving focus away collapses an open language popup. It also sets
            // ToolbarOptionsClicked, as LocationChanged and PopupOpen do.
            if ( (buttonXLanguages != null) && buttonXLanguages.Expanded == true)
            {
                buttonXLanguages.Expanded = false;
            }
            ToolbarOptionsClicked = true;
        }

        private void buttonXLanguages_LocationChanged(object sender, System.EventArgs e)
        {
            if ((buttonXLanguages != null) && buttonXLanguages.Expanded == true)
            {
                buttonXLanguages.Expanded = false;
            }
            ToolbarOptionsClicked = true;
        }

        private void buttonXLanguages_PopupOpen(object sender, System.EventArgs e)
        {
            // Each time the popup opens, the checks are rebuilt from the stored key, so the menu
            // matches the key saved by any click.
            try
            {
                //V8.5
                //query from the get last selected option
                //check against that value and populate the options for the menu
                IDOLLanguageKeys oIDOLLanguageKeys = new IDOLLanguageKeysClass();
                if (oIDOLLanguageKeys != null)
                {
                    String selectedKey = String.Empty;
                    // If the stored key matches no item and is not "*", the tooltip falls back to
                    // the bare any-languages text.
                    String selectedDescription = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                    String lastSelectedKey = "";
                    try
                    {
                        lastSelectedKey = oIDOLLanguageKeys.GetLastSelectedKey(out selectedKey);
                    }
                    catch (Exception)
                    {
                    }

                    // Every check is cleared first, so only items that match the stored key end up
                    // checked.
                    buttonItemAnyLanguages.Checked = false;
                    //clear all checks
                    for (int i = 0; i < buttonXLanguages.SubItems.Count; i++)
                    {
                        ButtonItem btItem = buttonXLanguages.SubItems[i] as ButtonItem;

                        if (btItem != null)
                        {
                            btItem.Checked = false;
                        }
                    }

                    for (int i = 0; i < buttonXLanguages.SubItems.Count; i++)
                    {
                        ButtonItem btItem = buttonXLanguages.SubItems[i] as ButtonItem;

                        if (btItem != null)
                        {
                            //if the selectedKey is set, check against the last saved
                            //else its the default which is "*"
                            if (!String.IsNullOrEmpty(lastSelectedKey))
                            {
                                // Every sub item is expected to carry a Tag. A null Tag throws
                                // here, and the outer catch logs it before the tooltip is set.
                                if (string.Compare(btItem.Tag.ToString(), lastSelectedKey, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    btItem.Checked = true;
                                    selectedDescription = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, btItem.Text);
                                    m_selectedLangKey = btItem.Tag.ToString();
                                }
                                else
                                {
                                    if (lastSelectedKey == "*")
                                    {
                                        buttonItemAnyLanguages.Checked = true;
                                        selectedDescription = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                        m_selectedLangKey = "*";
                                    }
                                }
                            }
                            else
                            {
                                buttonItemAnyLanguages.Checked = true;
                                selectedDescription = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                m_selectedLangKey = "*";
                            }
                        }
                    }
                    
                    buttonXLanguages.Tooltip = selectedDescription;

                    //Enable save options
                    ToolbarOptionsClicked = true;
                }

            }
            catch(Exception ex)
            {
                m_oLog.Add(0, "Error: " + ex.Message + " - " + ex.StackTrace, "FilingToolbar : ButtonXLanguages_Click()");
            }
        }
        
        private void buttonXLanguages_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter on the button opens the language menu.
            if (e.KeyCode == Keys.Return)
            {
                buttonXLanguages.Expanded = true;
            }
        }

        /// <summary>
        /// The toolbar finds the child under the pointer and shows that child's tooltip text only
        /// when the child is disabled. It tracks that child in _currentToolTipControl so only one
        /// tooltip is shown at a time.
        /// </summary>
        private void FilingToolbar_MouseMove(object sender, MouseEventArgs e)
        {
            // _show is reset on every move and set true only when a tooltip is shown during this
            // move. MouseLeave reads it.
            _show = false;
            _control = GetChildAtPoint(e.Location);
            if (_control != null)
            {
                // Moving onto a different child hides the tracked tooltip and stops there. The new
                // child's tooltip can appear on the next move.
                if (_currentToolTipControl != null && _currentToolTipControl != _control)
                {
                    if (_toolTip != null)
                        _toolTip.Hide(_currentToolTipControl);
                    _currentToolTipControl = null;

                    return;
                }

                if (!_control.Enabled && _currentToolTipControl == null)
                {
                    if (_toolTip != null)
                    {
                        string strToolTip = _toolTip.GetToolTip(_control);
                        // The tooltip is centred horizontally and placed below the middle by
                        // LISTVIEW_HEIGHT_MAX. For an 80x20 control it is shown at x 40 and y 10
                        // plus LISTVIEW_HEIGHT_MAX.
                        _toolTip.Show(strToolTip, _control, _control.Width / 2, (_control.Height / 2) + LISTVIEW_HEIGHT_MAX);
                        _currentToolTipControl = _control;
                        _show = true;
                        return;
                    }
                }
            }
            else
            {
                // Over empty toolbar area, the tracked tooltip is hidden only while its control is
                // still disabled.
                if (_currentToolTipControl != null)
                {
                    if (!_currentToolTipControl.Enabled)
                    {
                        _toolTip.Hide(_currentToolTipControl);
                        _currentToolTipControl = null;
                    }
                }
            }
        }

        private void FilingToolbar_MouseLeave(object sender, EventArgs e)
        {
            // The tooltip is hidden on leave only if the last move did not just show it and its
            // control is still disabled.
            if (_currentToolTipControl != null && _show == false)
            {
                if (!_currentToolTipControl.Enabled)
                {
                    if (_toolTip != null)
                        _toolTip.Hide(_currentToolTipControl);
                    _currentToolTipControl = null;
                }
            }
        }
    }
}
