/*
 * Files one mail item into a folder by filling a set of named arguments for the import command and
 * then running it. The constructor only stores its inputs. ImportDocument resolves the folder and
 * lets the folder's own class settings override the stored ones. It then maps sender, recipients,
 * thread data and times into custom profile slots chosen from a machine-wide registry map, and
 * executes the import. On success it tags the new document with the message ID and an attachment
 * flag, and keeps the document's number and version for DocNum and Version. Failures are logged
 * and returned as false rather than thrown.
 */
using System;
using System.Collections;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Globalassembly.Client;
using GlobalAssem = Com.Jaldenex.Net.GlobalAssembly;
using System.Windows.Forms;
using System.ServiceModel;
using System.Threading;

namespace weldaVo.Worksite.Common.EmailAssist
{
    internal class ImportCommand
    {
        private int folderID;
        private DMS dms;
        private string description;
        /// <summary>
        /// These start with the constructor's values, but ImportDocument overwrites them with the
        /// folder's own class settings when the folder has them, and the new values persist for any
        /// later call.
        /// </summary>
        private string docClass;
        private string subClass;
        private MailHandler mail;
        private Debug Log;
        private string author;
        /// <summary>
        /// Decides what goes into the BCC-mapped slot: the conversation index when false, the plain
        /// BCC value when true.
        /// </summary>
        private bool disableSaveThread;
        /// <summary>
        /// Both stay 0 until ImportDocument has executed the import and read back the imported
        /// document.
        /// </summary>
        private int docNum;
        private int version;

        /// <summary>
        /// Mimic of ImportCmdClass
        /// </summary>
        /// <param name="mail"></param>
        /// <param name="folderID"></param>
        /// <param name="dms"></param>
        /// <param name="description"></param>
        /// <param name="docClass"></param>
        /// <param name="subClass"></param>
        public ImportCommand(MailHandler Mail, DMS Dms, string DocClass, string SubClass, int FolderID, bool DisableSaveThread, string Description, Debug log, string Author)
        {
            // Nothing is validated or fetched here; the folder and database are only touched once
            // ImportDocument runs.
            this.Log = log;
            disableSaveThread = DisableSaveThread;
            author = Author;
            mail = Mail;
            docClass = DocClass;
            subClass = SubClass;
            dms = Dms;
            folderID = FolderID;
            description = Description;

        }

