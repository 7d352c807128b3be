// The client-side import of one message: the message is saved to a temporary
// file and the host's import command files it into the destination with the profile taken from the message,
// the options and the template document. Context item names are the ones Constants.cs keeps for it.
using System;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
    class cImportCmdWrapper
    {
        private NRTDocument m_oImportedDocument;
        private Debug m_log = Debug.SingletonDebug();

        /// <summary>The document the last import created, or the duplicate found for it.</summary>
        public NRTDocument ImportedDocument
        {
            get { return m_oImportedDocument; }
        }

        public ImportResult ImportMessage(BulkMailItem oItem, ref cDestination oDestination, cContextHelper oContextHelper,
            RegistryHelper oOptions, HandleHolder oParentWindow, NRTDocument oDocTemplate, bool bAutoprofile, string sFileName)
        {
            m_log.Add((int)LogLevel.LOG_FUNCTIONCALLS, "ImportMessage called", "cImportCmdWrapper");
            m_oImportedDocument = null;
            // A duplicate is not imported again; the document found stands for it.
            if (Helper.IsDestinationValid(oDestination) && !oOptions.HideDupNotification &&
                Helper.DetectDupes(oDestination, oItem, oOptions, ref m_oImportedDocument, ref m_log))
            {
                return ImportResult.e_Duplicate;
            }
            if (string.IsNullOrEmpty(sFileName))
            {
                sFileName = oItem.SaveAsTempFile(oOptions.TempDir, oParentWindow, oOptions.SaveAsUnicode);
            }
            if (string.IsNullOrEmpty(sFileName))
            {
                return ImportResult.e_UserCancelledOrImportFailed;
            }

            ContextItems oContext = new ContextItemsClass();
            oContext.Add(Constants.IMANEXT_IMPORT_FILENAME, sFileName);
            oContext.Add(Constants.ParentWindow, oParentWindow == null ? IntPtr.Zero : oParentWindow.Handle);
            oContext.Add(Constants.NRTDMS, oContextHelper.NRTDMS);
            if (oContextHelper.OffSiteDMS != null)
            {
                oContext.Add(Constants.OFFSITEDMS, oContextHelper.OffSiteDMS);
            }
            if (oDestination != null)
            {
                oContext.Add(Constants.DESTINATIONOBJECT, oDestination.DestinationObject);
                oContext.Add(Constants.IMANDESTINATIONOBJECT, oDestination.DestinationObject);
            }
            // Duplicates were looked for above.
            oContext.Add(Constants.DoEmailDupDetection, false);
            oContext.Add(Constants.IMANEXT_OPENCMD_NOCMDUI, bAutoprofile);
            oContext.Add(Constants.IMANEXT_NEWPROFILE_PROFILENOUI, bAutoprofile);
            oContext.Add(Constants.IMANEXT_INHERITSECURITY, oOptions.UseFolderSecurity);
            bool bFileAsPrivate = oContextHelper.FileAsPrivate || oOptions.AlwaysPrivateForEmails;
            try
            {
                if (RegistryHelper.EnforceOutlookSensitivity() && oItem.Sensitivity == (int)Sensitivity.olPrivate)
                {
                    bFileAsPrivate = true;
                }
            }
            catch { }
            oContext.Add(Constants.IMANEXT_FILE_AS_PRIVATE, bFileAsPrivate);
            if (oDocTemplate != null)
            {
                // Later messages of a batch take the first document's profile.
                oContext.Add(Constants.IMANEXT_IMPORT_DUPLICATE_PROFILE_FROM_DOC, oDocTemplate);
                oContext.Add(Constants.IMANEXT_DO_NOT_ADD_COMMENTS, true);
            }
            var oProfileHelper = new cProfileHelper();
            if (oItem.IsEmail)
            {
                Helper.SetEmailProperties(ref oContext, oOptions, oItem);
                oContext.Add(Constants.IMANEXT_IMPORT_DOCAUTHOR,
                    oProfileHelper.GetDefaultValue(oItem, oDestination, oContextHelper, oOptions, (IManDocument)oDocTemplate, imProfileAttributeID.imProfileAuthor));
                oContext.Add(Constants.IMANEXT_IMPORT_DOCCLASS,
                    oProfileHelper.GetDefaultValue(oItem, oDestination, oContextHelper, oOptions, (IManDocument)oDocTemplate, imProfileAttributeID.imProfileClass));
            }
            oContext.Add(Constants.IMANEXT_IMPORT_DOCTYPE, oProfileHelper.GetDocType(oContextHelper, sFileName, oItem, oOptions));
            oContext.Add(Constants.IMANEXT_IMPORT_DOCDESC,
                oOptions.AddSenderNameToDescription ? oItem.Subject + " (" + oItem.From + ")" : oItem.Subject);

            ICommand oCommand = CreateImportCmd(oOptions, oContextHelper.InOffSiteMode);
            oCommand.Initialize(oContext);
            oCommand.Update();
            oCommand.Execute();

            object oDoc = null;
            Helper.ExtractContextItem(oContext, Constants.IMPORTEDDOCUMENT, ref oDoc);
            m_oImportedDocument = oDoc as NRTDocument;
            if (m_oImportedDocument == null)
            {
                m_log.Add((int)LogLevel.ERROR, "Import command returned no document", "cImportCmdWrapper.ImportMessage");
                return ImportResult.e_UserCancelledOrImportFailed;
            }
            // The command may report that the user chose another destination.
            object oNewDestination = null;
            if (Helper.ExtractContextItem(oContext, Constants.NEWDESTINATIONOBJECT, ref oNewDestination) && oNewDestination is IManObject)
            {
                oDestination = Helper.GetDestination((IManObject)oNewDestination, oParentWindow, true);
            }
            return ImportResult.e_Success;
        }

        /// <summary>A custom import command when the options name one, else the host's own.</summary>
        private ICommand CreateImportCmd(RegistryHelper oOptions, bool bInOffSiteMode)
        {
            ICommand oCommand = null;
            if (oOptions.UseCustomCmds)
            {
                string sCmdName = oOptions.GetCustomImportCmdByMode(bInOffSiteMode);
                if (!string.IsNullOrEmpty(sCmdName))
                {
                    oCommand = Helper.CreateCmd(sCmdName);
                }
            }
            if (oCommand == null)
            {
                oCommand = bInOffSiteMode
                    ? (ICommand)new Com.Jaldenex.Worksite.iManExt2.OffsiteImportCmdClass()
                    : (ICommand)new Com.Jaldenex.Worksite.iManExt2.NewImportCmdClass();
            }
            return oCommand;
        }
    }
}
