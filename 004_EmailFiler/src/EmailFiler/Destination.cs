/*
 * Turns a filing target chosen in the document-management tree into the values the filer needs,
 * and keeps them for later reads. SetDestination passes the object through WeldaVoHelper: a folder
 * shortcut is resolved to its folder, then a session is replaced by its preferred database. From
 * the result it computes the destination type, target database, display name and subtype. Those
 * results go into private fields that only SetDestination writes and that read-only properties
 * expose, so until it runs the properties return 0, empty strings or null. FolderId and
 * LoggedInUserId derive their values from the stored fields on each read.
 */
namespace EmailFiler
{
    using System;
    using System.Windows.Forms;
    using EmailFiler.EmailFilerRes;
    using Com.Jaldenex.WorkSite.weldaVo;

    // This class instantiates the selected Destination type- Database/Folder/FolderShortcut

    public class Destination
    {
        /// <summary>
        /// Stores the imObjectType chosen by GetDestinationSubType as an int; it is imTypeNone when
        /// none of the checked types match.
        /// </summary>
        private int m_nDestinationSubType;
        private string m_strDestinationName = string.Empty;
        private WeldaVoHelper m_WeldaVoHelper;
        private LogManager m_LogManager;
        /// <summary>
        /// Holds only imTypeDatabase, imTypeFolder or imTypeNone, since GetDestinationType returns
        /// no other value.
        /// </summary>
        private imObjectType m_imDestinationType;
        private IManObject m_IManDestinationObject;
        private IManDatabase m_IManTargetDatabase;

        /// <summary>
        /// Destination Constructor
        /// </summary>
        public Destination()
        {
            m_LogManager = LogManager.GetInstance();
            m_WeldaVoHelper = new WeldaVoHelper();
        }

        /// <summary>
        /// This property sets the destination
        /// </summary>
        /// <param name="iManDestination">iManDestination</param>
        /// <returns>true if sucess, else failure</returns>
        public bool SetDestination(IManObject iManDestination)
        {
            IManObject objIManDestination = null;
            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "SetDestination called", "Destination");

                // Order matters: a shortcut is resolved to its folder before the session check,
                // and each later step reads the converted object. An offline or unresolvable
                // shortcut yields null here.
                objIManDestination = m_WeldaVoHelper.ConvertFolderShortcut(iManDestination);
                objIManDestination = m_WeldaVoHelper.ConvertSessionToDatabase(objIManDestination);

                // Fields are set in this order because the next two lines read DestinationObject
                // and DestinationType, which return the fields just assigned. The helpers catch
                // their own errors and return null or imTypeNone, so a failed step usually leaves
                // those values in the fields instead of reaching the catch below. A true result
                // therefore does not by itself mean DestinationObject is non-null.
                m_IManDestinationObject = objIManDestination;
                m_imDestinationType = m_WeldaVoHelper.GetDestinationType(DestinationObject);
                m_IManTargetDatabase = m_WeldaVoHelper.GetTargetDatabase(DestinationObject, DestinationType);
                m_strDestinationName = GetDestinationName(ref objIManDestination, m_imDestinationType);
                m_nDestinationSubType = (int)GetDestinationSubType(DestinationObject);

