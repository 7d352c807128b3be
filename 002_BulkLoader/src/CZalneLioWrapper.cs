using System;
using System.Collections.Generic;
using zalneLio;
using System.Collections;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
    /// <summary>
    /// Sends one email's metadata and its filing destination to the EFS business object as a
    /// single-row filter table.
    /// </summary>
    public class cZalneLioWrapper
    {
        #region Private Static Fields
        /// <summary>
        /// Static, so the business object is taken from cmdBulkLoader once and then shared by every
        /// instance.
        /// </summary>
        private static efsBusinessObject oEFS;
        private Debug m_log = Debug.SingletonDebug();
        private const imProfileAttributeID CLIENT_ATTRIBUTE = imProfileAttributeID.imProfileCustom1;
        private const imProfileAttributeID MATTER_ATTRIBUTE = imProfileAttributeID.imProfileCustom2;
        #endregion
        #region Class Methods BridgeIt!

        /// <summary>
        /// Try to ensure EFS gets this item
        /// </summary>
        /// <returns>Did we succeed in telling EFS</returns>
        public bool AddToFilingSuggestions(ref BulkMailItem oItem, 
                                           ref cDestination oDestination,
                                           ref cContextHelper oContextHelper)
        {
            m_log.Add((int)trace_level.DEBUG3, "AddToFilingSuggestions begins @@@@@", "cZalneLioWrapper");
            bool bSucceeded = false;
            List<string> oDomains = null;
            try
            {
                // (n: could fail back to email level filing by moniker here?)
                IManFolder oFolder = (oDestination.DestinationObject as IManFolder);
                if (oFolder == null)
                {
                    // Only folder destinations can be described here; any other destination
                    // returns false without calling EFS.
                    return false;
                }
                if (oEFS == null)
                {
                    oEFS = cmdBulkLoader.EFS;
                }

                // these optimizations only work for the Bulk Loader get filings API, 
                // not to be used by email level information retrievals
                Hashtable[] formFilters = new Hashtable[1];
                formFilters[0] = new Hashtable();

                // note that these are important that they fail gracefully (null, not exceptions)
                string sWSName = "";
                string sClient = "";
                string sMatter = "";

                string sConversationThread = oItem.ConversationIndex;

                if (sConversationThread == null) sConversationThread = "";
                // The conversation thread is cut to at most 44 characters; a null index is sent as
                // an empty string.
                if (sConversationThread.Length <= 44)
                {
                    formFilters[0].Add("ConversationThread", sConversationThread);
                }
                else
                {
                    formFilters[0].Add("ConversationThread", sConversationThread.Substring(0, 44));
                }
                // n: VERSION 6 and later - add recipient data
                // ----------------------------------------

                oDomains = oContextHelper.EMailDomains();
                string sRecipients = oItem.GetRecipientsLists(ref oDomains);
                string sExcludedAddress = oContextHelper.IgnoreEmailAddress;
                // Removes the ignored address from the recipient list; this throws if
                // IgnoreEmailAddress is null, and the catch then returns false.
                if (sExcludedAddress.Length > 0)
                {
                    sRecipients = sRecipients.Replace(sExcludedAddress, "");
                }
                formFilters[0].Add("Actors", sRecipients);

                //---------------------------------------------------
                // n: VERSION 6 and later finishes new data here.
                // --------------------------------------------------

                // v6 and later - additional subject data
                // --------------------------------------
                formFilters[0].Add("Subject", oItem.Subject);

                // --------------------------------------
                //  end v6 additions
                // -------------------------------------
                IManWorkspace oWS = oFolder.Workspace;
                formFilters[0].Add("Moniker", oFolder.ObjectID);
                formFilters[0].Add("FolderName", oFolder.Name);
                // A folder with no workspace still sends empty workspace, client and matter
                // values, because the keys are added after this block in every case.
                if (oWS != null)
                {
                    sWSName = oWS.Name;

                    IManCustomAttribute oAttribClient = (IManCustomAttribute)oWS.GetAttributeByID(CLIENT_ATTRIBUTE);
                    if (oAttribClient != null)
                    {
                        sClient = oAttribClient.Name;
                    }

                    IManCustomAttribute oAttribMatter = (IManCustomAttribute)oWS.GetAttributeByID(MATTER_ATTRIBUTE);
                    if (oAttribMatter != null)
                    {
                        sMatter = oAttribMatter.Name;
                    }


                }
                formFilters[0].Add("WorkspaceName", sWSName);
                formFilters[0].Add("Client", sClient);
                formFilters[0].Add("Matter", sMatter);

                formFilters[0].Add("Database", oDestination.TargetDatabase.Name);
                // Leading backslashes are removed, so a path like "\\\\Matters\\Email" is sent as
                // "Matters\\Email".
                string sFilingPathNoDatabase = oDestination.FilingPath.TrimStart(new char[] { '\\' });
                formFilters[0].Add("FolderPath", sFilingPathNoDatabase);
                formFilters[0].Add("FolderID", oDestination.FolderID);

                string sLuggageTag = "";

                // get Matter LuggageTag and store it, just in case
                // v6 implementation means the FolderID destination always include luggage tags this way,
                // will be unnecessary starting with v7 and beyond
                sLuggageTag = string.Format("[{0}-{1}", RegistryHelper.FirmID(), oDestination.TargetDatabase.Name);
                if (oContextHelper.FileAsPrivate)
                {
                    sLuggageTag += ".FIDX" + oDestination.FolderID;
                }
                else
                {
                    sLuggageTag += ".FID" + oDestination.FolderID;
                }
                sLuggageTag += "]";

                // store the hash
                formFilters[0].Add("LuggageTag", sLuggageTag);

                // submit for processing
                oEFS.CacheEmailMetaData(formFilters);

                // Success means only that the cache call returned without throwing.
                bSucceeded = true;
            }
            catch (Exception e)
            {
                m_log.Add((int)trace_level.ERROR, e.Message,
                          "cZalneLioWrapper.AddToFilingSuggestions");
            }
            m_log.Add((int)trace_level.DEBUG3, "AddToFilingSuggestions ends @@@@@", "cZalneLioWrapper");

            return bSucceeded;
        }


        #endregion
    }
}
