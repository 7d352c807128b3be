/*
 * Helpers for three areas of the Office add-in: deciding and reporting whether the application may
 * change its working mode, keeping NRL link files in the Word and Excel recent-file lists and in a
 * FileMRU folder under the roaming application-data folder, and recognising documents that are
 * coauthored through an imPortable folder inside the OneDrive sync location. The recent-file path
 * runs from AddWorkSiteNRLtoRecentFiles to CreateNrlByWord or CreateNrlByExcel, which copy a
 * template and stamp it with a custom property. RemoveDocumentItemsFromRecentFiles deletes
 * matching Office entries, then calls CleanUpFileMRU to trim that folder to the size of the Office
 * list. The coauthoring path builds a path with GetCoauthorCheckoutPath and later maps such a path
 * back to a document with GetDocumentFromCoauthoredFilename; both depend on
 * GetOneDriveMountingPath. The remaining members read option values, compare file access times and
 * parse Office version strings for the IsWord and IsExcel checks.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Win32;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.Worksite.iManExt;
    using Com.Jaldenex.Worksite.IManExProfile;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
    using global::Jaldenex.Worksite.Common;
    /// <summary>
    /// 包含一些工具方法.
    /// </summary>
    public partial class MiscUtil
    {
        /// <summary>
        /// 判断应用程序是否可以切换模式。
        /// </summary>
        /// <param name="mode">欲更改成的应用程序工作模式</param>
        /// <param name="application">应用程序名称</param>
        /// <param name="otherApplicationMode">当前模式</param>
        /// <returns>如果不可以切换模式，返回False.</returns>
        internal static bool CanBeSwitched(EnumApplicationMode mode, out string application, out enumAppMode otherApplicationMode)
        {
            // The out values start as null and appnone so that every return path leaves them
            // defined, including the early return below.
            application = null;
            otherApplicationMode = enumAppMode.appnone;
            bool canBeSwitched = false;

            // When collaborative mode switching is enabled, the method returns true without
            // querying the other application, so application stays null and otherApplicationMode
            // stays appnone on that path.
            WSApplication wsApplication = WSApplication.GetWSApplication();
            if (wsApplication.CollaborativeModeSwitchEnabled)
            {
                canBeSwitched = true;
                return canBeSwitched;
            }

            // The mode and name of the other running application are what the switch is checked
            // against; ReportSwitchError takes the same pair when the check fails.
            otherApplicationMode = wsApplication.QueryAppMode(out application);

            // A switch is allowed when the request is local-only, when no other application mode
            // is reported, when the other side is appqautohome and online is requested, or when
            // the other side is appoffline and offline or mobile is requested. For example, other
            // appoffline with a request for eamodeOnline gives false, and any request other than
            // local-only while the other side is appmobile also gives false.
            if (mode == EnumApplicationMode.eamodeLocalOnly || otherApplicationMode == enumAppMode.appnone || 
               (otherApplicationMode == enumAppMode.appqautohome && mode == EnumApplicationMode.eamodeOnline) ||
               (otherApplicationMode == enumAppMode.appoffline && mode == EnumApplicationMode.eamodeOffline) ||
                (otherApplicationMode == enumAppMode.appoffline && mode == EnumApplicationMode.eamodeMobile))
            {
                canBeSwitched = true;
            }

            return canBeSwitched;
        }

        /// <summary>
        /// 出错信息.
        /// </summary>
        /// <param name="mode">应用程序模式</param>
        /// <param name="otherAppName">应用程序名称</param>
        /// <param name="otherAppMode">应用程序模式</param>
        internal static void ReportSwitchError(EnumApplicationMode mode, string otherAppName, enumAppMode otherAppMode)
        {
            // The localized template is filled in below with {0} for this mode, {1} for the other
            // mode, {2} for a line break and {3} for the other application's name.
            string str1 = LocalizableResources.MESSAGE_SWITCHING_ERROR;
            // Both labels start as Unknown, so a mode value that none of the cases below covers
            // still yields readable text.
            string thisApp = LocalizableResources.AppMode_Unknown;
            string otherApp = LocalizableResources.AppMode_Unknown;

            switch (mode)
            {
                case EnumApplicationMode.eamodeLocalOnly:
                    thisApp = LocalizableResources.AppMode_Local;
                    break;
                case EnumApplicationMode.eamodeMobile:
                    thisApp = LocalizableResources.AppMode_Mobile;
                    break;
                case EnumApplicationMode.eamodeOffline:
                    thisApp = LocalizableResources.AppMode_Offline;
                    break;
                case EnumApplicationMode.eamodeOnline:
                    thisApp = LocalizableResources.AppMode_Online;
                    break;
                case EnumApplicationMode.eamodeNone:
                    thisApp = LocalizableResources.AppMode_Unknown;
                    break;
            }

            // The appqautohome mode is reported with the Online label, matching how CanBeSwitched
            // pairs it with eamodeOnline.
            switch (otherAppMode)
            {
                case enumAppMode.appnone:
                    otherApp = LocalizableResources.AppMode_Unknown;
                    break;
                case enumAppMode.appoffline:
                    otherApp = LocalizableResources.AppMode_Offline;
                    break;
                case enumAppMode.appmobile:
                    otherApp = LocalizableResources.AppMode_Mobile;
                    break;
                case enumAppMode.appqautohome:
                    otherApp = LocalizableResources.AppMode_Online;
                    break;
            }

            // The message box is informational with a single OK button, so the caller gets no
            // choice back from the user.
            MessageBox.Show(String.Format(str1, thisApp, otherApp, Environment.NewLine, otherAppName),
                LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// NRT文档(NetRight快捷文档)链接文件临时路径.
        /// </summary>
        /// <param name="objDoc">NRT接口</param>
        /// <returns>NRT文档(NetRight快捷文档)链接文件临时路径.</returns>
        public string GetNrtLinksPath(object objDoc)
        {
            // The temp folder is the base of the link path, and it is also the value returned
            // unchanged when objDoc is not an INRTDocument.
            string sDocPath = System.IO.Path.GetTempPath();
            INRTDocument nrtDoc = objDoc as INRTDocument;
            if (nrtDoc != null)
            {
                // When no temp path is available, the first logical drive, such as "C:\", is used
                // as the base.
                if (String.IsNullOrEmpty(sDocPath))
                {
                    string[] drives = Directory.GetLogicalDrives();
                    if (drives.GetLength(0) > 0)
                    {
                        sDocPath = drives.GetValue(drives.GetLowerBound(0)).ToString();
                    }
                }
                // The path is assembled as base\NETRIGHT_DIR\LINK_DIR\database name\file name, so
                // links from different databases land in separate folders.
                sDocPath = System.IO.Path.Combine(sDocPath, NETRIGHT_DIR);
                sDocPath = System.IO.Path.Combine(sDocPath, LINK_DIR);
                sDocPath = System.IO.Path.Combine(sDocPath, nrtDoc.Database.Name);
                sDocPath = System.IO.Path.Combine(sDocPath, GetWorkSiteFileName(objDoc));
                return sDocPath;
            }

            return sDocPath;
        }

        /// <summary>
        /// 移出文件历史记录.
        /// </summary>
        /// <param name="Application">应用程序接口.</param>
        internal static void RemoveDocumentItemsFromRecentFiles(object Application)
        {
            // Any failure, including COM errors from Office, is logged and swallowed, so closing
            // or cleanup code that calls this never sees an exception.
            try
            {
                // nMax begins at the OFFICE_VERSION_XP constant and match begins empty; both are
                // replaced only when Word or Excel is detected with its show-NRL option on, and
                // both are passed on to CleanUpFileMRU.
                int nMax = OFFICE_VERSION_XP;
                string match = string.Empty;

                // Recent entries are pruned only when the matching option (ShowNrlInWordFileMRU or
                // ShowNrlInExcelFileMRU) is on, because only then were NRL entries added by
                // AddWorkSiteNRLtoRecentFiles.
                if ((Application is Microsoft.Office.Interop.Word.Application && ShowNrlInWordFileMRU()) ||
                    (Application is Microsoft.Office.Interop.Excel.Application && ShowNrlInExcelFileMRU()))
                {
                    if (Application is Microsoft.Office.Interop.Word.Application)
                    {
                        Microsoft.Office.Interop.Word.Application application = Application as Microsoft.Office.Interop.Word.Application;
                        // The size of Word's own recent list becomes the number of NRL files
                        // CleanUpFileMRU keeps, and "*.doc?" limits that cleanup to the Word link
                        // files.
                        nMax = application.RecentFiles.Maximum;
                        match = "*.doc?";
                        foreach (Microsoft.Office.Interop.Word.RecentFile recentFile in application.RecentFiles)
                        {
                            string sFileFullName = recentFile.Path;
                            if (sFileFullName.Length > 0)
                            {
                                string sFileName = System.IO.Path.GetFileName(sFileFullName);
                                string sFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sFileFullName), sFileName).ToString();

                                // An entry is deleted when its path starts, ignoring case, with
                                // the portable directory or with the temp folder followed by
                                // NETRIGHT_DIR, so local working copies are not left in Word's
                                // list.
                                if (sFilePath.StartsWith(GetPortableDirectory(), StringComparison.InvariantCultureIgnoreCase) ||
                                    sFilePath.StartsWith(System.IO.Path.GetTempPath() + NETRIGHT_DIR, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    recentFile.Delete();
                                }
                            }
                        }
                    }
                    else if (Application is Microsoft.Office.Interop.Excel.Application)
                    {
                        Microsoft.Office.Interop.Excel.Application application = Application as Microsoft.Office.Interop.Excel.Application;
                        // This branch mirrors the Word branch, using Excel's list size and the
                        // "*.xls?" pattern for the Excel link files.
                        nMax = application.RecentFiles.Maximum;
                        match = "*.xls?";
                        foreach (Microsoft.Office.Interop.Excel.RecentFile recentFile in application.RecentFiles)
                        {
                            string sFileFullName = recentFile.Path;
                            if (sFileFullName.Length > 0)
                            {
                                string sFileName = System.IO.Path.GetFileName(sFileFullName);
                                string sFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sFileFullName), sFileName).ToString();

                                if (sFilePath.StartsWith(GetPortableDirectory(), StringComparison.InvariantCultureIgnoreCase) ||
                                    sFilePath.StartsWith(System.IO.Path.GetTempPath() + NETRIGHT_DIR, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    recentFile.Delete();
                                }
                            }
                        }
                    }
                }
                // The FileMRU folder is trimmed after the Office list has been pruned, whichever
                // branch ran.
                CleanUpFileMRU(nMax, match);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Worksite, e, string.Empty);
            }
        }

        /// <summary>
        /// 添加WorkSite的NRL文件到历史记录.
        /// </summary>
        /// <param name="Application">应用程序接口.</param>
        /// <param name="iManDocument">文档接口.</param>
        internal static void AddWorkSiteNRLtoRecentFiles(object Application, IManDocument iManDocument)
        {
            // Exceptions, including the ArgumentNullException below and failures while creating
            // the link file, are logged and not passed to the caller.
            try
            {
                if ((Application is Microsoft.Office.Interop.Word.Application && ShowNrlInWordFileMRU()) ||
                    (Application is Microsoft.Office.Interop.Excel.Application && ShowNrlInExcelFileMRU()))
                {
                    if (Application == null || iManDocument == null)
                    {
                        throw new System.ArgumentNullException();
                    }

                    if (!(Application is Microsoft.Office.Interop.Word.Application) && !(Application is Microsoft.Office.Interop.Excel.Application))
                        return;

                    //方括号, 正反斜杠, 冒号, 星号, 问号, 大于号/小于号, 双引号, 竖线, 单引号替换下划线
                    char[] symbols = {'[', ']', '\\', '/', ':', '*', '?', '<', '>', '"', '|', '\'', '\u0000'};

                    // 创建文件.
                    string sCommonData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // A trailing separator is appended when missing; the string added next also
                    // starts with a backslash, and GetFullPath then normalizes the result into a
                    // single folder path under the roaming application-data folder.
                    if (!String.IsNullOrEmpty(sCommonData) && sCommonData.LastIndexOf(Path.DirectorySeparatorChar) != sCommonData.Length - 1)
                    {
                        sCommonData += "\\";
                    }

                    string sNrlPath = Path.GetFullPath(sCommonData + @"\Jaldenex\WorkSite\Integration\FileMRU\");
                    // The FileMRU folder is created on first use, and CleanUpFileMRU later trims
                    // the same folder.
                    if (!Directory.Exists(sNrlPath))
                    {
                        Directory.CreateDirectory(sNrlPath);
                    }

                    string desc = iManDocument.Description;
                    int index = -1;
                    // Each pass finds the first forbidden character and replaces every occurrence
                    // of it, repeating until none remain. For example, "Q3: A/B?" becomes "Q3_
                    // A_B_".
                    for (; (index = desc.IndexOfAny(symbols)) != -1; desc = desc.Replace(desc[index], '_'))
                             ;

                    // The configured length is capped at 255. A non-numeric option value reaches
                    // here as 0 and empties the description.
                    int nMaxLength = GetMaxRecentFileDescriptionLength();
                    if (nMaxLength > 255) nMaxLength = 255;

                    if (desc.Length > nMaxLength)
                    {
                        desc = desc.Substring(0, nMaxLength);
                    }

                    // The name has the form number_version_description without an extension, for
                    // example "1234_2_Memo"; CreateNrlByWord or CreateNrlByExcel appends the
                    // template's extension.
                    object path = sNrlPath + iManDocument.Number.ToString() + "_" + iManDocument.Version.ToString() + "_" + desc;

                    if (Application is Microsoft.Office.Interop.Word.Application)
                    {
                        CreateNrlByWord(Application as Microsoft.Office.Interop.Word.Application, iManDocument, path);
                    }
                    else if (Application is Microsoft.Office.Interop.Excel.Application)
                    {
                        CreateNrlByExcel(Application as Microsoft.Office.Interop.Excel.Application, iManDocument, path);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Worksite, e, string.Empty);
            }
        }

        internal static bool ShowNrlInWordFileMRU()
        {
            // An explicit "Y" or "N" (case-insensitive) at this option path takes precedence; an
            // empty or other value falls through to the INTEGRATION setting.
            string str = GetStaticOptionValue(@"Software\Jaldenex\WorkSite\8.0\integration\Options\", "ShowNrlInWordFileMRU", null);
            if(!string.IsNullOrEmpty(str))
            {
                if (String.Compare(str, "Y", StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
                else if(String.Compare(str,"N", StringComparison.OrdinalIgnoreCase) == 0)
                    return false;
            }

            // The fallback defaults to "1", so the option is on unless it is set to something
            // else; only the exact string "1" counts as true.
            str = GetStaticOptionValue("INTEGRATION", "ShowNrlInWordFileMRU", "1");

            if (str == "1")
                return true;
            else
                return false;
        }


        internal static bool ShowNrlInExcelFileMRU()
        {
            // Follows the same rules as ShowNrlInWordFileMRU, but reads the Excel value name.
            string str = GetStaticOptionValue(@"Software\Jaldenex\WorkSite\8.0\integration\Options\", "ShowNrlInExcelFileMRU", null);
            if (!string.IsNullOrEmpty(str))
            {
                if (String.Compare(str, "Y", StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
                else if (String.Compare(str, "N", StringComparison.OrdinalIgnoreCase) == 0)
                    return false;
            }

            str = GetStaticOptionValue("INTEGRATION", "ShowNrlInExcelFileMRU", "1");

            if (str == "1")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gets the maximum recent file description length.
        /// </summary>
        /// <returns>Maximum recent file description length</returns>
        internal static int GetMaxRecentFileDescriptionLength()
        {
            // 20 is the default when the option is absent; int.TryParse sets nMax to 0 if the
            // stored text is not a valid integer.
            int nMax = 20;

            string str = GetStaticOptionValue("INTEGRATION", "MaxRecentFileDescriptionLength", nMax.ToString());
            if (!String.IsNullOrEmpty(str))
                int.TryParse(str, out nMax);

            return nMax;
        }

        /// <summary>
        /// Create a Word Nrl(NetRight link) file.
        /// </summary>
        /// <param name="application"> Application interface.</param>
        /// <param name="iManDocument">Document interface.</param>
        /// <param name="path">Nrl file path.</param>
        internal static void CreateNrlByWord(Microsoft.Office.Interop.Word.Application application, 
            IManDocument iManDocument, 
            object path)
        {
            // Word's Open and Close calls take their arguments by reference as objects, so each
            // value is boxed into a local that can be passed with ref.
            object readOnly = false;
            object visible = true;
            object missing = Type.Missing;
            object doNotSaveChanges = Microsoft.Office.Interop.Word.WdOriginalFormat.wdOriginalDocumentFormat;
            object saveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdSaveChanges;

            // Make a copy of the existing file.
            string srcPath = null;
            string extension = null;
            // The template is searched in a folder whose path is InstallRootPath with "New"
            // appended directly. If that folder is missing, GetFiles throws, and the exception
            // reaches the caller's catch.
            string sFilePath = _ReadRegCustom.InstallRootPath;
            if (Directory.Exists(sFilePath))
            {
                sFilePath += "New";
                string[] files = Directory.GetFiles(sFilePath);
                if (files != null)
                {
                    // The loop takes the first file, in GetFiles order, with a .docx or .doc
                    // extension; neither extension is preferred over the other.
                    foreach (string file in files)
                    {
                        string ext = Path.GetExtension(file);
                        if (String.Compare(ext, ".docx", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            srcPath = file;
                            extension = ".docx";
                            break;
                        }
                        else if (String.Compare(ext, ".doc", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            srcPath = file;
                            extension = ".doc";
                            break;
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(srcPath) && File.Exists(srcPath))
            {
                // The template is copied over any earlier link file with the same name, and path
                // is switched to the copy so that Word opens it.
                string dstPath = (path as string) + extension;
                File.Copy(srcPath, dstPath, true);
                path = dstPath;

                // The active document is remembered before opening, so focus can be given back to
                // it after the link file is closed.
                Microsoft.Office.Interop.Word.Document document0 = (application.Documents.Count > 0) ? application.ActiveDocument : null;

                _Document document = (_Document)application.Documents.Open(
                    ref path,
                    ref missing, ref missing, ref visible, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref readOnly, ref missing, ref missing, ref missing, ref missing);

                (document.CustomDocumentProperties as DocumentProperties).Add(
                    OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL,
                    false, MsoDocProperties.msoPropertyTypeString,
                    (iManDocument.Database.Session.ServerName + "\n" + iManDocument.ObjectID),
                    missing);

                // Marking the document unsaved makes sure the Close call, which is passed
                // wdSaveChanges, writes the new property to the file.
                document.Saved = false;
                document.Close(ref saveChanges, ref doNotSaveChanges, ref missing);
                if (document0 != null)
                {
                    document0.Activate();
                }
            }
        }

        /// <summary>
        /// Create a Excel Nrl(NetRight link) file.
        /// </summary>
        /// <param name="application"> Application interface.</param>
        /// <param name="iManDocument">Document interface.</param>
        /// <param name="path">Nrl file path.</param>
        internal static void CreateNrlByExcel(Microsoft.Office.Interop.Excel.Application application,
            IManDocument iManDocument,
            object path)
        {
            object readOnly = false;
            object isVisible = true;
            object missing = Type.Missing;

            // Make a copy of the existing file.
            string srcPath = null;
            string extension = null;
            // Locates the template the same way CreateNrlByWord does, but looks for .xlsx or .xls
            // files.
            string sFilePath = _ReadRegCustom.InstallRootPath;
            if (Directory.Exists(sFilePath))
            {
                sFilePath += "New";
                string[] files = Directory.GetFiles(sFilePath);
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        string ext = Path.GetExtension(file);
                        if (String.Compare(ext, ".xlsx", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            srcPath = file;
                            extension = ".xlsx";
                            break;
                        }
                        else if (String.Compare(ext, ".xls", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            srcPath = file;
                            extension = ".xls";
                            break;
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(srcPath) && File.Exists(srcPath))
            {
                // Unlike the Word path, path is not reassigned here; the workbook is opened from
                // dstPath directly.
                string dstPath = (path as string) + extension;
                File.Copy(srcPath, dstPath, true);

                // The workbook that was active before opening is captured so that its COM
                // reference can be released at the end.
                Microsoft.Office.Interop.Excel._Workbook workbook0 = (application.Workbooks.Count > 0) ? application.ActiveWorkbook : null;

                Microsoft.Office.Interop.Excel.Workbook workbook = application.Workbooks.Open(dstPath, readOnly, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, isVisible, missing, missing);
                // Setting IsAddin before the property is added keeps the new workbook from being
                // shown as an ordinary workbook while it is being updated.
                workbook.IsAddin = true;
                (workbook.CustomDocumentProperties as DocumentProperties).Add(
                    OFFICE_DOCUMENT_OPEN_CUSTOMIZATION_USING_NRL,
                    false,
                    MsoDocProperties.msoPropertyTypeString,
                    (iManDocument.Database.Session.ServerName + "\n" + iManDocument.ObjectID),
                    missing);
                ((Microsoft.Office.Interop.Excel._Workbook)workbook).Close(isVisible, missing, missing);
                // Both workbook references are released through ComReleaseStatic once they are no
                // longer needed; unlike the Word path, the earlier workbook is not activated
                // again.
                ComReleaseStatic(workbook);
                if (workbook0 != null)
                {
                    ComReleaseStatic(workbook0);
                }
            }
        }

        internal static string GetNetRightPdfDirectoryPath()
        {
            // Falls back to the first logical drive when the temp path is empty, as
            // GetNrtLinksPath does, then adds NETRIGHT_FIXEDFORMATDIR.
            string sDocPath = System.IO.Path.GetTempPath();
            if (String.IsNullOrEmpty(sDocPath))
            {
                string[] drives = Directory.GetLogicalDrives();
                if (drives.GetLength(0) > 0)
                {
                    sDocPath = drives.GetValue(drives.GetLowerBound(0)).ToString();
                }
            }

            sDocPath = System.IO.Path.Combine(sDocPath, NETRIGHT_FIXEDFORMATDIR);
            return sDocPath;
        }

        /// <summary>
        /// The comparison is reversed so that Array.Sort orders files from the most recently
        /// accessed to the least recently accessed.
        /// </summary>
        internal static int CompareFilesByLastAccessTime(string file1, string file2)
        {
            FileInfo f1 = new FileInfo(file1);
            FileInfo f2 = new FileInfo(file2);
            if (f1.LastAccessTime == f2.LastAccessTime)
            {
                return 0;
            }
            else if (f1.LastAccessTime > f2.LastAccessTime)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// nMax is the number of link files to keep, and match is a search pattern such as
        /// "*.doc?".
        /// </summary>
        internal static void CleanUpFileMRU(int nMax, string match)
        {
            string sCommonData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // The method does nothing when there is no application-data folder, no FileMRU folder,
            // or no matching file.
            if (String.IsNullOrEmpty(sCommonData))
                return;

            if (sCommonData.LastIndexOf(Path.DirectorySeparatorChar) != sCommonData.Length - 1)
            {
                sCommonData += "\\";
            }

            string sNrlPath = Path.GetFullPath(sCommonData + @"\Jaldenex\WorkSite\Integration\FileMRU\");
            if (!Directory.Exists(sNrlPath))
                return;

            string[] files = Directory.GetFiles(sNrlPath, match, SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
            {
                return;
            }
            // After the sort, the first nMax entries are the most recently accessed files. For
            // example, with nMax 17 and 20 files, indices 17 to 19, the three least recently
            // accessed, are deleted.
            Array.Sort(files, CompareFilesByLastAccessTime);

            for (int i = nMax; i < files.Length; i++)
            {
                try
                {
                    // A file that cannot be deleted, for example because it is open, is skipped so
                    // the rest are still processed.
                    File.Delete(files[i]);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 判断当前应用程序是否可见.
        /// </summary>
        /// <param name="application">应用程序接口.</param>
        /// <returns>如果可见，返回true.</returns>
        internal bool IsApplicationVisible(Object application)
        {
            // The Word, Excel and PowerPoint fields are checked in that order and the first one
            // that is set decides; PowerPoint's MsoTriState is mapped to a bool, and false is
            // returned when none is set.
            if (wordApplication != null)
            {
                return wordApplication.Visible;
            }
            else if (excelApplication != null)
            {
                return excelApplication.Visible;
            }
            else if (powerPointApplication != null)
            {
                return (powerPointApplication.Visible == MsoTriState.msoTrue) ? true : false;
            }
            return false;
        }

        internal void RemoveLocalLinksFromPrfFile(string strFile)
        {
            /* Removes the specified value on prf file */
            if (String.IsNullOrEmpty(strFile))
                return;

            // A new profile object is used on each call, and the file is touched only if
            // ProfileExists reports it.
            ExProfileClass appProfile = new ExProfileClass();
            if (appProfile.ProfileExists(strFile))
            {
                appProfile.LoadFromFile(strFile, false);
                // An empty name and a null value are passed together with the EXPROFILE_LOCALLINKS
                // key.
                appProfile.SetAdditionalProp("", null, EXPROFILE_LOCALLINKS);
            }
        }

        ///<summary>
        ///Returns if the doc the one that's been coauthored.
        ///</summary>
        internal static bool IsCoauthoredDocument(IManDocument doc)
        {
            try
            {
                // A document that is not checked out cannot be coauthored, so only its checkout
                // path is tested.
                if (!doc.CheckedOut)
                {
                    return false;
                }
                return IsCoauthoredFile(doc.CheckoutPath);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Worksite, e, string.Empty);
            }
            return false;
        }

        ///<summary>
        ///Returns if the file is the one that's coauthored.
        ///</summary>
        internal static bool IsCoauthoredFile(string fullName)
        {
            try
            {
                // The path is lowercased, so the "importable" test also matches the "imPortable"
                // folder that GetCoauthorCheckoutPath writes.
                string sFile = fullName.ToLowerInvariant();
                // Only http or https paths that contain "importable" count as coauthored. Local
                // paths, even inside the OneDrive folder, return false.
                if (sFile.StartsWith("http:") || sFile.StartsWith("https:"))
                {
                    if (sFile.Contains("importable"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Worksite, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Returns the URL of a document or file that would be coauthored
        /// </summary>
        internal string GetCoauthorCheckoutPath(IManDocument doc)
        {

            // Without a OneDrive location there is nowhere to place a coauthored copy, so an empty
            // string is returned.
            string sOneDrivePath = GetOneDriveMountingPath();
            if (String.IsNullOrEmpty(sOneDrivePath))
            {
                return String.Empty;
            }

            string description = doc.Description;
            // Descriptions longer than 100 characters are cut to 100 before the name is built.
            if (description.Length > 100)
            {
                description = description.Substring(0, 100);
            }

            // the description may carry invalid file path chars for fs, replace them with blank.
            Regex rgx = new Regex(string.Format("[{0}]", Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()))));
            description = rgx.Replace(description, @" ");

            return Path.Combine(sOneDrivePath, "imPortable", string.Format(@"{0}\{1}\{2}_{3}.{4}",
                doc.Database.Name,
                doc.Database.Session.UserID,
                description,
                doc.Number,
                doc.Extension));
        }

        /// <summary>
        /// Returns the OneDrive sync location for current user on the machine or a mounted drive.
        /// </summary>
        internal static string GetOneDriveMountingPath()
        {
            string sOneDrivePath = "";
            //The recommended way is to use the OneDrive account to determine the location.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\OneDrive\\Accounts"))
            {
                if (key != null)
                {
                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        if (subKeyName.StartsWith("business", StringComparison.InvariantCultureIgnoreCase))
                        {
                            int business = 0;
                            string sUserFolder = "";
                            using (RegistryKey businessKey = key.OpenSubKey(subKeyName))
                            {
                                business = (int)businessKey.GetValue("Business", 0);
                                sUserFolder = businessKey.GetValue("UserFolder", "") as string;
                            }
                            if (business != 0 && !String.IsNullOrEmpty(sUserFolder))
                            {
                                sOneDrivePath = sUserFolder;
                                break;
                            }
                        }
                    }
                }
            }

            // A path from the registry is accepted only if that directory exists; otherwise the
            // second source is tried.
            if (!String.IsNullOrEmpty(sOneDrivePath) && Directory.Exists(sOneDrivePath))
            {
                return sOneDrivePath;
            }

            //alternatively, check "All Filesystem Objects\shell" for OneDrive
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"AllFilesystemObjects\shell"))
            {
                if (key != null)
                {
                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        if (subKeyName.StartsWith("SPFS.ContextMenu.", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string appliesTo = "";
                            using (RegistryKey spKey = key.OpenSubKey(subKeyName))
                            {
                                appliesTo = spKey.GetValue("AppliesTo", "") as string;
                            }
                            if (!String.IsNullOrEmpty(appliesTo))
                            {
                                //appliesTo contains some ParsingPath information
                                Regex rgx = new Regex(@"System.ParsingPath:=""(.+)""");
                                Match match = rgx.Match(appliesTo);
                                if (match.Success)
                                {
                                    //we need path info here
                                    string fileName = match.Groups[1].Value;
                                    //exclude the ones that involves URL info
                                    if (!Regex.IsMatch(fileName, "sharepoint", RegexOptions.IgnoreCase))
                                    {
                                        sOneDrivePath = fileName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!String.IsNullOrEmpty(sOneDrivePath) && Directory.Exists(sOneDrivePath))
            {
                return sOneDrivePath;
            }

            // An empty string means neither source gave an existing directory; callers test for it
            // with IsNullOrEmpty.
            return String.Empty;
        }

        ///<summary>
        ///Helper function for coauthoring, Make sure the parent folder of the spec'ed file exists.
        ///</summary>
        internal bool EnsureFolderExistence(string filePath)
        {
            try
            {
                // CreateDirectory also creates any missing parent folders, so a deep coauthoring
                // path needs only this one call.
                string dir = System.IO.Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a path with no parent directory, trips a debug assertion
                // and returns false instead of throwing.
                System.Diagnostics.Debug.Assert(false);
            }
            return false;

        }

        ///<summary>
        ///Returns the IManDocument based the the coauthored url.
        ///</summary>
        internal IManDocument GetDocumentFromCoauthoredFilename(string sDocPath)
        {
            string sFileName = string.Empty;
            string libraryFolder = string.Empty;
            string workArea = string.Empty;
            string[] nodes = null;
            // Splits on both slash kinds, so URL and local forms are handled alike. With more than
            // four parts, the last is the file name, the one two before it is the library and the
            // one three before it should be "imPortable"; the user segment between them is not
            // read.
            nodes = sDocPath.Split(new char[] { '/', '\\' });
            if (nodes.Length >4)
            {
                sFileName = nodes[nodes.GetUpperBound(0)];
                libraryFolder = nodes[nodes.GetUpperBound(0) -2];
                workArea = nodes[nodes.GetUpperBound(0)-3];
            }
            // The comparison is case-sensitive, and workArea stays empty for paths with four or
            // fewer parts, so such paths return null.
            if (string.Compare(workArea, "imPortable", false) != 0)
            {
                return null;
            }

            // A session for the library named in the path is required; without one no search is
            // possible and null is returned.
            IManSession session = (GetProperSession(libraryFolder,"",true,ref sDocPath)
                as IManSession);
            if (session == null)
                return null;

            //Try to find doc from file name
            //Chop .ext
            Match match;
            // The greedy first group makes the number the last run of digits between an underscore
            // and the extension. For example, "Memo_draft_1234.docx" gives "Memo_draft", "1234"
            // and ".docx".
            Regex pattern = new Regex("^(.+)_(\\d+)(\\..+)$");
            match = pattern.Match(sFileName);
            if (!match.Success || match.Groups.Count != 4)
            {
                // A file name that does not end in _number.extension is rejected with an
                // exception, not with null, so callers must be ready to catch it.
                throw new ArgumentOutOfRangeException("not a valid portable path");
            }
            int docNum = int.Parse(match.Groups[2].Value);

            IManProfileSearchParameters psParam =
                   session.DMS.CreateProfileSearchParameters();
            psParam.Add(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileDocNum,
                            docNum.ToString());

            Com.Jaldenex.WorkSite.weldaVo.IManDocument doc = null;
            // Searches only the library taken from the path, by document number.
            IManQuery resultSet = session.Databases.ItemByName(libraryFolder).SearchDocuments(psParam, true);

            foreach (object resultDoc in resultSet)
            {
                Com.Jaldenex.WorkSite.weldaVo.IManDocument tmpDoc =
                    (resultDoc as Com.Jaldenex.WorkSite.weldaVo.IManContent) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                // The first result with that number that is checked out and has a coauthored
                // checkout path is returned; if none qualifies, the result is null.
                if (tmpDoc != null && tmpDoc.Number == docNum &&
                    tmpDoc.CheckedOut && MiscUtil.IsCoauthoredDocument(tmpDoc))
                {
                    doc = tmpDoc;
                    break;
                }
            }

            return doc;
        }

        ///<summary>
        ///Returns if the doc is the one that's been checked out by me.
        ///</summary>
        internal bool IsCoauthoredByMe(WSCache wsCache, IManDocument doc)
        {
            try
            {
                if (doc == null)
                    return false;

                // The user who has the document in use is compared with the session's user ID,
                // ignoring case; if either value is null, the answer is false.
                String userId = doc.Database.Session.UserID;
                // is it checked out by me?
                String sAuthor = doc.GetAttributeValueByID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imProfileInUseBy) as
                    string;
                if ((sAuthor != null) && (userId != null) && (String.Equals(sAuthor, userId, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Log the exception and show it; the caller then assumes
                // that the doc is not checked out by me.
                LogHelper.PublishException(ExceptionType.Worksite, e, string.Empty);
                // The message is shown inside a theming scope; the text replaces %1 with an
                // identifier built from the document's fields and adds the exception type, message
                // and full stack trace.
                using (EnableThemingInScope enableThemingScope = new EnableThemingInScope(true))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(doc.Number);
                    sb.Append("_");
                    sb.Append(doc.Version.ToString());
                    sb.Append("(");
                    sb.Append(doc.Database.Name);
                    sb.Append(")");
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCCHECKEDOUTBYME.Replace("%1", sb.ToString()) + Environment.NewLine,
                             e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if co-authoring has been installed.
        /// </summary>
        /// <returns>Returns co-authoring installation flag.</returns>
        internal static bool IsCoauthoringInstalled()
        {
            bool result = false;
            // Installation is recorded as a nonzero value under a machine-wide registry key; a
            // missing key or a zero value means not installed.
            using (RegistryKey openSubKey = Registry.LocalMachine.OpenSubKey(@"software\jaldenex\worksite\client\coauthoring"))
            {
                if ((openSubKey != null) && ((int)openSubKey.GetValue("is coauthoring installed", 0) != 0))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if the filename is of the one on OneDrive.
        /// </summary>
        internal bool IsOneDriveFile(string fileName)
        {
            bool result = false;
            try
            {
                // Any http or https path counts as a OneDrive file without further checks.
                fileName = fileName.ToLower();
                //portability URLs
                if (fileName.StartsWith("http:") ||
                    fileName.StartsWith("https:"))
                {
                    return true;
                }
                // Both paths are converted to forward slashes so a local path can be
                // prefix-matched against the sync root, ignoring case.
                fileName = fileName.Replace('\\', '/');
                string sOneDrivePath = GetOneDriveMountingPath();
                sOneDrivePath = sOneDrivePath.Replace('\\', '/');
                //OneDrive mounted path
                if (fileName.StartsWith(sOneDrivePath, StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                }
            }
            catch
            {
                // intentionally do nothing
                return false;
            }
            return result;
        }

        ///<summary>
        ///Helper function for coauthoring and portability, checks if the file exists locally.
        ///</summary>
        internal bool CheckLocalFileExist(string sourceFile, List<string> liLocalProfiles)
        {
            bool exists = false;
            try
            {
                // A file that exists when the profile list is given starts as found; it is checked
                // against the list only when a name can be taken from it.
                if (File.Exists(sourceFile) && liLocalProfiles != null)
                {
                    exists = true;
                    string fileName = Path.GetFileName(sourceFile).ToLower();
                    string strFileOnly = string.Empty;

                    //strip off the file name extensions e.g. abc.doc
                    if (fileName.Contains("."))
                        strFileOnly = fileName.Substring(0, fileName.IndexOf("."));
                    else
                        strFileOnly = fileName;
                    string sNum = string.Empty;
                    string sVer = string.Empty;
                    if (strFileOnly.Length > 0)
                    {
                        //get the doc and version number from file name.
                        string[] strArray = strFileOnly.Split(new char[] { '_' });
                        if (strArray.Length != 0)
                        {
                            sNum = strArray[0];
                            sVer = strArray[1];
                            string nFileName = sNum + "_" + sVer;
                            exists = liLocalProfiles.Exists(e => e.Contains(nFileName));
                            if (!exists)
                                exists = OnlineGetDocumentFromDisplayName(fileName, false) != null;

                            return exists;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure trips a debug assertion and returns the value of exists at that point.
                System.Diagnostics.Debug.Assert(false);
            }
            return exists;
        }

        internal List<string> DirSearch(string sDir, string sSearchPattern)
        {
            List<string> files = new List<string>();
            try
            {
                // Paths are lowercased as they are collected; each subfolder is searched through a
                // recursive call.
                string[] strFiles = Directory.GetFiles(sDir, sSearchPattern);
                foreach (string f in strFiles)
                {
                    files.Add(f.ToLower());
                }
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    files.AddRange(DirSearch(d, sSearchPattern));
                }
            }
            catch (Exception)
            {
                // A failure at one folder level loses that level's remaining results, but the
                // files already added and the results of other levels are kept.
                System.Diagnostics.Debug.Assert(false);
            }

            return files;
        }

        private static int ConvertOfficeVersionNumber(string strVer)
        {
            int nVer = 0;
            try
            {
                // Strings that contain the current culture's decimal separator are parsed with
                // that culture; all others are parsed as invariant. For example, "16.0" under a
                // culture that uses a comma is parsed as invariant and gives 16.
                if (strVer.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                {
                    // Casting the double to int drops the fraction, so "15.0" gives 15.
                    nVer = (int)(double)Convert.ChangeType(strVer, typeof(double));
                }
                else
                {
                    nVer = (int)(double)Convert.ChangeType(strVer, typeof(double), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                // A version string that cannot be parsed is logged and gives 0, which every exact
                // check below treats as false.
                _logEvent.LogErrorEvent(e.ToString());
            }

            return nVer;
        }

        /// <summary>
        /// Determines if the document is exactly Microsoft Word 2000.
        /// Version is 9.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2000.</returns>
        internal static bool IsWord2000(Microsoft.Office.Interop.Word.Application app)
        {
            // Only the major version is compared, so any minor version of release 9 matches.
            if (ConvertOfficeVersionNumber(app.Version) != 9)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is exactly Microsoft Word 2003.
        /// Version is 11.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2003.</returns>
        internal static bool IsWord2003(Microsoft.Office.Interop.Word.Application app)
        {
            // Compares the major version with the OFFICE_VERSION_2003 constant.
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2003)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is exactly Microsoft Word 2007.
        /// Version is 12.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2007.</returns>
        internal static bool IsWord2007(Microsoft.Office.Interop.Word.Application app)
        {
            // Compares the major version with the OFFICE_VERSION_2007 constant.
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2007)
                return false;
            return true;
        }


        /// <summary>
        /// Determines if the document is exactly Microsoft Word 2010.
        /// Version is 14.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2010.</returns>
        internal static bool IsWord2010(Microsoft.Office.Interop.Word.Application app)
        {
            if (ConvertOfficeVersionNumber(app.Version) != OFFICE_VERSION_2010)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is exactly Microsoft Word 2013.
        /// Version is 15.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2013.</returns>
        internal static bool IsWord2013(Microsoft.Office.Interop.Word.Application app)
        {
            // The literal 15 is used here instead of a named constant.
            if (ConvertOfficeVersionNumber(app.Version) != 15)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is Microsoft Word 2007 or later version.
        /// Version is 12 or later.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2007 or later.</returns>
        internal static bool IsWord2007OrLater(Microsoft.Office.Interop.Word.Application app)
        {
            // Any version at or above OFFICE_VERSION_2007 passes, including later releases; an
            // unparsable version, read as 0, fails.
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2007)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is Microsoft Word 2010 or later version.
        /// Version is 14 or later.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2010 or later.</returns>
        internal static bool IsWord2010OrLater(Microsoft.Office.Interop.Word.Application app)
        {
            // Any version at or above OFFICE_VERSION_2010 passes; an unparsable version, read as
            // 0, fails.
            if (ConvertOfficeVersionNumber(app.Version) < OFFICE_VERSION_2010)
                return false;
            return true;
        }
        /// <summary>
        /// Determines if the document is Microsoft Word 2013 or later version.
        /// Version is 15 or later.
        /// </summary>
        /// <param name="app">Microsoft Word Application.</param>
        /// <returns>True if the Word Application is Microsoft Word 2013 or later.</returns>
        internal static bool IsWord2013OrLater(Microsoft.Office.Interop.Word.Application app)
        {
            // Any version of 15 or higher passes.
            if (ConvertOfficeVersionNumber(app.Version) < 15)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the document is exactly Microsoft Excel 2000.
        /// Version is 9.
        /// </summary>
        /// <param name="app">Microsoft Excel Application.</param>
        /// <returns>True if the Excel Application is Microsoft Excel 2000.</returns>
        internal static bool IsExcel2000(Microsoft.Office.Interop.Excel.Application app)
        {
            // Uses the same parsing as the Word checks, applied to Excel's version string.
            if (ConvertOfficeVersionNumber(app.Version) != 9)
                return false;
            return true;
        }
    }
}
