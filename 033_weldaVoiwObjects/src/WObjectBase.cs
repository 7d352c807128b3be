/*
 * Base for objects named by an ID string. ParsingObjectID splits the ID into ServerName, Database,
 * BaseNumber and BaseVersion. It first tries the "iwl:" forms through ParsingIWL, then the
 * "Server:Database!N.V" and "Database!N.V" forms through regular expressions. Most steps fill only
 * fields that are still empty or zero, so values set before parsing, and the order of calls,
 * decide the outcome. Assigning ObjectID runs the parser, and InternalID is built from ServerName
 * and ObjectID unless it is set explicitly.
 */
using System;
using System.Text.RegularExpressions;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;
using System.Runtime.InteropServices;


namespace weldaVo.iwObjects
{
    [ProgId("weldaVo.iwObjects.WObjectBase")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5222D05B-2A60-4CF9-B932-7C4315A51088")]
    [ComVisible(true)]
    abstract public class WObjectBase
    {
        /// <summary>
        /// Holds the ID as given, which the parser may rewrite to a server-less "Database!N" or
        /// "Database!N.V".
        /// </summary>
        private string _id = null;

        public string ServerName { set; get; }
        public string Database { set; get; }
        public long BaseNumber { set; get; }
        public long BaseVersion { set; get; }

        public string ObjectID
        {
            set
            {
                ParsingObjectID(value);
            }
            get
            {
                return _id;
            }
        }

        private string _sInternalID;
        public string InternalID
        {
            get
            {
                // For example, ServerName "srv" and ObjectID "db!12.3" give "srv:db!12.3"; once
                // InternalID is assigned, that value is returned even if ObjectID changes later.
                return _sInternalID ??
                       (string.IsNullOrEmpty(ServerName)
                           ? ObjectID
                           : ServerName + ":" + ObjectID);
            }

            set
            {
                _sInternalID = value;
            }
        }

        #region Protected Methods
        protected WObjectBase()
        {
        }

        /// <summary>
        /// For DMS5.6+
        /// Parsing object Id, get Server Name, object Database, Base Number, Base Version
        /// The ID input either following format:
        /// 1. 'Server:Database!BaseNumber.BaseVersion' (weldaVo 5.6 new format)
        /// 2. Database!BaseNumber.BaseVersion (weldavo 5.0 format)
        /// 3. iwl:dms=Server&lib=<Database>&num=<baseNumber> (legacy format)
        /// 4  iwl:dms=Server&docid=Database!BaseNumber.BaseVersion (WeldaVo 9 format)
        /// </summary>
        /// <param name="strID">Object ID</param>
        public void ParsingObjectID(string strID)
        {
            // The ID is stored before the early returns, so ObjectID reflects the latest input
            // even when parsing is skipped because Database and BaseNumber are already set.
            _id = strID;
            if (string.IsNullOrEmpty(strID))
                return;
            // if member datas has set
            if (!string.IsNullOrEmpty(Database) && BaseNumber > 0)
                return;

            Log.TraceEnter();

            // ParsingIWL also returns true when all fields are already filled, which ends parsing
            // here.
            if (ParsingIWL(strID))
                return;

            bool bAddServer = false;
            // get server abd database
            Match match = Regex.Match(strID, "(.+?)\\:");
            // The lazy pattern takes the text before the first colon. For "srv:db!12.3", the
            // server is "srv" and the database "db". The server is accepted only if a "!" follows
            // the colon; with a colon but no "!", no database is taken.
            if (match.Success)
            {
                string strServer = match.Groups[match.Groups.Count - 1].Value;
                match = Regex.Match(strID, ":(.+?)\\!");
                if (match.Success)
                {
                    ServerName = strServer;
                    bAddServer = true;
                }
            }
            else if (string.IsNullOrEmpty(Database))
            {
                // Without a colon the database is the text before the first "!", and only when no
                // database is set yet.
                match = Regex.Match(strID, "(.+?)\\!");
            }

            // IDs that begin with "offline!" never set Database.
            if (!ObjectID.StartsWith("offline!"))
            {
                if (match.Success)
                {
                    Database = match.Groups[match.Groups.Count - 1].Value;
                }
            }

            // The number is the digits after the first "!", or, failing that, the digits after the
            // first "(".
            if (BaseNumber == 0)
            {
                Match m = Regex.Match(strID, "!([0-9]+)");  
                if (m.Success)
                    BaseNumber = Conver2Long(m);
                else
                {
                    m = Regex.Match(strID, "(\\()([0-9]+)");
                    if (m.Success)
                        BaseNumber = Conver2Long(m);
                }
            }

            if (BaseVersion == 0)
                BaseVersion = Conver2Long(Regex.Match(strID, "(?:!|\\()[0-9]+\\.([0-9]+)"));

            // IDs with a server prefix are stored without it: "srv:db!12.3" becomes "db!12.3" and
            // "srv:db!12" becomes "db!12", while ServerName keeps "srv" for InternalID.
            if (bAddServer)
            {
                if (BaseVersion == 0 && BaseNumber > 0)
                    _id = $"{Database}!{BaseNumber}";
                else if (BaseVersion > 0 && BaseNumber > 0)
                    _id = $"{Database}!{BaseNumber}.{BaseVersion}";
            }

            Log.TraceExit();
        }

        /// <summary>
        /// For DMS5.6+
        /// 1. iwl:dms=server&lib=library&num=objectID
        /// 2. iwl:dms=server&docid=library!basenumber.version
        /// </summary>
        public bool ParsingIWL(string iwlID)
        {
            // Returns true for any ID that has "iwl:dms=" followed later by "&", and also when the
            // object is already fully filled.
            bool isMatch = false;

            if (string.IsNullOrEmpty(iwlID))
                return isMatch;

            // Have fully complete obejct information, return.
            if (!string.IsNullOrEmpty(ObjectID) && !string.IsNullOrEmpty(ServerName) &&
               !string.IsNullOrEmpty(Database) && BaseNumber > 0)
                return true;

            // match server name
            Match match = Regex.Match(iwlID, "iwl:dms=(.+?)\\&");
            // The server is the text between "iwl:dms=" and the first "&".
            if (match.Success)
            {
                isMatch = true;

                ServerName = match.Groups[match.Groups.Count - 1].Value;
                // Have fully complete obejct information, return.
                if (!string.IsNullOrEmpty(ObjectID) && !string.IsNullOrEmpty(Database) && BaseNumber > 0)
                    return isMatch;

                // The docid form is tried first; only when there is no "docid=" is the lib/num
                // form read.
                if (!MatchDocId(iwlID))
                    ParsingLegacyID(iwlID);
            }

            return isMatch;
        }
        
        /// <summary>
        /// Is same ID?
        /// </summary>
        public bool HasSameID(IWObject wObject)
        {

            // The comparison ignores case. A null argument compares as a null ID, so a null
            // argument matches only when this ObjectID is also null.
            if (string.Compare(ObjectID, wObject?.ObjectID, true) != 0)
            {
                    return false;
            }

            return true;

        }
        #endregion Protected Methods

        #region Private Methods

        private long Conver2Long(Match m)
        {
            if (!m.Success)
                return 0;
            try
            {
                // Converts the last capture group. Too many digits for a long throws an overflow
                // exception, which is logged and gives 0.
                return (long) Convert.ChangeType(m.Groups[m.Groups.Count - 1].Value, typeof (long));
            }
            catch (Exception ex)
            {
                Log.Error("Conver2Int", ex);
            }

            return 0;
        }

        private bool MatchDocId(string iwlID)
        {
            bool isMatch = false;
            if (string.IsNullOrEmpty(iwlID))
                return isMatch;

            // match docid=Database!BaseNumber.MajorVersion
            Match match = Regex.Match(iwlID, "docid=(.+?)\\&");   // match database
            // The value runs up to the next "&", or to the end of the string when no "&" follows
            // it.
            if (!(isMatch = match.Success))
            {
                match = Regex.Match(iwlID, "docid=(.+)");   // match database
            }

            if (isMatch = match.Success)
            {
                // Goes through the ObjectID setter, so the parser runs again on the extracted ID.
                // For "iwl:dms=srv&docid=db!12.3", that sets Database "db", BaseNumber 12 and
                // BaseVersion 3, and leaves ObjectID as "db!12.3" with ServerName still "srv".
                ObjectID = match.Groups[match.Groups.Count - 1].Value;
            }

            return isMatch;
        }

        private void ParsingLegacyID(string iwlID)
        {
            if (string.IsNullOrEmpty(iwlID))
                return;

            // match database
            Match match = Regex.Match(iwlID, "lib=(.+?)\\&");
            if (match.Success)
            {
                Database = match.Groups[match.Groups.Count - 1].Value;

                // For "iwl:dms=srv&lib=db&num=12", BaseNumber becomes 12, and BaseVersion becomes
                // 0 because there is no "ver=".
                if (BaseNumber == 0)
                    BaseNumber = Conver2Long(Regex.Match(iwlID, "num=([0-9]+)"));

                if (BaseVersion == 0)
                    BaseVersion = Conver2Long(Regex.Match(iwlID, "ver=([0-9]+)"));

                // The ID is rewritten only if it is empty or still the raw iwl string, giving
                // "db!12.0" in the example above.
                if(string.IsNullOrEmpty(ObjectID) || ObjectID == iwlID)
                    _id = string.Format("{0}!{1}.{2}", Database, BaseNumber, BaseVersion);
            }
        }

        #endregion
    }
}
