/*
 * Files Outlook mail items into a document management database. DetectDupes looks for an
 * already-filed copy by message ID, and ImportEmail saves the item to a temporary file and passes
 * it to an import command through a ContextItems bag. Settings come from RegistryManager, logging
 * goes to LogManager, and folder and profile work goes through WeldaVoHelper; the constructor sets
 * up all three and every method shares them. Import takes one of two paths: an interactive
 * save-email command, or a new-import command whose context is filled with destination, app mode,
 * privacy, profile defaults and mapped email fields. Either way, the imported document is read
 * back and, for folder destinations, added to the folder. Failures are mostly logged and turned
 * into false, empty strings or null rather than thrown.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace EmailFiler
{
    public class Executor
    {
        /// <summary>
        /// WeldaVoHelper is constructed here for this instance, while RegistryManager and
        /// LogManager are obtained through GetInstance rather than constructed.
        /// </summary>
        public Executor()
        {
            try
            {
                m_WeldaVoHelper = new WeldaVoHelper();
                m_RegistryManager = RegistryManager.GetInstance(); // initialize the instance of the RegistryManager
                m_LogManager = LogManager.GetInstance(); // initialize the instance of the LogManager class
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "Constructor Err : " + ex.Message, "Executor");
            }
        }

        #region PUBLIC METHODS
        /// <summary>
        /// Searches the destination database for a document whose message unique ID equals the
        /// mail's MessageID. On a hit it writes that document's ObjectID into strDocID, adds the
        /// document to the destination folder when the destination is a folder, and returns true. A
        /// detection method of 2 or an empty MessageID skips the search and returns false. Method 0
        /// limits the search to the target folder, and any other value searches the whole database.
        /// strDocID is left untouched when no duplicate is found.
        /// </summary>
        public Boolean DetectDupes(ref Destination objDestination,
            Int32 nDetectionMethod, ref MailItem objMailItem,
            ref string strDocID)
        {
            Int32 nSaveMaxRows = 0;
            Boolean bDupExists = false;
            Boolean bDescOnly = false;
            String strMessageId = string.Empty;
            Object objTarget = null;
            imObjectType imTargetObjectType = 0;
            IManDatabase iManTargetDB = null;
            IManDocument iManNewDoc = null;
            IManContents iManDupDocs = null;
            IManProfileSearchParameters iManSearchParams = null;


            try
            {
                m_LogManager.Add(4, "DetectDupes called", "Executor");
                //Retrieve the WeldaVoDatabase, Destination Object, and
                //Destination object type from the Destination Object
                objTarget = objDestination.DestinationObject;
                imTargetObjectType = objDestination.DestinationType;
                iManTargetDB = objDestination.TargetDatabase;

                strMessageId = objMailItem.MessageID;
                //check only if a valid destination object has been setup
                //NOTE: if default DB is used then the nDetectionMethod = NoDetect
                if (nDetectionMethod != 2 && string.IsNullOrEmpty(strMessageId) == false)
                {
                    // bDescOnly is passed as the second argument of SearchDocuments and becomes
                    // true only for a workspace folder under method 0.
                    bDescOnly = false;
                    //switch the search method's Max Rows to 1 to increase performance
                    IManSession iSession = iManTargetDB.Session;
                    // The session's current row limit is kept so that it can be put back once the
                    // single-row search below is done.
                    nSaveMaxRows = iSession.MaxRowsForSearch;
                    iManSearchParams = iSession.DMS.CreateProfileSearchParameters();
                    // The message unique ID is the only key used for matching, so two items with
                    // the same MessageID count as duplicates whatever their content.
                    iManSearchParams.Add(imProfileAttributeID.imProfileAttributeIDMessageUniqueID, strMessageId);
                    //check if the object to be searched is a folder
                    if (imTargetObjectType == imObjectType.imFolder)
                    {
                        // Both branches add the same parent-folder restriction; they differ only
                        // in setting bDescOnly for workspace folders.
                        if (nDetectionMethod == 0) //Method 1; Duplication Detection in Email Folder Only
                        {
                            //check if the folder is a workspace folder
                            if (m_WeldaVoHelper.IsWorkSpaceFolder((IManFolder)objTarget) == true)
                            {
                                //isolate the search
                                iManSearchParams.Add(imProfileAttributeID.imProfileAttributeIDParentFolder, m_WeldaVoHelper.GetFolderID((IManFolder)objTarget).ToString()); //get the espaceID from the WeldaVodFolder Object
                                bDescOnly = true;
                            }
                            else
                            {
                                iManSearchParams.Add(imProfileAttributeID.imProfileAttributeIDParentFolder, m_WeldaVoHelper.GetFolderID((IManFolder)objTarget).ToString()); //get the espaceID from the WeldaVodFolder Object
                            }
                        }
                    }

                    //limit Max Rows to 1
                    iSession.MaxRowsForSearch = 1;
                    //perform search from the correct object
                    iManDupDocs = iManTargetDB.SearchDocuments(iManSearchParams, bDescOnly);
                    // ItemByIndex is 1-based here, and with MaxRowsForSearch set to 1 the first
                    // hit is the only one considered.
                    if (iManDupDocs.Count > 0)
                    {
                        iManNewDoc = (IManDocument)iManDupDocs.ItemByIndex(1);
                        // When receive-time comparison is enabled, CompareReceiveTime decides
                        // whether the candidate stands; a null result falls through and the method
                        // reports no duplicate.
                        if (m_RegistryManager.CompareReceiveTimeForDuplicateDetection)
                        {
                            iManNewDoc = m_WeldaVoHelper.CompareReceiveTime(ref iManNewDoc, ref objMailItem, m_RegistryManager.ReceiveDateFieldMapping);
                        }

                        if (iManNewDoc != null)
                        {
                            if (imTargetObjectType == imObjectType.imFolder)
                            {
                                // The existing document is linked into the destination folder, so
                                // the mail appears there without being imported a second time.
                                m_WeldaVoHelper.AddDocToFolder(iManNewDoc, (IManFolder)objTarget);
                            }

                            // The caller receives the duplicate's ObjectID through the ref
                            // parameter, which is how it learns which document already holds the
                            // mail.
                            strDocID = iManNewDoc.ObjectID;
                            bDupExists = true;
                        }
                    }
                    //Return search to normal
                    iSession.MaxRowsForSearch = nSaveMaxRows;
                }

                //clear the objects.
                iManDupDocs = null;
                // These assignments only drop local references to the COM objects; no object is
                // released explicitly.
                iManTargetDB = null;
                objTarget = null;
                iManNewDoc = null;
                iManSearchParams = null;

                //return result
                return bDupExists;
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "DetectDupes Err : " + ex.Message,
                    "Executor");
                // Any failure is reported as "no duplicate", so a caller that imports on false
                // will go on to import.
                return false;
            }
        }

        /// <summary>
        /// Saves the mail item to a uniquely named temporary file in TempDir, imports that file,
        /// and returns the new document's ID as a string. It returns an empty string when the item
        /// cannot be saved, when no document comes back from the command, or on any exception. The
        /// ref parameters are read but never reassigned here. nrtDocTemplate is the profile to
        /// reuse; for non-email items its type and description are overwritten before use.
        /// </summary>
        public string ImportEmail(ref Microsoft.Office.Interop.Outlook.Application oApp,
                                    ref MailItem objMailItem,
                                    ref Destination objDestination,
                                    Int32 nOutlookWindowHandle,
                                    Boolean bAutoProfile,
                                    Boolean bFileAsPrivate,
                                    Boolean bOnline,
                                    ref IManDMS iManOffSiteDMS,
                                    NRTDocument nrtDocTemplate)
        {
            string strDocNum = string.Empty;
            string sTempFileName = string.Empty;
            string filetype = String.Empty;
            ICommand objCmd = null;
            ContextItems objContext = null;
            NRTDocument objImportDoc = null;
            try
            {
                m_LogManager.Add(4, "ImportEmail called", "Executor");
                // TempDir is created when missing, because both GetUniqueFilePath and the save
                // below write into it.
                CheckFolderExists(m_RegistryManager.TempDir); // added for the temp directory

                objMailItem.CleanUpMessage(); // added code to clean up the message..

                sTempFileName = string.Empty;
                //Create a temporary MSG file
                if (objMailItem.IsEmail == true)
                {
                    // Email items are always saved in MSG format.
                    sTempFileName = FileUtility.GetUniqueFilePath(m_RegistryManager.TempDir, "MSG");
                }
                else  //otherwise retrieve the extension from the mail subject
                {
                    string strSubject = objMailItem.Subject;
                    if (!string.IsNullOrEmpty(strSubject))
                    {
                        // For a non-email item, the extension is the text after the last dot of
                        // the subject. For example, "plan.v2.docx" gives "docx". A subject ending
                        // in a dot gives an empty type, and no temporary file is made.
                        int nExtIndex = strSubject.LastIndexOf(".");
                        if (nExtIndex >= 0)
                        {
                            filetype = strSubject.Substring(nExtIndex + 1);
                            if (!string.IsNullOrEmpty(filetype))
                            {
                                sTempFileName = FileUtility.GetUniqueFilePath(m_RegistryManager.TempDir, filetype);
                            }
                        }
                        else
                        {
                            m_LogManager.Add(0, "Could not find extension from subject for non-email item", "Executor");
                        }
                    }
                    else
                    {
                        m_LogManager.Add(0, "Could not find subject for non-email item", "Executor");
                    }
                }

                // The save runs only when a file name was produced.
                if (string.Empty != sTempFileName)
                {
                    objMailItem.SaveRDOMailAs(oApp, sTempFileName, m_RegistryManager.SaveAsUnicode);
                }

                // Whether the file now exists is the only check that the save worked; an unsaved
                // item is logged and the method goes on to return an empty string.
                if (string.Empty == sTempFileName || File.Exists(sTempFileName) == false)
                {
                    m_LogManager.Add(0, "Unable to retrieve E-Mail from Exchange Server", "Executor");
                }
                else
                {
                    //Import E-Mail.  If Autoprofile is enabled - perform the default filing.                    
                    if (m_RegistryManager.Autoprofile == false && m_RegistryManager.AskForAttachmentsDuringImport && objMailItem.HasAttachments == true)
                    {
                        //if reuse profile is false then set the template to NULL.. added this for FT 399 recd 13th Dec 2013
                        if (m_RegistryManager.ReUseProfile == false)
                        {
                            // Without profile reuse the template is dropped, so author and class
                            // defaults come from the folder profile or the registry through
                            // GetDefaultValue.
                            nrtDocTemplate = null;
                        }

                        // This is the interactive path, taken when autoprofile is off in the
                        // registry, attachment prompting is on and the mail has attachments; its
                        // result depends on the save-email command setting IManExt.Refresh.
                        objImportDoc = ImportUsingSaveEmailCmd(ref objMailItem, sTempFileName, nrtDocTemplate, objDestination, ref iManOffSiteDMS, nOutlookWindowHandle, bFileAsPrivate);
                    }
                    else
                    {
                        //check which  objects to use.. for online and offline
                        if (bOnline == true)
                        {
                            // Online and offline modes read different custom ProgIDs but share the
                            // default "IMANEXT2.NewImportCmd"; the custom ones are considered only
                            // when UseCustomCmds is set.
                            objCmd = CreateICommandObject(m_RegistryManager.CustomImportCmd, "IMANEXT2.NewImportCmd", m_RegistryManager.UseCustomCmds);
                        }
                        else
                        {
                            objCmd = CreateICommandObject(m_RegistryManager.CustomOfflineImportCmd, "IMANEXT2.NewImportCmd", m_RegistryManager.UseCustomCmds);
                        }                        

                        //v1.3 21-04-2015 set up the context for the import
                        objContext = new ContextItems();
                        // The command reads its inputs from the context by name, so the
                        // destination and the DMS are each added under two key names.
                        objContext.Add("IManExt.Import.FileName", sTempFileName);
                        objContext.Add("IManDestinationObject", objDestination.DestinationObject);
                        objContext.Add("DestinationObject", objDestination.DestinationObject);
                        objContext.Add("ParentWindow", nOutlookWindowHandle);
                        objContext.Add("IMANDMS", objDestination.TargetDatabase.Session.DMS);
                        objContext.Add("NRTDMS", objDestination.TargetDatabase.Session.DMS);
                        objContext.Add("DoEmailDupDetection", false);

                        // GetAppMode returns -1 on failure. Mode 2 together with an offsite DMS
                        // becomes 3; for example, 2 with a non-null iManOffSiteDMS gives 3, while
                        // 2 with null, or -1, passes through unchanged.
                        Int32 nAppMode = GetAppMode();
                        if (nAppMode == 2 && iManOffSiteDMS != null) //offline with an offsite DMS
                        {
                            nAppMode = 3; //offsite
                        }

                        objContext.Add("IManExt.AppMode", nAppMode);
                        objContext.Add("KnownAppMode", nAppMode);

                        //ftr 752 START  - set NoCmdUI based on reuse profile and autoprofile
                        if (objMailItem.IsEmail == true)
                        {
                            // A caller's autoprofile request is overridden when the registry has
                            // both autoprofile and profile reuse off. The UI is then shown and the
                            // template discarded, so later defaults come from the folder or the
                            // registry.
                            if (bAutoProfile && m_RegistryManager != null && m_RegistryManager.Autoprofile == false && m_RegistryManager.ReUseProfile == false)
                            {
                                bAutoProfile = false;
                                nrtDocTemplate = null;
                            }
                            // Emails and non-email items carry the no-UI flag under different
                            // context keys.
                            objContext.Add("IManExt.OpenCmd.NoCmdUI", bAutoProfile);
                        }
                        else
                        {
                            //added on jan 19. set this property to use autoprofile for non-email documents also.
                            objContext.Add("IManExt.NewProfile.ProfileNoUI", bAutoProfile);

                        }
                        //ftr 752 ENDS

                        objContext.Add("IManExt.InheritSecurity", m_RegistryManager.UseFolderSecurity);
                        // The item is filed as private if the caller asked, if the registry forces
                        // it, or below if its sensitivity is Private or Confidential. The
                        // sensitivity check can only turn privacy on, never off.
                        Boolean bPrivate = bFileAsPrivate || m_RegistryManager.AlwaysPrivateForEmails;

                        //ftr#323-email sensitivity
                        try
                        {
                            if (m_RegistryManager.EnforceOutlookSensitivity && objMailItem.Sensitivity >= (int)OlSensitivity.olPrivate)
                            {
                                // An exception while reading Sensitivity is swallowed, leaving
                                // bPrivate as set above.
                                bPrivate = true;
                            }
                        }
                        catch
                        {
                        }

                        objContext.Add("IManExt.FileAsPrivate", bPrivate);
                        // The database maps the temporary file's path to a document type name; the
                        // result is empty when no type matches or the lookup fails.
                        string strDocType = GetDocumentType(objDestination.TargetDatabase, sTempFileName);

                        string strSubject = GetSubject(ref objMailItem);
                        // With a template, the command duplicates that profile. For non-email
                        // items the caller's template object itself is changed first, so its type
                        // and description match this file.
                        if (nrtDocTemplate != null)
                        {
                            if (objMailItem.IsEmail != true)
                            {
                                nrtDocTemplate.SetAttributeValueByID(AttributeID.imAttributeIDType, strDocType);
                                nrtDocTemplate.SetAttributeValueByID(AttributeID.imAttributeIDDescription, strSubject);
                            }

                            //reuse profile processing
                            objContext.Add("IManExt.Import.DuplicateProfileFromDoc", nrtDocTemplate);
                            objContext.Add("IManExt.Import.DoNotAddComments", true);
                        }

                        //offline context was not set. v1.3 21-04-2015
                        if (iManOffSiteDMS != null)
                        {
                            // The offsite DMS key is added only when one was supplied.
                            objContext.Add("OffSiteDMS", iManOffSiteDMS);
                        }

                        if (objMailItem.IsEmail == true)
                        {
                            // The mail fields are set first; author and class then come from the
                            // template, folder or registry. The document type is
                            // DefaultEmailDocType when set, otherwise "MIME".
                            SetEmailProperties(ref objContext, ref objMailItem);
                            objContext.Add("IManExt.Import.DocAuthor", GetDefaultValue(objDestination, imProfileAttributeID.imProfileAttributeIDAuthor, (IManDocument)nrtDocTemplate, objMailItem));
                            objContext.Add("IManExt.Import.DocClass", GetDefaultValue(objDestination, imProfileAttributeID.imProfileAttributeIDClass, (IManDocument)nrtDocTemplate, null));
                            if (!string.IsNullOrEmpty(m_RegistryManager.DefaultEmailDocType))
                            {
                                objContext.Add("IManExt.Import.DocType", m_RegistryManager.DefaultEmailDocType);
                            }
                            else
                            {
                                objContext.Add("IManExt.Import.DocType", "MIME");
                            }
                        }
                        else   //The attributes for the Email that are populated using Autoprofile must e reset when documents are filed.
                        {
                            // For autoprofiled non-email items, the author is recomputed and the
                            // class is fixed to "DOC", replacing what the email profile would
                            // supply; the type always comes from the file.
                            if (bAutoProfile)
                            {
                                objContext.Add("IManExt.Import.DocAuthor", GetDefaultValue(objDestination, imProfileAttributeID.imProfileAttributeIDAuthor, (IManDocument)nrtDocTemplate, objMailItem));
                                objContext.Add("IManExt.Import.DocClass", "DOC");
                            }

                            objContext.Add("IManExt.Import.DocType", strDocType);
                        }
                        // The description is the subject, truncated and optionally tagged with the
                        // sender by GetSubject.
                        objContext.Add("IManExt.Import.DocDescription", strSubject);

                        // Message-class mappings run last, so they replace any earlier value
                        // stored under the same context key.
                        ApplyMessageClassMappings(objMailItem.MessageClass, ref objContext);

                        // Update lets the command report whether it can run; Execute is called
                        // only when Status is 0.
                        objCmd.Initialize(objContext);
                        objCmd.Update();
                        if (objCmd.Status == 0) //command is enabled
                        {
                            objCmd.Execute();
                        }

                        // When the command did not run or stored no document, GetContext returns
                        // null and the method returns an empty string.
                        objImportDoc = (NRTDocument)GetContext(ref objContext, "ImportedDocument"); // order must be same as defined in the cmd..
                    }

                    if (objImportDoc != null)
                    {
                        // The numeric document ID is returned as text; this is the value callers
                        // receive on success.
                        strDocNum = objImportDoc.ID.ToString();
                        if (objDestination.DestinationType == imObjectType.imFolder)
                        {
                            // The new document is added to the destination folder as a separate
                            // step after the import.
                            m_WeldaVoHelper.AddDocToFolder((IManContent)objImportDoc, (IManFolder)objDestination.DestinationObject);
                        }
                    }
                }

                // On the normal path the temporary file is deleted whether or not the import
                // succeeded.
                File.Delete(sTempFileName);
                objImportDoc = null;
                objCmd = null;
                objContext = null;
                return strDocNum;
            }
            catch (System.Exception ex)
            {
                // Both the message and the stack trace are logged, and the caller sees only an
                // empty document number.
                m_LogManager.Add(0, "ImportEmail Err : " + ex.Message + ex.StackTrace, "Executor");
                return string.Empty;
            }
        }

        #endregion

        #region PRIVATE METHODS

        //this method imports the emailfile (.msg, .doc) etc.. into the database.

        /// <summary>
        /// Import Using Save Email command object
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="nrtDocTemplate"></param>
        /// <param name="oDestination"></param>
        /// <param name="iManOffSiteDMS"></param>
        /// <param name="nParentWindoHandle"></param>
        /// <returns>return an NRTDocument after import.</returns>
        public Com.Jaldenex.WorkSite.weldaVo.NRTDocument ImportUsingSaveEmailCmd(ref MailItem oMailItem, string sFileName, NRTDocument nrtDocTemplate, Destination oDestination, ref IManDMS iManOffSiteDMS, Int32 nParentWindoHandle, Boolean bFileAsPrivate)
        {
            // Runs the save-email command on the saved MSG file and returns the imported
            // NRTDocument. The document is returned only when the command sets IManExt.Refresh to
            // true and leaves a non-null ImportedDocument in the context; otherwise the result is
            // null. A null mail item or empty file name returns null without running anything.
            // Exceptions are logged in full and also yield null, and entry and exit are logged at
            // level 4.
            m_LogManager.Add(4, "Enter", "Executor.ImportUsingSaveEmailCmd");
            NRTDocument oNRTDocument = null;
            ContextItems iCmdContext = null;
            Com.Jaldenex.Worksite.iManExt.ICommand iCmd = null;

            try
            {
                if (oMailItem != null && string.IsNullOrEmpty(sFileName) == false)
                {
                    iCmdContext = new ContextItems();

                    if (iCmdContext != null)
                    {
                        // The save-email command always uses its default ProgID, because custom
                        // commands are turned off in this call.
                        iCmd = CreateICommandObject(string.Empty, "iManExt.SaveEmailCmd", false);
                        if (iCmd != null)
                        {
                            iCmdContext.Add("ParentWindow", nParentWindoHandle);
                            iCmdContext.Add("IManExt.Import.DeleteLocalFiles", true);
                            iCmdContext.Add("IManExt.SaveEmailCmd.BrowseLocation", true);
                            iCmdContext.Add("NRTDMS", oDestination.TargetDatabase.Session.DMS);
                            iCmdContext.Add("OffsiteDMS", iManOffSiteDMS);
                            iCmdContext.Add("RequestNewDestinationObject", false);
                            iCmdContext.Add("IManExt.ImportCmd.DisableSwitchDatabases", true);
                            iCmdContext.Add("IManExt.SaveEmailCmd.EmailMsgFile", sFileName);
                            iCmdContext.Add("IManExt.OpenCmd.NoCmdUI", true);
                            iCmdContext.Add("DestinationObject", oDestination.DestinationObject);
                            // The open location is the ObjectID of the destination object, next to
                            // the object itself under DestinationObject.
                            iCmdContext.Add("IManExt2.DocOpenLocation", oDestination.DestinationObject.ObjectID);

                            //ftr#323-email sensitivity
                            Boolean bPrivate = bFileAsPrivate || m_RegistryManager.AlwaysPrivateForEmails;
                            try
                            {
                                // This is the same privacy rule as in ImportEmail: sensitivity
                                // Private or above forces private filing, and a failure to read it
                                // is ignored.
                                if (m_RegistryManager.EnforceOutlookSensitivity && oMailItem.Sensitivity >= (int)OlSensitivity.olPrivate)
                                {
                                    bPrivate = true;
                                }
                            }
                            catch
                            {
                            }

                            iCmdContext.Add("IManExt.FileAsPrivate", bPrivate);

                            // Only email items get mail fields, author, class, type and the
                            // attachment flag; non-email items go to the command without profile
                            // values.
                            if (oMailItem.IsEmail == true)
                            {
                                SetEmailProperties(ref iCmdContext, ref oMailItem);
                                iCmdContext.Add("IManExt.Import.DocAuthor", GetDefaultValue(oDestination, imProfileAttributeID.imProfileAttributeIDAuthor, (IManDocument)nrtDocTemplate, oMailItem));
                                iCmdContext.Add("IManExt.Import.DocClass", GetDefaultValue(oDestination, imProfileAttributeID.imProfileAttributeIDClass, (IManDocument)nrtDocTemplate, null));
                                if (!string.IsNullOrEmpty(m_RegistryManager.DefaultEmailDocType))
                                {
                                    iCmdContext.Add("IManExt.Import.DocType", m_RegistryManager.DefaultEmailDocType);
                                }
                                else
                                {
                                    iCmdContext.Add("IManExt.Import.DocType", "MIME");
                                }
                                iCmdContext.Add("IManExt.Import.HasAttachment", oMailItem.HasAttachments);
                            }

                            iCmd.Initialize(iCmdContext);
                            iCmd.Execute();

                            //If previous command returned Refresh = true it means DMS changed so 
                            //get new NRTDocument
                            Boolean bRefresh = ExtractBooleanValueFromContextItem(ref iCmdContext, "IManExt.Refresh", false);
                            // Refresh is the only signal this method trusts that a document was
                            // produced; without it the method returns null even if
                            // ImportedDocument was set.
                            if (bRefresh == true)
                            {
                                object oRetDoc = null;
                                ExtractContextItem(ref iCmdContext, "ImportedDocument", ref oRetDoc);

                                if (oRetDoc != null)
                                {
                                    oNRTDocument = oRetDoc as NRTDocument;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, ex.ToString(), "Executor.ImportUsingSaveEmailCmd");
            }

            m_LogManager.Add(4, "Exit", "Executor.ImportUsingSaveEmailCmd");

            return oNRTDocument;
        }

        /// <summary>
        /// Extract boolean values from the context items, if not present return the default values passed.
        /// </summary>
        /// <param name="spContext"></param>
        /// <param name="name"></param>
        /// <param name="bDefault"></param>
        /// <returns></returns>
        private bool ExtractBooleanValueFromContextItem(ref ContextItems spContext, string name, bool bDefault)
        {
            // Any failure, such as a missing key or a value that is not a bool, leaves the
            // default. For example, IManExt.Refresh absent gives false.
            try
            {
                bDefault = (bool)spContext.Item(name);
            }
            catch
            {
            }
            return bDefault;
        }

        /// <summary>
        /// Extract a context item from the context.
        /// </summary>
        /// <param name="spContext"></param>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        private Boolean ExtractContextItem(ref ContextItems spContext, string name, ref object obj)
        {
            // obj is cleared before the lookup, so on failure it is null. The result is true only
            // when a non-null value was found.
            Boolean bRet = false;
            try
            {
                obj = null;
                obj = spContext.Item(name);
                if (obj != null)
                {
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Get the app mode: Online, Offline, Offsite.
        /// </summary>
        /// <returns>Int value : Indicates the app mode.</returns>
        private int GetAppMode()
        {
            // Runs AppModeCmd with an empty context and reads IManExt.AppMode, which the command
            // sets during Execute. Any failure, including a missing or non-integer value, is
            // logged and gives -1; ImportEmail treats 2 as offline.
            try
            {
                AppModeCmd objAppModeCmd = new AppModeCmd();
                ContextItems objCmdCtxts = new ContextItems();
                objAppModeCmd.Initialize(objCmdCtxts);
                objAppModeCmd.Execute();

                //after the execute, the context is set on the CxtItems object passed
                int objAppModeType = (int)(objCmdCtxts.Item("IManExt.AppMode"));

                //cleanup
                objCmdCtxts = null;
                return objAppModeType;
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "GetAppMode Err : " + ex.Message, "ProcessManager");
                return -1;
            }
        }

        /// <summary>
        /// Get the document type for the file to check-in.
        /// </summary>
        /// <param name="db"></param>
        /// <param name="fileName"></param>
        /// <returns>String value : document type</returns>
        private string GetDocumentType(IManDatabase db, string fileName)
        {
            // Returns the document type name the database assigns to the file's path, or an empty
            // string when db is null, no type matches, or the lookup throws.
            string strDocType = string.Empty;
            try
            {
                if (db != null)
                {
                    IManDocumentType imDocType = db.GetDocumentTypeFromPath(fileName);
                    if (imDocType != null)
                    {
                        strDocType = imDocType.Name;
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "GetDocumentType Err : " + ex.Message, "Executor");
            }
            return strDocType;
        }
        #endregion

        #region CREATE OBJECT
        /// <summary>
        /// ICommand object creation
        /// </summary>
        /// <param name="strCustomCmdProgID"></param>
        /// <param name="strDefaultCmdProgID"></param>
        /// <param name="bUseCustomCmds"></param>
        /// <returns>ICommand</returns>
        private ICommand CreateICommandObject(string strCustomCmdProgID, string strDefaultCmdProgID, bool bUseCustomCmds)
        {
            // When custom commands are enabled, the custom and default ProgIDs both go to
            // ReturnValueIfBlank and its result is created; otherwise only the default is created.
            // A ProgID that cannot be created gives null, which callers must handle.
            ICommand iCommand = null;

            try
            {
                if (bUseCustomCmds == true)
                {
                    iCommand = CreateCmd(m_RegistryManager.ReturnValueIfBlank(strCustomCmdProgID, strDefaultCmdProgID));
                }
                else
                {
                    iCommand = CreateCmd(strDefaultCmdProgID);
                }
                return iCommand;
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "CreateICommandObject Err : " + ex.Message, "Executor");
                return null;
            }
        }

        /// <summary>
        /// Create command object.
        /// </summary>
        /// <param name="strProgID"></param>
        /// <returns>ICommand</returns>
        private ICommand CreateCmd(string strProgID)
        {
            Type pType = null;
            ICommand objTemp = null;
            try
            {
                // GetTypeFromProgID returns null for a ProgID that is not registered, and the "as"
                // cast gives null if the created object does not implement ICommand; both lead to
                // a null return.
                pType = System.Type.GetTypeFromProgID(strProgID);
                if (pType != null)
                {
                    objTemp = Activator.CreateInstance(pType) as ICommand;
                }
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "CreateCmd Err : " + ex.Message, "Executor");
            }
            return objTemp;
        }
        #endregion

        #region MANAGE FIELDS
        /// <summary>
        /// Copies recipients, sender and dates into the context keys mapped in the registry. Text
        /// fields are cut to TruncateFieldLength, and SetProp skips fields whose mapping is 0. The
        /// message ID is added only when non-empty. Any exception is logged and stops the remaining
        /// adds, so later keys such as categories may be missing.
        /// </summary>
        private void SetEmailProperties(ref ContextItems objContext, ref MailItem objMailItem)
        {
            try
            {
                m_LogManager.Add(4, "SetEmailProperties called", "Executor");

                SetProp(ref objContext, m_RegistryManager.ToFieldMapping, StringHelper.Left(objMailItem.SentTo, m_RegistryManager.TruncateFieldLength));

                SetProp(ref objContext, m_RegistryManager.FromFieldMapping, StringHelper.Left(objMailItem.From, m_RegistryManager.TruncateFieldLength));

                SetProp(ref objContext, m_RegistryManager.CCFieldMapping, StringHelper.Left(objMailItem.CC, m_RegistryManager.TruncateFieldLength));

                SetProp(ref objContext, m_RegistryManager.BCCFieldMapping, StringHelper.Left(objMailItem.BCC, m_RegistryManager.TruncateFieldLength));

                SetProp(ref objContext, m_RegistryManager.SentDateFieldMapping, objMailItem.SentDate);

                SetProp(ref objContext, m_RegistryManager.ReceiveDateFieldMapping, objMailItem.ReceiveDate);

                if (!string.IsNullOrEmpty(objMailItem.MessageID))
                {
                    objContext.Add("IManExt.Import.MessageID", objMailItem.MessageID);
                }

                //ftr#228
                if (objMailItem.MessageClass == "IPM.Note.SMIME")
                {
                    try
                    {
                        Microsoft.Office.Interop.Outlook.Application oApp = null; OutlookHelper.GetOutlookApp(ref oApp);
                        // The S/MIME item is reopened through the MAPI namespace by EntryID, and
                        // its attachment count is read from there. If that fails, no HasAttachment
                        // key is added at all.
                        Microsoft.Office.Interop.Outlook.MailItem oItem = oApp.GetNamespace("MAPI").GetItemFromID(objMailItem.EntryID, Type.Missing);
                        objContext.Add("IManExt.Import.HasAttachment", (oItem.Attachments.Count > 0));
                    }
                    catch (System.Exception){}
                }
                else
                    objContext.Add("IManExt.Import.HasAttachment", objMailItem.HasAttachments);

                // Categories, message class and the numeric sensitivity are always added when the
                // earlier steps succeed.
                objContext.Add("IManExt.Import.EmailCategories", objMailItem.Categories);
                objContext.Add("IManExt.Import.EmailMessageClass", objMailItem.MessageClass);
                objContext.Add("IManExt.Import.EmailSensitivity", (int)objMailItem.Sensitivity);
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "SetEmailProperties Err : " + ex.Message, "Executor");
            }
        }

        /// <summary>
        /// An attribute ID of 0 means the field is not mapped and nothing is added.
        /// </summary>
        private void SetProp(ref ContextItems objContext, int nAttributeID, object vValue)
        {
            if (nAttributeID != 0) //attribute mapped
            {
                objContext.Add(GetContextName(nAttributeID), vValue);
            }
        }

        /// <summary>
        /// Translates a profile attribute ID into the import context key for it. Only Custom13 to
        /// Custom16, Custom21 to Custom24, Description, Class and SubClass are recognized; every
        /// other ID gives an empty string.
        /// </summary>
        private string GetContextName(int nAttributeID)
        {
            try
            {
                switch ((imProfileAttributeID)nAttributeID)
                {
                    case imProfileAttributeID.imProfileAttributeIDCustom13:
                        {
                            return "IManExt.Import.Custom13";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom14:
                        {
                            return "IManExt.Import.Custom14";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom15:
                        {
                            return "IManExt.Import.Custom15";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom16:
                        {
                            return "IManExt.Import.Custom16";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom21:
                        {
                            return "IManExt.Import.Custom21";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom22:
                        {
                            return "IManExt.Import.Custom22";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom23:
                        {
                            return "IManExt.Import.Custom23";
                        }
                    case imProfileAttributeID.imProfileAttributeIDCustom24:
                        {
                            return "IManExt.Import.Custom24";
                        }
                    case imProfileAttributeID.imProfileAttributeIDDescription:
                        {
                            return "IManExt.Import.DocDescription";
                        }
                    case imProfileAttributeID.imProfileAttributeIDClass:
                        {
                            return "IManExt.Import.DocClass";
                        }
                    case imProfileAttributeID.imProfileAttributeIDSubClass:
                        {
                            return "IManExt.Import.DocSubclass";
                        }

                    default:
                        {
                            return "";
                        }
                }
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "GetContextName Err : " + ex.Message, "Executor");
                return string.Empty;
            }
        }

        /// <summary>
        /// Resolves a profile default in order. A template's own attribute value wins when a
        /// template exists. Otherwise the destination folder's profile is used, then the registry
        /// rules below. Only Author and Class have registry rules; other attributes end as an empty
        /// string when the folder supplies nothing.
        /// </summary>
        private string GetDefaultValue(Destination objDestination, imProfileAttributeID imAttributeID, IManDocument iManDocTemplate, MailItem objMailItem)
        {
            string strDefaultValue = string.Empty;
            string authorValue = string.Empty;
            string userID = string.Empty;

            try
            {
                if (iManDocTemplate != null)
                {
                    // With a template, its value is used as is, even when empty, and a non-string
                    // attribute value becomes null through the "as" cast; there is no fallback.
                    strDefaultValue = iManDocTemplate.GetAttributeValueByID(imAttributeID) as string;
                }
                else
                {
                    //get the value from folder context first..
                    if (objDestination != null && objDestination.DestinationType == imObjectType.imFolder)
                    {
                        strDefaultValue = m_WeldaVoHelper.GetValueFromFolderProfile((IManFolder)objDestination.DestinationObject, imAttributeID);
                    }

                    if (string.IsNullOrEmpty(strDefaultValue))  //then take the default value from registry
                    {
                        switch (imAttributeID)
                        {
                            case imProfileAttributeID.imProfileAttributeIDAuthor:
                                {
                                    // The author comes from the registry default first, then from
                                    // the mailbox owner when that option is on and a mail item was
                                    // passed.
                                    authorValue = m_RegistryManager.AuthorEmailProfileDefault;
                                    if (string.IsNullOrEmpty(authorValue) && m_RegistryManager.SetDefaultAuthorByMailboxOwner && objMailItem != null)
                                    {
                                        authorValue = objMailItem.MailBoxOwner;
                                    }

                                    // The "%USERID%" token is matched case-insensitively and, like
                                    // an empty value, is replaced by the session's user ID when a
                                    // destination is available.
                                    if (authorValue.ToUpper() == "%USERID%" || string.IsNullOrEmpty(authorValue))
                                    {
                                        if (objDestination != null)
                                        {
                                            authorValue = objDestination.TargetDatabase.Session.UserID;
                                        }
                                        else
                                        {
                                            authorValue = userID;
                                        }
                                    }
                                    strDefaultValue = authorValue;
                                    break;
                                }

                            case imProfileAttributeID.imProfileAttributeIDClass:
                                {
                                    // A blank DefaultEmailClass setting gives "E-MAIL".
                                    strDefaultValue = StringHelper.ReturnValueIfBlank(m_RegistryManager.DefaultEmailClass, "E-MAIL");
                                    break;
                                }

                            default:
                                {
                                    strDefaultValue = "";
                                    break;
                                }
                        }
                    }
                }

                return strDefaultValue;
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "GetDefaultValue Err : " + ex.Message, "Executor");
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the document description from the subject, adding the sender in parentheses when
        /// the setting is on, and cuts it to 254 characters. For example, subject "Budget" from
        /// "Sales" gives "Budget (Sales)".
        /// </summary>
        private string GetSubject(ref MailItem objMailItem)
        {
            string strRetVal = string.Empty;
            if (m_RegistryManager.AddSenderNameToDescription)
            {
                strRetVal = StringHelper.Left(objMailItem.Subject + " (" + objMailItem.From + ")", 254);
            }
            else
            {
                strRetVal = StringHelper.Left(objMailItem.Subject, 254);
            }
            return strRetVal;
        }

        /// <summary>
        /// Apply mappings for Custom Email Types
        /// </summary>
        /// <param name="strMessageClass">MailItem's message class</param>
        /// <param name="objContext">The Import Command context</param>
        private void ApplyMessageClassMappings(string strMessageClass, ref ContextItems objContext)
        {
            // Looks up a registry mapping for the message class in the form "ID:value". The ID is
            // turned into a context key through GetContextName, that key is removed, and it is
            // added again with the value. If the mapping is missing, or its ID is not numeric or
            // not recognized, the context is left unchanged.
            string strValue = string.Empty;
            string strName = string.Empty;
            string strNewValue = string.Empty;

            try
            {
                strValue = m_RegistryManager.GetMessageClassMapping(strMessageClass);  //get the value from registry for the messageclass type
                if (string.IsNullOrEmpty(strValue) == false)
                {
                    strName = GetValueFromMapping(strValue, true);  //get the name from registry
                    //if the name could not be retrieved then no need to proceed to the value part.
                    if (string.IsNullOrEmpty(strName) == false)
                    {
                        strNewValue = GetValueFromMapping(strValue, false);
                        RemoveContextItem(ref objContext, strName);
                        objContext.Add(strName, strNewValue);
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "ApplyMessageClassMappings Err : " + ex.Message, "Executor");
            }
        }

        /// <summary>
        /// Get the strName and value from the mapping
        /// </summary>
        /// <param name="strMapping"></param>
        /// <returns></returns>
        private string GetValueFromMapping(string strMapping, bool bGetName)
        {
            string strRetVal = string.Empty;
            string tempValue = string.Empty;
            string[] arrNameAndValue = null;

            try
            {
                // For a mapping such as "12:a:b", Split gives three parts. The name uses only the
                // first part, "12", while the value takes everything after the first colon, "a:b".
                arrNameAndValue = strMapping.Split(':');

                if (bGetName)
                {
                    tempValue = arrNameAndValue[arrNameAndValue.GetLowerBound(0)].ToString();
                    if (IsNumeric(tempValue, NumberStyles.Integer) == true)
                    {
                        // A numeric ID beyond the Int32 range passes IsNumeric but overflows in
                        // Convert.ToInt32; that exception is caught and the name comes back empty.
                        strRetVal = GetContextName(Convert.ToInt32(tempValue));
                    }
                }
                else
                {
                    // With no colon there is only one part, so the value stays empty; for example,
                    // "12" gives the name but an empty value.
                    if (arrNameAndValue.GetUpperBound(0) > arrNameAndValue.GetLowerBound(0))
                    {
                        // The value is everything after the first ':' found at index 1 or later.
                        // For example, "25:ABC" gives "ABC".
                        strRetVal = StringHelper.Right(strMapping, strMapping.Length - strMapping.IndexOf(":", 1) - 1);
                    }
                }
                return strRetVal;
            }
            catch (System.Exception ex)
            {
                m_LogManager.Add(0, "GetValueFromMapping Err : " + ex.Message, "Executor");
                return string.Empty;
            }
        }

        /// <summary>
        /// Parses with Double.TryParse, the given style and the current culture. With
        /// NumberStyles.Integer, surrounding whitespace and a sign are accepted but a decimal point
        /// is not: " -5 " gives true, while "5.0" gives false.
        /// </summary>
        private bool IsNumeric(string strValue, NumberStyles NumberStyle)
        {
            try
            {
                Double result;
                if (Double.TryParse(strValue, NumberStyle, CultureInfo.CurrentCulture, out result) == true)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                // An exception's message is kept in m_strErrorMsg and the value is reported as not
                // numeric.
                m_strErrorMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Removed the context item, if present.
        /// </summary>
        /// <param name="objContext">The Context Obj.</param>
        /// <param name="strName">The Name to Delete.</param>
        private void RemoveContextItem(ref ContextItems objContext, string strName)
        {
            // Any exception from Remove reaches ApplyMessageClassMappings, which logs it and skips
            // adding the new value.
            objContext.Remove(strName);
        }

        private object GetContext(ref ContextItems objContext, string strValue)
        {
            try
            {
                // A missing key or any other failure reading the context gives null rather than an
                // exception.
                return objContext.Item(strValue);
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region HELPER
        /// <summary>
        /// Check Folder Exists
        /// </summary>
        /// <param name="strPath"></param>
        private void CheckFolderExists(string strPath)
        {
            // CreateDirectory also creates missing parent directories; a failure here reaches
            // ImportEmail's catch, so no import is attempted.
            if (Directory.Exists(strPath) == false)
            {
                Directory.CreateDirectory(strPath);
            }
        }
        #endregion		    

        #region CLASS VARIABLES
        /// <summary>
        /// This helper is created by the constructor and used for folder IDs, folder profiles,
        /// receive-time comparison and adding documents to folders.
        /// </summary>
        private WeldaVoHelper m_WeldaVoHelper;
        private LogManager m_LogManager;
        private RegistryManager m_RegistryManager;
        /// <summary>
        /// This field holds the message of the last exception caught in IsNumeric.
        /// </summary>
        private string m_strErrorMsg = string.Empty;

        #endregion
    }
}
