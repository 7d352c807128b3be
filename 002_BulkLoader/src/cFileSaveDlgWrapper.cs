/*
 * Drives the document management file-save dialog to import one mail item. ImportUsingFileSaveDlg
 * builds an office or off-site dialog and prefills its profile attributes from the mail item, the
 * options and context values. It then shows the dialog over the parent window and turns the
 * outcome into a destination, a document and an ImportResult. The OK and Cancel handlers record
 * their outcome in fields that the import method reads after Show returns. A new document with a
 * positive number goes through a check-in command and is deleted if that fails, while a number of
 * zero is reported as a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace BulkLoader
{
    partial class cFileSaveDlgWrapper
    {
        /// <summary>
        /// Destination exposed after the dialog closes; null after a cancel or when none could be
        /// resolved, and also read by the check-in command and duplicate handling.
        /// </summary>
        private cDestination m_oDestination;
        private bool bCancelClicked;
        private NRTDocument m_oDocTemplate;
        private HandleHolder m_oParentWindow;
        /// <summary>
        /// Destination resolved inside oDlg_OnOK; when set, it takes precedence over reading the
        /// dialog again after Show.
        /// </summary>
        private cDestination m_oPostOnOK_RetrievedDestination;
        private Debug m_log;
        

        /// <summary>
        /// The parent window's Handle becomes the owner passed to Show; the log is the shared Debug
        /// singleton.
        /// </summary>
        public cFileSaveDlgWrapper(HandleHolder oParentWindow)
        {
            this.m_oParentWindow = oParentWindow;
            this.m_log = Debug.SingletonDebug();
        }

        public cDestination Destination
        {
            get
            {
                return m_oDestination;
            }
        }

        public NRTDocument DocTemplate
        {
            get
            {
                return m_oDocTemplate;
            }
        }

        public bool CancelClicked
        {
            get
            {
                return bCancelClicked;
            }
        }

        public ImportResult ImportUsingFileSaveDlg(cDestination oDestination, cContextHelper oContextHelper, BulkMailItem oMailItem, RegistryHelper oOptions, string sFileName)
        {
            this.m_log.Add(4, "ImportUsingFileSaveDlg called", "cFileSaveDlgWrapper");
            // Starts as the failure value so every path that does not reach a positive or zero
            // document number reports cancel or failure.
            ImportResult resImportResult = ImportResult.e_UserCancelledOrImportFailed;
            IIManFileSaveDlg oDlg = null;
            cProfileHelper oProfileHelper = new cProfileHelper();



            // The dialog class is picked by off-site mode and AddEventHandlers runs before any
            // attribute is set.
            oDlg = CreateDlgByMode(oContextHelper.InOffSiteMode);

            oDlg.DestinationObject = oDestination;
            // DestinationObject is always assigned, even when null, but the open location needs a
            // non-null destination for its moniker path.
            if (oDestination!=null)
                oDlg.DocOpenLocation = oDestination.DestinationAsMonikerPath;

            // Each session is wrapped in a DispatchWrapper so COM receives it as an IDispatch
            // array.
            oDlg.Sessions = GetSelectedSessions(oContextHelper);

            oDlg.UsePreferredDatabase = true;

            

            string sDocType = oProfileHelper.GetDocType(oContextHelper, sFileName,  oMailItem, oOptions);

            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileType, sDocType, false);

            //get attribute values set ok
            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileAuthor, oProfileHelper.GetDefaultValue(oMailItem, oDestination, oContextHelper, oOptions,null, imProfileAttributeID.imProfileAuthor), true);
            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileOperator, oProfileHelper.GetLoggedInUser(oDestination, oContextHelper), true);
            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileClass, oProfileHelper.GetDefaultValue(oMailItem, oDestination, oContextHelper, oOptions,null, imProfileAttributeID.imProfileClass), true);

            // With the option on, a subject of "Q3 figures" from "sales" becomes the description
            // "Q3 figures (sales)"; otherwise the subject alone is used.
            if (oOptions.AddSenderNameToDescription)
            {
                this.m_log.Add(4, "ImportUsingFileSaveDlg: AddSenderNameToDescription - " + oMailItem.Subject + " (" + oMailItem.From + ")", "cFileSaveDlgWrapper");
                oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileDescription, oMailItem.Subject + " (" + oMailItem.From + ")", true);
            }
            else
            {
                oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileDescription, oMailItem.Subject, true);
            }





            object oComments = null;
            // GetValue fills oComments and returns true only when the context holds a comments
            // value, so the attribute is left alone otherwise.
            if (oContextHelper.GetValue(Constants.COMMENTS, ref oComments))
            {
                this.m_log.Add(4, "Adding Comments to document profile = " + oComments.ToString(), "cFileSaveDlgWrapper.ImportUsingFileSaveDlg");
                oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileComment, oComments, true);

            }

            // Custom25
            object o = null;
            if (oContextHelper.GetValue(Constants.CUSTOM25, ref o))
            {
                oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileCustom25, o, true);
            }
            

            


            //set other values on dlg
            SetProp(ref oDlg, oOptions.ToFieldMapping, oMailItem.SentTo);
            // Each mapping from the options is an integer attribute ID; SetProp casts it to the
            // enum and writes the matching mail field.
            SetProp(ref oDlg, oOptions.FromFieldMapping, oMailItem.From);
            SetProp(ref oDlg, oOptions.CCFieldMapping, oMailItem.CC);
            SetProp(ref oDlg, oOptions.BCCFieldMapping, oMailItem.BCC);
            SetProp(ref oDlg, oOptions.SentDateFieldMapping, oMailItem.SentDate);
            SetProp(ref oDlg, oOptions.ReceiveDateFieldMapping, oMailItem.ReceiveDate);

            ApplyMessageClassMapping(oDlg, oOptions, oMailItem);

            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileMessageUniqueID, oMailItem.MessageID, true);
            oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileProfileDate4, oMailItem.HasAttachments, true);

            // Duplicate notification is switched off while the dialog is open. After Show it is
            // restored as the inverse of HideDupNotification: a true setting gives
            // SetDupNotification(false).
            oOptions.SetDupNotification(false);

            
            if (oContextHelper.FileAsPrivate)
            {
                oDlg.SetAttributeValueByID(imProfileAttributeID.imProfileDefaultSecurity, imSecurityType.imPrivate, true);
            }

            

            //show dlg
            oDlg.Show(m_oParentWindow.Handle.ToInt32());

            oOptions.SetDupNotification(!oOptions.HideDupNotification);

            // Destination precedence: a cancel clears it, then the one captured in oDlg_OnOK is
            // used, and only then is the dialog read again.
            if (this.bCancelClicked)
            {
                m_oDestination = null;
            }
            else if (m_oPostOnOK_RetrievedDestination != null)
            {
                m_oDestination = m_oPostOnOK_RetrievedDestination;
            }
            else
            {
                m_oDestination = GetDestinationFromDlg(oDlg);
            }

            // Runs after the destination is set because the check-in command and
            // AddDuplicateToFolder both read m_oDestination.
            m_oDocTemplate = GetDocFromDlg(oDlg, oContextHelper, sFileName);


            // A null document means cancel or failure, a nonzero number means the document was
            // stored, and zero is reported as a duplicate.
            if (m_oDocTemplate == null)
            {
                resImportResult = ImportResult.e_UserCancelledOrImportFailed;
            }
            else if (m_oDocTemplate.Number != 0)
            {                
                resImportResult = ImportResult.e_Success;
            }
            else
            {                
                resImportResult = ImportResult.e_Duplicate;
                AddDuplicateToFolder(oMailItem, oOptions);
            }

            return resImportResult;
        }



        /// <summary>
        /// Returns an off-site dialog when bInOffSiteMode is true, otherwise the standard dialog,
        /// with handlers already attached.
        /// </summary>
        private IIManFileSaveDlg CreateDlgByMode(bool bInOffSiteMode)
        {
            IIManFileSaveDlg oDlg = null;

            if (bInOffSiteMode == true)
            {
                oDlg = new OffSiteFileSaveDlgClass();
            }
            else
            {
                oDlg = new IManFileSaveDlgClass();
            }

            AddEventHandlers(oDlg);

            return oDlg;
        }



        /// <summary>
        /// Wraps every session in the context; the COM collection is indexed from 1, so a count of
        /// 2 reads items 1 and 2. In off-site mode each session also has navigation options hidden.
        /// </summary>
        private DispatchWrapper[] GetSelectedSessions(cContextHelper oContextHelper)
        {
            List<DispatchWrapper> results = new List<DispatchWrapper>();
            IManSessions oSessions = oContextHelper.NRTSessions as IManSessions;
            IManSession[] sessionParts = new IManSession[oSessions.Count];
            

            for (int i = 0; i < oSessions.Count; i++)
            {                
                sessionParts[i] = oSessions.get_ItemByIndex(i + 1);
                results.Add(new DispatchWrapper(sessionParts[i]));

                if (oContextHelper.InOffSiteMode == true)
                {
                    DisableNavOptionsForOffSiteMode(sessionParts[i]);
                }
            }
            
            return results.ToArray();
        }



        /// <summary>
        /// Hides the clear-recent-folder-list and favorite-folder preferences in the session's work
        /// area.
        /// </summary>
        private void DisableNavOptionsForOffSiteMode(IManSession oSession)
        {
            IManUserPreferences oUserPreferences = oSession.WorkArea.UserPreferences;

            oUserPreferences.SetVisibleByID( imPreferenceType.imPrefClearRecentFolderList, false);
            oUserPreferences.SetVisibleByID(imPreferenceType.imPrefFavoriteFolderFeature, false);
        }



        /// <summary>
        /// Casts the raw integer ID to imProfileAttributeID and always sets the value with the true
        /// flag.
        /// </summary>
        private void SetProp(ref IIManFileSaveDlg oDlg, int lAttributeID, object vValue)
        {
            oDlg.SetAttributeValueByID((imProfileAttributeID)lAttributeID, vValue, true);
        }


        private void ApplyMessageClassMapping(IIManFileSaveDlg oDlg, RegistryHelper oOptions, BulkMailItem oMailItem)
        {
            
            // The mapping for the item's message class is a string that Helper.GetValueFromMapping
            // splits into an attribute ID and a value.
            string sMapping = oOptions.GetMessageClassMapping(oMailItem.MessageClass);

            if (sMapping != "" && sMapping != null)
            {
                int lAttributeID = 0;
                string sVal = "";

                Helper.GetValueFromMapping(sMapping, ref lAttributeID, ref sVal);

                // Only positive IDs are applied, and errors from setting them are swallowed so a
                // bad mapping does not stop the import.
                if (lAttributeID > 0)
                {
                    try
                    {
                        imProfileAttributeID eProfAttribID = (imProfileAttributeID)lAttributeID;

                        oDlg.SetAttributeValueByID(eProfAttribID, sVal, true);
                    }
                    catch
                    { ;}
                }
            }

            
        }

        //Step 1 - if the doc exists on the DMS, make sure its checked in

        private NRTDocument GetDocFromDlg(IIManFileSaveDlg oDlg, cContextHelper oContextHelper, string sFileName)
        {
            // Off-site documents and those numbered 0 are returned as they are. A positive number
            // goes through check-in and is deleted if check-in fails, leaving the result null. A
            // null or negative-numbered document also gives null.
            NRTDocument oDocTemplate = null;

            NRTDocument oDoc = (NRTDocument)oDlg.NewDocument;

            if (oDoc!=null)
            {
                if (oContextHelper.InOffSiteMode == true)
                {
                    oDocTemplate = oDoc;
                }
                else
                {
                    if (oDoc.Number == 0)
                    {
                        //not saved/imported to the DMS so we can fall back on document details
                        oDocTemplate = oDoc;
                    }
                    else if (oDoc.Number > 0)
                    {
                        //Saved to the IDMS and may be checked out
                        if (SafeDocCheckin(ref oDoc, oContextHelper,sFileName) == true)
                        {
                            oDocTemplate = oDoc;
                        }
                        else
                        {
                            //checkin failed so cleanup as much as we can of the doc
                            SafeDocDelete(oDoc as IManDocument);
                        }
                    }
                }
            }

            return oDocTemplate;
        }




        /// <summary>
        /// Runs duplicate detection against the current destination; the document reference it
        /// fills is discarded, and nothing happens when there is no destination.
        /// </summary>
        private void AddDuplicateToFolder(BulkMailItem oItem, RegistryHelper oOptions)
        {
            NRTDocument oDoc = null;
            

            if (this.m_oDestination != null)
            {
                Helper.DetectDupes(m_oDestination, oItem, oOptions, ref oDoc, ref this.m_log);
            }

        }





        /// <summary>
        /// Returns null when the dialog has no destination object, the resolved destination is not
        /// Valid, or any step throws.
        /// </summary>
        private cDestination GetDestinationFromDlg(IIManFileSaveDlg oDlg)
        {
            cDestination resDest = null;

            try
            {
                IManObject oObj = oDlg.DestinationObject as IManObject;

                if (oObj != null)
                {
                    cDestination cDest = Helper.GetDestination(oObj, m_oParentWindow, true);

                    if (cDest.Valid == true)
                    {
                        resDest = cDest;
                    }
                    
                }
            }
            catch
            {
                ;
            }

            return resDest;
        }


        
        /// <summary>
        /// Replaces oDoc with the refreshed document from the check-in command, and counts it as a
        /// success only when it is no longer checked out. Any exception gives false.
        /// </summary>
        private bool SafeDocCheckin(ref NRTDocument oDoc, cContextHelper oContextHelper, string sFileName)
        {
            bool bRes = false;

            try
            {
                oDoc = CallCheckinCmd(oContextHelper, oDoc, sFileName);



                bRes = !oDoc.CheckedOut;
            }
            catch
            {
                ;
            }

            return bRes;
        }




        /// <summary>
        /// Builds the context items for the check-in command: the command runs without its own UI,
        /// and the destination and off-site DMS are added only when present.
        /// </summary>
        private NRTDocument CallCheckinCmd(cContextHelper oContextHelper,NRTDocument oDoc,string sFileName)
        {
            ICommand oCheckin = new CheckinCmdClass();

            try
            {
                ContextItems oCheckinContextItems = new ContextItemsClass();

                oCheckinContextItems.Add("IManExt.CheckinCmd.NoCmdUI", true);
                // The command checks the document in and keeps it checked out, and the checkout is
                // released once the command has run. SafeDocCheckin then reads
                // CheckedOut after Refresh to judge success, so only a document left checked out
                // counts as failed.
                oCheckinContextItems.Add("iManExt.CheckinCmd.CheckinDisposition", CheckinDisposition.imCheckinStdAndKeepCheckedOut);



                if (this.m_oDestination != null)
                {
                    oCheckinContextItems.Add("DestinationObject", m_oDestination.DestinationObject);
                }


                object oAppMode = oContextHelper.OffSiteDMS;
                if (oAppMode != null)
                {
                    oCheckinContextItems.Add(Constants.OFFSITEDMS, oAppMode);
                }



                
                NRTDocument[] docs = new NRTDocument[1];
                docs[0] = oDoc;

                // The document's CheckoutPath is pointed at the imported file before the command
                // runs.
                oDoc.CheckoutPath = sFileName; 

               

                oCheckinContextItems.Add("SelectedNRTDocuments", docs);

                

                // Initialize, Update and Execute run in that order, then the content lock is
                // released whether or not the checkout remains.
                oCheckin.Initialize(oCheckinContextItems);

                oCheckin.Update();
                oCheckin.Execute();
                SafeUnlockDoc(oDoc as IManDocument);
            }
            catch (Exception ex)
            {
                this.m_log.Add(4, "Exception: CallCheckinCmd - " + ex.Message, "cFileSaveDlgWrapper");
                //it will still be checked out
            }


            // Refresh sits outside the try, so CheckedOut reflects the document's state even after
            // a failed command. An exception here reaches SafeDocCheckin's catch.
            oDoc.Refresh();

            return oDoc;
        }



        /// <summary>
        /// Unlocks a checked-out document first, then deletes that number and version from its
        /// database. Every error is ignored.
        /// </summary>
        private void SafeDocDelete(IManDocument oDoc)
        {
            try
            {
                if (oDoc.CheckedOut == true)
                {
                    SafeUnlockDoc(oDoc);
                }

                oDoc.Database.DeleteDocument(oDoc.Number, oDoc.Version);
            }
            catch
            {
                ;
            }
        }





        /// <summary>
        /// Errors from UnlockContent are ignored so cleanup and check-in paths continue.
        /// </summary>
        private void SafeUnlockDoc(IManDocument oDoc)
        {

            try
            {
                oDoc.UnlockContent();
            }
            catch
            {
                ;
            }
        }



        /// <summary>
        /// Records the cancel for ImportUsingFileSaveDlg and sets CloseOnOK on the dialog that
        /// raised the event.
        /// </summary>
        private void oDlg_OnCancel(object pMyInterface)
        {
            this.bCancelClicked = true;
            IIManFileSaveDlg oParent = pMyInterface as IIManFileSaveDlg;

            oParent.CloseOnOK = true;
        }
        
        
        /// <summary>
        /// Resolves the destination while the dialog is still open. CloseOnOK is set false when no
        /// valid destination is found and true otherwise.
        /// </summary>
        private void oDlg_OnOK(object pMyInterface)
        {
            this.m_log.Add(4, "oDlg_OnOK called", "cFileSaveDlgWrapper");
            IIManFileSaveDlg oParent = pMyInterface as IIManFileSaveDlg;

            this.m_oPostOnOK_RetrievedDestination = GetDestinationFromDlg(oParent);

            if (m_oPostOnOK_RetrievedDestination == null)
            {
                oParent.CloseOnOK = false;
            }
            else
            {
                oParent.CloseOnOK = true;
            }
        }

    }
}
