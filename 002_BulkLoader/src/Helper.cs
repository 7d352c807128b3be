using System;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
	public class Helper
	{
        /// <summary>
        /// Use whenever you need to remove a value - and it doesn't exist, this will quietly handle it. Use when you don't need to care if the item exists or not.
        /// </summary>
        /// <param name="spContext"></param>
        /// <param name="name"></param>
        public static void RemoveContextItems(ContextItems spContext, string name)
        {
            try
            {
                // Removing a name that is not present is ignored, as is any other failure.
                spContext.Remove(name);
            }
            catch { }
        }
        /// <summary>
        /// Helper method to test to see if the current value is blank, useful when you want to choose a default
        /// </summary>
        /// <returns>Value: string</returns>
        /// <param name="sValue">String value to check</param>
        /// <param name="sDefault">String to return</param>
        public static string ReturnValueIfBlank(string sValue, string sDefault)
        {
            // Only an exact empty string counts as blank; null or whitespace are returned as they
            // are.
            if (sValue == string.Empty)
            {
                return sDefault;
            }
            return sValue;
        }
        /// <summary>
        /// Helper method to pull a value from the context.
        /// </summary>
        /// <returns>True if a value was found</returns>
        /// <param name="spContext">Context to suck value out of</param>
        /// <param name="name">Name of item to find</param>
        /// <param name="obj">Value to return</param>
        public static bool ExtractContextItem(ContextItems spContext, string name, ref object obj)
        {
            bool ret = false;
            try
            {
                // Cleared first so a failed lookup leaves null in the caller's variable rather
                // than a stale value.
                obj = null;
                obj = spContext.Item(name);
                if (obj != null)
                    ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set email properties in the context from the message properties
        /// </summary>
        /// <param name="oContext">Context to load new values into</param>
        /// <param name="oOptions">Registry settings</param>
        /// <param name="oItem">Current message</param>
        public static void SetEmailProperties(ref ContextItems oContext, RegistryHelper oOptions, BulkMailItem oItem)
        {
            // Any failure here silently stops the remaining items from being added, so the order
            // sets the profile fields before the extra metadata.
            try
            {
                // Email Profile Attribute values
                SetProp(ref oContext, oOptions.ToFieldMapping, oItem.SentTo);
                SetProp(ref oContext, oOptions.FromFieldMapping, oItem.From);
                SetProp(ref oContext, oOptions.CCFieldMapping, oItem.CC);
                SetProp(ref oContext, oOptions.BCCFieldMapping, oItem.BCC);
                SetProp(ref oContext, oOptions.SentDateFieldMapping, oItem.SentDate);
                SetProp(ref oContext, oOptions.ReceiveDateFieldMapping, oItem.ReceiveDate);
                // Not Profile attibutes item
                if (oItem.MessageID != "")
                {
                    oContext.Add(Constants.IMANEXT_IMPORT_MESSAGEID, oItem.MessageID);
                }
                // OTHER METADATA
                oContext.Add("IManExt.Import.HasAttachment", oItem.HasAttachments);
                oContext.Add("IManExt.Import.EmailCategories", oItem.Categories);
                oContext.Add("IManExt.Import.EmailMessageClass", oItem.MessageClass);
                oContext.Add("IManExt.Import.EmailSensitivity", oItem.Sensitivity);
            }
            catch (Exception)
            {
            }
        }

        private static void SetProp(ref ContextItems oContext, int lAttributeID, object vValue)
        {
            try
            {
                // An attribute ID of 0 means the field is not mapped, so nothing is added.
                if (lAttributeID != 0)
                {
                    // IDs not listed in GetContextName give an empty context name and still get
                    // added under that name.
                    oContext.Add(GetContextName(lAttributeID), vValue);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Only the custom fields 13-16 and 21-24, description, class and subclass map to import
        /// context names; any other ID gives an empty string.
        /// </summary>
        private static string GetContextName(int lAttributeID)
        {
            switch ((imProfileAttributeID)lAttributeID)
            {
                case imProfileAttributeID.imProfileCustom13:
                    return "IManExt.Import.Custom13";
                case imProfileAttributeID.imProfileCustom14:
                    return "IManExt.Import.Custom14";
                case imProfileAttributeID.imProfileCustom15:
                    return "IManExt.Import.Custom15";
                case imProfileAttributeID.imProfileCustom16:
                    return "IManExt.Import.Custom16";
                case imProfileAttributeID.imProfileCustom21:
                    return "IManExt.Import.Custom21";
                case imProfileAttributeID.imProfileCustom22:
                    return "IManExt.Import.Custom22";
                case imProfileAttributeID.imProfileCustom23:
                    return "IManExt.Import.Custom23";
                case imProfileAttributeID.imProfileCustom24:
                    return "IManExt.Import.Custom24";
                case imProfileAttributeID.imProfileDescription:
                    return "IManExt.Import.DocDescription";
                case imProfileAttributeID.imProfileClass:
                    return "IManExt.Import.DocClass";
                case imProfileAttributeID.imProfileSubclass:
                    return "IManExt.Import.DocSubclass";
                default:
                    return "";
            }
        }

        public static bool ExtractBooleanValueFromContextItem(ContextItems spContext, string name, bool bDefault)
        {
            try
            {
                // A missing item or a value that is not a bool leaves the default in place.
                bDefault = (bool)spContext.Item(name);
            }
            catch { }
            return bDefault;
        }

        /// <summary>
        /// Helper function to convert a folder shortcut into a regular folder
        /// </summary>
        /// <returns>IManObject: It will return null if it is not a valid destination</returns>
        /// <param name="imanObject">Folder to check</param>
        public static IManObject ConvertFolderShortcut(IManObject imanObject)
        {
            IManObject obj = imanObject;
            try
            {
                // A shortcut that is offline or cannot be cast gives null, which callers treat as
                // an invalid destination; non-shortcut objects pass through unchanged.
                if (imanObject.ObjectType.SupportsType(imObjectType.imFolderShortcut))
                {
                    IManFolderShortcut fs = imanObject as IManFolderShortcut;
                    if (fs != null && fs.Offline == false)
                    {
                        obj = fs.Resolve();
                    }
                    else
                    {
                        obj = null;
                    }
                }
            }
            catch { }
            return obj;
        }
        /// <summary>
        /// Helper function to convert session to database objcet
        /// </summary>
        /// <returns>IManObject: the preferred database for a session, otherwise the object passed in; null on error</returns>
        /// <param name="imanObject">Database to check</param>
        public static IManObject ConvertSessionToDatabase(IManObject imanObject)
        {
            IManObject obj = null;
            try
            {
                // A session is replaced by its preferred database; any other object passes
                // through, and an exception gives null.
                if (imanObject.ObjectType.SupportsType(imObjectType.imSession))
                {
                    obj = (imanObject as IManSession).PreferredDatabase;
                }
                else
                {
                    obj = imanObject;
                }
            }
            catch { }
            return obj;
        }

        /// <summary>
        /// Gets the session for the object harvested
        /// </summary>
        /// <returns>IManSession</returns>
        /// <param name="imanObject">An WeldaVo object</param>
        /// <param name="destinationType">Object type</param>
        public static IManSession GetSession(IManObject imanObject, imObjectType destinationType)
        {
            IManSession obj = null;
            try
            {
                // Only folder, tab and database destinations yield a session; any other type, or
                // an object that fails the cast, returns null.
                switch (destinationType)
                {
                    case imObjectType.imFolder:
                    case imObjectType.imTab:
                        obj = (imanObject as IManFolder).Database.Session;
                        break;
                    case imObjectType.imDatabase:
                        obj = (imanObject as IManDatabase).Session;
                        break;
                }
            }
            catch { }
            return obj;
        }

        public static ICommand CreateCmd(string sProgID)
        {
            Type t = null;
            ICommand oCmd = null;
            try
            {
                t = Type.GetTypeFromProgID(sProgID);
                // An unregistered ProgID or an object that is not an ICommand gives null.
                if (t != null)
                    oCmd = Activator.CreateInstance(t) as ICommand;
            }
            catch { }
            return oCmd;
        }
        /// <summary>
        /// Adds an IManContent to an IMObject
        /// This can be a Folder or a workspace - but be sent along as a workspace or folder doc
        /// </summary>
        /// <param name="oDoc">Document to add</param>
        /// <param name="oFolder">Folder to add the document to</param>
        public static void AddDocumentToFolder(IManContent oDoc, IManFolder oFolder)
        {
            // Handle as a folder object
            if (oFolder.ObjectType.SupportsType(imObjectType.imDocumentFolder))
            {
                IManDocuments oDocs = oFolder.Contents as IManDocuments;
                IManDocument oImDoc = oDoc as IManDocument;
                oDocs.AddDocumentReference(oImDoc);
            }
            else if (oFolder.ObjectType.SupportsType(imObjectType.imWorkspace))
            {
                IManContentShortcuts oWSPContent = oFolder.Contents as IManContentShortcuts;
                IManProfiledContent oProfiled = oDoc as IManProfiledContent;
                oWSPContent.AddNewContentShortcut(oProfiled);
            }
        }

        /// <summary>
        /// Check for the existance of a document in the destination.
        /// Get Session object and do a query in the DMS for that MessageID
        /// No documents found then do the insert
        /// A document found - get it place it in the querying folder don't insert
        /// </summary>
        /// <returns>True if a duplicate document was found; the document is returned in oReturnedDocument</returns>
        public static bool DetectDupes(cDestination oDestinationObject, BulkMailItem oMailItem, RegistryHelper oOptions, ref NRTDocument oReturnedDocument, ref Debug oLog)
        {
            bool bDupFound = false;
            oLog.Add(4, "DupDetection called", "cmdBulkLoader.DetectDupes");
            try
            {
                IManObject oParent = oDestinationObject.DestinationObject;
                imObjectType DestinationType = oDestinationObject.DestinationType;
                IManDatabase manDatabase = oDestinationObject.TargetDatabase;
                int iDetectionMethod = oDestinationObject.DupDetectionMethod;
                string sSearchVal = oMailItem.MessageID;
                // Duplicate search runs only when the detection method is not 2 and the message
                // has an ID; an empty ID never matches, so such items are always imported.
                if (iDetectionMethod != 2 && sSearchVal != "")
                {
                    IManContents manDocuments;
                    IManProfileSearchParameters manProfileSearchParameters;
                    int iMaxRows;
                    IManSession oSession;
                    // See if we need to limit it to within a folder or workspace
                    bool bLimitToFolder = false;
                    oSession = manDatabase.Session;
                    iMaxRows = oSession.MaxRowsForSearch;
                    // Search within for destination type and whether to check parent or whole database for matches
                    bool bSearch = true;
                    manProfileSearchParameters = oSession.DMS.CreateProfileSearchParameters();
                    manProfileSearchParameters.Add(imProfileAttributeID.imProfileMessageUniqueID, sSearchVal);
                    if (DestinationType == imObjectType.imFolder)
                    {
                        // Method 0 limits matches to the destination container; any other method
                        // searches the whole database.
                        if (iDetectionMethod == 0)
                        {
                            // Workspace folders are searched by workspace ID with the folder-limit
                            // flag set, so a message filed anywhere in the workspace counts as a
                            // duplicate.
                            if (oDestinationObject.IsWorkSpaceFolder)
                            {
                                manProfileSearchParameters.Add(imProfileAttributeID.imProfileContainerID, oDestinationObject.WorkSpaceID.ToString());
                                bLimitToFolder = true;
                            }
                            else
                            {
                                manProfileSearchParameters.Add(imProfileAttributeID.imProfileContainerID, oDestinationObject.FolderID.ToString());
                            }
                        }
                    }
                    else if (DestinationType == imObjectType.imDatabase)
                    {
                        // For a database destination only method 1 searches; method 0 has no
                        // container to limit to, so no search is made and the item is not treated
                        // as a duplicate.
                        if (iDetectionMethod != 1)
                        {
                            bSearch = false;
                        }
                    }
                    if (bSearch == true)
                    {
                        oLog.Add(4, "DupDetection called 2", "cmdBulkLoader.DetectDupes");
                        // Only the first match is used, so the session row limit is dropped to 1
                        // for this search and restored afterwards, even if the search throws.
                        oSession.MaxRowsForSearch = 1;
                        try
                        {
                            manDocuments = manDatabase.SearchDocuments(manProfileSearchParameters, bLimitToFolder);
                            if (manDocuments.Count > 0)
                            {
                                // Contents are indexed from 1, not 0.
                                oReturnedDocument = (NRTDocument)manDocuments.ItemByIndex(1);
                                if (oOptions.CompareReceiveTimeOnDuplicateDetection == true)
                                {
                                    // With receive-time comparison on, a message-ID match only counts
                                    // when the receive dates also agree, otherwise the returned
                                    // document becomes null and the item is imported.
                                    oReturnedDocument = CompareReceiveTime(oReturnedDocument, oMailItem, oOptions);
                                }
                                if (oReturnedDocument != null)
                                {
                                    bDupFound = true;
                                    if (DestinationType == imObjectType.imFolder)
                                    {
                                        // A folder destination gets a reference to the existing
                                        // document, so the message appears in the folder without a
                                        // second copy being inserted.
                                        Helper.AddDocumentToFolder(manDocuments.ItemByIndex(1), oParent as IManFolder);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            oSession.MaxRowsForSearch = iMaxRows;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Log error if it is.
                oLog.Add(0, "Exception: " + e1.Message, "cmdBulkLoader.DetectDupes");
            }
            return bDupFound;
        }

        /// <summary>
        /// Compares the Receive Time to check the message is not to close to another message that has been Bulk Loaded in the past
        /// </summary>
        /// <returns>NRTDocument: or null if the message is not received within a time limit</returns>
        /// <param name="oDocument">Document in DMS we are comparing against</param>
        /// <param name="oMailItem">Item in PST we are comparing against</param>
        /// <param name="oOptions">Settings that have been specified</param>
        private static NRTDocument CompareReceiveTime(NRTDocument oDocument, BulkMailItem oMailItem, RegistryHelper oOptions)
        {
            NRTDocument doc = null;
            try
            {
                // The stored value is read from the same attribute the import writes the receive
                // date into; if that mapping is 0, missing or not a date, the cast throws and null
                // is returned, so no duplicate is reported.
                DateTime buts = (DateTime)oDocument.GetAttributeByID((AttributeID)oOptions.ReceiveDateFieldMapping);
                // Tolerance is under 5 seconds either way: a stored 10:00:03 against a message at
                // 10:00:07 is 4 seconds apart and matches, while 10:00:08 is 5 seconds apart and
                // does not.
                if (Math.Abs((oMailItem.ReceiveDate - buts).TotalSeconds) < 5)
                {
                    doc = oDocument;
                }
            }
            catch
            {
            }
            return doc;
        }

        public static cDestination GetDestination(IManObject oIManObject, HandleHolder oParentWindow, bool bShowAllErrors)
        {
            cDestination oDestination = null;
            if (oIManObject != null)
            {
                oDestination = new cDestination(oIManObject, oParentWindow, bShowAllErrors, false);
            }
            return oDestination;
        }

        public static bool IsDestinationValid(cDestination loDestination)
        {
            bool ret = false;
            if (loDestination != null)
            {
                ret = loDestination.Valid;
            }

            return ret;
        }

        /// <summary>
        /// Checks if the folder path specified exists. If it does not it creates the folder.
        /// </summary>
        /// <param name="sPath">Path of the folder</param>
        public static void CheckFolderExists(string sPath)
        {
            try
            {
                if (!System.IO.Directory.Exists(sPath))
                {
                    System.IO.Directory.CreateDirectory(sPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extracts an AttributeID and a Value from a metadata profile mapping
        /// </summary>
        /// <param name="sMapping">Text string in the following format AttributeID:Value</param>
        /// <param name="lAttributeID">AttributeID, left unchanged if not extracted from mapping</param>
        /// <param name="sValue">Value, left unchanged if not extracted from mapping</param>
        public static void GetValueFromMapping(string sMapping, ref int lAttributeID, ref string sValue)
        {
            // Check that attributeID was passed to function
            if (sMapping.Contains(":"))
            {
                try
                {
                    // Split to get AttributeID and value
                    char[] c = ":".ToCharArray();
                    string[] aMapping = sMapping.Split(c);
                    // Only the first two pieces are used, so "25:a:b" gives attribute 25 and value
                    // "a".
                    if (aMapping.Length > 1)
                    {
                        // AttributeID must a valid value
                        int lAttribToTest = int.Parse(aMapping[0]);
                        // Non-numeric or non-positive IDs leave both outputs unchanged.
                        if (lAttribToTest > 0)
                        {
                            // valid row
                            lAttributeID = lAttribToTest;
                            sValue = aMapping[1];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static string GetResource(string sValue)
        {
            // Turns the two-character sequence backslash-n into a real newline.
            return sValue.Replace("\\n", "\n");
        }
    }
}