        /// <summary>
        /// This does the file, actual filter of email into weldaVo 
        /// </summary>
        /// <param name="Database"></param>
        /// <returns></returns>
        public bool ImportDocument(IManDatabase Database)
        {

            try
            {
                Log.Add();
                Log.Add(2,"Importing: Processing Document - " + mail.From + "; " + mail.To + "; " + mail.MessageID, "ImportCommand");
                Com.Jaldenex.Worksite.iManExt.ImportCmd ImportUI = new Com.Jaldenex.Worksite.iManExt.ImportCmdClass();
                Com.Jaldenex.Worksite.iManExt.ContextItems objCommandArguments = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                // A null argument falls back to the database held by the stored DMS object, so
                // callers may pass null to use the default.
                if (Database == null)
                {
                    Database = dms.Database;
                }

                IManFolder oFolder = Database.GetFolder(folderID);
                string To = mail.To;
                string CC = mail.CC;


                // To and CC are cut to their first 96 characters, so a 120-character To list keeps
                // characters 0 to 95. Null or empty values pass through unchanged, and From is
                // never truncated.
                if (To != null && To != "" && To.Length > 96)
                    To = To.Substring(0, 96);
                if (CC != null && CC != "" && CC.Length > 96)
                    CC = CC.Substring(0, 96);

                // The currently active window is passed as the parent, so any dialog the import
                // raises is owned by it.
                objCommandArguments.Add("ParentWindow", Handles.WindowHandling.GetActiveWindow());
                Log.Add(2,"Importing: Profile Attributes: ", "ImportCommand");
                objCommandArguments.Add("DestinationObject", oFolder);
                Log.Add(2,"Importing:                     - Folder - " + oFolder.Name + " (" + folderID + ")", "ImportCommand");
                objCommandArguments.Add("IManExt.Import.DocDescription", description);
                Log.Add(2,"Importing:                     - Description - " + description, "ImportCommand");
                objCommandArguments.Add("iManExt.Import.FileName", mail.FileName);
                Log.Add(2,"Importing:                     - FileName - " + mail.FileName, "ImportCommand");
                objCommandArguments.Add("iManExt.Import.DocAuthor", author);
                Log.Add(2,"Importing:                     - DocAuthor - " + author, "ImportCommand");

                //IF Folder has DocClass set: Use Folder Setting
                if (oFolder.AdditionalProperties.ItemByName("iMan___8") != null)
                { docClass = oFolder.AdditionalProperties.ItemByName("iMan___8").Value.ToString(); };
                // The class is passed only when it is non-empty, whether it came from the
                // constructor or from the folder.
                if (docClass != "")
                {
                    objCommandArguments.Add("iManExt.Import.DocClass", docClass);
                    Log.Add(2,"Importing:                     - DocClass - " + docClass, "ImportCommand");
                }
                // SUBCLASS: IF Folder has SubClass set: Use Folder Setting
                if (oFolder.AdditionalProperties.ItemByName("iMan___9") != null)
                { subClass = oFolder.AdditionalProperties.ItemByName("iMan___9").Value.ToString(); };
                // A subclass is passed only together with a non-empty class, so a subclass taken
                // from the folder is dropped when no class is set.
                if (docClass != "" && subClass != "")
                {
                    objCommandArguments.Add("iManExt.Import.DocSubClass", subClass);
                    Log.Add(2,"Importing:                     - DocSubClass - " + subClass, "ImportCommand");
                }

                // Every import is typed as MIME, whatever the mail contains.
                objCommandArguments.Add("iManExt.Import.DocType", "MIME");
                Log.Add(2,"Importing:                     - DocType - MIME", "ImportCommand");




                // Each call resolves the target custom slot from the registry map; a field whose
                // lookup fails is logged and simply left out of the arguments.
                SetCustomFields(CustomMapField.FROM_FIELD, mail.From, ref objCommandArguments);
                Log.Add(2,"Importing:                     - Custom13 - " + mail.From, "ImportCommand");
                SetCustomFields(CustomMapField.TO_FIELD, To, ref objCommandArguments);
                Log.Add(2,"Importing:                     - Custom14 - " + To, "ImportCommand");
                SetCustomFields(CustomMapField.CC_FIELD, CC, ref objCommandArguments);
                Log.Add(2,"Importing:                     - Custom15 - " + CC, "ImportCommand");

                if (!disableSaveThread)
                {
                    //if save as threads is not checked, the BCC_Field is saved as NULL, otherwise, store ConversationIndex (for threading)
                    SetCustomFields(CustomMapField.BCC_FIELD, mail.ConversationalIndex, ref objCommandArguments);
                    Log.Add(2,"Importing:                     - Custom16 - " + mail.ConversationalIndex, "ImportCommand");
                }
                else
                {
                    //if disableSave Thread, BCC is saved as regular
                    SetCustomFields(CustomMapField.BCC_FIELD, mail.BCC, ref objCommandArguments);
                }
                // The received and sent times are passed as objects, and the custom slot they go
                // into is decided by the same registry map.
                SetCustomFields(CustomMapField.RECEIVETIME_FIELD, mail.ReceivedOn, ref objCommandArguments);
                Log.Add(2,"Importing:                     - Custom22 - " + mail.ReceivedOn.ToString(), "ImportCommand");
                SetCustomFields(CustomMapField.SENDTIME_FIELD, mail.SentOn, ref objCommandArguments);
                Log.Add(2,"Importing:                     - Custom21 - " + mail.SentOn.ToString(), "ImportCommand");
                // The import is asked to run without its own user interface and to check the
                // document in when it is done.
                objCommandArguments.Add("iManExt.OpenCmd.NoCmdUI", true);
                objCommandArguments.Add("IManExt.Import.KeepCheckedOut", Com.Jaldenex.WorkSite.weldaVo.CheckinOptions.CloseDocAndCheckin);
                // Initialize and Update must both run before Status is read. A Status of 0 is the
                // only value that lets the import proceed.
                ImportUI.Initialize(objCommandArguments);
                ImportUI.Update();

                if (ImportUI.Status == 0)
                {
                    try
                    {

                        ImportUI.Execute();
                        // The command places the new document back into the same argument set
                        // under the key ImportedDocument.
                        IManDocument importedDoc = (IManDocument)objCommandArguments.Item("ImportedDocument");
                        docNum = importedDoc.Number;
                        version = importedDoc.Version;
                        string MessageID = mail.MessageID;

                        // Any leading '<' and trailing '>' characters are removed before the ID is
                        // stored, so "<abc@host>" is saved as "abc@host". A null or empty ID
                        // leaves the attribute untouched.
                        if (MessageID != null && MessageID != "")
                            importedDoc.SetAttributeByID((imProfileAttributeID)100, MessageID.TrimStart('<').TrimEnd('>'));

                        // The flag is only ever set to true; for mail without attachments the
                        // attribute is left as the import created it.
                        if (mail.HasAttachment())
                            importedDoc.SetAttributeByID((imProfileAttributeID)102, true);
                        

                        // Update pushes the two attribute changes made above, and Refresh then
                        // reloads the document.
                        importedDoc.Update();
                        importedDoc.Refresh();
                        Log.Add(1,"Importing: Imported Document - " + importedDoc.Number + " - " + mail.MessageID, "ImportCommand");
                        Log.Add();

                        //cleanups
                        try
                        {
                            // The folder COM object is released only on this success path, and any
                            // error from the release is ignored so it cannot turn a completed
                            // import into a failure.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oFolder);
                        }
                        catch
                        {
                        }

                        return true;
                    }
                    catch (Exception exc)
                    {
                        // A failure here can come after DocNum and Version were already set, so
                        // those values do not by themselves prove that the whole import finished.
                        Log.Add(0,"ERROR: ImportCommand.ImportDocument - " + exc.Message + "-" + exc.StackTrace, "ImportCommand");
                        return false;
                    }
                }
                else
                {
                    // A nonzero Status after Update stops the import before Execute. The user is
                    // warned that the folder cannot be saved to, and the error log records that
                    // required fields are missing.
                    System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.msgCannotSaveToFolder, WorkSiteEmailManagement.Properties.Resources.msgMissingValues, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Add(0,"ERROR: ImportCommand.ImportDocument - Unable to save to folder, folder has missing required fields", "ImportCommand");
                    return false;
                }
            }
            catch (Exception exc)
            {
                // Catches failures from building the arguments or resolving the folder, before the
                // import ever runs.
                Log.Add(0,"ERROR: ImportCommand.ImportDocument - " + exc.Message + "-" + exc.StackTrace, "ImportCommand");
                return false;
            }
        }


