/*
 * Provides helpers on the add-in's partial MiscUtil class that sit between the Office applications
 * and the document management session. They scan a Word document for linked content, run the
 * file-selection and connection-mode dialogs, build window captions from profile attributes, pick
 * the session that owns a document path, read option and registry flags, and judge echo, off-site
 * and locally created states. The dialog methods share one pattern: fill a context-items
 * collection, disable the Office windows, execute the command, re-enable the windows in a finally
 * block, then read the results back from the collection. Several methods catch failures
 * themselves, log them and return a neutral default instead of throwing. Shared fields such as
 * _wsApp, _ReadRegCustom and _logEvent are read throughout.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Win32;
using EXCEL = Microsoft.Office.Interop.Excel;
using OUTLOOK = Microsoft.Office.Interop.Outlook;
using MSPPT = Microsoft.Office.Interop.PowerPoint;
using MSVS = Microsoft.Office.Interop.Visio;
using MSWord = Microsoft.Office.Interop.Word;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.IManExProfile;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.MobileMode.Interfaces;

using Jaldenex.Worksite.Common;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class MiscUtil
    {
        #region Function to click on LINKS button being pressed
        /// <summary>
        /// Returns true if the selected phrase contains an weldaVo or Eloquence link
        /// </summary>
        /// <param name="document"></param>
        /// <returns>bool</returns>
        internal bool weldaVoLinksInDocument(MSWord._Document document)
        {
            // Stays false for a null document or when no link source yields a path. Once set to
            // true it is never reset, so every inline shape and every field is still visited after
            // the first hit.
            bool boolDocHasILink = false;
            if (document != null)
            {
                bool boolNeedToDownload = false;
                string strPath = string.Empty;

                // The collection is initialized with the document's full name. For each link
                // source, GetLinkInfo fills strPath, and a non-empty path is what counts as a
                // found link here. The download flag it also returns is not acted on.
                CLinkCollection LinkCollection = new CLinkCollection();
                LinkCollection.InitializeCollection(document.FullName, string.Empty);

                // loop through inline shapes
                foreach (MSWord.InlineShape inInline in document.InlineShapes)
                {
                    // Only inline shapes that are linked OLE objects with an OLE link type are
                    // checked; other shape kinds are skipped.
                    if (inInline.Type == MSWord.WdInlineShapeType.wdInlineShapeLinkedOLEObject && inInline.LinkFormat.Type == MSWord.WdLinkType.wdLinkTypeOLE)
                    {
                        strPath = string.Empty;
                        LinkCollection.GetLinkInfo(inInline.LinkFormat.SourceFullName, out strPath, out boolNeedToDownload);
                        if (!string.IsNullOrEmpty(strPath))
                        {
                            boolDocHasILink = true;
                        }
                    }
                }

                // loop through fields
                foreach (MSWord.Field fclFieldCodes in document.Fields)
                {
                    // A field counts only when its type is LINK, INCLUDETEXT or INCLUDEPICTURE and
                    // its link format is OLE, text or picture. Every other field is ignored.
                    if (fclFieldCodes.Type == MSWord.WdFieldType.wdFieldLink || fclFieldCodes.Type == MSWord.WdFieldType.wdFieldIncludeText || fclFieldCodes.Type == MSWord.WdFieldType.wdFieldIncludePicture)
                    {
                        if (fclFieldCodes.LinkFormat.Type == MSWord.WdLinkType.wdLinkTypeOLE || fclFieldCodes.LinkFormat.Type == MSWord.WdLinkType.wdLinkTypeText || fclFieldCodes.LinkFormat.Type == MSWord.WdLinkType.wdLinkTypePicture)
                        {
                            strPath = string.Empty;
                            LinkCollection.GetLinkInfo(fclFieldCodes.LinkFormat.SourceFullName, out strPath, out boolNeedToDownload);
                            if (!string.IsNullOrEmpty(strPath))
                            {
                                boolDocHasILink = true;
                            }
                        }
                    }
                }
            }
            return boolDocHasILink;
        }

        #endregion

        #region Using weldaVo dialog to allow user to select an weldaVo link
        internal IManDocument SelectLink(string strCaption, out bool boolAlwaysLatestVersion, bool boolModeObjectLink, int iSelectedMode, string strApplicationTypeFilter)
        {
            // Returns the document obtained from the dialog's selection. It returns null when
            // setup or the dialog throws, and boolAlwaysLatestVersion is then false, because the
            // flag is only set after the document has been read.
            IManDocument nrtSelDoc = null;
            boolAlwaysLatestVersion = false;

            try
            {
                // The DMS is cast to INRTDMS3 only when present. A null DMS leaves _iNRTDMSEx
                // null, and that null is still added to the context items under NRTDMS. A DMS that
                // does not implement the interface throws here and lands in the outer catch.
                IManDMS dmsObject = (IManDMS)WSApplication.GetWSApplication().DMS;
                INRTDMS3 _iNRTDMSEx = null;
                if (dmsObject != null)
                {
                    _iNRTDMSEx = (INRTDMS3)dmsObject;
                }

                // The enhanced file-open command is preferred. The standard file-open command
                // class is created only when the enhanced one comes back null. FileOpenCmd is a
                // field, so it keeps the last command used.
                CustomizedCommand cmd = new CustomizedCommand();
                FileOpenCmd = (ICommand)cmd.GetEnhancedFileOpenCommand();
                if (FileOpenCmd == null)
                {
                    FileOpenCmd = new Com.Jaldenex.Worksite.iManExt2.IManFileOpenCmdClass();
                }

                // _ContextItems is a field that is created once and then reused by later calls, so
                // each call adds its keys to the same collection.
                if (_ContextItems == null)
                {
                    _ContextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                }

                if (boolModeObjectLink)
                {
                    // In object-link mode the list has exactly two entries, latest first and this
                    // version second. The dialog reports the chosen entry back as an index under
                    // the selected-command key.
                    int i = 0;
                    string[] lCommands = new string[2];
                    lCommands.Initialize();
                    lCommands[i++] = Properties.LocalizableResources.IDS_LATEST;
                    lCommands[i++] = Properties.LocalizableResources.IDS_THIS_VERSION;
                    _ContextItems.Add("IManExt2.CommandList", lCommands);
                }
                else
                {
                    // In insert mode three commands are listed, and the array is sized to exactly
                    // that count.
                    int i = 0;
                    string[] lCommands = new string[3];
                    lCommands.Initialize();
                    lCommands[i++] = Properties.LocalizableResources.IDS_INSERT_CMD;
                    lCommands[i++] = Properties.LocalizableResources.IDS_INSERT_CMD22;
                    lCommands[i++] = Properties.LocalizableResources.IDS_INSERT_CMD3;
                    _ContextItems.Add("IManExt2.CommandList", lCommands);
                }
                // Besides the command list, the dialog receives the DMS object, the advanced
                // options from GetDocOpenDlgAdvancedOptions and the caller's caption as its window
                // title.
                _ContextItems.Add("NRTDMS", _iNRTDMSEx);
                _ContextItems.Add("IManExt2.FileOpAdvancedOptions", GetDocOpenDlgAdvancedOptions());
                _ContextItems.Add("IManExt2.BrowseCmd.WindowTitle", strCaption);

                try
                {
                    // Initialize must run with the filled context items before Execute. The Office
                    // windows are disabled only around the modal dialog, so keystrokes go to the
                    // dialog rather than to the document.
                    FileOpenCmd.Initialize(_ContextItems);
                    EnableOfficeWindows(false);
                    FileOpenCmd.Execute();

                    // If Execute throws, this line is skipped and the finally block below
                    // re-enables the windows.
                    EnableOfficeWindows(true);
                    object objSelectedIManObjects = null;
                    _ = (string)_ContextItems.Item("IManExt2.DocOpenLocation");
                    // Convert.ChangeType turns the stored selected-command value into an int
                    // whatever numeric type the dialog used. A null or non-numeric value throws,
                    // and the inner catch logs it, leaving the result null and the flag false.
                    int iSelect = (int)Convert.ChangeType(_ContextItems.Item(WSContextItems.g_bstrSelectedCommand), typeof(int));

                    objSelectedIManObjects = _ContextItems.Item("SelectedIManObjects");
                    // The selection comes back as one object and is reduced to a single document
                    // by GetFirstDocumentFromSafeArray before the latest-version flag is decided.
                    nrtSelDoc = GetFirstDocumentFromSafeArray(objSelectedIManObjects);

                    // Worked example: in object-link mode the list is latest and this version, so
                    // index 0 sets the flag and index 1 leaves it false. In insert mode only a
                    // returned index of 3 sets it.
                    if (boolModeObjectLink)
                    {
                        if (iSelect == 0)
                        {
                            boolAlwaysLatestVersion = true;
                        }
                    }
                    else
                    {
                        if (iSelect == 3)
                        {
                            boolAlwaysLatestVersion = true;
                        }
                    }
                }
                catch (Exception eSelLink)
                {
                    // Failures while the dialog runs are only logged and not shown to the user,
                    // unlike setup failures in the outer catch.
                    LogHelper.PublishException(ExceptionType.Error, eSelLink, string.Empty);
                }
                finally
                {
                    // Runs whether or not Execute threw, so a failing dialog does not leave the
                    // Office windows disabled. On success it repeats the re-enable done just after
                    // Execute.
                    EnableOfficeWindows(true);
                }
            }
            catch (Exception eSelLinkInit)
            {
                // Setup failures, such as a failed DMS cast or a failed context-item addition, are
                // logged and also shown to the user with the exception type, message and full
                // stack trace. The message box is shown inside a theming scope.
                LogHelper.PublishException(ExceptionType.Error, eSelLinkInit, string.Empty);

                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_SELECTOPENLINK + Environment.NewLine,
                        eSelLinkInit.GetType().ToString() + Environment.NewLine + eSelLinkInit.Message, ExceptionHelper.GetCompleteStackTrace(eSelLinkInit));
                }
            }

            return nrtSelDoc;
        }

        /// <summary>
        /// Check PromptUserForSpecifiedConnectMode property, equals true means will pop up connect mode dialog.
        /// </summary>
        /// <returns></returns>
        internal bool PromptConnectMode
        {
            get
            {
                // Reads the PromptUserForSpecifiedConnectMode DWORD under INTEGRATION through
                // _ReadRegCustom, with 0 as the default, and treats any non-zero value as true. A
                // value above int.MaxValue turns negative in the int cast but is still non-zero,
                // so it is still true. Without a registry reader the result is always false.
                bool useConnectMode = false;
                int valueConnectMode = 0;
                if (_ReadRegCustom != null)
                {
                    valueConnectMode = (int)_ReadRegCustom.QueryDWORDValue(@"INTEGRATION\PromptUserForSpecifiedConnectMode", (UInt32)valueConnectMode);
                    useConnectMode = (valueConnectMode != 0) ? true : false;
                    return useConnectMode;
                }
                return valueConnectMode != 0 ? true : false;
            }
        }

        internal static EnumApplicationMode ShowConnectModeDialog(int hParentWindow, bool bAllowCancel, bool bAllowLocal)
        {
            // Shows the connection-mode dialog over hParentWindow and maps the mode it returns to
            // EnumApplicationMode. Options are added through the cons wrapper, the command is
            // initialized with con, and the result is read back through cons.
            Command cmd = new O2KModeCmdClass() as Command;

            Com.Jaldenex.Worksite.iManExt.ContextItems con = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            WSContextItems cons = new WSContextItems(con);

            cons.Add("ParentWindow", hParentWindow);
            cons.Add("iManO2K.AllowCancel", bAllowCancel);
            cons.Add("iManO2K.AllowLocal", bAllowLocal);
            cons.Add("iManO2K.SetDialogTitle", Properties.LocalizableResources.IDS_SELECTCONNECTIONMODE_CAPTION);
            cmd.Initialize(con);
            //Disable Word Window so that shortkeys doesn't get passed to Word
            MiscUtil.EnableOfficeWindows(false);
            // The finally block re-enables the windows even when Execute throws. Because this
            // method has no catch, that exception then reaches the caller.
            try
            {
                cmd.Execute();
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
            }

            object obj = cons.Item("iManO2K.ConnectMode");

            // A null result leaves this cancel default in place.
            EnumApplicationMode iResult = EnumApplicationMode.ApplicationModeCancel;
            if(obj != null)
            {
                // Mapping: 0 gives online; 1 gives off-site when the application supports it and
                // portable otherwise; 2 gives ApplicationModeEloquenceOffline; 3 and any other
                // value give cancel. The int unboxing throws if the dialog stored a value that is
                // not a boxed int.
                switch ((int)obj)
                {
                    case 0:
                        iResult = EnumApplicationMode.ApplicationModeOnline;
                        break;
                    case 1:
                        if(WSApplication.GetWSApplication().SupportOffSite)
                        {
                            iResult = EnumApplicationMode.ApplicationModeOffSite;
                        }
                        else
                        {
                            iResult = EnumApplicationMode.ApplicationModePortable;
                        }
                        break;
                    case 2:
                        iResult = EnumApplicationMode.ApplicationModeEloquenceOffline;
                        break;
                    case 3:
                        iResult = EnumApplicationMode.ApplicationModeCancel;
                        break;
                    default:
                        break;
                }
            }
            return iResult;
        }

        internal bool ShowProfileforCheckinAsNewVersion()
        {
            // Returns true unless the current user's Advanced Options key holds the show-profile
            // value equal to N, compared without case. A missing key returns early with true.
            bool bShow = true;
            using (RegistryKey rkHive = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\"))
            {
                if (rkHive == null)
                {
                    return bShow;
                }

                // The value is read with a default of Y, so a missing value also keeps the profile
                // shown. Any value other than N, for example an empty string, does the same.
                var value = rkHive.GetValue("Show profile for checkin as newversion", "Y");
                if (value != null && string.Compare(value.ToString(), "N", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bShow = false;
                }
            }

            return bShow;
        }
        #endregion

        #region Opened And Lost Checkout From OffSite handlers
        /// <summary>
        /// check if document is opened from off site.
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        internal static bool OpenedFromOffSite(string strPath)
        {
            try
            {
                // A document counts as opened from off-site only when a profile exists for the
                // path and the KEYNAME_OFFSITE property under HEADING_OFFLINE reads Y in any case.
                // An empty path, a missing profile, any other value or any exception gives false.
                if (!string.IsNullOrEmpty(strPath))
                {
                    ExProfileClass profile = new ExProfileClass();
                    if (profile.ProfileExists(strPath))
                    {
                        profile.LoadFromFile(strPath, false);
                        // GetAdditionalProp fills strKeyVal by reference, so it starts as an
                        // initialized object. If a null were written back, the ToString call below
                        // would throw, and the empty catch would turn that into false.
                        object strKeyVal = string.Empty;
                        profile.GetAdditionalProp(KEYNAME_OFFSITE, ref strKeyVal, HEADING_OFFLINE);
                        if (!string.IsNullOrEmpty(strKeyVal.ToString()) && string.Compare(strKeyVal.ToString(), "Y", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// set offsite flag when doc checked out from offsite.
        /// </summary>
        /// <param name="offSiteDocument"></param>
        internal static void SetOffSiteFlag(IManDocument offSiteDocument)
        {
            // Writes the same Y flag that OpenedFromOffSite looks for, under the same key name and
            // heading, onto the profile loaded for the document. A null document does nothing.
            if (offSiteDocument != null)
            {
                ExProfileClass profile = new ExProfileClass();
                profile.LoadProfile(offSiteDocument, 1);
                profile.SetAdditionalProp(KEYNAME_OFFSITE, "Y", HEADING_OFFLINE);
            }
        }
        #endregion

        #region Methods for customizing Native Office document captions

        /// <summary>
        /// Replaces placeholders in the custom caption format string with profile values.
        /// If improperly formatted, the placeholders are just discarded.
        /// </summary>
        /// <param name="strCustomCaptionFormat"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal StringBuilder SubstituteCustomCaptionPlaceholders(string strCustomCaptionFormat, NRTDocument doc)
        {
            // The format is consumed left to right. Each run of consecutive decimal digits is read
            // as one profile attribute ID and replaced by that attribute's value, and every other
            // character is copied unchanged. Example: for "5-6" the output is the value of
            // attribute 5, a hyphen, then the value of attribute 6. Because every digit belongs to
            // an ID, the format cannot yield a literal digit, and two IDs must be separated by
            // some non-digit.
            StringBuilder sbCacheCaption = new StringBuilder();
            string regString = strCustomCaptionFormat;
            while (!string.IsNullOrEmpty(regString))
            {
                int iDBId;
                // An attribute that comes back null is written as an underscore. An attribute
                // whose value is an empty string contributes nothing.
                string str = "_";

                int iDigitLen = 0;
                // iDBId is only a scratch target here. The loop counts how many leading characters
                // each parse as a single digit.
                while (iDigitLen < regString.Length && int.TryParse(regString[iDigitLen].ToString(), out iDBId))
                {
                    iDigitLen++;
                }

                if (iDigitLen > 0)
                {
                    // It's a number.
                    iDBId = 0;
                    // The whole digit run is parsed at once. A run too large for an int, such as
                    // eleven nines, fails TryParse, which sets iDBId to 0, so attribute ID 0 is
                    // looked up instead. The run is removed from the remaining text either way.
                    int.TryParse(regString.Substring(0, iDigitLen), out iDBId);
                    regString = regString.Substring(iDigitLen);

                    // The document-number ID is special-cased only in portable mode. There, the
                    // ICustomDocument number is used when the document implements that interface,
                    // falling back to Number. All other IDs, and every ID outside portable mode,
                    // go through GetAttributeValueByID.
                    if (iDBId == (int)imProfileAttributeID.imProfileDocNum && _wsApp.ApplicationMode == enumAppMode.nrPortableMode)
                    {
                        // portable doc uses local doc number in filename
                        iPortable.ICustomDocument custDoc = doc as iPortable.ICustomDocument;
                        if (custDoc != null)
                        {
                            str = custDoc.DocumentNumber;
                        }
                        else
                        {
                            str = doc.Number.ToString();
                        }
                    }
                    else
                    {
                        object obj = (doc as IManDocument).GetAttributeValueByID((imProfileAttributeID)iDBId);
                        if (obj != null)
                        {
                            str = obj.ToString();
                        }
                    }
                    sbCacheCaption.Append(str);
                }
                else
                {
                    // iDigitLen is 0 on this branch, so exactly one non-digit character, the first
                    // of the remaining text, is copied and dropped.
                    sbCacheCaption.Append(regString[iDigitLen]);
                    regString = regString.Substring(1);
                }
            }
            return sbCacheCaption;
        }

        /// <summary>
        /// Returns the caption for the document window
        /// </summary>
        /// <param name="nrtDoc"></param>
        /// <param name="strDocPath"></param>
        /// <returns></returns>
        internal string GetPortableDocumentCaption(NRTDocument nrtDoc, string strDocPath)
        {
            // Without a custom format the caption is built from #, the number, v and the version,
            // then the database name in square or angle brackets, then an underscore and the
            // description when it is not empty. Example: number 123, version 2, database DB,
            // description Memo and no square-bracket option give "#123v2<DB>_Memo". With a custom
            // format, placeholder substitution alone decides the caption.
            string strCustomCaptionFormat = CustomCaptionFormat();
            string strDocumentCaption;

            if (string.IsNullOrEmpty(strCustomCaptionFormat)) // if  no custom caption format
            {
                //return user specified document title
                string strDocNum = GetPortableDocumentNumber(nrtDoc);
                // GetPortableDocumentNumber returns null when it fails, and string concatenation
                // then leaves the number out, giving for example "#v2<DB>".
                strDocumentCaption = "#" + strDocNum + "v" + nrtDoc.Version.ToString();
                if (IsUseSquareBracketTitle())
                {
                    strDocumentCaption = strDocumentCaption + "[" + nrtDoc.Database.Name + "]";
                }
                else
                {
                    strDocumentCaption = strDocumentCaption + "<" + nrtDoc.Database.Name + ">";
                }

                if (nrtDoc.Description.Length > 0)
                {
                    strDocumentCaption = strDocumentCaption + "_" + nrtDoc.Description;
                }
            }
            else    // do custom caption
            {
                StringBuilder sbCacheCaption = new StringBuilder();
                sbCacheCaption = SubstituteCustomCaptionPlaceholders(strCustomCaptionFormat, nrtDoc);

                strDocumentCaption = sbCacheCaption.ToString();
            }
            return strDocumentCaption; 
        }

        /// <summary>
        /// Method returns boolean value indicating whether square bracket should be displayed in Title bar.
        /// </summary>
        /// <returns> bool</returns>
        internal bool IsUseSquareBracketTitle()
        {
            // Only the exact, case-sensitive value Y turns square brackets on. A missing value
            // (null default), a lowercase y or anything else keeps angle brackets in
            // GetPortableDocumentCaption.
            bool ShowBracket = false;
            string option = GetOptionValue("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Use Square Brackets in Title", null);
            if (option == "Y")
            {
                ShowBracket = true;
            }

            return ShowBracket;
        }
        #endregion

        #region Common methods used by both Portable and Online
        /// <summary>
        /// Returns the custom caption format string
        /// </summary>
        /// <returns></returns>
        internal string CustomCaptionFormat()
        {
            // An empty or missing value is what GetPortableDocumentCaption treats as no custom
            // format, so it falls back to its built-in caption.
            return GetOptionValue("Common", iKeyVal.VALUE_OFFICECAPTIONFORMAT, null);
        }
        #endregion

        #region Methods to do with connecting to weldaVo(both modes)
        /// <summary>
        /// Returns the Session of based on the Database and Username specified
        /// </summary>
        /// <param name="sDatabasename"></param>
        /// <param name="sUsername"></param>
        /// <param name="sDocPath"></param>
        /// <returns></returns>
        internal static NRTSession GetProperSession(string sDatabasename, string sUsername, bool blShortenedUserID, ref string sDocPath)
        {
            // Walks the connected sessions that match the user and hold the database. A session
            // whose server is registered as local wins at once. For a co-authored file path, a
            // session is accepted only after a document found by number passes the checks below.
            // Any other match is kept as a fallback, with later matches replacing earlier ones.
            // Exceptions are logged and shown, and a failure inside the loop returns null because
            // the selection is made only after the loop.
            NRTSession nrtSessionSelected = null;
            NRTSession nrtSessionLocal = null;
            NRTSession nrtSessionCoauth = null;

            string sNRTUsername = string.Empty;

            try
            {
                NRTDMS nrtDMSApp = _wsApp.DMS as NRTDMS;
                foreach (NRTSession nrtSession in nrtDMSApp.Sessions)
                {
                    if (nrtSession.Connected)
                    {
                        sNRTUsername = string.Empty;

                        // With shortened user IDs, a session user ID of at least 8 characters is
                        // cut to its first 8 before comparing, provided the requested name has at
                        // most 8. Example: session user ABCDEFGHIJ matches requested ABCDEFGH. In
                        // every other case the full user ID is compared.
                        if (blShortenedUserID && sUsername.Length <= 8 && nrtSession.UserID.Length >= 8)
                        {
                            sNRTUsername = nrtSession.UserID.Substring(0, 8);
                        }

                        if (sNRTUsername.Length == 0)
                        {
                            sNRTUsername = nrtSession.UserID;
                        }

                        // CompareTo is a culture-sensitive comparison. An empty requested user
                        // name matches every connected session.
                        if ((sNRTUsername.CompareTo(sUsername) == 0) || (sUsername.Length == 0))
                        {
                            NRTDatabase nrtDatabase;
                            try
                            {
                                // A session that throws while looking up the database is skipped,
                                // so one failing session does not end the search.
                                nrtDatabase = nrtSession.Databases.Item(sDatabasename) as NRTDatabase;
                            }
                            catch
                            {
                                //try other sessions
                                continue;
                            }

                            if (nrtDatabase != null)
                            {
                                // The local check comes first, so a matching local session is
                                // chosen over any co-authoring or fallback session, and the loop
                                // stops there.
                                if (SessionIsLocal(nrtSession.ServerName))
                                {
                                    nrtSessionLocal = nrtSession;
                                    break;
                                }
                                else if (IsCoauthoredFile(sDocPath))
                                {
                                    // case1, local session by any user is taken first
                                    // CASE2: when we can't determine localness for whatever reason, we try to find the server in the "refs.xml" file in installroot folder with session name as key,
                                    //        by comparing the matching object number etc. 
                                    // CASE3: in the worst case, we give up and let 2 different co-auth sessions of the same dbname in different server(the session name are different) show the same doc
                                    string strDocName = string.Empty;
                                    // The document name is the last path segment, split on both
                                    // slash kinds. It is taken only for paths of more than four
                                    // segments; shorter paths skip the document search.
                                    char[] chSeparators = { '/', '\\' };
                                    string[] arrDocPathParts = sDocPath.Split(chSeparators);
                                    if (arrDocPathParts.Length > 4)
                                    {
                                        strDocName = arrDocPathParts[arrDocPathParts.GetUpperBound(0)];
                                    }
                                    if (!string.IsNullOrEmpty(strDocName))
                                    {
                                        // The file name must look like name_number.extension. For
                                        // Report_1234.docx the groups are Report, 1234 and .docx.
                                        // A name that does not match throws, and the outer catch
                                        // logs and shows the error, so the method returns null.
                                        Regex regDocName = new Regex("^(.+)_(\\d+)(\\..+)$");
                                        var match = regDocName.Match(strDocName);
                                        if (!match.Success || match.Groups.Count != 4)
                                            throw new ArgumentOutOfRangeException("not a valid portable path");

                                        string docName = match.Groups[1].Value;
                                        // A digit run too large for an int makes int.Parse throw,
                                        // with the same outcome as a name that does not match.
                                        int docNum = int.Parse(match.Groups[2].Value);

                                        if (docNum > 0 && !string.IsNullOrEmpty(docName))
                                        {
                                            IManSession manSess = nrtSession as IManSession;
                                            if (manSess != null)
                                            {
                                                IManProfileSearchParameters manProfSearch = manSess.DMS.CreateProfileSearchParameters();
                                                // The database is searched by the parsed document
                                                // number. A result qualifies only if it is checked
                                                // out and co-authored.
                                                manProfSearch.Add(imProfileAttributeID.imProfileDocNum, docNum.ToString());

                                                foreach (object manObj in manSess.Databases.ItemByName(sDatabasename).SearchDocuments(manProfSearch, true))
                                                {
                                                    IManDocument manDoc = manObj as IManDocument;
                                                    if (manDoc != null)
                                                    {
                                                        if (manDoc.CheckedOut && IsCoauthoredDocument(manDoc))
                                                        {
                                                            IManProfile manProf = manDoc.Profile;
                                                            if (manProf != null)
                                                            {
                                                                string documentRef = manProf.GetAttributeValueByID(imProfileAttributeID.imProfileDocumentRef) as string;

                                                                if (!string.IsNullOrEmpty(documentRef))
                                                                {
                                                                    // When the document has a reference and refs.xml
                                                                    // exists in the install root, the first ref element
                                                                    // whose title equals that reference supplies item2,
                                                                    // which is compared with this session's server name.
                                                                    // With no reference, no file or no matching entry,
                                                                    // the result is accepted without this check.
                                                                    string myPath = Path.Combine(_ReadRegCustom.InstallRootPath, "refs.xml");
                                                                    if (File.Exists(myPath))
                                                                    {
                                                                        var xmldoc = XDocument.Load(myPath);

                                                                        var items = from p in xmldoc.Descendants()
                                                                                    where p.Name.LocalName == "ref"
                                                                                    select p;

                                                                        if (items.Count() > 0)
                                                                        {
                                                                            var xref = items.Where(c => c.Element("title").Value == documentRef).FirstOrDefault();
                                                                            if (xref != null)
                                                                            {
                                                                                string keyValue = xref.Element("item2").Value;

                                                                                string serversessionname = manSess.ServerName;

                                                                                // This continue moves to the next search result of
                                                                                // the same session, not to the next session.
                                                                                if (!String.Equals(keyValue, serversessionname))
                                                                                {
                                                                                    // to select a local server, or the u.i. will pop up, so no co-edit for this case.
                                                                                    continue;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Reached when the checks passed or could not be
                                                            // made. The break leaves only the search-result
                                                            // loop.
                                                            nrtSessionCoauth = nrtSession;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // nrtSessionCoauth is also set by the fallback branch below,
                                    // so a non-null value here can come from an earlier session.
                                    // When it is null the loop moves to the next session;
                                    // otherwise the session loop stops.
                                    if (nrtSessionCoauth == null)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                else
                                {
                                    // A matching session that is neither local nor co-authored is
                                    // kept only until a later match replaces it.
                                    nrtSessionCoauth = nrtSession;
                                }
                            }
                        }
                    }
                }

                // A local session takes priority. Otherwise the co-authoring or fallback session
                // is used, and for a non-co-authored path the session named in the document's
                // profile replaces it when that name resolves in the current session list.
                if (nrtSessionLocal != null)
                {
                    nrtSessionSelected = nrtSessionLocal;
                }
                else
                {
                    nrtSessionSelected = nrtSessionCoauth;

                    // special case - if no nrtdocument.sessonname is found in document profile,
                    // we assume it's checked out in previous version (local object can't be used for coauth)
                    // check if session in file path corresponds to a session in our session list
                    // if it is, then use that session
                    if (sDocPath.Length > 0 && !IsCoauthoredFile(sDocPath))
                    {
                        //look for session name in document profile
                        string strSessionNameProfile = ExtractSessionNameFromProfile(sDocPath);
                        // An empty session name from the profile keeps the earlier choice. A name
                        // the session list cannot resolve throws, is logged, and also keeps it.
                        if (strSessionNameProfile.Length > 0)
                        {
                            try
                            {
                                NRTSession nrtSessionProfile = nrtDMSApp.Sessions.Item(strSessionNameProfile) as NRTSession;
                                if (nrtSessionProfile != null)
                                {
                                    nrtSessionSelected = nrtSessionProfile;
                                }
                            }
                            catch (Exception eIndexOutOfRange)
                            {
                                _logEvent.LogErrorEvent(eIndexOutOfRange.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);

                using (EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETSESSION + Environment.NewLine,
                        e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            return nrtSessionSelected;
        }

        /// <summary>
        /// Finds if the server is local or remote.
        /// </summary>
        /// <param name="sServerName"></param>
        /// <returns></returns>
        internal static bool SessionIsLocal(string sServerName)
        {
            // The per-server RegisteredServers key holds a Local value, and Y in any case means
            // local. When _wsOptions is null, or the value is empty or missing, the server is
            // treated as remote.
            string sLocal = string.Empty;
            string strLocalPath = "Software\\Jaldenex\\WorkSite\\8.0\\Common\\Login\\RegisteredServers\\" + sServerName;

            if (_wsOptions != null)
            {
                sLocal = GetStaticOptionValue(strLocalPath, "Local", "");
                try
                {
                    if (!string.IsNullOrEmpty(sLocal))
                    {
                        return (sLocal.ToUpper() == "Y");
                    }
                }
                catch (Exception eFindLocal)
                {
                    _logEvent.LogErrorEvent(eFindLocal.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// Extract the session from the nrtdocument.sessionname extended profile
        /// </summary>
        /// <param name="sDocFullName"></param>
        /// <returns></returns>
        internal static string ExtractSessionNameFromProfile(string sDocFullName)
        {
            // Returns an empty string when no document ID can be derived from the path; otherwise
            // it returns the session part of that ID.
            string strDocumentID = GetDocIDFromPath(sDocFullName);
            if (!string.IsNullOrEmpty(strDocumentID))
            {
                return ExtractSessionNameFromID(strDocumentID);
            }
            return string.Empty;
        }

        /// <summary>
        /// Extract the session name from the full object ID
        /// </summary>
        /// <param name="sDocumentID"></param>
        /// <returns></returns>
        internal static string ExtractSessionNameFromID(string sDocumentID)
        {
            // The ID is split into segments on '!' and each segment into key and value on ':'. The
            // first segment whose key is session, in any case, gives its value. Example:
            // "a!session:S1!b:c" returns S1, and "session:x:y" returns x. A bare "session" segment
            // has no value, so it throws on parts[1], is logged, and the scan continues with the
            // next segment. With no match the result is an empty string.
            string[] dividedID = null;
            dividedID = sDocumentID.Split('!');
            try
            {
                for (int i = dividedID.GetLowerBound(0); i <= dividedID.GetUpperBound(0); i++)
                {
                    string[] parts = dividedID[i].Split(':');
                    if (parts.Length != 0)
                    {
                        try
                        {
                            if (parts[0].ToLower() == "session")
                            {
                                return parts[1];
                            }
                        }
                        catch (Exception eIndexOutOfRange)
                        {
                            _logEvent.LogErrorEvent(eIndexOutOfRange.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Error, e, string.Empty);

                using (EnableThemingInScope _enableThemingInScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_GETSESSION + Environment.NewLine,
                        e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// check if enhanced application integration is open
        /// </summary>
        /// <returns>bool</returns>
        internal bool IsEnhancedApplicationIntegrationOpen()
        {
            // An EnableMCC value under Common overrides everything when it is Y or N in any case.
            // Any other value, or none, falls through to the INTEGRATION setting.
            string strEnableMCC = GetOptionValue("Common", "EnableMCC", null);
            if (!string.IsNullOrEmpty(strEnableMCC))
            {
                if (string.Compare(strEnableMCC, "Y", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
                else if (string.Compare(strEnableMCC, "N", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return false;
                }
            }

            // Read with a default of 1, so only a value that differs from "1" exactly turns the
            // integration off.
            strEnableMCC = GetOptionValue("INTEGRATION", "EnhancedApplicationIntegrationOpen", "1");

            // default Enhanced Application Integration to true if config.xml key is missing or value is 1
            if (strEnableMCC == "1")
            {
                return true;
            }

            // return false if config.xml key value is 0
            return false;
        }

        /// <summary>
        /// checks that the option value looks like "Y", "1" or "true". The comparison is case insesitive.
        /// </summary>
        /// <param name="itemName">registry key</param>
        /// <param name="valueKey">value key</param>
        /// <param name="defaultVal">default value</param>
        /// <returns></returns>
        internal bool IsOptionValueTrue(string itemName, string valueKey, string defaultVal)
        {
            // Example: Y, y, 1, true and TRUE return true, while yes, 2, an empty value or a null
            // value return false.
            string val = GetOptionValue(itemName, valueKey, defaultVal);

            if (!string.IsNullOrEmpty(val))
            {
                if (string.Compare(val, "Y", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(val, "1", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(val, "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the IManDocument from object. If an IManContentShortcut is available, then resolve it.
        /// </summary>
        /// <param name="objDoc">RAW object</param>
        /// <returns></returns>
        internal IManDocument GetIManDocumentFromObject(object objDoc)
        {
            // Anything that is not content returns null. A shortcut is resolved once, and the
            // resolved object must itself be a document; otherwise the result is null.
            IManContent managedDoc = objDoc as IManContent;
            if (managedDoc == null)
            {
                return null;
            }

            IManContentShortcut docShortCut = managedDoc as IManContentShortcut;
            if (docShortCut != null)
            {
                managedDoc = docShortCut.Resolve();
            }

            return (managedDoc as IManDocument);
        }

        /// <summary>
        /// Get the value for a context item
        /// </summary>
        /// <param name="contextItems">IManExt2.ContextItems object</param>
        /// <param name="key">key of the value to get</param>
        /// <returns>value in the context item</returns>
        internal object TryGetContextItem(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string key)
        {
            // Any exception from Item is swallowed, so a null result can mean either that the
            // lookup threw or that the item holds null.
            object obj = null;
            try
            {
                obj = contextItems.Item(key);
            }
            catch { }

            return obj;
        }
        #endregion
        
        #region Misc utilities

        // Strictly distinguish Ribbon Application and Non Ribbon CommandBar Application
        // If document application is ribbon application, return true; if documentType is commandbar application, return false.
        /// <summary>
        /// IsRibbonControl
        /// </summary>
        /// <param name="application">Application</param>
        /// <returns>Boolean</returns>
        internal static bool IsRibbonControl(object application)
        {
            // The result comes from the static application fields. The first non-null of Word,
            // Excel, PowerPoint and Visio decides through its own version check, and with none set
            // the result is false.
            if (wordApplication != null)
            {
                return IsWord2007OrLater(wordApplication as MSWord.Application);
            }
            else if (excelApplication != null)
            {
                return IsExcel2007OrLater(excelApplication as EXCEL.Application);
            }
            else if (powerPointApplication != null)
            {
                return IsPowerPoint2007OrLater(powerPointApplication as MSPPT.Application);
            }
            else if (visioApplication != null)
            {
                return IsVisio2007OrLater(visioApplication);
            }
            return false;
        }

        /// <summary>
        /// Load Document During Post Upgrade for Echo
        /// </summary>
        /// <param name="docToOpen"></param>
        /// <param name="bReadOnly"></param>
        /// <returns></returns>
        internal bool PortableOpenEchoDocument(Com.Jaldenex.WorkSite.weldaVo.NRTDocument docToOpen, ref bool bReadOnly)
        {
            // Returns true, with no prompt, when the checkout file does not exist. If it exists
            // and a portable copy is found, the user is asked whether to continue: No returns
            // false and Yes sets bReadOnly. Otherwise a different prompt is shown, and No returns
            // false. Any exception returns false.
            bool blnReturnResult = true;
            string strOfflineFilePath = docToOpen.CheckoutPath;

            try
            {
                FileInfo fiOfflineFile = new FileInfo(strOfflineFilePath);
                //for echo directory check for checked out file
                //check if echoed file is current if not prompt
                if (fiOfflineFile.Exists)
                {
                    // Example: document 123, version 2 gives "123_2", which replaces %1 in the
                    // message. The literal two-character sequence backslash-n in the resource text
                    // becomes a real line break.
                    string strObjectInfo = docToOpen.Number.ToString() + "_" + docToOpen.Version.ToString();
                    if (CheckForCheckout(docToOpen))
                    {
                        if (System.Windows.Forms.MessageBox.Show(Properties.LocalizableResources.IDS_MSG_OPENECHOCHECKEDOUTDOC.Replace("%1", strObjectInfo).Replace("\\n", System.Environment.NewLine),
                            Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                        {
                            blnReturnResult = false;
                        }
                        else
                        {
                            bReadOnly = true;
                        }
                    }
                    else
                    {
                        if (System.Windows.Forms.MessageBox.Show(Properties.LocalizableResources.IDS_MSG_OPENECHONOTLATEST.Replace("%1", strObjectInfo).Replace("\\n", System.Environment.NewLine),
                            Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                        {
                            blnReturnResult = false;
                        }
                    }
                }
            }
            catch
            {
                blnReturnResult = false;
            }
            return blnReturnResult;
        }

        /// <summary>
        /// Check for checkout
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal bool CheckForCheckout(Com.Jaldenex.WorkSite.weldaVo.NRTDocument doc)
        {
            // True only when the checkout path contains nrtecho at a position past its first
            // character, in any case, and the matching portable file exists. A null document or a
            // path without the marker gives false.
            bool TypeChecked = false;
            if (doc != null)
            {
                string path = doc.CheckoutPath;
                if (path.IndexOf("nrtecho", 0, StringComparison.OrdinalIgnoreCase) > 0)
                {
                    string portablefile;
                    Com.Jaldenex.Worksite.iManExt3.IPortableDir pDir = new Com.Jaldenex.Worksite.iManExt3.PortableDirClass();
                    // When the path lies inside the configured echo directory, that directory is
                    // swapped for the portable directory. The path is lowercased first, so the
                    // rest of the result is lowercase.
                    if (path.IndexOf(pDir.EchoDir, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        portablefile = path.ToLower().Replace(pDir.EchoDir.ToLower(), pDir.PortableDir);
                    }
                    else
                    {
                        // Outside the echo directory, nrtecho is replaced with nrPortbl, and the
                        // drive letter is swapped when the configured echo and portable drives
                        // differ.
                        portablefile = path.ToLower().Replace("nrtecho", "nrPortbl");
                        string strEchoDrive = GetOptionValue("Common", "ECHO_DRIVE", null);
                        string strPortableDrive = GetOptionValue("Common", "PORTABLE_DRIVE", null);
                        if (strEchoDrive.CompareTo(strPortableDrive) != 0)
                        {
                            // Example: with ECHO_DRIVE E and PORTABLE_DRIVE P,
                            // E:\data\nrtecho\x.doc becomes e:\data\nrPortbl\x.doc, is lowercased
                            // again, and ends as P:\data\nrportbl\x.doc.
                            portablefile = portablefile.ToLower().Replace(strEchoDrive.ToLower() + ":", strPortableDrive + ":");
                        }
                    }

                    FileInfo file = new FileInfo(portablefile);

                    if (file.Exists)
                    {
                        TypeChecked = true;
                    }
                }
            }
            return TypeChecked;
        }

        /// <summary>
        /// Get Portable Document Number from NRTDocument object
        /// </summary>
        /// <param name="oDoc">portable nrt document</param>
        /// <returns></returns>
        internal static string GetPortableDocumentNumber(Com.Jaldenex.WorkSite.weldaVo.NRTDocument oDoc)
        {
            // Prefers the custom document's own number, which is already a string, over the
            // numeric Number. A failure is logged and yields null.
            try
            {
                iPortable.ICustomDocument docCust = oDoc as iPortable.ICustomDocument;
                if (docCust != null)
                {
                    return docCust.DocumentNumber;
                }
                else
                {
                    return oDoc.Number.ToString();
                }
            }
            catch (Exception docNumException)
            {
                _logEvent.LogErrorEvent(docNumException.ToString());
            }
            return null;
        }

        /// <summary>
        /// check if document is mobile locally created doc.
        /// </summary>
        /// <param name="sFilenameToCheck"></param>
        /// <returns></returns>
        internal static bool IsMobileDocumentOnly(string sFilenameToCheck)
        {
            try
            {
                // Resolves the file to a document and reports its LocallyCreated flag. A file that
                // maps to no document, a document that is not an IOSDocument, or an exception all
                // give false.
                IOSDocument doc = GetDocumentFromFilename(sFilenameToCheck) as IOSDocument;
                if (doc != null)
                {
                    if (doc.LocallyCreated)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception nrtException)
            {
                _logEvent.LogErrorEvent(nrtException.ToString());
            }
            return false;
        }

        /// <summary>
        /// check if document is mobile locally created doc.
        /// </summary>
        /// <param name="nrtdoc"></param>
        /// <returns></returns>
        internal bool IsDocLocallyCreated(IManDocument nrtdoc)
        {
            // Applies the same test as IsMobileDocumentOnly to a document already in hand. Null
            // input, or a document that is not an IOSDocument, gives false.
            try
            {
                if (nrtdoc != null)
                {
                    IOSDocument doc = null;
                    try
                    {
                        doc = nrtdoc as IOSDocument;
                    }
                    catch { }
                    if (doc != null)
                    {
                        if (doc.LocallyCreated)
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception nrtException)
            {
                _logEvent.LogErrorEvent(nrtException.ToString());
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Returns the overloaded method GetDocumentFromFilename
        /// </summary>
        /// <param name="sDocPath"></param>
        /// <returns></returns>
        internal static NRTDocument GetDocumentFromFilename(string sDocPath)
        {
            // IsMobileDocumentOnly resolves file names through this one-argument form, which
            // passes false to the two-argument overload.
            return GetDocumentFromFilename(sDocPath, false);
        }
        
        #region Printing specific methods for Online and Portable
        /// <summary>
        /// Returns the overloaded method GetPrintingDocumentFromFilename
        /// </summary>
        /// <param name="sDocPath"></param>
        /// <param name="boolContinuePrinting"></param>
        /// <param name="boolPromptIfNotConnected"></param>
        /// <returns></returns>
        internal static NRTDocument GetPrintingDocumentFromFilename(string sDocPath, ref bool boolContinuePrinting, bool boolPromptIfNotConnected)
        {
            // boolContinuePrinting starts true on every path, including the null result for an
            // unknown mode. Only the online lookup receives it by reference and can change it.
            boolContinuePrinting = true;

            switch (_wsApp.ApplicationMode)
            {
                // Online and offline modes share the online lookup, which alone receives the
                // prompt flag. Portable mode looks the path up directly.
                case enumAppMode.nrOnlineMode:
                case enumAppMode.nrOfflineMode:
                    return OnlineGetPrintingDocumentFromFilename(sDocPath, ref boolContinuePrinting, boolPromptIfNotConnected);
                case enumAppMode.nrPortableMode:
                    return GetPortableDocumentFromPath(sDocPath);
                default:
                    return null;
            }
        }
        #endregion
    }
}
