/*
 * Maps Office application state and local files to document objects in the document management
 * system, and reads the options the add-in consults. Several lookups take a document ID from the
 * file's profile, or a database and document number from its name (for example "12_345.doc"). They
 * then search the portable session's databases or each online session and return the first match.
 * In mobile mode, or in desk-site mode for a file opened from off-site, lookups go through
 * TmpMobileWrapClass instead of the online DMS. Option-based methods read the static _wsOptions
 * field set through the WSOptions setter, and while it is null several of them fall back to
 * defaults, an XML configuration file or the registry. Most lookups log and swallow exceptions and
 * return null, false, zero or an empty string.
 */
using System;
using System.Windows.Forms;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Office;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;

using Com.Jaldenex.WorkSite.weldaVo; //for NRTDMS, NRTSession, NRTDatabase, NRTDocument
using Com.Jaldenex.Worksite.iManExt; //for enumAppMode
using Com.Jaldenex.Worksite.iManExt3; //for PortableDirClass
using Com.Jaldenex.Worksite.IManExProfile;
using RenreDex; //for TmpMobileWrapClass
using System.IO;
using System.Xml;
using System.Reflection;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties; // for LocalizableResources

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        /// <summary>
        /// Releases one reference on a runtime-callable wrapper through Marshal.ReleaseComObject
        /// when the argument is non-null; any exception from the release, such as the
        /// ArgumentException raised for an object that is not a COM wrapper, is swallowed so
        /// cleanup code can call this without its own try block.
        /// </summary>
        internal static void ComReleaseStatic(object o)
        {
            try
            {
                if (o != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
            }
            catch { }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// Decides whether Word is acting as an email editor by testing in order: when
        /// IsWord2007OrLater reports true the answer is false, a hidden Word window or focus in the
        /// mail header answers true, and otherwise Word's mail flag for the current selection
        /// decides. The checks read the wordApplication field after SetupApplication is called with
        /// the host object; when that field is null the result is false.
        /// </summary>
        internal static bool IsWordOperatingAsEmailEditor(object applicationObject)
        {
            SetupApplication(applicationObject);

            if (wordApplication != null)
            {
                if (IsWord2007OrLater(wordApplication as Microsoft.Office.Interop.Word.Application))
                    return false;

                if (wordApplication.Visible == false)
                    return true;

                if (wordApplication.FocusInMailHeader == true)
                    return true;

                if (IsActiveDocumentAccessible(wordApplication as Microsoft.Office.Interop.Word.Application))
                {
                    // Builds a range from the selection's start and end and asks Word for
                    // wdInWordMail on it; get_Information returns an object that is cast to int,
                    // and any non-zero value counts as mail.
                    int inWordMail = 0;
                    if (wordApplication.ActiveDocument != null)
                    {
                        object oStart = wordApplication.Selection.Start;
                        object oEnd = wordApplication.Selection.End;
                        inWordMail = (int)wordApplication.ActiveDocument.Range(ref oStart, ref oEnd).get_Information(WdInformation.wdInWordMail);
                    }
                    else if (wordApplication.Selection != null)
                    {
                        object oStart = wordApplication.Selection.Start;
                        object oEnd = wordApplication.Selection.End;
                        inWordMail = (int)wordApplication.ActiveDocument.Range(ref oStart, ref oEnd).get_Information(WdInformation.wdInWordMail);
                    }

                    if (inWordMail != 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts open files in whichever host is present, testing the Word, Excel, PowerPoint and
        /// Visio fields in that order so the first non-null one wins. A null host object returns -1
        /// before SetupApplication runs, and 0 means none of the four host fields was set, so
        /// callers can tell the two cases apart.
        /// </summary>
        internal int GetOpenedFileCount(object applicationObject)
        {
            if (applicationObject == null)
                return -1;

            SetupApplication(applicationObject);

            if (wordApplication != null)
                return wordApplication.Documents.Count;
            else if (excelApplication != null)
                return excelApplication.Workbooks.Count;
            else if (powerPointApplication != null)
                return powerPointApplication.Presentations.Count;
            else if (visioApplication != null)
                return visioApplication.Documents.Count;

            return 0;
        }

        /// <summary>
        /// Returns false on every call, whatever the application mode.
        /// </summary>
        internal bool IsMobileSupportAvailable()
        {
            return false;
        }

        /// <summary>
        /// Write-only entry point for the shared static options; GetEchoSize,
        /// GetFileSaveCommandList and Disable2007ReplaceOriginal branch on whether this field has
        /// been set, using a zero default, the XML file or the registry respectively while it is
        /// null.
        /// </summary>
        internal static WSOptions WSOptions
        {
            set { _wsOptions = value; }
        }

        /// <summary>
        /// Passes blInClose as false, so in desk-site mode the off-site branch is skipped and only
        /// mobile mode takes the TmpMobileWrapClass route.
        /// </summary>
        internal static NRTDocument OnlineGetDocumentFromFilename(string sDocPath)
        {
            return OnlineGetDocumentFromFilename(sDocPath, false);
        }

        /// <summary>
        /// Resolves a portable document from a '!'-separated document ID. The fifth part is split
        /// on ':' and its second piece is split on ',' into a database number and a document
        /// number, so a fifth part "x:12,345" yields 12 and 345. The ID must have at least five '!'
        /// parts and a ':' in the fifth, otherwise the array indexing throws before any try block.
        /// Returns null when no numbers are present or no database holds the document.
        /// </summary>
        internal INRTDocument GetPortableDocumentFromDocID(string sDocID)
        {
            string sStartVersion = String.Empty;

            string[] words = sDocID.Split(new Char[] { '!' });
            string file_id = words[4];

            string[] words2 = file_id.Split(new Char[] { ':' });

            string dbno = String.Empty;
            string docno = String.Empty;

            sStartVersion = words2[1];

            if (sStartVersion.Length > 0)
            {
                // A piece without a comma yields one element and skips the search; values after
                // the second comma-separated value are ignored.
                string[] arrayOfStrings = sStartVersion.Split(new char[] { ',' });
                if (arrayOfStrings.Length > 1)
                {
                    dbno = arrayOfStrings[0];
                    docno = arrayOfStrings[1];

                    // Each database of the portable session is asked in turn and the first
                    // non-null document is returned. A failure in one database is logged and the
                    // loop moves on, so one bad database does not stop the search; a non-numeric
                    // number fails in Convert.ToInt32 for every database and is logged each time.
                    foreach (INRTDatabase objPortableDB in (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().PortableSession as iPortable.INRTSession).Databases)
                    {
                        try
                        {
                            INRTDocument portableDoc = objPortableDB.GetDocument(Convert.ToInt32(dbno), Convert.ToInt32(docno));
                            if (portableDoc != null)
                            {
                                return portableDoc;
                            }

                        }
                        catch (Exception ex)
                        {
                            _logEvent.LogErrorEvent(ex.ToString());
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a portable document from a display name of the form
        /// database_document.extension. The stem runs up to the first '.', so "12_345.2.doc" gives
        /// "12_345", which splits on '_' into 12 and 345. Further '_' parts are ignored, and a stem
        /// without '_' returns null without searching.
        /// </summary>
        internal IManDocument GetPortableDocumentFromDisplayName(string sFileName)
        {
            string sStartVersion = string.Empty;
            if (sFileName.Contains("."))
            {
                sStartVersion = sFileName.Substring(0, sFileName.IndexOf("."));
            }
            else
            {
                sStartVersion = sFileName;
            }

            string dbno = String.Empty;
            string docno = String.Empty;

            if (sStartVersion.Length > 0)
            {
                string[] arrayOfStrings = sStartVersion.Split(new char[] { '_' });
                if (arrayOfStrings.Length > 1)
                {
                    dbno = arrayOfStrings[0];
                    docno = arrayOfStrings[1];

                    foreach (INRTDatabase objPortableDB in (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().PortableSession as iPortable.INRTSession).Databases)
                    {
                        try
                        {
                            // The cast to IManDocument sits inside the try, so a portable document
                            // that does not support that interface is logged like a lookup failure
                            // and the next database is tried.
                            INRTDocument portableDoc = objPortableDB.GetDocument(Convert.ToInt32(dbno), Convert.ToInt32(docno));
                            if (portableDoc != null)
                            {
                                return (IManDocument)portableDoc;
                            }

                        }
                        catch (Exception ex)
                        {
                            _logEvent.LogErrorEvent(ex.ToString());
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Uses the same display-name parsing as the portable lookup, but walks every online DMS
        /// session and every database in each, returning the first document found. An empty name,
        /// or one with no '_' before its first '.', returns null.
        /// </summary>
        internal IManDocument OnlineGetDocumentFromDisplayName(string sFileName, bool blInClose)
        {
            string sStartVersion = string.Empty;
            if (sFileName.Contains("."))
            {
                sStartVersion = sFileName.Substring(0, sFileName.IndexOf("."));
            }
            else
            {
                sStartVersion = sFileName;
            }

            string dbno = String.Empty;
            string docno = String.Empty;

            if (sStartVersion.Length > 0)
            {
                string[] arrayOfStrings = sStartVersion.Split(new char[] { '_' });
                if (arrayOfStrings.Length > 1)
                {
                    dbno = arrayOfStrings[0];
                    docno = arrayOfStrings[1];

                    // Sessions are searched in enumeration order, so when two sessions both hold a
                    // document with the same database and document numbers, the earlier session's
                    // document is returned.
                    foreach (Object obj in (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS as IManDMS).Sessions)
                    {
                        foreach (IManDatabase objDB in (obj as IManSession).Databases)
                        {
                            try
                            {
                                IManDocument tempDoc = objDB.GetDocument(Convert.ToInt32(dbno), Convert.ToInt32(docno));
                                if (tempDoc != null)
                                {
                                    return tempDoc;
                                }

                            }
                            catch (Exception ex)
                            {
                                _logEvent.LogErrorEvent(ex.ToString());

                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a local file path to a document. Mobile mode, or desk-site mode while closing a
        /// file opened from off-site, reads the document ID from the file's profile and resolves it
        /// through TmpMobileWrapClass. Otherwise the path must pass the portable tests, and its
        /// last three segments supply the database name, the root folder and a file name whose stem
        /// carries the database and document numbers.
        /// </summary>
        internal static NRTDocument OnlineGetDocumentFromFilename(string sDocPath, bool blInClose)
        {
            enumAppMode eAppMode = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ApplicationMode;
            if (eAppMode == enumAppMode.enumAppMode_Mobile ||
                (eAppMode == enumAppMode.enumAppMode_DeskSiteOrInteractive && blInClose && OpenedFromOffSite(sDocPath)))
            {
                string sDocID = GetDocIDFromPath(sDocPath);
                return new TmpMobileWrapClass().GetObjectByID(sDocID) as NRTDocument;
            }

            string sFile = string.Empty, sRootFolder = string.Empty, sDB = string.Empty, sPortable = string.Empty, dbno = string.Empty, docno = string.Empty;
            string[] arrayOfStrings = null;

            // Both separators are accepted. For "C:\Port\DB1\Folder\12_345.doc" the parts are C:,
            // Port, DB1, Folder and 12_345.doc, giving sFile "12_345.doc", sRootFolder "Folder"
            // and sDB "DB1"; with three or fewer parts all three stay empty, the stem is empty and
            // the method ends with null.
            arrayOfStrings = sDocPath.Split(new char[] { '/', '\\' });
            if (arrayOfStrings.Length > 3)
            {
                sFile = arrayOfStrings[arrayOfStrings.GetUpperBound(0)];
                sRootFolder = arrayOfStrings[arrayOfStrings.GetUpperBound(0) - 1];
                sDB = arrayOfStrings[arrayOfStrings.GetUpperBound(0) - 2];
            }

            // A positive String.Compare means the path sorts after the portable directory in
            // case-insensitive ordinal order, which holds for a path that starts with that
            // directory and continues past it. When GetPortableDirectory fails it returns an empty
            // string, and any non-empty path sorts after that, so the flag is set.
            bool blPortable = false;
            if (String.Compare(sDocPath, GetPortableDirectory(), System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.CompareOptions.OrdinalIgnoreCase) > 0)
                blPortable = true;

            // Second test: the first character of the first segment is compared with the portable
            // drive letter and the second segment with PORTABLE_DIR, and both compares must be
            // positive.
            if (blPortable == false)
            {
                sPortable = arrayOfStrings[arrayOfStrings.GetLowerBound(0) + 1];
                if (String.Compare(arrayOfStrings[arrayOfStrings.GetLowerBound(0)].Substring(0, 1), GetPortableDrive(),
                    System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.OrdinalIgnoreCase) > 0 &&
                    String.Compare(sPortable, PORTABLE_DIR, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.CompareOptions.OrdinalIgnoreCase) > 0)
                    blPortable = true;
            }

            // A path that passes neither test is not treated as a portable file, and no session is
            // consulted.
            if (blPortable != true)
                return null;


            string sStartVersion = string.Empty;
            if (sFile.Contains("."))
            {
                sStartVersion = sFile.Substring(0, sFile.IndexOf("."));
            }
            else
            {
                sStartVersion = sFile;
            }

            if (sStartVersion.Length > 0)
            {
                arrayOfStrings = sStartVersion.Split(new char[] { '_' });
                if (arrayOfStrings.Length > 1)
                {
                    dbno = arrayOfStrings[0];
                    docno = arrayOfStrings[1];

                    // GetProperSession receives sDocPath by reference, so the path can change
                    // here. The returned session is queried by database name, and a null session
                    // ends the method with null.
                    NRTSession nrtSession = GetProperSession(sDB, sRootFolder, true, ref sDocPath);
                    if (nrtSession != null)
                    {
                        try
                        {
                            // Failures such as an unknown database name or a non-numeric number
                            // are both logged locally and published, then the method falls through
                            // to null.
                            return (nrtSession as INRTSession2).Databases.Item(sDB).GetDocument(Convert.ToInt32(dbno), Convert.ToInt32(docno));
                        }
                        catch (Exception ex)
                        {
                            _logEvent.LogErrorEvent(ex.ToString());
                            LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.WorkSiteOfficeAddin, ex, string.Empty);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A new PortableDirClass is created on every call; if creating or reading it throws, the
        /// error is logged and an empty string is returned, which the path comparison in
        /// OnlineGetDocumentFromFilename receives as the directory.
        /// </summary>
        internal static string GetPortableDirectory()
        {
            try
            {
                return new PortableDirClass().PortableDir;
            }
            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());

            }
            return string.Empty;
        }

        /// <summary>
        /// Follows the GetPortableDirectory pattern but reads the echo directory, returning an
        /// empty string after logging any failure.
        /// </summary>
        internal static string GetEchoDirectory()
        {
            try
            {
                return new PortableDirClass().EchoDir;
            }
            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());

            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the portable drive letter. The configured "PORTABLE_DRIVE" value is used when
        /// set; otherwise the first logical drive is taken and cut at its colon, so "C:\" becomes
        /// "C". A name with no colon, or with a colon at position zero, is kept whole, and the
        /// final trim removes surrounding spaces from a configured value.
        /// </summary>
        internal static string GetPortableDrive()
        {
            string sDriveName = GetStaticOptionValue("Common", "PORTABLE_DRIVE", "");
            if (string.IsNullOrEmpty(sDriveName))
            {
                string[] sDrives = Directory.GetLogicalDrives();
                if (sDrives.GetLength(0) > 0)
                {
                    sDriveName = sDrives.GetValue(sDrives.GetLowerBound(0)).ToString();
                    int nIndex = sDriveName.IndexOf(":");
                    sDriveName = (nIndex > 0 ? sDriveName.Substring(0, nIndex) : sDriveName);
                }
            }

            return (sDriveName == null? sDriveName: sDriveName.Trim());
        }

        /// <summary>
        /// Mirrors GetPortableDrive for the "ECHO_DRIVE" option, with the same first-drive fallback
        /// and colon trimming.
        /// </summary>
        internal static string GetEchoDrive()
        {
            string sDriveName = GetStaticOptionValue("Common", "ECHO_DRIVE", "");
            if (string.IsNullOrEmpty(sDriveName))
            {
                string[] sDrives = Directory.GetLogicalDrives();
                if (sDrives.GetLength(0) > 0)
                {
                    sDriveName = sDrives.GetValue(sDrives.GetLowerBound(0)).ToString();
                    int nIndex = sDriveName.IndexOf(":");
                    sDriveName = (nIndex > 0 ? sDriveName.Substring(0, nIndex) : sDriveName);
                }
            }
            return (sDriveName == null ? sDriveName : sDriveName.Trim());
        }

        /// <summary>
        /// Returns the configured echo size, or 0 when no options are set. The value goes through
        /// Convert.ChangeType, so "512" gives 512, while text such as "abc" or a number beyond
        /// Int32 range throws, is logged and yields 0.
        /// </summary>
        internal int GetEchoSize()
        {
            if (_wsOptions == null)
                return 0;

            string sSize = GetOptionValue("Common", "ECHO_SIZE", "0");
            try
            {
                if (!string.IsNullOrEmpty(sSize))
                    return (int)Convert.ChangeType(sSize, typeof(int));
            }
            catch (Exception ex)
            {
                _logEvent.LogErrorEvent(ex.ToString());

            }
            return 0;
        }

        /// <summary>
        /// Passes a local continue-printing flag that is discarded afterwards, so a No answer to
        /// the disconnect prompt does not reach the caller.
        /// </summary>
        internal static NRTDocument OnlineGetPrintingDocumentFromFilename(string sDocPath)
        {
            bool blContinuePrinting = false;
            return OnlineGetPrintingDocumentFromFilename(sDocPath, ref blContinuePrinting);
        }

        /// <summary>
        /// Passes blPromptIfNotConnected as false; the prompt still appears when the online lookup
        /// throws.
        /// </summary>
        internal static NRTDocument OnlineGetPrintingDocumentFromFilename(string sDocPath, ref bool blContinuePrinting)
        {
            return OnlineGetPrintingDocumentFromFilename(sDocPath, ref blContinuePrinting, false);
        }

        /// <summary>
        /// Resolves the document behind a file being printed. The document ID comes from the file's
        /// profile, and an empty ID returns null at once. Mobile or off-site files go through
        /// TmpMobileWrapClass; otherwise the online DMS is asked by ID. If that throws, the user is
        /// shown the disconnected session and may answer No to clear blContinuePrinting. When no
        /// online document is obtained, the path-based lookup is tried last. This method never sets
        /// blContinuePrinting to true, so callers must initialise it.
        /// </summary>
        internal static NRTDocument OnlineGetPrintingDocumentFromFilename(string sDocPath, ref bool blContinuePrinting, bool blPromptIfNotConnected)
        {
            LogHelper.Debug("In OnlineGetPrintingDocumentFromFilename(string, bool, bool)");
            string sDocumentID = GetDocIDFromPath(sDocPath);
            if (sDocumentID.Length == 0)
                return null;

            LogHelper.Debug("sDocumentID = " + sDocumentID);

            try
            {
                // Unlike the path lookup, the off-site test here does not depend on a close being
                // in progress.
                enumAppMode eAppMode = WSApplication.GetWSApplication().ApplicationMode;
                if (eAppMode == enumAppMode.enumAppMode_Mobile ||
                    (eAppMode == enumAppMode.enumAppMode_DeskSiteOrInteractive && OpenedFromOffSite(sDocPath)))
                {
                    NRTDocument doc = new TmpMobileWrapClass().GetObjectByID(sDocumentID) as NRTDocument;
                    if (doc != null)
                        LogHelper.Debug("OffSiteDoc is not null in OffSite");
                    return doc;
                }

                IManDMS dms = _wsApp.DMS as IManDMS;
                if (dms == null)
                    return null;

                NRTDocument oOnlineDoc = null;
                try
                {
                    // If GetObjectBySID throws, control moves to the catch block, which prompts
                    // the user about the disconnected session.
                    oOnlineDoc = dms.GetObjectBySID(sDocumentID) as NRTDocument;
                }
                catch
                {
                    if (oOnlineDoc == null || blPromptIfNotConnected == true)
                    {
                        string[] arrSid = null;
                        string[] arrSub = null;
                        string sSession = string.Empty;

                        // The session name comes from the first '!' part whose text before ':' is
                        // exactly "session"; for an ID containing "!session:SRV1!" it is "SRV1",
                        // and it stays empty when no such part exists.
                        arrSid = sDocumentID.Split('!');
                        if ((arrSid != null) && (arrSid.Length > 0))
                        {
                            for (int i = 0; i < arrSid.Length; i++)
                            {
                                arrSub = arrSid[i].Split(':');
                                if (arrSub[0] == "session")
                                {
                                    sSession = arrSub[1];
                                    break;
                                }
                            }
                        }

                        // The message template has "%1" replaced by the session name and literal
                        // backslash-n sequences turned into real line breaks before display; only
                        // a No answer changes the caller's flag.
                        if (MessageBox.Show(LocalizableResources.IDS_PRINT_SESSION_DISCONNECTED.Replace("%1", sSession).Replace("\\n", System.Environment.NewLine),
                            LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                            == DialogResult.No)
                        {
                            blContinuePrinting = false;
                        }
                    }
                }
                // Falls back to the path-based lookup (mobile, off-site or portable), which may
                // still return null.
                if (oOnlineDoc == null)
                {
                    return OnlineGetDocumentFromFilename(sDocPath);
                }

                return oOnlineDoc;
            }
            catch (Exception ex)
            {
                // Any other error is published and shown with its type, message and full stack
                // trace, and the method returns null.
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.WorkSiteOfficeAddin, ex, string.Empty);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(LocalizableResources.ERROR_GETDOCFROMID.Replace("%1",sDocPath) + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return null;
        }

        /// <summary>
        /// Reads the document ID stored in a file's profile, first from the document profile
        /// section and then from the document ID heading when the first read leaves it empty. A
        /// file without a profile returns an empty string, and any exception is swallowed, so the
        /// result is whatever was read before the failure.
        /// </summary>
        internal static string GetDocIDFromPath(string sDocPath)
        {
            object objDocID = string.Empty;
            try
            {
                ExProfileClass exProfile = new ExProfileClass();
                if (exProfile.ProfileExists(sDocPath))
                {
                    exProfile.LoadFromFile(sDocPath, false);
                    exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref objDocID, EXPROFILE_DOCPROF);
                    if (string.IsNullOrEmpty(objDocID.ToString()))
                    {
                        exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref objDocID, DOCUMENT_ID_HEADING);
                    }
                }
            }
            catch
            {

            }
            return objDocID.ToString();
        }

        /// <summary>
        /// Performs the same two-section profile read as GetDocIDFromPath but without exception
        /// handling, so profile errors reach the caller.
        /// </summary>
        internal string GetDocumentIDFromPRF(string sFullName)
        {
            object objDocID = string.Empty;

            ExProfileClass exProfile = new ExProfileClass();
            if (exProfile.ProfileExists(sFullName))
            {
                exProfile.LoadFromFile(sFullName, false);
                exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref objDocID, EXPROFILE_DOCPROF);
                if (string.IsNullOrEmpty(objDocID.ToString()))
                {
                    exProfile.GetAdditionalProp(EXPROFILE_DOCID, ref objDocID, DOCUMENT_ID_HEADING);
                }
            }

            return objDocID.ToString();
        }

        /// <summary>
        /// Reports whether the document with this ID is checked out and sets FoundRecord when the
        /// document was found. An empty or null ID returns false before FoundRecord is touched, so
        /// the caller's value survives only on that path; every other path resets it first.
        /// </summary>
        internal bool IsCheckedOut(WSCache wsCache, string sDocID, ref bool FoundRecord)
        {
            if (sDocID == null || sDocID.Length == 0)
                return false;

            FoundRecord = false;
                         
            try
            {
                // GetObjectByID already turns lookup failures into null, so errors reaching the
                // catch come from reading the found document; in that case the error is published,
                // a message is shown and false is returned with FoundRecord already true.
                IManDocument currentDoc = GetObjectByID(wsCache, sDocID) as IManDocument;
                if (currentDoc != null)
                {
                    FoundRecord = true;
                    return currentDoc.CheckedOut;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.WorkSiteOfficeAddin, ex, string.Empty);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(LocalizableResources.ERROR_GETDOCFROMID.Replace("%1", sDocID) + " " + LocalizableResources.ERROR_DOCCHECKEDOUT + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return false;
        }

        /// <summary>
        /// Reports whether the document is declared as a record by reading its is-record attribute.
        /// An empty ID, a missing document or a null attribute gives false. A value that
        /// Convert.ChangeType cannot turn into a bool, such as "Y", throws and is shown in a
        /// message box before false is returned.
        /// </summary>
        internal bool IsFileDeclaredRecord(WSCache wsCache, string sDocID)
        {
            if (sDocID == null || sDocID.Length == 0)
                return false;

            try
            {
                IManDocument currentDoc = GetObjectByID(wsCache, sDocID) as IManDocument;
                if (currentDoc != null)
                {
                    object objProp = currentDoc.GetAttributeValueByID(imProfileAttributeID.imProfileAttributeIsRecord);
                    if (objProp != null)
                        return (bool)Convert.ChangeType(objProp, typeof(bool));
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.WorkSiteOfficeAddin, ex, string.Empty);
                using (new EnableThemingInScope(true))
                    WSMessageBox.Show(LocalizableResources.ERROR_GETDOCFROMID.Replace("%1", sDocID) + " " + LocalizableResources.ERROR_DOCDECLARED + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            return false;
        }

        internal object GetObjectByID(WSCache wsCache, string sObjectID)
        {
            return GetObjectByID(sObjectID);
        }

        /// <summary>
        /// Looks up any object by its SID through the application's DMS; every exception is
        /// swallowed and null returned, so callers cannot tell a missing object from a failed
        /// lookup.
        /// </summary>
        internal object GetObjectByID(string sObjectID)
        {
            object objDoc = null;
            try
            {
                objDoc = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS.GetObjectBySID(sObjectID);
            }
            catch
            {
                objDoc = null;
            }

            return objDoc;
        }

        /// <summary>
        /// Produces a path that does not exist yet by appending a counter to the file name before
        /// its extension. If "C:\t\a.doc" exists, "C:\t\a0.doc", "C:\t\a1.doc" and so on are tried
        /// until File.Exists reports false. Only the backslash counts as a folder separator;
        /// without one the root is empty and the whole string is the name.
        /// </summary>
        internal string GetUniqueFilePath(string strFileFullPath)
        {
            string strFullPath;
            int nLastSlashIndex = strFileFullPath.LastIndexOf("\\");
            int nLastDotIndex = strFileFullPath.LastIndexOf(".");

            string strFileName = "";
            string strRootPath = "";
            string sExtentString = "";
            if (nLastSlashIndex > 0)
            {
                strRootPath = strFileFullPath.Substring(0, nLastSlashIndex + 1);
            }
            // The extension is split off only when the last dot lies inside the file name and is
            // not its final character. "C:\t\a." keeps "a." as the name with no extension, so the
            // first candidate is "C:\t\a.0", and a dot in a folder name such as "C:\v1.2\file" is
            // ignored.
            if (nLastDotIndex > nLastSlashIndex &&
                nLastDotIndex < strFileFullPath.Length - 1)
            {
                strFileName = strFileFullPath.Substring(nLastSlashIndex + 1, nLastDotIndex - nLastSlashIndex - 1);
                sExtentString = strFileFullPath.Substring(nLastDotIndex);
            }
            else
            {
                strFileName = strFileFullPath.Substring(nLastSlashIndex + 1);
            }

            strFullPath = strFileFullPath;
            int i = 0;
            while (File.Exists(strFullPath))
            {
                strFullPath = strRootPath + strFileName + i.ToString() + sExtentString;
                i++;
            }

            return strFullPath;
        }

        /// <summary>
        /// Replaces each listed character with '_'. Each pass finds the first offending character
        /// and replaces every occurrence of it, so "a:b/c:d" becomes "a_b/c_d" after one pass and
        /// "a_b_c_d" after the next; the loop ends when none remain.
        /// </summary>
        internal string GetReplacedString(string strFullFileName)
        {
            int nIndex;
            string strReplace = "_";
            char[] invalidCharacters = { '\\', '/', ':', '*', '?', '<', '>', '"', '|', ';', '\0' };
            while ((nIndex = strFullFileName.IndexOfAny(invalidCharacters)) != -1)
            {
                string strInvalid = strFullFileName.Substring(nIndex, 1);
                strFullFileName = strFullFileName.Replace(strInvalid, strReplace);
            }
            return strFullFileName;
        }

        /// <summary>
        /// Copies the parent ID and parent library name stored in the file's document profile into
        /// wsFile's ParentName and RootFolderName. When the file has no profile, wsFile is left
        /// unchanged.
        /// </summary>
        internal void GetParentIdAndLibrary(WSCache wsCache, string fileName, ref IWSFile wsFile)
        {
            ExProfileClass exProfile = new ExProfileClass();
            if (exProfile.ProfileExists(fileName))
            {
                exProfile.LoadFromFile(fileName, false);
                object objParentId = string.Empty;
                object objLibraryName = string.Empty;
                exProfile.GetAdditionalProp(EXPROFILE_PARENTID, ref objParentId, EXPROFILE_DOCPROF);
                exProfile.GetAdditionalProp(EXPROFILE_PARENTLIBRARYNAME, ref objLibraryName, EXPROFILE_DOCPROF);
                wsFile.ParentName = objParentId.ToString();
                wsFile.RootFolderName = objLibraryName.ToString();
            }
        }

        internal void GetFileSaveCommandList(ref string[] saCommandList)
        {
            saCommandList = null;
            if (_wsOptions != null)
            {
                IWSOption saveDlgOption = _wsOptions.ItemByName("savedlg");
                if (saveDlgOption != null)
                {
                    IWSOptionKeys saveDlgKeys = saveDlgOption.OptionNameValueCollection;
                    if (saveDlgKeys != null)
                    {
                        saCommandList = new string[saveDlgKeys.Count];
                        for (int i = 0; i < saveDlgKeys.Count; i++)
                            saCommandList[i] = "@" + saveDlgKeys.ItemByIndex(i).Name + "@" + saveDlgKeys.ItemByIndex(i).Object.ToString();
                    }

                }
            }
            else
            {
                // Setting XmlResolver to null keeps Load from fetching external DTDs or entities
                // referenced by the configuration file.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                string sWsOfficeFileName = "WorkSiteOfficeAddinExt.xml";

                // The search starts in the executing assembly's folder; if the file is not there,
                // each ancestor folder and its Configs subfolder are checked, walking upward. For
                // an assembly in C:\a\b the order is C:\a\b, C:\a, C:\a\Configs, the drive root,
                // then the root's Configs folder; the assembly folder's own Configs subfolder is
                // not checked.
                string currentDir = Assembly.GetExecutingAssembly().Location;
                currentDir = currentDir.Substring(0, currentDir.LastIndexOf("\\"));
                string fileFullName = currentDir + "\\" + sWsOfficeFileName;
                if (!System.IO.File.Exists(fileFullName))
                {
                    fileFullName = "";
                    while (currentDir.LastIndexOf("\\") > 0)
                    {
                        int nLen = currentDir.LastIndexOf("\\");
                        string sTmpDir = currentDir.Substring(0, nLen);
                        if (System.IO.File.Exists(sTmpDir + "\\" + sWsOfficeFileName))
                        {
                            fileFullName = sTmpDir + "\\" + sWsOfficeFileName;
                            break;
                        }
                        else if (System.IO.File.Exists(sTmpDir + "\\Configs\\" + sWsOfficeFileName))
                        {
                            fileFullName = sTmpDir + "\\Configs\\" + sWsOfficeFileName;
                            break;
                        }

                        currentDir = sTmpDir;
                    }
                }

                // The file is expected to hold configuration/ws_options/ws_option elements; the
                // first ws_option whose name attribute equals "savedlg" ignoring case supplies the
                // list, one slot per child node, and scanning stops there.
                bool blSaveDlgOptionFound = false;
                if (fileFullName != "" && System.IO.File.Exists(fileFullName))
                {
                    xmlDoc.Load(fileFullName);

                    string parentNodeName = "configuration/ws_options";
                    XmlElement parentElement = null;
                    try
                    {
                        parentElement = (XmlElement)xmlDoc.SelectSingleNode(parentNodeName);
                    }
                    catch (Exception) { }

                    if (parentElement != null)
                    {
                        //get all ws_option nodes
                        parentNodeName += "/ws_option";
                        XmlNodeList nl = xmlDoc.SelectNodes(parentNodeName);
                        if (nl != null && nl.Count > 0)
                        {
                            //get the ws_option node which has "savedlg" name attribute
                            for (int i = 0; i < nl.Count; i++)
                            {
                                XmlNode node = nl.Item(i);
                                XmlAttributeCollection attributes = node.Attributes;
                                for (int j = 0; j < attributes.Count; j++)
                                {
                                    XmlAttribute attribute = attributes[j];
                                    if (attribute.Name.ToLower().Equals("name") && attribute.Value.ToLower().Equals("savedlg"))
                                    {
                                        blSaveDlgOptionFound = true;
                                    }
                                }

                                if (blSaveDlgOptionFound)
                                {
                                    //get all the child node of the ws_option node
                                    XmlNodeList nlChild = node.ChildNodes;
                                    if (nlChild != null && nlChild.Count > 0)
                                    {
                                        // The array is sized by all child nodes, so a child
                                        // without attributes, such as a comment, leaves a null
                                        // slot. The first child lacking both name and value
                                        // attributes stops reading and leaves the remaining slots
                                        // null.
                                        saCommandList = new string[nlChild.Count];
                                        for (int k = 0; k < nlChild.Count; k++)
                                        {
                                            XmlNode childNode = nlChild.Item(k);
                                            if (childNode == null) break;
                                            XmlAttributeCollection childNodeAttributes = childNode.Attributes;
                                            if (childNodeAttributes != null)
                                            {
                                                string str = "";
                                                for (int n = 0; n < childNodeAttributes.Count; n++)
                                                {
                                                    if (childNodeAttributes[n].Name.ToLower().Equals("name"))
                                                        str = "@" + childNodeAttributes[n].Value;

                                                    if (childNodeAttributes[n].Name.ToLower().Equals("value"))
                                                        str = str + "@" + childNodeAttributes[n].Value;
                                                }

                                                if (str == "") break;
                                                saCommandList[k] = str;
                                            }
                                        }
                                    }

                                    if (blSaveDlgOptionFound) break;
                                }
                            }
                        }
                    }
                }
            }

            // If "saCommandList" is still null, set default file save dialog command Id
            if (saCommandList == null)
            {
                // Reached with a null list when no source produced one, for example a missing
                // file, no savedlg option, or a savedlg option without child nodes.
                saCommandList = new string[1];
                saCommandList[0] = "@1@" + LocalizableResources.FILE_SAVE;
            }
        }

        internal bool IsOLELinkingEnabled()
        {
            return IsOptionValueTrue("Common", "Enable OLE linking support", "true");
        }

        internal bool AllowSaveNewDocumentsAsNewVersions()
        {
            return IsOptionValueTrue("Common", "SaveAsNewVersion", null);
        }

        /// <summary>
        /// Two-way document relations apply only in desk-site mode and only when the session's
        /// "Document Relation" configuration value is "1". Any error, including a null session, is
        /// published and leaves the result false.
        /// </summary>
        internal bool IsTwoWayRelationEnabled(IManSession currIManSession)
        {
            bool bIsTwoWayEnabled = false;
            if(!bIsTwoWayEnabled)
            {
                if (WSApplication.GetWSApplication().ApplicationMode == enumAppMode.enumAppMode_DeskSiteOrInteractive)
                {
                    try
                    {
                        IManAdditionalProperty objProp = currIManSession.ConfigurationData.ItemByName("Document Relation");
                        if (objProp != null && string.Compare(objProp.Value, "1", true) == 0)
                        {
                            //DocRelation 1 means Two Way
                            bIsTwoWayEnabled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.PublishException(Com.weldaVo.WorkSiteLib.ExceptionType.WorkSiteOfficeAddin, ex, string.Empty);
                    }
                }
            }
            return bIsTwoWayEnabled;
        }

        /// <summary>
        /// Checks the system preference values that
        /// determine which command is called for file importing
        /// </summary>
        internal bool UseNewImportCmd()
        {
            // EnableMCC being true is enough on its own; UseNewImportCmd is consulted only when it
            // is not.
            if (IsOptionValueTrue("Common", "EnableMCC", "N"))
                return true;

            if (IsOptionValueTrue("Common", "UseNewImportCmd", "N"))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the database's "Version Editing" setting as an integer. It gives 0 outside
        /// desk-site mode, for a null document, or when the setting is absent or empty. A
        /// non-numeric setting makes Convert.ToInt32 throw to the caller, since nothing here
        /// catches it.
        /// </summary>
        internal int GetDocumentVersionControlInfo(IManDocument doc)
        {
            int iVersionControl = 0;
            if (WSApplication.GetWSApplication().ApplicationMode != enumAppMode.enumAppMode_DeskSiteOrInteractive || doc == null)
                return iVersionControl;

            IManDatabase docDB = doc.Database;
            if (docDB != null && docDB.ConfigurationData != null && docDB.ConfigurationData.Count > 0)
            {
                IManAdditionalProperty sVersionEditing = docDB.ConfigurationData.ItemByName("Version Editing");
                if (sVersionEditing != null)
                {
                    string value = sVersionEditing.Value;
                    if (!string.IsNullOrEmpty(value))
                        iVersionControl = Convert.ToInt32(value);
                }
            }
            return iVersionControl;
        }

        /// <summary>
        /// Returns true only when the file's profile holds an auto-new-version value of "N",
        /// compared case-insensitively after trimming, so " n " counts. "Y", an empty value or a
        /// file without a profile give false.
        /// </summary>
        internal bool IsNewVersionFlagOff(string fileName)
        {
            ExProfileClass exProfile = new ExProfileClass();
            if (exProfile.ProfileExists(fileName))
            {
                exProfile.LoadFromFile(fileName, false);
                object objNewVersion = string.Empty;
                exProfile.GetAdditionalProp(EXPROFILE_AUTONEWVERSION, ref objNewVersion, EXPROFILE_DOCPROF);
                if (string.Compare(objNewVersion.ToString().Trim(), "N", true) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether replacing the original file is disabled. Without options, the registry
        /// decides. With options, the "disable2007ReplaceOriginal" entry of the "fail" section is
        /// used, and only the exact lowercase text "true" turns it on, so "True" gives false. An
        /// empty or null option value falls back to the registry.
        /// </summary>
        internal bool Disable2007ReplaceOriginal()
        {
            bool blDisable2007ReplaceOriginal = false;

            if (_wsOptions == null)
            {
                blDisable2007ReplaceOriginal = IsRegistryDisable2007ReplaceOriginal(blDisable2007ReplaceOriginal);
            }
            else
            {
                string strDisable2007ReplaceOriginal = GetOptionValue("fail", "disable2007ReplaceOriginal", "false");
                if (strDisable2007ReplaceOriginal !=null && strDisable2007ReplaceOriginal.Length > 0)
                {
                    if (strDisable2007ReplaceOriginal == "true")
                        blDisable2007ReplaceOriginal = true;
                    else
                        blDisable2007ReplaceOriginal = false;
                }
                else
                    blDisable2007ReplaceOriginal = IsRegistryDisable2007ReplaceOriginal(blDisable2007ReplaceOriginal);
            }
            return blDisable2007ReplaceOriginal;
        }

        /// <summary>
        /// Returns true only when the document is checked out and its InUseBy user's name matches
        /// the session's user ID ignoring case; a null document, or one that is not checked out,
        /// gives false.
        /// </summary>
        internal bool CheckedOutToCurrentUser(NRTDocument documentToCheck)
        {
            bool blValue = false;
          
            if (documentToCheck != null)
            {
                if (documentToCheck.CheckedOut)
                {
                    if ((documentToCheck.InUseBy as INRTUser).Name.Equals(documentToCheck.Database.Session.UserID, StringComparison.OrdinalIgnoreCase))
                    {
                        blValue = true;
                    }
                    else
                    {
                        blValue = false;
                    }
                }
                else
                {
                    blValue = false;
                }
            }
            else
            {
                blValue = false;
            }
            
            return blValue;
        }
    }
}
