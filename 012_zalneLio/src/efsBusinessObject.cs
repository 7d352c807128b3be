using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;

using System.Runtime.InteropServices;
using System.Web;

namespace zalneLio
{
    /// <summary>
    /// Enumeration to indicate the log level
    /// </summary>
    internal enum LOG_LEVEL
    {
        ///<summary>Error level.</summary>
        ERROR = 1,
        ///<summary>Warning level.</summary>
        WARN  = 2,
        ///<summary>Inform level.</summary>
        INFO  = 3,
        ///<summary>Trace level.</summary>
        VERBOSE = 4
    }

    /// <summary>
    /// COM clients bind to this GUID and ProgId, so both must stay fixed once registered.
    /// </summary>
    [
    Guid("86CDD00D-EB96-4d90-BD04-DC8E0F210908"),
    ProgId("zalneLio.efsBusinessObject"),
    ComVisible(true)
    ]
    public class efsBusinessObject : ILocationSuggestor4
    {
        /// <summary>
        /// Each COM instance owns its own database access object.
        /// </summary>
        private DbAccessPelvevio _DbAccessObj = new DbAccessPelvevio();
        /// <summary>
        /// The XML wrappers set this flag just before calling their Hashtable counterpart. The
        /// callee clears it, so it only applies to that one call.
        /// </summary>
        private bool _metaDataEncoded = false;

        // public Functions
        #region ILocationSuggestor Members

        public int CacheEmailMetaData(Hashtable[] htParams)
        {
            int iRetVal = 0;

            for (int i = 0, j = htParams.Length; i < j; i++)
            {
                // Values are HTML-decoded into a new table with the same keys. A null value would
                // throw on ToString.
                if (_metaDataEncoded)
                {
                    Hashtable htParamsConv = new Hashtable();
                    IDictionaryEnumerator idEnumerator = htParams[i].GetEnumerator();
                    while (idEnumerator.MoveNext())
                    {
                        htParamsConv[idEnumerator.Key] =
                                        HttpUtility.HtmlDecode(idEnumerator.Value.ToString());
                    }
                    htParams[i] = htParamsConv;
                }
                // An empty location id means the location insert failed, and the metadata row for
                // that entry is skipped.
                string locID = _DbAccessObj.InsertIntoLocationsTable(htParams[i], ref iRetVal);
                // check if no error occurred
                if (!String.IsNullOrEmpty(locID))
                {
                    // add to the htParams hashtable
                    htParams[i].Add("LocationId", locID);
                    // insert the metadata table
                    iRetVal += _DbAccessObj.InsertIntoEmailMetadataTable(htParams[i]);
                }
            }
            // Clearing the flag stops a later direct call from being decoded as well.
            _metaDataEncoded = false;
            return iRetVal;

        }

        /// <summary>
        /// Returns the historical suggestions based on the parameters passed
        /// </summary>
        public Hashtable[] GetHistoricalSuggestions(Hashtable htEmailMetadata)
        {
                        // Values are decoded into a new table when the flag is set, as in
                        // CacheEmailMetaData. Either way the flag is cleared before the search.
                        if (_metaDataEncoded)
                        {
            
                                Hashtable htEmailMetadataConv = new Hashtable();
                                IDictionaryEnumerator idEnumerator = htEmailMetadata.GetEnumerator();
            
                                while (idEnumerator.MoveNext())
                                {
                                        htEmailMetadataConv[idEnumerator.Key] =
                                                HttpUtility.HtmlDecode(idEnumerator.Value.ToString());
                                }
                                htEmailMetadata = htEmailMetadataConv;
                        }
            
                        _metaDataEncoded = false;
            return _DbAccessObj.GetLocationsBasedonEmailMetaDataSearch(htEmailMetadata);
        }

        /// <summary>
        /// Returns the last frequent locations starting from the most frequent locations to the least frequest locations.
        /// Based on the iMaxRows, the returned arraylist can be smaller than iMaxRows if the number of unique locations
        /// suggestions saved in the EFS history is too small.
        /// </summary>
        public Hashtable[] GetLastFrequentLocations(int iMaxRows)
        {
            // Only zero is short-circuited to null. Negative values are passed to the database
            // layer unchanged.
            if (iMaxRows == 0)
            {   //check inuput param value is not zero
                return null;
            }
            int iRowCount = 0;

            // The row count is an out value from the read and is not returned to the caller.
            return _DbAccessObj.ReadLocFrequencyTable(ref iRowCount, iMaxRows);
        }

