/*
 * Queues one mail item for filing on the server instead of in the client. SubmitFilingRequest gets
 * a filing request from the destination's database and fills in the item's identifiers, the target
 * folder, the user and extra "name=value" properties. It then applies registry profile defaults
 * and the author, and commits with Update. The constructor captures the destination, registry,
 * logger and the move-or-save, private and docket choices, and every submission shares them.
 * SetProfile walks the nID table to turn registry default strings into typed profile attributes,
 * while GetAuthor picks the author from the destination folder's profile, then the registry.
 * Failures are logged and reported as a false result, not thrown.
 */
using System;
using weldaVo = Com.Jaldenex.WorkSite.weldaVo;

namespace EmailFiler.EmailFiler
{
    /// <summary>
    /// Class for setting the Filing Request for Server Side Filing.
    /// This is only required for using separate mailboxes
    /// </summary>
    public class ServerSideFilingHandler
    {
        #region Private Member Variables
        /// <summary>
        /// Receives every diagnostic; failures in this class are logged here rather than thrown to
        /// the caller.
        /// </summary>
        private LogManager m_oLog = null;
        /// <summary>
        /// Move or save, fixed in the constructor from IsMoveOperation and copied onto each
        /// request's Operation.
        /// </summary>
        private weldaVo.EMOperation m_OperationType;
        /// <summary>
        /// Supplies the target database, folder id, destination object and logged-in user id for
        /// every request.
        /// </summary>
        private Destination m_oDestination = null;
        /// <summary>
        /// True when the caller asked for private filing or the registry forces it; adds
        /// profile-shareaccess=private to each request.
        /// </summary>
        private Boolean m_bFileAsPrivate = false;
        /// <summary>
        /// Source of the per-attribute email profile defaults and the author default.
        /// </summary>
        private RegistryManager m_oRegistry = null;
        private weldaVo.IManDatabase m_oIManDB = null;
        private weldaVo.IManSession m_oIManSession = null;
        /// <summary>
        /// When true, each request also gets PR_CUSTOM25=TRUE in its other properties.
        /// </summary>
        private Boolean m_bIsDocket = false;
        #endregion

        #region Types
        /// <summary>
        /// Value type of a table entry; SetProfile passes Text as a string, Long through int
        /// parsing, Bool from "Y", Date through DateTime.Parse, and does not apply Combo entries.
        /// </summary>
        public enum CtrlType
        {
            nrtText = 0,
            nrtLong,
            nrtBool,
            nrtDate,
            nrtCombo
        };

        /// <summary>
        /// One row of the nID table, tying a DlgResources control id to a profile attribute and a
        /// value type; SetProfile uses ctrlID, attrID and ctrlType.
        /// </summary>
        public struct XItem
        {
            public long ctrlID;
            public weldaVo.AttributeID attrID;
            public long ctrlRelated;
            public CtrlType ctrlType;
            public Boolean enableFlag;
        };

