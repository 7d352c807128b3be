/*
 * Gathers operations on document-management objects that the filer repeats. It normalizes a
 * destination (a folder shortcut to its folder, a session to its preferred database), classifies
 * it, and finds its database and session. It also reads folder profile defaults and the
 * duplicate-detection setting, matches a stored document's receive date to a mail item, and adds a
 * document to a folder. Destination.SetDestination calls ConvertFolderShortcut,
 * ConvertSessionToDatabase, GetDestinationType and GetTargetDatabase in that order.
 * GetDupDetectionType reads the resulting DestinationObject and DestinationType back. Most methods
 * catch and log their own exceptions and return null, empty, 0 or imTypeNone.
 */
namespace EmailFiler
{
    using System;
    using EmailFiler;
    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// This class provides helper functions that deal with weldaVo objects
    /// </summary>
    internal class WeldaVoHelper
    {
        private LogManager m_LogManager;

        public WeldaVoHelper()
        {
            try
            {
                m_LogManager = LogManager.GetInstance();
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "Constructor Err : " + Ex.Message, "WeldaVoHelper");
            }
        }

        /// <summary>
        /// This function returns the database object, which is used to query metaadata fields and doctypes.
        /// </summary>
        /// <param name="objDestination">objDestination - Folder / Folder shortcut / weldaVo database</param>
        /// <param name="imDestinationType">imDestinationType</param>
        /// <returns>weldaVo DB Object</returns>
        public IManDatabase GetTargetDatabase(IManObject objDestination, imObjectType imDestinationType)
        {
            IManDatabase objTargetDatabase = null;
            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "GetTargetDatabase called", "WeldaVoHelper");
                // A database destination is its own target. Any other type is probed as a document
                // folder, then a folder shortcut, then a workspace, and the first match supplies
                // its Database; an object matching none, including null, gives null.
                switch (imDestinationType)
                {
                    case imObjectType.imTypeDatabase:
                        objTargetDatabase = objDestination as IManDatabase;
                        break;
                    default:
                        IManDocumentFolder objFolder;

                        objFolder = objDestination as IManDocumentFolder;
                        if (objFolder != null)
                        {
                            objTargetDatabase = objFolder.Database;
                        }
                        else
                        {
                            IManFolderShortcut objFolderShortCut;
                            objFolderShortCut = objDestination as IManFolderShortcut;
                            if (objFolderShortCut != null)
                            {
                                objTargetDatabase = objFolderShortCut.Database;
                            }
                            else
                            {
                                IManWorkspace objWorkSpace;
                                objWorkSpace = objDestination as IManWorkspace;
                                if (objWorkSpace != null)
                                {
                                    objTargetDatabase = objWorkSpace.Database;
                                }
                            }
                        }
                        break;
                }
                return objTargetDatabase;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetTargetDatabase Err : " + Ex.Message, "WeldaVoHelper");
                return null;
            }
        }

        /// <summary>
        /// This function returns the type of the destination- workspace/Folder
        /// </summary>
        /// <param name="iManDestination">Destination Folder</param>
        /// <returns>imObjectType</returns>
        public imObjectType GetDestinationType(IManObject iManDestination)
        {
            imObjectType imDestinationType = imObjectType.imTypeNone;
            try
            {
                // The database check comes first, and only two types are recognised; anything else
                // returns imTypeNone. A null object throws on ObjectType, which the catch also
                // turns into imTypeNone.
                if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeDatabase))
                {
                    imDestinationType = imObjectType.imTypeDatabase;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeFolder))
                {
                    imDestinationType = imObjectType.imTypeFolder;
                }
                return imDestinationType;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetDestinationType Err : " + Ex.Message, "WeldaVoHelper");
                return imObjectType.imTypeNone;
            }
        }

        /// <summary>
        /// This function returns the location to file the current email
        /// </summary>
        /// <param name="iManDestinationObject">Destination Object which might be a shortcut</param>
        /// <returns>Folder object. Even if the Destination object is a folder shortcut</returns>
        public IManObject ConvertFolderShortcut(IManObject iManDestinationObject)
        {
            IManFolderShortcut objFolderShortcut = null;
            try
            {
                // Objects that are not folder shortcuts pass through unchanged. For a shortcut the
                // parameter is cleared first. An offline shortcut, or one whose Resolve returns
                // null, therefore comes back as null and is logged rather than being returned as
                // the shortcut itself.
                if (iManDestinationObject.ObjectType.SupportsType(imObjectType.imTypeFolderShortcut))
                {
                    objFolderShortcut = (IManFolderShortcut)iManDestinationObject;
                    iManDestinationObject = null;
                    if (!objFolderShortcut.Offline)
                    {
                        iManDestinationObject = objFolderShortcut.Resolve();
                    }
                }
                if (iManDestinationObject == null)
                {
                    m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "Unable to retrieve folder from shortcut", "WeldaVoHelper");
                }
                return iManDestinationObject;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "ConvertFolderShortcut Err : " + Ex.Message, "WeldaVoHelper");
                return null;
            }
            finally
            {
                objFolderShortcut = null;
            }
        }

        /// <summary>
        /// This function extracts database object from the IManSession object.
        /// </summary>
        /// <param name="iManObject">iManObject object</param>
        /// <returns>DB Object</returns>
        public IManObject ConvertSessionToDatabase(IManObject iManObject)
        {
            IManObject objDatabase = null;
            try
            {
                objDatabase = iManObject;
                // Only a session is replaced, by its PreferredDatabase; any other object is
                // returned as given. Null input throws on ObjectType and yields null.
                if (iManObject.ObjectType.SupportsType(imObjectType.imTypeSession))
                {
                    objDatabase = ((IManSession)iManObject).PreferredDatabase;
                }
                return objDatabase;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "ConvertSessionToDatabase Err : " + Ex.Message, "WeldaVoHelper");
                return null;
            }
        }

        /// <summary>
        /// Returns iManReturnedDoc when its stored receive date matches the mail item's
        /// ReceiveDate, otherwise null. The attribute is read by the ID passed in
        /// nReceiveDateFieldMapping, so the caller picks which profile field holds the date. If the
        /// attribute is not a DateTime, including when it is null, the unboxing cast throws and the
        /// method returns null after logging.
        /// </summary>
        public IManDocument CompareReceiveTime(ref IManDocument iManReturnedDoc, ref MailItem objMailItem, int nReceiveDateFieldMapping)
        {
            IManDocument objRemalingInDocList = null;
            try
            {
                DateTime objCurrDocReceiveTime = (DateTime)iManReturnedDoc.GetAttributeByID((imProfileAttributeID)nReceiveDateFieldMapping);
                // The difference is mail minus document. For example, mail at 10:00:03 against a
                // stored 10:00:00 gives 3 seconds and matches; against 10:00:09 it gives -6, whose
                // absolute value 6 fails.
                TimeSpan objTimeDiff = objMailItem.ReceiveDate - objCurrDocReceiveTime;
                // The total difference is compared in either direction, so only dates within
                // 5 seconds of the mail count as matching.
                if (Math.Abs(objTimeDiff.TotalSeconds) < 5)
                {
                    objRemalingInDocList = iManReturnedDoc;
                }
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "CompareReceiveTime Err : " + Ex.Message, "WeldaVoHelper");
            }
            return objRemalingInDocList;
        }

        /// <summary>
        /// This function files a given content to the specified folder
        /// </summary>
        /// <param name="iManDoc">iManContent : weldaVo document to file</param>
        /// <param name="iManFolder">iManFolder: Folder/Folder shortcut where the email is to be filed</param>
        /// <returns>null</returns>
        public object AddDocToFolder(IManContent iManDoc, IManFolder iManFolder)
        {
            object objDocAdded = null;
            IManDocument objIManDocument = null;
            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "AddDocToFolder called", "WeldaVoHelper");
                // A document folder gets a reference to the existing document, and a top-level
                // folder shortcut gets a new content shortcut to it. Any other folder type is left
                // unchanged without logging. The result is null on every path, so success and
                // failure show only in the log.
                if (iManFolder.ObjectType.SupportsType(imObjectType.imTypeDocumentFolder))
                {
                    IManDocumentFolder objDocFolder;
                    IManDocuments iManDocuments;

                    objDocFolder = (IManDocumentFolder)iManFolder;
                    // Contents is cast to IManDocuments; contents of another type make the cast
                    // throw into the catch.
                    iManDocuments = (IManDocuments)iManFolder.Contents;

                    objIManDocument = (IManDocument)iManDoc;
                    iManDocuments.AddDocumentReference(objIManDocument);
                }
                else if (iManFolder.ObjectType.SupportsType(imObjectType.imTypeTopLevelFolderShortcut))
                {
                    IManContentShortcuts objContentShortcuts;
                    objContentShortcuts = (IManContentShortcuts)iManFolder.Contents;
                    // The content must be IManProfiledContent; otherwise the cast throws, and the
                    // catch logs it and returns null.
                    objContentShortcuts.AddNewContentShortcut((IManProfiledContent)iManDoc);
                }

                objIManDocument = null;
                return objDocAdded;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "AddDocToFolder Err : " + Ex.Message, "WeldaVoHelper");
                return null;
            }
        }

        /// <summary>
        /// This function returns the default values for doctype and author for the specified folder
        /// </summary>
        /// <param name="iManFolder">Folder Object</param>
        /// <param name="imProfileAttributeID">imProfileAttributeID</param>
        /// <returns>value</returns>
        public string GetValueFromFolderProfile(IManFolder iManFolder, imProfileAttributeID imProfileAttributeID)
        {
            string strvalue = string.Empty;
            IManAdditionalProperty objAdditionalProperty = null;
            try
            {
                // The property name is built from the enum member's name, so a member named X is
                // looked up as iMan___X; a missing property gives an empty string.
                objAdditionalProperty = iManFolder.AdditionalProperties.ItemByName("iMan___" + imProfileAttributeID.ToString());
                if (objAdditionalProperty != null)
                {
                    strvalue = objAdditionalProperty.Value;
                }
                objAdditionalProperty = null;
                return strvalue;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetValueFromFolderProfile Err : " + Ex.Message, "WeldaVoHelper");
                return string.Empty;
            }
        }

        /// <summary>
        /// This function checks if the specified folder is Work Space folder
        /// </summary>
        /// <param name="iManFolder">iManFolder object</param>
        /// <returns>true/false</returns>
        public bool IsWorkSpaceFolder(IManFolder iManFolder)
        {
            bool bIsWorkspace = false;
            // There is no try block here, so a null folder or a failing Workspace read throws to
            // the caller instead of being logged.
            if (iManFolder.Workspace != null)
            {
                bIsWorkspace = true;
            }
            return bIsWorkspace;
        }

        /// <summary>
        /// This function returns the folder id
        /// </summary>
        /// <param name="iManDestination">Folder Object</param>
        /// <returns>FolderId</returns>
        public int GetFolderID(IManFolder iManDestination)
        {
            // Also unguarded: a null folder throws to the caller.
            return iManDestination.FolderID;
        }

        /// <summary>
        /// This function returns the duplicate detection type value
        /// </summary>
        /// <param name="objDestination">Destination Object</param>
        /// <returns>Duplicate Detection Type</returns>
        public int GetDupDetectionType(ref Destination objDestination)
        {
            int nDupDetectionType = 0;
            IManAdditionalProperty objIManAdditionalProperty = null;
            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "GetDupDetectionType called", "WeldaVoHelper");
                // GetSession returns null for types other than database, folder and view, and
                // dereferencing that null throws; the catch then returns 0, the same value as a
                // missing setting.
                objIManAdditionalProperty = GetSession(objDestination.DestinationObject, objDestination.DestinationType).ConfigurationData.ItemByName("Duplicate Detection Type");
                if (objIManAdditionalProperty != null)
                {
                    // Convert.ToInt32 throws on a non-numeric value, which also ends in 0, so 0
                    // stands for unset, unreadable and an actual zero alike.
                    nDupDetectionType = Convert.ToInt32(objIManAdditionalProperty.Value);
                }
                objIManAdditionalProperty = null;
                return nDupDetectionType;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetDupDetectionType Err : " + Ex.Message, "WeldaVoHelper");
                return 0;
            }
        }

        /// <summary>
        /// This function returns the session to the corresponding Destination object 
        /// </summary>
        /// <param name="iManDestination">Destination Folder</param>
        /// <param name="imDestinationType">Destination Object Type</param>
        /// <returns>iManSession</returns>
        private IManSession GetSession(IManObject iManDestination, imObjectType imDestinationType)
        {
            IManSession objIManSession = null;
            try
            {
                // A database supplies its session directly; folders and views go through their
                // database. The cast assumes the type matches the object, so a mismatched pair
                // throws into the catch and gives null, as does any other type.
                switch (imDestinationType)
                {
                    case imObjectType.imTypeDatabase:
                        objIManSession = ((IManDatabase)iManDestination).Session;
                        break;
                    case imObjectType.imTypeFolder:
                    case imObjectType.imTypeView:
                        objIManSession = ((IManFolder)iManDestination).Database.Session;
                        break;
                }
                return objIManSession;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetSession Err : " + Ex.Message, "WeldaVoHelper");
                return null;
            }
        }
    }
}