        /// <summary>
        /// Built lazily by the document overload of SetCustomFields; it maps registry slot numbers
        /// 13 to 16 and 21 to 24 to the matching profile attribute IDs.
        /// </summary>
        private Hashtable m_CustomMap;

        /// <summary>
        /// SUBJECT_FIELD has no case in either SetCustomFields switch, so passing it returns early
        /// and sets nothing.
        /// </summary>
        public enum CustomMapField
        {
            FROM_FIELD,
            TO_FIELD,
            CC_FIELD,
            BCC_FIELD,
            SUBJECT_FIELD,
            SENDTIME_FIELD,
            RECEIVETIME_FIELD
        }

        /// <summary>
        /// seems like there is no nice way to set Imanext.Import**.CustomX ID.  It always sets the default value.
        /// this function check that value and sets the right value.
        /// </summary>
        /// <param name="enumField"></param>
        /// <param name="oValue"></param>
        /// <param name="oContext"></param>
        private void SetCustomFields(CustomMapField enumField, object oValue, ref ContextItems oContext)
        {
            // Each field starts with a default slot, 13 to 16 for From, To, CC and BCC and 21 or
            // 22 for the two times. That default is replaced only when the registry names a value
            // of 13 to 16 or 21 to 24. For example, "From" = 22 yields the key
            // IManExt.Import.Custom22, while 0, 17 or a missing value keep Custom13. A non-numeric
            // registry value makes int.Parse throw, so the error is logged and the field is not
            // added at all.
            string strKey = "";
            string mapKey = "";
            int customId = 0;
            try
            {
                Microsoft.Win32.RegistryKey oHKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey subKey = oHKLM.OpenSubKey(@"SOFTWARE\Jaldenex\Worksite\8.0\Integration\Custom Fields Map", false);
                switch (enumField)
                {
                    case CustomMapField.FROM_FIELD:
                        strKey = "From";
                        customId = 13;
                        break;
                    case CustomMapField.TO_FIELD:
                        strKey = "To";
                        customId = 14;
                        break;
                    case CustomMapField.CC_FIELD:
                        strKey = "CC";
                        customId = 15;
                        break;
                    case CustomMapField.BCC_FIELD:
                        strKey = "BCC";
                        customId = 16;
                        break;
                    case CustomMapField.SENDTIME_FIELD:
                        strKey = "Send Time";
                        customId = 21;
                        break;
                    case CustomMapField.RECEIVETIME_FIELD:
                        strKey = "Receive Time";
                        customId = 22;
                        break;
                    default:
                        return;

                }
                if (subKey != null)
                {
                    // A missing value name falls back to 0, which is outside both allowed ranges
                    // and so keeps the default slot.
                    int nValue = int.Parse(subKey.GetValue(strKey, 0).ToString());
                    if ((nValue >= 13 && nValue <= 16) || (nValue >= 21 && nValue <= 24))
                    {
                        customId = nValue;
                    }
                    subKey.Close();
                }

                mapKey = string.Format("IManExt.Import.Custom{0}", customId);
                oContext.Add(mapKey, oValue);

                oHKLM.Close();
            }
            catch (Exception e)
            {
                Log.Add(0,"Error: SetCustomFields: " + strKey + "  " + e.Message, "ImportCommand");
            }

        }