        /// <summary>
        /// Profile default table. Each ctrlID, as a decimal string, is the registry key of a
        /// default, and attrID is the attribute it sets. The database entry at index 0 is skipped
        /// by SetProfile's loop, and the default-security entry is skipped as a Combo, so neither
        /// comes from the registry.
        /// </summary>
        private XItem[] nID = new XItem[]{
        new XItem(){ctrlID =DlgResources.CDATABASE ,attrID =weldaVo.AttributeID.imProfileDatabase ,ctrlRelated=0,ctrlType =CtrlType.nrtCombo,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CDOCNAME ,attrID =weldaVo.AttributeID.imProfileDescription ,ctrlRelated=0,ctrlType =CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CALIAS ,attrID =weldaVo.AttributeID.imProfileName ,ctrlRelated=0,ctrlType =CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CAUTHOR ,attrID =weldaVo.AttributeID.imProfileAuthor ,ctrlRelated=DlgResources.NEWDOC_AUTHOR_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.COP ,attrID =weldaVo.AttributeID.imProfileOperator ,ctrlRelated=DlgResources.NEWDOC_OP_DESCRPT,ctrlType =CtrlType.
        nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CDOCTYPE,attrID =weldaVo.AttributeID.imProfileType,ctrlRelated=DlgResources.NEWDOC_TYPE_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CCLASS ,attrID =weldaVo.AttributeID.imProfileClass ,ctrlRelated=DlgResources.NEWDOC_CLASS_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.SUBCLASS ,attrID =weldaVo.AttributeID.imProfileSubclass ,ctrlRelated=DlgResources.SUBCLASS_DESCRIPTION,ctrlType =
        CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CCUSTOM1 ,attrID =weldaVo.AttributeID.imProfileCustom1 ,ctrlRelated=DlgResources.NEWDOC_CLIENT_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.CCUSTOM2 ,attrID =weldaVo.AttributeID.imProfileCustom2 ,ctrlRelated=DlgResources.NEWDOC_MATTER_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.CCUSTOM3 ,attrID =weldaVo.AttributeID.imProfileCustom3 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM3_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.CCUSTOM4 ,attrID =weldaVo.AttributeID.imProfileCustom4 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM4_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC5 ,attrID =weldaVo.AttributeID.imProfileCustom5 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM5_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC6 ,attrID =weldaVo.AttributeID.imProfileCustom6 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM6_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC7 ,attrID =weldaVo.AttributeID.imProfileCustom7 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM7_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC8 ,attrID =weldaVo.AttributeID.imProfileCustom8 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM8_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC9 ,attrID =weldaVo.AttributeID.imProfileCustom9 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM9_DESCRPT ,ctrlType =CtrlType.
        nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC10 ,attrID =weldaVo.AttributeID.imProfileCustom10 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM10_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC11 ,attrID =weldaVo.AttributeID.imProfileCustom11 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM11_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC12 ,attrID =weldaVo.AttributeID.imProfileCustom12 ,ctrlRelated=DlgResources.NEWDOC_CUSTOM12_DESCRPT,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC13 ,attrID =weldaVo.AttributeID.imProfileCustom13 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC14 ,attrID =weldaVo.AttributeID.imProfileCustom14 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC15 ,attrID =weldaVo.AttributeID.imProfileCustom15 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC16 ,attrID =weldaVo.AttributeID.imProfileCustom16 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.PRACTICE ,attrID =weldaVo.AttributeID.imProfileCustom29 ,ctrlRelated=DlgResources.PRACTICE_DESCRIPTION,ctrlType =
        CtrlType.nrtText,enableFlag =true },
        new XItem(){ctrlID =DlgResources.SUBPRACTICE ,attrID =weldaVo.AttributeID.imProfileCustom30 ,ctrlRelated=DlgResources.SUBPRACTICE_DESCRIPTION,ctrlType =
        CtrlType.nrtText,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EDEFAULTSECURITY ,attrID =weldaVo.AttributeID.imProfileDefaultSecurity,ctrlRelated=0 ,ctrlType =CtrlType.nrtCombo,
            enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC17 ,attrID =weldaVo.AttributeID.imProfileCustom17 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtLong,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC18 ,attrID =weldaVo.AttributeID.imProfileCustom18 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtLong,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC19 ,attrID =weldaVo.AttributeID.imProfileCustom19 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtLong,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC20 ,attrID =weldaVo.AttributeID.imProfileCustom20 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtLong,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC25 ,attrID =weldaVo.AttributeID.imProfileCustom25 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtBool,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC26 ,attrID =weldaVo.AttributeID.imProfileCustom26 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtBool,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC27 ,attrID =weldaVo.AttributeID.imProfileCustom27 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtBool,enableFlag =true},
        new XItem(){ctrlID =DlgResources.EC28 ,attrID =weldaVo.AttributeID.imProfileCustom28 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtBool,enableFlag =true},
        new XItem(){ctrlID =DlgResources.QCFR21 ,attrID =weldaVo.AttributeID.imProfileCustom21 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtDate,enableFlag =true},
        new XItem(){ctrlID =DlgResources.QCTO21 ,attrID =weldaVo.AttributeID.imProfileCustom22 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtDate,enableFlag =true},
        new XItem(){ctrlID =DlgResources.QCFR22 ,attrID =weldaVo.AttributeID.imProfileCustom23 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtDate,enableFlag =true},
        new XItem(){ctrlID =DlgResources.QCTO22,attrID =weldaVo.AttributeID.imProfileCustom24 ,ctrlRelated=0 ,ctrlType =CtrlType.nrtDate,enableFlag =true}};

        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor to initialise common variables
        /// </summary>
        /// <param name="oDestination"></param>
        /// <param name="oRegistry"></param>
        /// <param name="oLog"></param>
        /// <param name="IsMoveOperation"></param>
        public ServerSideFilingHandler(ref Destination oDestination, ref RegistryManager oRegistry, ref LogManager oLog, Boolean IsMoveOperation, Boolean FileAsPrivate, Boolean IsDocket)
        {
            m_oLog = oLog;
            m_OperationType = IsMoveOperation ? weldaVo.EMOperation.EMOperationMove : weldaVo.EMOperation.EMOperationSave;
            m_oDestination = oDestination;
            m_oRegistry = oRegistry;
            // Either source makes the filing private; a false argument cannot turn off the
            // registry setting.
            m_bFileAsPrivate = (FileAsPrivate || m_oRegistry.AlwaysPrivateForEmails);
            // Dereferences oDestination and its database here, so both must be non-null when the
            // handler is built.
            m_oIManDB = m_oDestination.TargetDatabase;
            m_oIManSession = m_oIManDB.Session;
            m_bIsDocket = IsDocket;
        }
        /// <summary>
        /// Submits the email for filing. It creates a filing request and submits it to the IScheduleQ
        /// </summary>
        /// <param name="oItem"></param>
        public Boolean SubmitFilingRequest(ref MailItem oItem)
        {
            // Stays false unless every step through Update succeeds; the caller learns of failure
            // only from this value and the log.
            Boolean IsSuccess = false;
            weldaVo.IManDatabaseEM oDatabaseEM = null;
            weldaVo.IEMFilingRequest oFilingRequest = null;
            weldaVo.ManStrings otherProperties = null;
            try
            {
                // Each check below logs its own error and falls through to return false, so the
                // log shows which step stopped the request.
                if (oItem == null)
                    m_oLog.Add((int)imanErrorLevel.imanError, "MailItem parameter is invalid", "ServerSideFilingHandler.SubmitFilingRequest");
                else if (m_oDestination == null)
                    m_oLog.Add((int)imanErrorLevel.imanError, "Destination parameter is invalid", "ServerSideFilingHandler.SubmitFilingRequest");
                else
                {
                    // The target database must also expose the email-management interface; if it
                    // does not, the cast gives null and no request is created.
                    oDatabaseEM = m_oDestination.TargetDatabase as weldaVo.IManDatabaseEM;
                    if (oDatabaseEM == null)
                        m_oLog.Add((int)imanErrorLevel.imanError, "IManDatabaseEM object is invalid", "ServerSideFilingHandler.SubmitFilingRequest");
                    else
                    {
                        oFilingRequest = oDatabaseEM.CreateFilingRequest();
                        if (oFilingRequest == null)
                            m_oLog.Add((int)imanErrorLevel.imanError, "Failed to create new FilinRequest object", "ServerSideFilingHandler.SubmitFilingRequest");
                        else
                        {
                            // A null or empty result is logged as no valid user for the mailbox
                            // and ends the submission; otherwise it becomes the request's UserID
                            // and the fallback author.
                            string sValidatedUserId = MailboxOwnerValidator.Validate(ref oItem, m_oDestination);
                            if (string.IsNullOrEmpty(sValidatedUserId))
                                m_oLog.Add((int)imanErrorLevel.imanError, "Could not get valid WorkSite user for mailbox", "ServerSideFilingHandler.SubmitFilingRequest");
                            else
                            {
                                // Folder or registry default first; when neither yields one, the
                                // mailbox user id from above is used.
                                string sAuthor = GetAuthor(ref oItem);
                                if (string.IsNullOrEmpty(sAuthor))
                                {
                                    sAuthor = sValidatedUserId;
                                }
                                if (string.IsNullOrEmpty(sAuthor))
                                    m_oLog.Add((int)imanErrorLevel.imanError, "Failed to get author", "ServerSideFilingHandler.SubmitFilingRequest");
                                else
                                {
                                    // A new request, queued with no retries; the item is
                                    // identified by its entry id, parent folder entry id and store
                                    // id.
                                    oFilingRequest.RequestType = weldaVo.EMFilingRequestType.EMRequestNew;
                                    oFilingRequest.ClientType = weldaVo.EMClientType.EMClientWDM;
                                    oFilingRequest.FolderID = m_oDestination.FolderId;
                                    oFilingRequest.RetryCount = 0;
                                    oFilingRequest.EMObjectID = oItem.EntryID;
                                    oFilingRequest.EMFolder = oItem.ParentFolderEntryId;
                                    oFilingRequest.Mailbox = oItem.StoreID;
                                    oFilingRequest.StatusCode = weldaVo.EMRequestStatus.EMRequestQueued;
                                    oFilingRequest.Operation = m_OperationType;
                                    oFilingRequest.UserID = sValidatedUserId;
                                    // Extra properties are added as "name=value" strings; the
                                    // search key and operator are always added, the docket and
                                    // private flags only when set.
                                    otherProperties = oFilingRequest.OtherProperties;
                                    if (otherProperties == null)
                                        m_oLog.Add((int)imanErrorLevel.imanError, "Failed to get OtherProperties object", "ServerSideFilingHandler.SubmitFilingRequest");
                                    else
                                    {
                                        otherProperties.Add("email-searchkey=" + oItem.SearchKey);
                                        otherProperties.Add("PR_OPERATOR=" + m_oDestination.LoggedInUserId);
                                        if (m_bIsDocket)
                                            otherProperties.Add("PR_CUSTOM25=TRUE");
                                        if (m_bFileAsPrivate)
                                            otherProperties.Add("profile-shareaccess=private");

                                        m_oLog.Add((int)imanErrorLevel.imanAll, "Adding XGuid as Internet Header", "ServerSideFilingHandler.SubmitFilingRequest");
                                        // AddXGuidHeader runs before XGUID is read, and the GUID
                                        // is sent upper-cased, so lowercase hex digits become
                                        // capitals.
                                        oItem.AddXGuidHeader();
                                       
                                        m_oLog.Add((int)imanErrorLevel.imanAll, "##Adding PR_X-AUTN-GUID into OtherProperties...\nPR_X-AUTN-GUID:- " + oItem.XGUID.ToString().ToUpper(), "ServerSideFilingHandler.SubmitFilingRequest");
                                        if (otherProperties != null)
                                        {
                                            otherProperties.Add("PR_X-AUTN-GUID=" + oItem.XGUID.ToString().ToUpper());          
                                        }
                                        // Registry defaults go in first and the chosen author
                                        // after them; Update comes last so the request is
                                        // committed with every field and property in place.
                                        SetProfile(ref oFilingRequest);
                                        oFilingRequest.Profile.SetAttributeByID(weldaVo.imProfileAttributeID.imProfileAuthor, sAuthor);
                                        oFilingRequest.Update();
                                        // Reached only when Update returned without throwing.
                                        IsSuccess = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any COM, parsing or null failure on the way lands here with IsSuccess still
                // false; the message and stack trace go to the log as an error.
                m_oLog.Add((int)imanErrorLevel.imanError, "Exception: " + ex.Message + ex.StackTrace, "ServerSideFilingHandler.SubmitFilingRequest");
            }
            finally
            {
                // Releases the COM objects obtained in this call on every path, including after an
                // exception; ones never created are still null and are skipped.
                if (oDatabaseEM != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oDatabaseEM);
                    oDatabaseEM = null;
                }
                if (oFilingRequest != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oFilingRequest);
                    oFilingRequest = null;
                }
                if (otherProperties != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(otherProperties);
                    otherProperties = null;
                }
            }
            return IsSuccess;
        }
        /// <summary>
        /// Copies registry email profile defaults onto the request's profile, converting each by
        /// its table type. Any exception, such as an unparsable date, is logged and ends the loop,
        /// so entries after it get no default.
        /// </summary>
        private void SetProfile(ref weldaVo.IEMFilingRequest oFilingRequest)
        {
            try
            {
                int iSize = nID.Length;

                // Starting at 1 skips the database entry at index 0.
                for (int i = 1; i < iSize; i++)
                {
                    // Combo entries fall outside this test and are never set from the registry.
                    if ((nID[i].ctrlType == CtrlType.nrtText)
                        || (nID[i].ctrlType == CtrlType.nrtDate)
                        || (nID[i].ctrlType == CtrlType.nrtLong)
                        || (nID[i].ctrlType == CtrlType.nrtBool))
                    {

                        string sName = nID[i].ctrlID.ToString();
                        // Keyed by the control id's decimal text; for example, a ctrlID of 1005
                        // would be looked up as "1005".
                        string sValue = m_oRegistry.QueryDefaultEmailProp(sName);
                        // An empty default leaves the attribute untouched.
                        if (sValue.Length > 0)
                        {
                            if (nID[i].ctrlType == CtrlType.nrtDate)
                            {
                                // Parsed with the current culture; text that is not a date throws
                                // to the catch below and stops the remaining entries.
                                DateTime dt = DateTime.Parse(sValue);
                                // AttributeID is cast to imProfileAttributeID by its numeric
                                // value, so the two enums must agree on the numbers.
                                SetProfileAttribute(ref oFilingRequest, (weldaVo.imProfileAttributeID)nID[i].attrID, (object)dt);
                            }
                            else if (nID[i].ctrlType == CtrlType.nrtBool)
                            {
                                // True only for "y" or "Y".
                                SetProfileAttribute(ref oFilingRequest, (weldaVo.imProfileAttributeID)nID[i].attrID, (object)ConvertStringToBool(sValue));
                            }
                            else if (nID[i].ctrlType == CtrlType.nrtLong)
                            {
                                // Text that does not parse becomes 0, and that 0 is still set on
                                // the profile.
                                SetProfileAttribute(ref oFilingRequest, (weldaVo.imProfileAttributeID)nID[i].attrID, (object)ConvertStringToInt(sValue));
                            }
                            else if (nID[i].attrID != weldaVo.AttributeID.imProfileAuthor)
                            {
                                // Text defaults other than author; SubmitFilingRequest sets the
                                // author after this method returns.
                                SetProfileAttribute(ref oFilingRequest, (weldaVo.imProfileAttributeID)nID[i].attrID, (object)sValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_oLog.Add((int)imanErrorLevel.imanError, ex.Message, "cServerSideFilingHandler.LoadDefaultNewProfile");
            }
        }
        /// <summary>
        /// Sets one profile attribute, logging the id and value first, so oValue must not be null;
        /// callers here pass a boxed DateTime, bool or int, or a non-empty string. A value the
        /// profile rejects is logged at imanAll and swallowed, so later defaults are still tried.
        /// </summary>
        private void SetProfileAttribute(ref weldaVo.IEMFilingRequest oFilingRequest, weldaVo.imProfileAttributeID lAttributeID, object oValue)
        {
            m_oLog.Add((int)imanErrorLevel.imanAll, "SetProfileAttribute " + lAttributeID.ToString() + ":" + oValue.ToString(), "cServerSideFilingHandler");
            try
            {
                oFilingRequest.Profile.SetAttributeByID(lAttributeID, oValue);
            }
            catch (Exception ex)
            {
                m_oLog.Add((int)imanErrorLevel.imanAll, ex.Message, "cServerSideFiling.SetProfileAttribute");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Chooses the author: the destination folder's author profile value, then the registry's
        /// email author default; %USERID% in either, in any case, becomes the logged-in user id.
        /// Returns empty when neither yields a value, or whatever was found before an exception.
        /// </summary>
        private String GetAuthor(ref MailItem oMailItem)
        {
            string sValue = string.Empty;
            try
            {
                // First check if there is a value set in the destination folder
                if(m_oDestination != null && m_oDestination.DestinationType == weldaVo.imObjectType.imTypeFolder)
                {
                    // Only for folder destinations; the cast relies on DestinationObject being an
                    // IManFolder for that type.
                    sValue = GetValueFromFolderProfile((weldaVo.IManFolder)m_oDestination.DestinationObject, weldaVo.imProfileAttributeID.imProfileAuthor);
                    m_oLog.Add((int)imanErrorLevel.imanAll, "Folder has default author set to " + sValue, "ServerSideFilingHandler.GetDefaultValue");
                    // Compared upper-cased, so "%userid%" also maps to the logged-in user.
                    if(sValue.ToUpper() == "%USERID%")
                    {
                        sValue = m_oDestination.LoggedInUserId;
                        m_oLog.Add((int)imanErrorLevel.imanAll, "Default author set to logged is user id: " + sValue, "ServerSideFilingHandler.GetDefaultValue");
                    }
                }

                // Empty here also covers a destination that is not a folder and a folder with no
                // author value.
                if(string.IsNullOrEmpty(sValue))
                {
                    m_oLog.Add((int)imanErrorLevel.imanAll, "Folder does not have default author set", "ServerSideFilingHandler.GetDefaultValue");
                    // The registry default is used only when the folder gave nothing; an empty
                    // registry value leaves the result empty.
                    if (m_oRegistry.AuthorEmailProfileDefault != "")
                    {
                        m_oLog.Add((int)imanErrorLevel.imanAll, "Email profile defaults have author set to " + m_oRegistry.AuthorEmailProfileDefault, "ServerSideFilingHandler.GetDefaultValue");
                        if (m_oRegistry.AuthorEmailProfileDefault.ToUpper() == "%USERID%")
                        {
                            sValue = m_oDestination.LoggedInUserId;
                            m_oLog.Add((int)imanErrorLevel.imanAll, "Email profile defaults has author set to %USERID%. Default Author = " + sValue, "ServerSideFilingHandler.GetDefaultValue");
                        }
                        else
                        {
                            sValue = m_oRegistry.AuthorEmailProfileDefault;
                            m_oLog.Add((int)imanErrorLevel.imanAll, "Email profile defaults has author set " + sValue, "ServerSideFilingHandler.GetDefaultValue");
                        }
                    }
                }

                m_oLog.Add((int)imanErrorLevel.imanAll, "Author = " + sValue, "ServerSideFilingHandler.GetDefaultValue");
            }
            catch( Exception ex)
            {
                // Logged at imanAll like the trace lines, not as an error; the caller then sees
                // whatever value was set before the failure.
                m_oLog.Add((int)imanErrorLevel.imanAll, "Exception: " + ex.Message + ex.StackTrace, "ServerSideFilingHandler.GetDefaultValue");
            }
            return sValue;
        }
        /// <summary>
        /// Reads a folder's stored profile value for one attribute from its additional properties,
        /// refreshed first; returns an empty string when the collection or the named property is
        /// missing.
        /// </summary>
        private String GetValueFromFolderProfile(weldaVo.IManFolder oFolder, weldaVo.imProfileAttributeID lAttributeID)
        {
            String sValue = "";
            //Force a refresh
            oFolder.AdditionalProperties.Refresh();

            //Get the AdditionalProperty object in the manFolder object
            weldaVo.IManAdditionalProperty oAddlProp = null;
            weldaVo.IManAdditionalProperties oAddlPropColln = oFolder.AdditionalProperties;
            if (oAddlPropColln != null)
            {
                // The property name is "iMan___" plus the attribute's numeric id; for example, an
                // attribute numbered 3 is looked up as "iMan___3".
                oAddlProp = oAddlPropColln.ItemByName("iMan___" + (int)lAttributeID);
                if (oAddlProp != null)
                {
                    sValue = oAddlProp.Value;
                }
            }
            return sValue;
        }
        /// <summary>
        /// Parses a registry default as int; on bad text or overflow it logs at imanAll and returns
        /// 0. For example, "42" gives 42 and "4x" gives 0.
        /// </summary>
        private int ConvertStringToInt(string sValue)
        {
            int iValue = 0;
            try
            {
                iValue = int.Parse(sValue);
            }
            catch (Exception ex)
            {
                m_oLog.Add((int)imanErrorLevel.imanAll, ex.Message, "cServerSideFilingHandler.LoadProfile.ConvertStringToInt");
            }
            return iValue;
        }
        private Boolean ConvertStringToBool(string sValue)
        {
            // Any case of "Y" gives true; "Yes", "TRUE" and "1" all give false.
            return sValue.ToUpper() == "Y";

        }
        #endregion
    }
}
