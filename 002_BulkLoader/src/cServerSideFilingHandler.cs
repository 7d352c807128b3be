/*
 * Queues mail items for server-side filing and then submits one filing request per queued item to
 * the target database. AddItemToProcess is called once per item. It reads the delegate mode from
 * the registry, captures the mailbox, parent folder and validated user from the first item, and
 * works out a default author. Through FinalizeItem it marks the item queued and records its keys.
 * SubmitFilingRequest later turns each recorded key into a request whose profile is filled from
 * the nID defaults table and the author. FinalizeBatch runs FinalizeItem over the current message
 * or selection without recording keys, and eLogOnly turns both queuing and submission into no-ops
 * that report success.
 */
using BulkLoader.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace BulkLoader
{
    class cServerSideFilingHandler
    {
        /// <summary>
        /// Numeric values of the EFSDelegate registry setting: 0 is eNothing, 1 is eLogOnly and 2
        /// is eReplaceAuthor. Under eNothing, items are queued and submitted, but no PR_OPERATOR
        /// property is added.
        /// </summary>
        private enum DelegateAction
        {
            eNothing,
            eLogOnly,
            eReplaceAuthor
        }

        /// <summary>
        /// Keys of the items that passed FinalizeItem in AddItemToProcess. SubmitFilingRequest
        /// reads them, and nothing in this class removes them.
        /// </summary>
        private List<EmailReqKeys> m_oItemsToProcess = new List<EmailReqKeys>();
        /// <summary>
        /// Stays empty until the first AddItemToProcess call. Its emptiness signals that mailbox,
        /// parent folder and user still need capturing, so those values come from the first item
        /// only.
        /// </summary>
        private string m_sStoreID = string.Empty;
        private string m_sParentID = string.Empty;
        private string m_sWorkSiteUser = string.Empty;
        /// <summary>
        /// Defaults to eReplaceAuthor when the registry key or value is missing.
        /// </summary>
        private DelegateAction m_eEFSDelegate = DelegateAction.eReplaceAuthor;
        /// <summary>
        /// Author default taken from the folder or email profile. When non-empty, it replaces
        /// m_sWorkSiteUser as the filing author, and every item must pass ValidateAuthor before it
        /// is queued.
        /// </summary>
        private string m_sAuthorFromFolderOrEmailProfile = string.Empty;

        private Debug m_log = Debug.SingletonDebug();

        /// <summary>
        /// Maps each dialog control ID to a profile attribute and a value type.
        /// LoadDefaultNewProfile walks it from index 1, so the database entry at index 0 is never
        /// read. Only text, long, date and bool entries are used, which leaves out the default
        /// security combo.
        /// </summary>
        private XItem[] nID =
        {
        new XItem() {ctrlID = DlgResources.CDATABASE, attrID = AttributeID.nrDatabase, ctrlRelated = 0L, ctrlType = CtrlType.nrtCombo, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CDOCNAME, attrID = AttributeID.nrDescription, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CALIAS, attrID = AttributeID.nrName, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CAUTHOR, attrID = AttributeID.nrAuthor, ctrlRelated = DlgResources.NEWDOC_AUTHOR_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.COP, attrID = AttributeID.nrOperator, ctrlRelated = DlgResources.NEWDOC_OP_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CDOCTYPE, attrID = AttributeID.nrType, ctrlRelated = DlgResources.NEWDOC_TYPE_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CCLASS, attrID = AttributeID.nrClass, ctrlRelated = DlgResources.NEWDOC_CLASS_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.SUBCLASS, attrID = AttributeID.nrSubClass, ctrlRelated = DlgResources.SUBCLASS_DESCRIPTION, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CCUSTOM1, attrID = AttributeID.nrCustom1, ctrlRelated = DlgResources.NEWDOC_CLIENT_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CCUSTOM2, attrID = AttributeID.nrCustom2, ctrlRelated = DlgResources.NEWDOC_MATTER_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CCUSTOM3, attrID = AttributeID.nrCustom3, ctrlRelated = DlgResources.NEWDOC_CUSTOM3_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.CCUSTOM4, attrID = AttributeID.nrCustom4, ctrlRelated = DlgResources.NEWDOC_CUSTOM4_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC5, attrID = AttributeID.nrCustom5, ctrlRelated = DlgResources.NEWDOC_CUSTOM5_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC6, attrID = AttributeID.nrCustom6, ctrlRelated = DlgResources.NEWDOC_CUSTOM6_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC7, attrID = AttributeID.nrCustom7, ctrlRelated = DlgResources.NEWDOC_CUSTOM7_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC8, attrID = AttributeID.nrCustom8, ctrlRelated = DlgResources.NEWDOC_CUSTOM8_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC9, attrID = AttributeID.nrCustom9, ctrlRelated = DlgResources.NEWDOC_CUSTOM9_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC10, attrID = AttributeID.nrCustom10, ctrlRelated = DlgResources.NEWDOC_CUSTOM10_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC11, attrID = AttributeID.nrCustom11, ctrlRelated = DlgResources.NEWDOC_CUSTOM11_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC12, attrID = AttributeID.nrCustom12, ctrlRelated = DlgResources.NEWDOC_CUSTOM12_DESCRPT, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC13, attrID = AttributeID.nrCustom13, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC14, attrID = AttributeID.nrCustom14, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC15, attrID = AttributeID.nrCustom15, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC16, attrID = AttributeID.nrCustom16, ctrlRelated = 0L, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.PRACTICE, attrID = AttributeID.nrCustom29, ctrlRelated = DlgResources.PRACTICE_DESCRIPTION, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.SUBPRACTICE, attrID = AttributeID.nrCustom30, ctrlRelated = DlgResources.SUBPRACTICE_DESCRIPTION, ctrlType = CtrlType.nrtText, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EDEFAULTSECURITY, attrID = AttributeID.nrDefaultSecurity, ctrlRelated = 0L, ctrlType = CtrlType.nrtCombo, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC17, attrID = AttributeID.nrCustom17, ctrlRelated = 0L, ctrlType = CtrlType.nrtLong, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC18, attrID = AttributeID.nrCustom18, ctrlRelated = 0L, ctrlType = CtrlType.nrtLong, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC19, attrID = AttributeID.nrCustom19, ctrlRelated = 0L, ctrlType = CtrlType.nrtLong, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC20, attrID = AttributeID.nrCustom20, ctrlRelated = 0L, ctrlType = CtrlType.nrtLong, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC25, attrID = AttributeID.nrCustom25, ctrlRelated = 0L, ctrlType = CtrlType.nrtBool, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC26, attrID = AttributeID.nrCustom26, ctrlRelated = 0L, ctrlType = CtrlType.nrtBool, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC27, attrID = AttributeID.nrCustom27, ctrlRelated = 0L, ctrlType = CtrlType.nrtBool, enableFlag = true},
        new XItem() {ctrlID = DlgResources.EC28, attrID = AttributeID.nrCustom28, ctrlRelated = 0L, ctrlType = CtrlType.nrtBool, enableFlag = true},
        new XItem() {ctrlID = DlgResources.QCFR21, attrID = AttributeID.nrCustom21, ctrlRelated = 0L, ctrlType = CtrlType.nrtDate, enableFlag = true},
        new XItem() {ctrlID = DlgResources.QCTO21, attrID = AttributeID.nrCustom22, ctrlRelated = 0L, ctrlType = CtrlType.nrtDate, enableFlag = true},
        new XItem() {ctrlID = DlgResources.QCFR22, attrID = AttributeID.nrCustom23, ctrlRelated = 0L, ctrlType = CtrlType.nrtDate, enableFlag = true},
        new XItem() {ctrlID = DlgResources.QCTO22, attrID = AttributeID.nrCustom24, ctrlRelated = 0L, ctrlType = CtrlType.nrtDate, enableFlag = true},
        };

        public ImportResult AddItemToProcess(ref BulkMailItem oMailItem,cZalneLioWrapper oZalneLio, RegistryHelper oOptions,
            cDestination oDestination, ref cContextHelper oContextHelper)
        {
            m_log.Add(0, "Enter", "cServerSideFilingHandler.AddItemToProcess");
            ImportResult eResults = ImportResult.e_Success;
            // The GUID set here is replaced after FinalizeItem, so the stored key holds the item's
            // GUID as it stands once the item has been marked queued.
            EmailReqKeys oKeys = new EmailReqKeys(oMailItem.EntryID, oMailItem.SearhKey,oMailItem.GUID);

            // Read on every call, so a registry change between items takes effect for the next
            // item. When the value is absent, the previous mode stays.
            Microsoft.Win32.RegistryKey rk =
                 Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM");
            if (rk != null)
            {
                object oDelegate = rk.GetValue("EFSDelegate");
                if (oDelegate != null)
                    m_eEFSDelegate = (DelegateAction)(int)oDelegate;

                rk.Close();
            }
            m_log.Add(0, "EFSDelegate = " + m_eEFSDelegate.ToString(), "");

            // Only the first call captures the store, folder and user. If validation returns no
            // user, that call reports e_UserCancelledOrImportFailed. Later calls skip this block,
            // keep the empty user, skip queuing and return e_Success.
            if (string.IsNullOrEmpty(m_sStoreID))
            {
                m_sStoreID = oMailItem.StoreID;
                m_sParentID = oMailItem.GetSmartParentFolderEntryID();
                m_sWorkSiteUser = MailboxOwnerValidator.Validate(ref oMailItem, oDestination);
                if (string.IsNullOrEmpty(m_sWorkSiteUser))
                    eResults = ImportResult.e_UserCancelledOrImportFailed;
            }

            if (!string.IsNullOrEmpty(m_sWorkSiteUser))
            {
                cProfileHelper profileHelper = new cProfileHelper();
                // Recomputed for every item, so the author used at submission is whatever the last
                // added item produced.
                m_sAuthorFromFolderOrEmailProfile = profileHelper.GetDefaultValue(null, oDestination, oContextHelper, oOptions, null,
                    imProfileAttributeID.imProfileAuthor);

                if (oOptions.AllowFilingQueuedItems)
                {
                    // Keys are recorded whenever FinalizeItem returns true. That includes log-only
                    // mode and a failed author check, since both leave its result true.
                    if (FinalizeItem(oMailItem, oZalneLio, oOptions, oDestination,ref oContextHelper))
                    {
                        oKeys.GUID = oMailItem.GUID;
                        m_oItemsToProcess.Add(oKeys);
                    }
                }
            }

            m_log.Add(0, "Exit", "cServerSideFilingHandler.AddItemToProcess");
            return eResults;
        }

        /// <summary>
        /// Returns false instead of throwing when the profile rejects the value. oValue must be
        /// non-null, because the log line calls ToString on it before the try.
        /// </summary>
        bool SetProfileAttribute(ref IEMFilingRequest oFilingRequest, imProfileAttributeID lAttributeID, object oValue)
        {
            bool bResult = false;
            m_log.Add(4, "SetProfileAttribute " + lAttributeID.ToString() + ":" + oValue.ToString(), "cServerSideFilingHandler");
            try
            {
                oFilingRequest.Profile.SetAttributeByID(lAttributeID, oValue);
                bResult = true;
            }
            catch (Exception e)
            {
                m_log.Add(4, e.Message, "cServerSideFiling.SetProfileAttribute");
            }
            return bResult;
        }

        void ShowProfileError(HandleHolder oParentWindow)
        {
            MessageBox.Show(oParentWindow, Helper.GetResource(BulkLoaderLocalizableResources.PROFILE_ERROR),
            BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public bool SubmitFilingRequest(ref cDestination oDestination, ref cContextHelper oContextHelper,
            ref RegistryHelper oOptions, HandleHolder oParentWindow)
        {
            bool bResult = false;
            // In log-only mode nothing is submitted, and the recorded items count as success.
            if (DelegateAction.eLogOnly == m_eEFSDelegate)
                return true;
            try
            {
                // If the cast gives null and items are waiting, the first CreateFilingRequest call
                // throws; the catch logs it and the method returns false. With no items, the loop
                // is skipped and the result is true.
                IManDatabaseEM oDatabase = (oDestination.TargetDatabase as IManDatabaseEM);
                string sDefaultAuthor = m_sWorkSiteUser;
                // Example: with user U and a profile author A, every request is filed under A.
                // With an empty profile author, every request is filed under U.
                if (!String.IsNullOrEmpty(m_sAuthorFromFolderOrEmailProfile))
                    sDefaultAuthor = m_sAuthorFromFolderOrEmailProfile;

                m_log.Add(4, "Default Author = " + sDefaultAuthor, "cServerSideFilingHandler.SubmitFilingRequest");

                // Walks the keys from last to first, creating and saving one request per item. An
                // exception stops the loop; requests already saved by Update stay saved, and the
                // method returns false.
                for (int i = m_oItemsToProcess.Count - 1; i >= 0; i--)
                {
                    IEMFilingRequest oFilingRequest = oDatabase.CreateFilingRequest();

                    oFilingRequest.RequestType  = EMFilingRequestType.EMFLR_MANUAL;
                    oFilingRequest.ClientType   = EMClientType.EM_OUTLOOK;

                    oFilingRequest.FolderID = oDestination.FolderID;
                    oFilingRequest.UserID = m_sWorkSiteUser;
                    oFilingRequest.RetryCount = 0;
                    oFilingRequest.Mailbox = m_sStoreID;
                    oFilingRequest.EMFolder = m_sParentID;

                    // Private filing is marked before SetProfile. SetProfile writes the author
                    // after loading the defaults, and the defaults load skips the author entry.
                    SetFileAsPrivate(ref oFilingRequest, ref oContextHelper, ref oOptions);

                    oFilingRequest.Operation = GetOperationType(oContextHelper.IsMoveOperation);

                    SetProfile(ref oFilingRequest, ref oOptions, sDefaultAuthor);

                    // Each request is saved in the locked status, and Update is what commits all
                    // the fields set above.
                    oFilingRequest.StatusCode = EMRequestStatus.EFSREQ_STATUS_LOCKED;
                    oFilingRequest.EMObjectID = m_oItemsToProcess[i].EntryID;
                    ManStrings oOtherProperties = oFilingRequest.OtherProperties;
                    // Extra properties are plain key=value strings; for example, the GUID below is
                    // written upper-cased after "PR_X-AUTN-GUID=".
                    oOtherProperties.Add("email-searchkey=" + m_oItemsToProcess[i].SearchKey);

                    m_log.Add(4, "Setting PR_X-AUTN-GUID...\nPR_X-AUTN-GUID:- " +
                        m_oItemsToProcess[i].GUID.ToString().ToUpper(), "ServerSideFilingHander.SubmitFilingRequest");
                    oOtherProperties.Add("PR_X-AUTN-GUID=" + m_oItemsToProcess[i].GUID.ToString().ToUpper());

                    object oComments = null;
                    // Comments go on the profile itself, while CUSTOM25 goes into the extra
                    // properties.
                    if (oContextHelper.GetValue(Constants.COMMENTS, ref oComments))
                    {
                        m_log.Add(4, "Adding Comments to document profile = " + oComments.ToString(), "ServerSideFilingHander.SubmitFilingRequest");
                        SetProfileAttribute(ref oFilingRequest, imProfileAttributeID.imProfileComment, oComments);
                    }

                    object oCustom25 = null;
                    if (oContextHelper.GetValue(Constants.CUSTOM25, ref oCustom25))
                    {
                        m_log.Add(0, "Adding CUSTOM25 to other properties. Value = " + oCustom25.ToString(), "ServerSideFilingHander.SubmitFilingRequest");
                        if (oOtherProperties != null)
                            oOtherProperties.Add("PR_CUSTOM25=" + oCustom25.ToString());
                        else
                            m_log.Add(0, "Failed to add CUSTOM25. otherProperties is null", "ServerSideFilingHander.SubmitFilingRequest");
                    }

                    // Only in eReplaceAuthor mode is the logged-in user recorded as PR_OPERATOR.
                    if (DelegateAction.eReplaceAuthor == m_eEFSDelegate)
                    {
                        if (oOtherProperties != null)
                            oOtherProperties.Add("PR_OPERATOR=" + oDestination.LoggedInUserID);
                        else
                            m_log.Add(0, "Failed to get FilingRequest.OtherProperties", "cServerSideFilingHandler.SubmitFilingRequest");
                    }
                    oFilingRequest.Update();
                }
                bResult = true;
            }
            catch (System.Exception e)
            {
                m_log.Add(0, e.Message, "cServerSideFilingHandler.SubmitFilingRequest");
            }
            return bResult;
        }

        public void FinalizeBatch(ref cContextHelper oContextHelper, ref cExplorerWrapper oExplorerWrapper, ref RegistryHelper oOptions, 
            ref cDestination oDestination, FormSpooling frmSpooling, DateTime dStartTime)
        {
            // One wrapper is reused, with SetItem pointing it at each message in turn.
            BulkMailItem batchItem = new BulkMailItem();
            cZalneLioWrapper oZalneLio = cmdBulkLoader.EFSWrapper;
            if (oContextHelper.IsSingleMessageMode())
            {
                batchItem.SetItem(oContextHelper.Mailitem);
                // FinalizeBatch ignores FinalizeItem's result and records no keys, so these items
                // are not part of a later SubmitFilingRequest.
                FinalizeItem(batchItem, oZalneLio, oOptions,
                    oDestination, ref oContextHelper);
            }
            else
            {
                Outlook.Selection oSelection = oExplorerWrapper.Selection();
                int nSelectionCount = oExplorerWrapper.SelectionCount;
                // Progress runs from 1 to the selection count. Cancel is disabled, so the loop
                // always runs to the end.
                frmSpooling.Reset(1, nSelectionCount, dStartTime);
                frmSpooling.DisableCancelButton();
                // Outlook selections are indexed from 1, so the loop covers 1 through
                // nSelectionCount inclusive.
                for (int i = 1; i <= nSelectionCount; i++)
                {
                    // For selections over 250 items, the wrapper's selection is refreshed on each
                    // pass; oSelection itself was fetched once before the loop.
                    if (nSelectionCount > 250)
                        oExplorerWrapper.RefreshSelection();

                    // The dialog appears once the elapsed time exceeds SpoolingMessageDelay
                    // seconds, so a short batch can finish without showing it.
                    if (!frmSpooling.Visible && frmSpooling.ElapsedSeconds() > oOptions.SpoolingMessageDelay)
                        frmSpooling.ShowDlg(cmdBulkLoader.Instance.ActiveWindowHandle);

                    frmSpooling.Progress = i;
                    object oSelectionItem = oSelection[i];
                    batchItem.SetItem(oSelectionItem);

                    FinalizeItem(batchItem, oZalneLio, oOptions,
                       oDestination, ref oContextHelper);
                }                    
            }
        }

        /// <summary>
        /// Starts true, so a null target database counts as valid. A missing user, a user with login
        /// disabled, or an exception yields false.
        /// </summary>
        bool ValidateAuthor(ref cDestination oDestination, ref RegistryHelper oOptions)
        {
            bool bResult = true;
            m_log.Add(4, "Enter", "cServerSideFilingHandler.ValidateAuthor");
            try
            {
                IManDatabase oDatabase = oDestination.TargetDatabase;

                if (null != oDatabase)
                {
                    m_log.Add(4, "Author to Validate " + m_sAuthorFromFolderOrEmailProfile, "cServerSideFilingHandler.ValidateAuthor");

                    // The name looked up is the profile author, not the mailbox user.
                    IManUser iUser = oDatabase.GetUser(m_sAuthorFromFolderOrEmailProfile);

                    if (null != iUser)
                    {
                        m_log.Add(4, "User exists in database", "cServerSideFilingHandler.ValidateAuthor");
                        if (!(iUser.LoginEnabled))
                        {
                            m_log.Add(4, "Login has been disabled for user", "cServerSideFilingHandler.ValidateAuthor");
                            bResult = false;
                        }
                        else
                            bResult = true;
                    }
                    else
                        bResult = false;
                }
            }
            catch (System.Exception e)
            {
                m_log.Add(4, "Exception - " + e.Message, "cServerSideFilingHandler.ValidateAuthor");
                string sError = e.Message;
                // The access-denied warning appears only when ShowAccessDenied is set; the result
                // is false either way.
                if (oOptions.ShowAccessDenied)
                    oOptions.ShowAccessDeniedWarning(sError, cmdBulkLoader.Instance.ActiveWindowHandle.Handle);

                bResult = false;
            }

            m_log.Add(4, "**End ValidateAuthor", "cServerSideFilingHandler.ValidateAuthor");

            return bResult;
        }

        private bool FinalizeItem(BulkMailItem oMailItem, cZalneLioWrapper oZalneLio, RegistryHelper oOptions,
            cDestination oDestination, ref cContextHelper oContextHelper)
        {
            // Starts true, so log-only mode and an author that fails validation both return true
            // without queuing the item.
            bool bResult = true;
            if (DelegateAction.eLogOnly != m_eEFSDelegate)
            {
                bool bCanFileItem = true;
                // With no profile author, filing goes ahead without any validation.
                if (!String.IsNullOrEmpty(m_sAuthorFromFolderOrEmailProfile))
                {
                    bCanFileItem = false;
                    if (ValidateAuthor(ref oDestination, ref oOptions))
                        bCanFileItem = true;
                }

                if (bCanFileItem)
                {
                    // The result reflects only the queued marking. The filing-suggestions call
                    // runs regardless, and nothing here checks its outcome.
                    bResult = oMailItem.MarkItemAsQueued(oOptions.QueuedStatusTag);
                    oZalneLio.AddToFilingSuggestions(ref oMailItem, ref oDestination, ref oContextHelper);
                }                
            }

            return bResult;
        }

        private EMOperation GetOperationType(bool bIsMoveOperation)
        {
            if (bIsMoveOperation)
                return EMOperation.EMOP_MOVE;

            return EMOperation.EMOP_ADD;
        }

        private void SetFileAsPrivate(ref IEMFilingRequest oFilingRequest, ref cContextHelper oContextHelper, ref RegistryHelper oOptions)
        {
            // Private filing applies when either the current context asks for it or the option
            // forces it for all emails. It is marked through an extra property rather than a
            // profile attribute.
            if (oContextHelper.FileAsPrivate || oOptions.AlwaysPrivateForEmails)
            {
                m_log.Add(4, "Filing as private", "cmdBulkLoader.ServerSideFiling");
                oFilingRequest.OtherProperties.Add("profile-shareaccess=private");
            }
        }

        private bool SetProfile(ref IEMFilingRequest oFilingRequest, ref RegistryHelper oOptions, string sDefaultAuthor)
        {
            bool bResult = LoadDefaultNewProfile(ref oFilingRequest, ref oOptions);
            // Set after the defaults load and regardless of its result, so the author is written
            // even when LoadDefaultNewProfile returned false.
            oFilingRequest.Profile.SetAttributeByID(imProfileAttributeID.imProfileAuthor, sDefaultAuthor);
            return bResult;
        }

        /// <summary>
        /// Example: "12" yields 12, while "abc" or an out-of-range number is logged and yields 0.
        /// </summary>
        private int ConvertStringToInt(string sValue)
        {
            int nResult = 0;
            try
            {
                nResult = int.Parse(sValue);
            }
            catch (Exception e)
            {
                m_log.Add(4, e.Message, "cServerSideFilingHandler.LoadProfile.ConvertStringToInt");
            }
            return nResult;
        }

        /// <summary>
        /// Case-insensitive: "y" and "Y" give true, and "N", "yes" or any other text gives false.
        /// </summary>
        private bool ConvertStringToBool(string sValue)
        {
            if (sValue.ToUpper() == "Y")
                return true;

            return false;
        }

        private bool LoadDefaultNewProfile(ref IEMFilingRequest oFilingRequest, ref RegistryHelper oOptions)
        {
            bool bResult = false;
            try
            {
                int itemCount = nID.Length;
                // For each text, long, date or bool entry, the stored default is looked up by the
                // control ID's string form. An empty string leaves that attribute untouched.
                for (int i = 1; i < itemCount; i++)
                {
                    if ((nID[i].ctrlType == CtrlType.nrtText) || (nID[i].ctrlType == CtrlType.nrtLong) || (nID[i].ctrlType == CtrlType.nrtDate)
                        || (nID[i].ctrlType == CtrlType.nrtBool))
                    {
                        string sCtl = nID[i].ctrlID.ToString();
                        string svalue = oOptions.QueryDefaultEmailProp(sCtl);
                        // Text values go in as strings, except the author entry, which is left for
                        // SetProfile to write.
                        if (svalue.Length > 0)
                        {
                            if (nID[i].ctrlType == CtrlType.nrtDate)
                            {
                                // A date that DateTime.Parse cannot read throws to the outer
                                // catch, which abandons the remaining entries and returns false. A
                                // rejected attribute, by contrast, is caught inside
                                // SetProfileAttribute, and the loop continues.
                                DateTime d = DateTime.Parse(svalue);
                                SetProfileAttribute(ref oFilingRequest, (imProfileAttributeID)nID[i].attrID, d);
                            }
                            else if (nID[i].ctrlType == CtrlType.nrtBool)
                                SetProfileAttribute(ref oFilingRequest, (imProfileAttributeID)nID[i].attrID, ConvertStringToBool(svalue));
                            else if (nID[i].ctrlType == CtrlType.nrtLong)
                                SetProfileAttribute(ref oFilingRequest, (imProfileAttributeID)nID[i].attrID, ConvertStringToInt(svalue));
                            else if (nID[i].attrID != AttributeID.nrAuthor)
                                SetProfileAttribute(ref oFilingRequest, (imProfileAttributeID)nID[i].attrID, svalue);
                        }
                    }
                }
                // True means the whole table was walked, even if some individual attributes were
                // rejected.
                bResult = true;
            }
            catch (System.Exception e)
            {
                m_log.Add(0, e.Message, "cServerSideFilingHandler.LoadDefaultNewProfile");
            }

            return bResult;
        }
    }
}