        /// <summary>
        /// Delete the suggestion from Location and EmailMetadata tables using concatenation of folderName, 
        /// workSpaceName, and databaseName
        /// </summary>
        public int DeleteLocation(string folderName, string workSpaceName, string databaseName)
        {
            return _DbAccessObj.DeleteLocation(folderName, workSpaceName, databaseName);
        }

        /// <summary>
        /// Deletes all the contents in the DB.
        /// Returns 0 for success and 1 for failure.
        /// </summary>
        public int ResetFullHistory()
        {
            return _DbAccessObj.DeleteAllContentsFromAllTables();
        }

        /// <summary>
        /// Deletes all the contents in the DB before the specified Date.
        /// Returns 0 for success and 1 for failure.
        /// </summary>
        public int ResetHistory(DateTime dtDate)
        {
            return _DbAccessObj.DeleteAllContentsBeforeDate(dtDate);
        }

        /// <summary>
        /// Updates the number of times user has clicked a suggestion.
        /// Returns success/failure 0/1
        /// </summary>
        public int UpdateUserHits(string moniker)
        {
            // The database call returns an affected-row count. Any positive count maps to 0, and
            // zero rows maps to 1.
            return (_DbAccessObj.UpdateUserHits(moniker) > 0) ? 0 : 1;
        }
        #endregion

        // The following functions pass the entire information using Xml, as a string:
        #region Xml version of the above functions