        /// <summary>
        /// This function retrieves the custom map from the registry corresponding to the oDoc sent. The 
        /// value set to the CustomX attribute is checked and we decide accordingly the mappings for CustomAttributeID
        /// </summary>
        /// <param name="enumField"></param>
        /// <param name="oValue"></param>
        /// <param name="oContext"></param>
        private void SetCustomFields(CustomMapField enumField, object oValue, ref IManDocument oDoc)
        {
            // Works like the argument-set overload, but writes straight onto the document through
            // SetAttributeByID and looks the registry slot up in m_CustomMap. This method does not
            // call Update on the document.
            string strKey = "";
            imProfileAttributeID customAttrId = 0;
            try
            {
                Microsoft.Win32.RegistryKey oHKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey subKey = oHKLM.OpenSubKey(@"SOFTWARE\Jaldenex\Worksite\8.0\Integration\Custom Fields Map", false);

                if (m_CustomMap == null)
                {
                    m_CustomMap = new Hashtable();
                    m_CustomMap.Add(13, imProfileAttributeID.imProfileCustom13);
                    m_CustomMap.Add(14, imProfileAttributeID.imProfileCustom14);
                    m_CustomMap.Add(15, imProfileAttributeID.imProfileCustom15);
                    m_CustomMap.Add(16, imProfileAttributeID.imProfileCustom16);
                    m_CustomMap.Add(21, imProfileAttributeID.imProfileCustom21);
                    m_CustomMap.Add(22, imProfileAttributeID.imProfileCustom22);
                    m_CustomMap.Add(23, imProfileAttributeID.imProfileCustom23);
                    m_CustomMap.Add(24, imProfileAttributeID.imProfileCustom24);
                }

                switch (enumField)
                {
                    case CustomMapField.FROM_FIELD:
                        strKey = "From";
                        customAttrId = imProfileAttributeID.imProfileCustom13;
                        break;
                    case CustomMapField.TO_FIELD:
                        strKey = "To";
                        customAttrId = imProfileAttributeID.imProfileCustom14;
                        break;
                    case CustomMapField.CC_FIELD:
                        strKey = "CC";
                        customAttrId = imProfileAttributeID.imProfileCustom15;
                        break;
                    case CustomMapField.BCC_FIELD:
                        strKey = "BCC";
                        customAttrId = imProfileAttributeID.imProfileCustom16;
                        break;
                    case CustomMapField.SENDTIME_FIELD:
                        strKey = "Send Time";
                        customAttrId = imProfileAttributeID.imProfileCustom21;
                        break;
                    case CustomMapField.RECEIVETIME_FIELD:
                        strKey = "Receive Time";
                        customAttrId = imProfileAttributeID.imProfileCustom22;
                        break;
                    default:
                        return;

                }
                if (subKey != null)
                {
                    int nValue = int.Parse(subKey.GetValue(strKey, 0).ToString());
                    if ((nValue >= 13 && nValue <= 16) || (nValue >= 21 && nValue <= 24))
                    {
                        // The registry value is used only when it falls in one of the two allowed
                        // ranges, and the map holds exactly those eight numbers, so the lookup
                        // finds a key.
                        customAttrId = (imProfileAttributeID)m_CustomMap[nValue];
                    }
                    subKey.Close();
                }
                oDoc.SetAttributeByID(customAttrId, oValue);
                oHKLM.Close();
            }
            catch (Exception e)
            {
                Log.Add(0,"Error: SetCustomFields: Doc:  " + strKey + "  " + e.Message, "ImportCommand");
            }

        }

        /// <summary>
        /// This is used when saving email to DMS
        /// </summary>
        public int DocNum
        {
            // Stays 0 until ImportDocument has read the imported document; afterwards it holds
            // that document's number.
            get { return docNum; }
        }
        public int Version
        {
            // Set alongside DocNum from the same imported document, and 0 before that.
            get { return version; }
        }
    }
}