                objIManDestination = null;
                return true;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "SetDestination Err : " + Ex.Message, "Destination");
                return false;
            }
        }

        /// <summary>
        /// This function gets the destination name
        /// </summary>
        /// <param name="iManDestination">iManDestination object</param>
        /// <param name="imObjType">imObjectType</param>
        /// <returns>Destination Name</returns>
        private string GetDestinationName(ref IManObject iManDestination, imObjectType imObjType)
        {
            string strDestinationName = string.Empty;
            try
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_DEBUG, "GetDestinationName called", "Destination");

                // Only databases and folders have a name read; any other type, including
                // imTypeNone, leaves the name empty. A failed cast is caught below and also gives
                // an empty name.
                switch (imObjType)
                {
                    case imObjectType.imTypeDatabase:
                        strDestinationName = ((IManDatabase)iManDestination).Name;
                        break;
                    case imObjectType.imTypeFolder:
                        strDestinationName = ((IManFolder)iManDestination).Name;
                        break;
                }
                return strDestinationName;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetDestinationName Err : " + Ex.Message, "Destination");
                return string.Empty;
            }
        }

        /// <summary>
        /// This function return the sub type for the destination.
        /// i.e if its telephonetic WorkSpace, Matter WorkSpace, Folder, ofav folder, dyn query folder, etc.
        /// </summary>
        /// <param name="iManDestination">iManDestination object</param>
        /// <returns>imObjectType</returns>
        private imObjectType GetDestinationSubType(IManObject iManDestination)
        {
            try
            {
                imObjectType imDestinationSubType = imObjectType.imTypeNone;

                // The checks run in a fixed order and the first supported type wins, so an object
                // that supports several listed types reports the earliest one; for example, one
                // supporting both imTypeDocumentFolder and imTypeWorkspace reports
                // imTypeDocumentFolder. A null object makes ObjectType throw, which the catch
                // turns into imTypeNone.
                if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeDatabase))
                {
                    imDestinationSubType = imObjectType.imTypeDatabase;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeDocumentFolder))
                {
                    imDestinationSubType = imObjectType.imTypeDocumentFolder;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeView))
                {
                    imDestinationSubType = imObjectType.imTypeView;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeWorkspace))
                {
                    imDestinationSubType = imObjectType.imTypeWorkspace;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeTopLevelFolderShortcut))
                {
                    imDestinationSubType = imObjectType.imTypeTopLevelFolderShortcut;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeShortcutFolder))
                {
                    imDestinationSubType = imObjectType.imTypeShortcutFolder;
                }
                else if (iManDestination.ObjectType.SupportsType(imObjectType.imTypeFolderShortcut))
                {
                    imDestinationSubType = imObjectType.imTypeFolderShortcut;
                }

                return imDestinationSubType;
            }
            catch (Exception Ex)
            {
                m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "GetDestinationSubType Err : " + Ex.Message, "Destination");
                return imObjectType.imTypeNone;
            }
        }

        /// <summary>
        /// This property returns the destination sub type
        /// </summary>
        public int DestinationSubType
        {
            get
            {
                return m_nDestinationSubType;
            }
        }

        /// <summary>
        /// This property returns the Destination Folder Name
        /// </summary>
        public string DestinationName
        {
            get
            {
                return m_strDestinationName;
            }
        }

        /// <summary>
        /// This property returns the targeted Database
        /// </summary>
        public IManDatabase TargetDatabase
        {
            get
            {
                return m_IManTargetDatabase;
            }
        }

        /// <summary>
        /// This property returns the Destination Type
        /// </summary>
        public imObjectType DestinationType
        {
            get
            {
                return m_imDestinationType;
            }
        }

        /// <summary>
        /// This property returns the destination folder
        /// </summary>
        public IManObject DestinationObject
        {
            get
            {
                return m_IManDestinationObject;
            }
        }

        /// <summary>
        /// This property returns the destination folder ID
        /// </summary>
        public int FolderId
        {
            get
            {
                int nFolderId = 0;
                // Only a folder destination has an ID. Databases, imTypeNone and objects that are
                // not IManFolder all give 0, so 0 cannot be told apart from a missing folder.
                if ((imObjectType.imTypeFolder == DestinationType))
                {
                    IManFolder objFolder = DestinationObject as IManFolder;
                    if (objFolder != null)
                    {
                        nFolderId = objFolder.FolderID;
                    }
                }
                return nFolderId;
            }
        }

        /// <summary>
        /// Reads the user ID from the target database's session on each access. It is empty when no
        /// database was resolved or when reading the session fails; the failure is logged without
        /// its exception details.
        /// </summary>
        public string LoggedInUserId
        {
            get
            {
                var strOutput = string.Empty;

                try
                {
                    if (TargetDatabase != null)
                    {
                        strOutput = TargetDatabase.Session.UserID;
                    }
                }
                catch
                {
                    m_LogManager.Add((int)LogManager.LogLevel.LOG_ERROR, "Exception: Could not get logged in userid", "Destination.LoggedInUserId");
                }

                return strOutput;
            }
        }
    }
}