        public int _CacheEmailMetaData(string sXmlParams)
        {
            int iRetVal = 0;
            try
            {
                // open document and parse xml
                XmlDocument oXmlDocument = new XmlDocument();
                // With no resolver, external entities and DTDs in the caller's XML are not
                // fetched.
                oXmlDocument.XmlResolver = null;
                oXmlDocument.LoadXml(sXmlParams);

                // root node is <emailmetadata>
                XmlNode oXmlRootNode = oXmlDocument.DocumentElement;
                
                // validate xml
                if (string.Compare(oXmlRootNode.Name, "emailmetadata", false) == 0)
                {
                    // The XML form carries exactly one message, so the batch has one entry.
                    Hashtable[] htParamsArray = new Hashtable[1];
                    htParamsArray[0] = new Hashtable();
                    // luggage tag
                    XmlNode oXmlNode = oXmlRootNode.SelectSingleNode("luggagetag");
                    // A missing element is stored as an empty string, so every key the insert
                    // reads is always present.
                    if (oXmlNode != null)
                        htParamsArray[0].Add("LuggageTag", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("LuggageTag", "");

                    // conversation thread
                    oXmlNode = oXmlRootNode.SelectSingleNode("convthread");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("ConversationThread", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("ConversationThread", "");

                    // actors
                    oXmlNode = oXmlRootNode.SelectSingleNode("actors");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Actors", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Actors", "");

                    // subject
                    oXmlNode = oXmlRootNode.SelectSingleNode("subject");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Subject", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Subject", "");

                    // folderid
                    oXmlNode = oXmlRootNode.SelectSingleNode("folderid");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("FolderID", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("FolderID", "");

                    // foldername
                    oXmlNode = oXmlRootNode.SelectSingleNode("foldername");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("FolderName", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("FolderName", "");

                    // moniker
                    oXmlNode = oXmlRootNode.SelectSingleNode("foldermoniker");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Moniker", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Moniker", "");

                    oXmlNode = oXmlRootNode.SelectSingleNode("folderpath");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("FolderPath", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("FolderPath", "");

                    // workspace name
                    oXmlNode = oXmlRootNode.SelectSingleNode("workspacename");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("WorkspaceName", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("WorkspaceName", "");

                    // client
                    oXmlNode = oXmlRootNode.SelectSingleNode("client");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Client", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Client", "");

                    // matter
                    oXmlNode = oXmlRootNode.SelectSingleNode("matter");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Matter", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Matter", "");

                    // database
                    oXmlNode = oXmlRootNode.SelectSingleNode("databasename");
                    if (oXmlNode != null)
                        htParamsArray[0].Add("Database", oXmlNode.InnerText);
                    else
                        htParamsArray[0].Add("Database", "");

                    // The XML text is passed through as read. CacheEmailMetaData decodes it only
                    // if the flag was set by a caller.
                    iRetVal = CacheEmailMetaData(htParamsArray);
                }
            }
            catch (Exception)
            {
                iRetVal = 0;
            }
            finally
            {
                iRetVal = 1;
            }
            return iRetVal;
        }

        /// <summary>
        /// Returns the historical suggestions based on the parameters passed
        /// </summary>
        public string _GetHistoricalSuggestions(string sXmlEmailMetadata)
        {
            string sSuggestions = String.Empty;
            // open document and parse xml
            XmlDocument oXmlDocument = new XmlDocument();
            oXmlDocument.XmlResolver = null;
            // Malformed XML throws from here to the caller, because this method has no try block.
            oXmlDocument.LoadXml(sXmlEmailMetadata);

            // root node is <emailmetadata>
            XmlNode oXmlRootNode = oXmlDocument.DocumentElement;
            // validate xml
            if (string.Compare(oXmlRootNode.Name, "emailmetadata", false) == 0)
            {
                Hashtable htParams = new Hashtable();
                // luggage tag
                XmlNode oXmlNode = oXmlRootNode.SelectSingleNode("luggagetag");
                // Only non-empty values are added, so absent fields take no part in the search.
                if (oXmlNode != null && !string.IsNullOrEmpty(oXmlNode.InnerText))
                    htParams.Add("LuggageTag", oXmlNode.InnerText);

                // conversation thread
                oXmlNode = oXmlRootNode.SelectSingleNode("convthread");
                if (oXmlNode != null && !string.IsNullOrEmpty(oXmlNode.InnerText))
                    htParams.Add("ConversationThread", oXmlNode.InnerText);

                // actors
                oXmlNode = oXmlRootNode.SelectSingleNode("actors");
                if (oXmlNode != null && !string.IsNullOrEmpty(oXmlNode.InnerText))
                    htParams.Add("Actors", oXmlNode.InnerText);

                // The flag must be set before the call, because GetHistoricalSuggestions reads and
                // clears it.
                _metaDataEncoded = true;
                Hashtable[] htSuggestions = GetHistoricalSuggestions(htParams);
                // A null result still yields "<locations></locations>".
                sSuggestions = PrepareXmlFromHashtable(htSuggestions);
            }
            return sSuggestions;
        }
        /// <summary>
        /// Returns the last frequent locations starting from the most frequent locations to the least frequest locations.
        /// Based on the iMaxRows, the returned arraylist can be smaller than iMaxRows if the number of unique locations
        /// suggestions saved in the EFS history is too small.
        /// </summary>
        public string _GetLastFrequentLocations(int iMaxRows)
        {
            Hashtable[] oHtableArray = GetLastFrequentLocations(iMaxRows);
            return PrepareXmlFromHashtable(oHtableArray);
        }

        public int _DeleteLocation(string folderName, string workSpaceName, string databaseName) {
            return DeleteLocation(folderName, workSpaceName, databaseName);
        }

        private string PrepareXmlFromHashtable(Hashtable[] htParams)
        {
            string sRetVal = string.Empty;
            sRetVal = "<locations>";

            // A null array or null entries produce no location elements, only the empty wrapper.
            if (htParams != null)
            {
                for (int i = 0; i < htParams.Length; i++)
                {
                    if (htParams[i] != null)
                    {
                        // Every entry must contain all six keys, or ToString on a missing one
                        // throws. Values are escaped before they are inserted into the markup.
                        sRetVal += String.Format("<location><moniker>{0}</moniker>", System.Security.SecurityElement.Escape(htParams[i]["Moniker"].ToString()));
                        sRetVal += String.Format("<fldrname>{0}</fldrname>", System.Security.SecurityElement.Escape(htParams[i]["FolderName"].ToString()));
                        sRetVal += String.Format("<wsname>{0}</wsname>", System.Security.SecurityElement.Escape(htParams[i]["WorkspaceName"].ToString()));
                        sRetVal += String.Format("<client>{0}</client>", System.Security.SecurityElement.Escape(htParams[i]["Client"].ToString()));
                        sRetVal += String.Format("<matter>{0}</matter>", System.Security.SecurityElement.Escape(htParams[i]["Matter"].ToString()));
                        sRetVal += String.Format("<database>{0}</database></location>", System.Security.SecurityElement.Escape(htParams[i]["Database"].ToString()));
                    }
                }
            }
            sRetVal += "</locations>";
            return sRetVal;
        }
        #endregion

        #region ILocationSuggestor2 Members

        public int RemoveSuggestion(Hashtable htParams)
        {
            int iRetVal = 0;
            try
            {
                // The table is passed by ref, so the database layer may replace the caller's
                // reference.
                iRetVal = _DbAccessObj.RemoveSuggestion(ref htParams);
            }
            catch (Exception)
            {
                // Any exception maps to -1. Otherwise the database result is returned unchanged.
                iRetVal = -1;
            }
            _metaDataEncoded = false;
            return iRetVal;
        }

        public int _RemoveSuggestion(string sXmlParams)
        {
            int iRetVal = -1;
            try
            {
                // open document and parse xml
                XmlDocument oXmlDocument = new XmlDocument();
                oXmlDocument.XmlResolver = null;
                oXmlDocument.LoadXml(sXmlParams);

                // root node is <emailmetadata>
                XmlNode oXmlRootNode = oXmlDocument.DocumentElement;
                // validate xml
                if (string.Compare(oXmlRootNode.Name, "emailmetadata", false) == 0)
                {
                    Hashtable htParams = new Hashtable();


                    // conversation thread
                    XmlNode oXmlNode = oXmlRootNode.SelectSingleNode("convthread");
                    if (oXmlNode != null)
                        htParams.Add("ConversationThread", oXmlNode.InnerText);
                    else
                        htParams.Add("ConversationThread", "");

                    // moniker
                    oXmlNode = oXmlRootNode.SelectSingleNode("moniker");
                    if (oXmlNode != null)
                        htParams.Add("Moniker", oXmlNode.InnerText);
                    else
                        htParams.Add("Moniker", "");

                    // The flag is set before the call. RemoveSuggestion does not read it, but
                    // clears it.
                    _metaDataEncoded = true;
                    iRetVal = RemoveSuggestion(htParams);
                }
            }
            catch (Exception)
            {
                iRetVal = -1;
            }
            return iRetVal;
        }
        #endregion

        #region ILocationSuggestor3 Members

        public int UpdateLocation(Hashtable htParams)
        {
            int iRetVal = -1;
            try
            {
                // A true result maps to 0 and false maps to -1, which differs from the 0/1
                // convention used elsewhere.
                iRetVal = (_DbAccessObj.UpdateLocation(ref htParams) == true) ?
                    0 : -1;
            }
            catch (Exception)
            {
                iRetVal = -1;
            }
            _metaDataEncoded = false;
            return iRetVal;
        }

        public int _UpdateLocation(string sXmlParams)
        {
            int iRetVal = -1;
            try
            {
                // open document and parse xml
                XmlDocument oXmlDocument = new XmlDocument();
                oXmlDocument.XmlResolver = null;
                oXmlDocument.LoadXml(sXmlParams);

                // root node is <emailmetadata>
                XmlNode oXmlRootNode = oXmlDocument.DocumentElement;
                // validate xml
                if (string.Compare(oXmlRootNode.Name, "emailmetadata", false) == 0)
                {
                    Hashtable htParams = new Hashtable();

                    // moniker
                    XmlNode oXmlNode = oXmlRootNode.SelectSingleNode("Moniker");
                    if (oXmlNode != null)
                        htParams.Add("Moniker", oXmlNode.InnerText);
                    else
                        htParams.Add("Moniker", "");

                    // workspace name
                    oXmlNode = oXmlRootNode.SelectSingleNode("WorkSpaceName");
                    if (oXmlNode != null)
                        htParams.Add("WorkspaceName", oXmlNode.InnerText);
                    else
                        htParams.Add("WorkspaceName", "");

                    // foldername
                    oXmlNode = oXmlRootNode.SelectSingleNode("FolderName");
                    if (oXmlNode != null)
                        htParams.Add("FolderName", oXmlNode.InnerText);
                    else
                        htParams.Add("FolderName", "");

                    // client
                    oXmlNode = oXmlRootNode.SelectSingleNode("Client");
                    if (oXmlNode != null)
                        htParams.Add("Client", oXmlNode.InnerText);
                    else
                        htParams.Add("Client", "");

                    // matter
                    oXmlNode = oXmlRootNode.SelectSingleNode("Matter");
                    if (oXmlNode != null)
                        htParams.Add("Matter", oXmlNode.InnerText);
                    else
                        htParams.Add("Matter", "");

                    // UpdateLocation clears this flag, so it does not stay set for the next call
                    // on this instance.
                    _metaDataEncoded = true;
                    iRetVal = UpdateLocation(htParams);
                }
            }
            catch (Exception)
            {
            }
            return iRetVal;
        }

        public int SynchDatabaseWithWorkSite(Hashtable htParams)
        {
            // Both forms are part of ILocationSuggestor3, so they must exist, but they always
            // throw.
            throw new System.NotSupportedException();
        }

        public int _SynchDatabaseWithWorkSite(string sXmlParams)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        #region ILocationSuggestor4 Members

        public System.Collections.Hashtable[] GetLocations()
        {
            int iRowCount = 0;
            // All location rows are returned. The row count out value is discarded.
            return _DbAccessObj.ReadLocationsTable(ref iRowCount);
        }

        public string _GetLocations()
        {
            // The XML form returns this fixed text rather than a location list.
            return "Not Implemented";
        }
        #endregion
    }
}
