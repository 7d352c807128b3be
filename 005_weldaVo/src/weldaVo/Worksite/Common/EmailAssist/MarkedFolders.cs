/*
 * Watches a marked Outlook folder and, when items are added to it, queues a dirty filing request
 * for the EM folder it is mapped to. The item-add handler does nothing without a connection or
 * when a dirty request for the mapping is already pending. It also drops repeat events: a second
 * event for the same EM folder within 150 ms of the previous one is ignored. A request that passes
 * is built from the folder mapping, using its identity fields, three whitelisted extra properties
 * and the profile attributes listed in the nID control table, and its author is set to the
 * mapping's user before Update is called. Exceptions inside each method body are logged and not
 * rethrown, and DlgResources only holds numeric dialog control IDs.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Com.Jaldenex.WorkSite.weldaVo;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// MarkedFolders:---
    /// This class monitors the top level outlook folder, which are marked. 
    /// A Dirty flag notification should get submitted if anything is added to these marked folders
    /// so that the entire folder is scanned once.(helps to sync any missed out emails)
    /// </summary>
    internal partial class MarkedFolders
    {
        #region -- private attributes used only
        /// <summary>
        /// Outlook folder being watched; NotifyMarkedFolderIsDirtyFilingRequest does nothing while
        /// it is null, though nothing else in it is read here.
        /// </summary>
        private MAPIFolder _outlookFolder;
        private Items _items;
        
        /// <summary>
        /// Mapping from the Outlook folder to its EM folder; it supplies every field of the filing
        /// request and the profile values that are copied, and it must be non-null for a request to
        /// be built.
        /// </summary>
        private IEMFolderMapping _FolderMap;
        /// <summary>
        /// Connection that is asked whether a dirty request is already pending; while it is null,
        /// added items are ignored entirely.
        /// </summary>
        private Connect _connect;

        //This is required to keep track if the same Mail item FILE008 is added.
        System.DateTime _previousTicks;
        /// <summary>
        /// EM folder mapping seen by the previous add event; together with _previousTicks it lets a
        /// repeated event for one folder be told apart from an add to a different folder.
        /// </summary>
        private IEMFolderMapping _previousFolderMap;
        /// <summary>
        /// Control table that drives profile copying: each entry pairs a profile attribute ID with
        /// a control type. LoadFolderMapProfile starts at index 1, so entry 0 is never read, and a
        /// null table makes that method return false.
        /// </summary>
        private XItem[] nID;
        /// <summary>
        /// Backing field of Name, which has no setter.
        /// </summary>
        private string _name;
        /// <summary>
        /// Backing field of EntryiD, which has no setter.
        /// </summary>
        private string _entryID;

        #endregion

        /// <summary>
        /// The Item argument is never inspected, so any addition counts; whether to notify depends
        /// only on timing and on which folder mapping fired.
        /// </summary>
        private void _items_ItemAdd(object Item)
        {
            Debug.Log.Add(Debug.DebugLevels.FUNCTION, "**Begin _items_ItemAdd()", "_items_ItemAdd");
            try
            {
                // With no connection the event is dropped, and the repeat-detection state is left
                // unchanged.
                if (_connect != null)
                {
                    // A pending dirty request already covers this folder, so no second one is
                    // queued; this early return also leaves _previousTicks and _previousFolderMap
                    // unchanged.
                    if( _connect.IsDirtyFilingRequestAlreadySubmitted(_FolderMap))
                    {
                        Debug.Log.Add(Debug.DebugLevels.FUNCTION, "*****DirtyFilingRequest already submitted...Skip _items_ItemAdd", "_items_ItemAdd");
                        return;
                    }
                    // Dev_Note:----
                    // Same "Mail Item" is getting fired several times, 
                    //- This code check the ticks and skip the duplicate items.(exception is when diff mail is added to diff folder, then current ticks are fine)

                    if (_previousFolderMap == null)
                    {
                        // On the first event the previous map is seeded with the current one, so
                        // the folder comparison below returns 0 and the first request has to pass
                        // through the Millisecond test instead.
                        Debug.Log.Add(Debug.DebugLevels.FUNCTION, "_previousFolderMap == null...Initializing with current folder MAP", "_items_ItemAdd");
                        _previousFolderMap = _FolderMap;
                    }
                    
                    // Ordinal comparison of EM folder identifiers; a nonzero result means this
                    // event belongs to a different folder than the last one, so it is never
                    // treated as a repeat.
                    int folderCompareResult = string.CompareOrdinal(_previousFolderMap.EMFolder, _FolderMap.EMFolder);

                    Debug.Log.Add(Debug.DebugLevels.FUNCTION, "Compare previous folder map with current one :- " + folderCompareResult,"_items_ItemAdd" );

                    // Math.Abs keeps the gap positive if the system clock moved backwards between
                    // two events.
                    double tickDiffInMilliSec = Math.Abs((DateTime.Now - _previousTicks).TotalMilliseconds);

                    // Example, same folder: the last event came at 120 ms and this one at 200 ms,
                    // a gap of 80, not over 150, so it is skipped; a third at 400 ms is 200 past
                    // 200 and notifies. A default _previousTicks has Millisecond 0, which lets the
                    // very first event through.
                    if (_previousTicks.Millisecond == 0 || folderCompareResult!=0 || tickDiffInMilliSec>150)
                    {
                        Debug.Log.Add(Debug.DebugLevels.TRACE, "## NOTIFY Mark marked folder as Dirty ---> " + _FolderMap.EMFolder.ToString() + " - " + _FolderMap.FolderName ,"_items_ItemAdd");
                        NotifyMarkedFolderIsDirtyFilingRequest();
                    }
                    // Timestamp and map are refreshed on skipped events too, so a burst of adds
                    // each less than 150 ms apart yields one notification however long the burst
                    // lasts.
                    _previousTicks= System.DateTime.Now;
                    _previousFolderMap = _FolderMap;
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and not rethrown, so it does not propagate out of the
                // handler.
                Debug.Log.Add(Debug.DebugLevels.TRACE, ex.Message + ex.StackTrace, "_items_ItemAdd");
            }
            Debug.Log.Add(Debug.DebugLevels.FUNCTION, "**End _items_ItemAdd()", "_items_ItemAdd");
        }
        /// <summary>
        /// Builds and saves one dirty filing request for the current folder mapping; with a null
        /// folder, a null map or a database that is not an IManDatabaseEM it returns without doing
        /// anything.
        /// </summary>
        private void NotifyMarkedFolderIsDirtyFilingRequest()
        {
            Debug.Log.Add(Debug.DebugLevels.FUNCTION, "*Begin NotifyMarkedFolderIsDirtyFilingRequest()", "NotifyMarkedFolderIsDirtyFilingRequest");
            try
            {
                if (_outlookFolder != null && _FolderMap != null)
                {
                    // The as cast gives null for any other database type, and the next check turns
                    // that into a silent no-op.
                    IManDatabaseEM database = _FolderMap.Database as IManDatabaseEM;
                    if (database != null)
                    {
                        IEMFilingRequest oFilingRequest = database.CreateFilingRequest();
                        oFilingRequest.RequestType = EMFilingRequestType.EMclientCommands;
                        oFilingRequest.ClientType = EMClientType.OUTLOOK_CLIENT;

                        // All folder request does not have entry IDs 
                        oFilingRequest.FolderID =   _FolderMap.FolderID;
                        oFilingRequest.UserID = _FolderMap.UserID;

                        // A new request starts with a retry count of zero.
                        oFilingRequest.RetryCount = 0;
                        oFilingRequest.Mailbox = _FolderMap.Mailbox;
                        oFilingRequest.EMFolder = _FolderMap.EMFolder;
                        oFilingRequest.Operation = EMOperation.DirtyFilingRequest;
                        // copy other properties
                        ManStrings otherProperties = _FolderMap.OtherProperties;
                        // ManStrings is walked from index 1 through Count inclusive, so
                        // ItemByIndex is 1-based here; an empty collection skips the loop.
                        for (int index = 1; index <= otherProperties.Count; index++)
                        {
                            string sProperty = otherProperties.ItemByIndex(index);
                            // Only entries holding '=' are considered, which also makes Split
                            // return at least two parts, so value[1] below always exists.
                            if (sProperty.Length > 0 && sProperty.IndexOf("=") != -1)
                            {
                                // Example: "PR_OPERATOR=X" splits into name "PR_OPERATOR" and
                                // value "X". With "a=b=c" the name is "a" and the later parts are
                                // ignored, but the whole original string is what gets copied.
                                string[] value = sProperty.Split("=".ToCharArray());
                                if (value.Length > 0)
                                {

                                    string name = value[0];
                                    string sValue = value[1];

                                    // Only these three names, matched case-insensitively, are
                                    // copied, each as the full "name=value" string; all other
                                    // extra properties of the mapping are left out of the request.
                                    if (name.Equals("profile-shareaccess", StringComparison.OrdinalIgnoreCase))
                                        oFilingRequest.OtherProperties.Add(sProperty);
                                    else if (name.Equals("PR_OPERATOR", StringComparison.OrdinalIgnoreCase))
                                        oFilingRequest.OtherProperties.Add(sProperty);// required for share to folder 
                                    else if (name.Equals("PR_CUSTOM25", StringComparison.OrdinalIgnoreCase))
                                        oFilingRequest.OtherProperties.Add(sProperty);// required for share to folder                           
                                }
                            }
                        }


                        // Status is set before Update so the saved request starts with no status.
                        oFilingRequest.StatusCode = EMRequestStatus.EMnoStatus;
                        // The profile is filled before Update so the saved request carries the
                        // copied attributes and the author. If setting the author throws, the
                        // catch below skips Update and no request is saved.
                        SetProfile(ref oFilingRequest, ref _FolderMap, _FolderMap.UserID);
                        oFilingRequest.Update();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only the message and stack are logged; the method returns normally to the
                // handler.
                Debug.Log.Add(Debug.DebugLevels.TRACE, ex.Message + ex.StackTrace, "NotifyMarkedFolderIsDirtyFilingRequest");
            }
            Debug.Log.Add(Debug.DebugLevels.FUNCTION, "*End NotifyMarkedFolderIsDirtyFilingRequest()", "NotifyMarkedFolderIsDirtyFilingRequest");
        }
        /// <summary>
        /// Fills the request profile from the folder map, then sets the author to sDefaultAuthor.
        /// The author is written last, so it overrides anything the copy set, and the returned flag
        /// reflects only the copy step.
        /// </summary>
        private bool SetProfile(ref IEMFilingRequest oFilingRequest, ref IEMFolderMapping folderMap, string sDefaultAuthor)
        {
            bool bStatus_nrt = LoadFolderMapProfile(ref oFilingRequest, ref folderMap);
           
            // Unlike the copy step, this call has no catch of its own, so a failure here reaches
            // the caller's catch.
            oFilingRequest.Profile.SetAttributeByID(imProfileAttributeID.DMSAttributeAuthor, sDefaultAuthor);
                       
            return bStatus_nrt;
        }
        /// <summary>
        /// Read-only; returns _name as stored.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// Read-only; returns _entryID as stored.
        /// </summary>
        public string EntryiD
        {
            get
            {
                return _entryID;
            }
        }

        #region NRT LoadFolderMapProfile
        /// <summary>
        /// Copies profile attributes from folderMap into the request, converting each one according
        /// to the control type listed in nID. Returns true only if the whole table is walked
        /// without an exception escaping.
        /// </summary>
        private bool LoadFolderMapProfile(ref IEMFilingRequest oFilingRequest, ref IEMFolderMapping folderMap)
        {
            bool bReturn = false;
            try
            {
                // The loop starts at 1, so nID[0] is skipped; a null nID throws here, and the
                // method then returns false.
                int j = nID.Length;
                for (int i = 1; i < j; i++)
                {
                    // Text, long, date and bool entries are copied; nrtCombo and any other type
                    // are skipped. The first test casts both sides to int but compares the same
                    // enum as the others.
                    if ((int)nID[i].ctrlType == (int)CtrlType.nrtText ||
                        nID[i].ctrlType == CtrlType.nrtLong ||
                        nID[i].ctrlType == CtrlType.nrtDate ||
                        nID[i].ctrlType == CtrlType.nrtBool)
                    {
                        string sCtrl = nID[i].ctrlID.ToString();
                        string sText = "";
                        try
                        {
                            // Read failures are swallowed below, which leaves sText empty so that
                            // attribute is skipped rather than ending the loop.
                            object oValue = folderMap.Profile.GetAttributeByID(nID[i].attrID);
                            // A value that is not a string is turned into its text form here;
                            // a bool becomes "Y" or "N", as ConvertStringToBool reads it.
                            if (oValue is bool)
                                sText = (bool)oValue ? "Y" : "N";
                            else if (oValue != null)
                                sText = oValue.ToString();
                        }
                        catch
                        {
                        }
                        // Empty text means there is nothing to copy, so the request keeps whatever
                        // value it already has for that attribute.
                        if (sText.Length > 0)
                        {
                            // handle by attribute type  0 = attribute text 1 = long 2 = bool 3 = date
                            if (nID[i].ctrlType == CtrlType.nrtDate)
                            {
                                // DateTime.Parse uses the current culture. Text it cannot parse
                                // throws to the outer catch, which stops the loop, so later
                                // attributes are not copied and false is returned.
                                DateTime oDate = DateTime.Parse(sText);
                                SetProfileAttribute(ref oFilingRequest, nID[i].attrID, oDate);
                            }
                            else if (nID[i].ctrlType == CtrlType.nrtBool)
                            {
                                // Example: a stored true becomes "Y" above, and
                                // ConvertStringToBool("Y") gives true; any text other than y or Y
                                // gives false.
                                SetProfileAttribute(ref oFilingRequest, nID[i].attrID, ConvertStringToBool(sText));
                            }
                            else if (nID[i].ctrlType == CtrlType.nrtLong)
                            {
                                // Text that is not an int, such as "12.5" or "3000000000", becomes
                                // 0 and is still written.
                                SetProfileAttribute(ref oFilingRequest, nID[i].attrID, ConvertStringToInt(sText));
                            }
                            else
                            {
                                // The author is skipped among text attributes; SetProfile sets it
                                // afterwards from the user ID.
                                if (nID[i].attrID != imProfileAttributeID.DMSAttributeAuthor) // dms author profile break
                                {
                                    SetProfileAttribute(ref oFilingRequest, nID[i].attrID, sText);
                                }
                            }
                        }
                    }
                }
                // Reached only if no date parse or other exception escaped from the loop.
                bReturn = true;
            }
            catch (System.Exception ex)
            {
                // Logged without rethrowing; SetProfile still goes on to set the author.
                Debug.Log.Add(Debug.DebugLevels.TRACE, ex.Message, "MarkedFolders.LoadFolderMapProfile");
            }
            return bReturn;
        }
     
        /// <summary>
        /// Writes one attribute into the request profile. Exceptions are logged and reported as
        /// false, which the callers here ignore, so one bad attribute does not stop the others.
        /// </summary>
        private bool SetProfileAttribute(ref IEMFilingRequest oFilingRequest, imProfileAttributeID lAttributeID, object oValue)
        {
            bool bStatus = false;
            // oValue.ToString() runs outside the try; callers in this file always pass a DateTime,
            // bool, int or non-empty string.
            Debug.Log.Add(Debug.DebugLevels.FUNCTION, "SetProfileAttribute " + lAttributeID.ToString() + ":" + oValue.ToString(), "MarkedFolders");
            try
            {
                oFilingRequest.Profile.SetAttributeByID (lAttributeID,oValue );
                bStatus = true;
            }
            catch(System.Exception ex)
            {
                Debug.Log.Add(Debug.DebugLevels.FUNCTION, ex.Message, "MarkedFolders.SetProfileAttribute");
            }
            return bStatus;
        }
        
        /// <summary>
        /// Parses with int.Parse in the current culture; on a format or overflow failure it logs
        /// and returns 0, so 0 also stands for unreadable input.
        /// </summary>
        private int ConvertStringToInt(string sValue)
        {
            int iReturn = 0;
            try
            {
                iReturn = int.Parse(sValue);
            }
            catch (System.Exception ex)
            {
                Debug.Log.Add(Debug.DebugLevels.FUNCTION, ex.Message, "MarkedFolders.LoadProfile.ConvertStringToInt");
            }

            return iReturn;
        }
        private bool ConvertStringToBool(string sValue)
        {
            // Case-insensitive single-letter test: "y" or "Y" gives true, while "N", "Yes" or "1"
            // give false.
            return (sValue.ToUpper() == ("Y") ? true : false);
        }
        #endregion

        /// <summary>
        /// Control kinds for nID entries; values 0 to 3 match the attribute type numbering noted in
        /// LoadFolderMapProfile, and nrtCombo entries are not copied there.
        /// </summary>
        public enum CtrlType
        {
            nrtText = 0,			// others
            nrtLong = 1,			// int
            nrtBool = 2,
            nrtDate = 3,
            nrtCombo = 4,
        };

        /// <summary>
        /// One row of the control table; LoadFolderMapProfile reads ctrlType, attrID and ctrlID
        /// from it.
        /// </summary>
        public struct XItem
        {
            public long ctrlID;
            public imProfileAttributeID attrID;
            public long ctrlRelated;
            public CtrlType ctrlType;
            public bool enableFlag;
        };

        /// <summary>
        /// Numeric dialog control IDs grouped by dialog. The fields are public static and not
        /// readonly, so any code can reassign them. Several values repeat across groups, such as
        /// 380 for CDATABASE, PDATABASE and QODATABASE, so a number alone does not identify one
        /// constant.
        /// </summary>
        public static class DlgResources
        {
            public static long IDDESCRIPT_CAPTION = 900;
            public static long IDALIAS_CAPTION = 901;
            public static long IDAUTHOR_CAPTION = 902;
            public static long IDOPERATOR_CAPTION = 903;
            public static long IDTYPE_CAPTION = 904;
            public static long IDCLASS_CAPTION = 905;
            public static long ID_CUS1CAP = 906;
            public static long ID_CUS2CAP = 907;
            public static long ID_CUS3CAP = 908;
            public static long ID_CUS4CAP = 909;
            public static long ID_CUS5CAP = 910;
            public static long ID_CUS6CAP = 911;
            public static long ID_CUS7CAP = 912;
            public static long ID_CUS8CAP = 913;
            public static long ID_CUS9CAP = 914;
            public static long ID_CUS10CAP = 915;
            public static long ID_CUS11CAP = 916;
            public static long ID_CUS12CAP = 917;
            public static long ID_CUS13CAP = 918;
            public static long ID_CUS14CAP = 919;
            public static long ID_CUS15CAP = 920;
            public static long ID_CUS16CAP = 921;
            public static long ID_CUS17CAP = 922;
            public static long ID_CUS18CAP = 923;
            public static long ID_CUS19CAP = 924;
            public static long ID_CUS20CAP = 925;
            public static long ID_CUS21CAP = 926;
            public static long ID_CUS22CAP = 927;
            public static long ID_CUS23CAP = 928;
            public static long ID_CUS24CAP = 929;
            public static long ID_CUS25CAP = 930;
            public static long ID_CUS26CAP = 931;
            public static long ID_CUS27CAP = 932;
            public static long ID_CUS28CAP = 933;
            public static long ID_SHADECAP1 = 950;
            public static long ID_SHADECAP2 = 951;
            // Query Dialog constants	
            public static long QDESELALLDB = 296;
            public static long QQUICK = 297;
            public static long QSAVE = 298;
            public static long QRETRIEVE = 299;
            public static long QDOCNUM = 300;
            public static long QEXEC = 301;
            public static long QNAME = 302;
            public static long QVERSION = 303;
            public static long QTYPE = 304;
            public static long QTYPEPICK = 305;
            public static long QCLASS = 306;
            public static long QCLASSPICK = 307;
            public static long QEDATPICKFR = 308;
            public static long QEDATPICKTO = 309;
            public static long QCDATPICKFR = 310;
            public static long QCDATPICKTO = 311;
            public static long QAUTHOR = 312;
            public static long QAUTHORPICK = 313;
            public static long QOP = 314;
            public static long QOPPICK = 315;
            public static long QC1 = 316;
            public static long QC1PICK = 317;
            public static long QC2 = 318;
            public static long QC2PICK = 319;
            public static long QC3 = 320;
            public static long QC3PICK = 321;
            public static long QC4 = 322;
            public static long QC4PICK = 323;
            public static long QC1TITLE = 324;
            public static long QC2TITLE = 325;
            public static long QC3TITLE = 326;
            public static long QC4TITLE = 327;
            public static long QFULLTEXT = 328;
            public static long QDBNAMES = 329;
            public static long QEXPANDFULLTEXT = 330;
            public static long QCLEAR = 331;
            public static long QALIAS = 332;
            public static long QLOCOPEN = 333;
            public static long QSEARCHFULL = 334;
            public static long QSEARCHCOMM = 335;
            public static long QNONDOCNAME = 435;
            public static long QNONDOCDESCRIPTION = 436;
            public static long QISPUBLIC = 437;
            public static long QFULLTEXTSCOPE = 438;
            public static long QQUERYDESCRIPTOR = 439;
            public static long QCREATEDATE = 442;
            public static long QMODIFIEDDATE = 443;
            public static long QCDATE21 = 444;
            public static long QCDATE22 = 445;
            public static long QCDATE23 = 446;
            public static long QCDATE24 = 447;
            public static long QSEARCHTYPE = 448;
            public static long QC5 = 3360;
            public static long QC6 = 3361;
            public static long QC7 = 3362;
            public static long QC8 = 3363;
            public static long QC9 = 3364;
            public static long QC10 = 3365;
            public static long QC11 = 3366;
            public static long QC12 = 3367;
            public static long QC13 = 3368;
            public static long QC14 = 3369;
            public static long QC15 = 3370;
            public static long QC16 = 3371;
            public static long QC17 = 3372;
            public static long QC18 = 3373;
            public static long QC19 = 3374;
            public static long QC20 = 3375;
            public static long QCFR21 = 3376;
            public static long QCTO21 = 3377;
            public static long QCFR22 = 3378;
            public static long QCTO22 = 3379;
            public static long QCFR23 = 3380;
            public static long QCTO23 = 3381;
            public static long QCFR24 = 3382;
            public static long QCTO24 = 3383;
            public static long QC25 = 3384;
            public static long QC26 = 3385;
            public static long QC27 = 3386;
            public static long QC28 = 3387;
            public static long QC5PICK = 3388;
            public static long QC6PICK = 3389;
            public static long QC7PICK = 3390;
            public static long QC8PICK = 3391;
            public static long QC9PICK = 3392;
            public static long QC10PICK = 3393;
            public static long QC11PICK = 3394;
            public static long QC12PICK = 3395;
            public static long QCDECLARED = 3396;
            public static long QCLASTUSER = 4000;
            public static long QCLASTUSERPICK = 4005;
            public static long SUBCLASS = 4010;
            public static long SUBCLASS_LOOKUP = 4015;
            public static long SUBCLASS_DESCRIPTION = 4016;
            /// <summary>
            /// The three _LABEL IDs sit at 934 to 936, apart from the 4000-range IDs of their own
            /// controls.
            /// </summary>
            public static long SUBCLASS_LABEL = 936;
            public static long PRACTICE = 4020;
            public static long PRACTICE_LOOKUP = 4025;
            public static long PRACTICE_DESCRIPTION = 4026;
            public static long PRACTICE_LABEL = 934;
            public static long SUBPRACTICE = 4030;
            public static long SUBPRACTICE_LOOKUP = 4035;
            public static long SUBPRACTICE_DESCRIPTION = 4036;
            public static long SUBPRACTICE_LABEL = 935;
            public static long QSEARCHWITHIN = 5311;
            public static long QSEARCHWITHIN_LOOKUP = 5312;
            // Edit Profile Dialog constants
            public static long EDOCNUM = 400;
            public static long EDOCVER = 401;
            public static long EDOCTYPE = 402;
            public static long ECREATE_DATE = 403;
            public static long EEDIT_DATE = 404;
            public static long EEDIT_TIME = 405;
            public static long EDOCNAME = 406;
            public static long EAUTHOR = 407;
            public static long EPICKAUTHOR = 408;
            public static long EOPERATOR = 409;
            public static long EPICKOP = 410;
            public static long ECLASS = 411;
            public static long EPICKCLASS = 412;
            public static long ECUSTOM1 = 413;
            public static long EPICKCUS1 = 414;
            public static long ECUSTOM2 = 415;
            public static long EPICKCUS2 = 416;
            public static long ECUSTOM3 = 417;
            public static long EPICKCUS3 = 418;
            public static long ECUSTOM4 = 419;
            public static long EPICKCUS4 = 420;
            public static long EINDEXDOC = 421;
            public static long EUSER_SECURITY = 422;
            public static long EGROUP_SECURITY = 423;
            public static long EREAD = 424;
            public static long EWRITE = 425;
            public static long ECOMMENT = 426;
            public static long EDOCALIAS = 431;
            public static long ERETAIN = 432;
            public static long ELASTEDIT = 433;
            public static long ESIZE = 434;
            /// <summary>
            /// EC5 through EC28 take 3360 to 3383, the same numbers as QC5 through QCTO24. EC5PICK
            /// through EPICKPROFILETYPE take 3384 to 3393, overlapping QC25 through QC10PICK.
            /// </summary>
            public static long EC5 = 3360;
            public static long EC6 = 3361;
            public static long EC7 = 3362;
            public static long EC8 = 3363;
            public static long EC9 = 3364;
            public static long EC10 = 3365;
            public static long EC11 = 3366;
            public static long EC12 = 3367;
            public static long EC13 = 3368;
            public static long EC14 = 3369;
            public static long EC15 = 3370;
            public static long EC16 = 3371;
            public static long EC17 = 3372;
            public static long EC18 = 3373;
            public static long EC19 = 3374;
            public static long EC20 = 3375;
            public static long EC21 = 3376;
            public static long EC22 = 3377;
            public static long EC23 = 3378;
            public static long EC24 = 3379;
            public static long EC25 = 3380;
            public static long EC26 = 3381;
            public static long EC27 = 3382;
            public static long EC28 = 3383;
            public static long EC5PICK = 3384;
            public static long EC6PICK = 3385;
            public static long EC7PICK = 3386;
            public static long EC8PICK = 3387;
            public static long EC9PICK = 3388;
            public static long EC10PICK = 3389;
            public static long EC11PICK = 3390;
            public static long EC12PICK = 3391;
            public static long EDEFAULTSECURITY = 3392;
            public static long EPICKPROFILETYPE = 3393;
            // Check In Dialog constants
            public static long CDATABASE = 380;
            public static long CDOCTYPE = 381;
            public static long CAUTHOR = 382;
            public static long COP = 383;
            public static long CCLASS = 384;
            public static long CCUSTOM1 = 385;
            public static long CCUSTOM2 = 386;
            public static long CCUSTOM3 = 387;
            public static long CCUSTOM4 = 388;
            public static long CCOMMENT = 390;
            public static long CDOCNAME = 391;
            public static long CPICKAUTHOR = 392;
            public static long CPICKOP = 393;
            public static long CPICKCLASS = 394;
            public static long CPICKCUSTOM1 = 395;
            public static long CPICKCUSTOM2 = 396;
            public static long CPICKCUSTOM3 = 397;
            public static long CPICKCUSTOM4 = 398;
            public static long CDOCNUM = 399;
            /// <summary>
            /// CDOCVER, CALIAS and CPICKTYPE reuse 400 to 402, the same numbers as EDOCNUM, EDOCVER
            /// and EDOCTYPE.
            /// </summary>
            public static long CDOCVER = 400;
            public static long CALIAS = 401;
            public static long CPICKTYPE = 402;
            public static long CFOLDER = 5308;
            public static long CFOLDER_LOOKUP = 5309;
            // New Document From Template Dialog constants
            public static long NEWDOC_TYPE_DESCRPT = 4150;
            public static long NEWDOC_AUTHOR_DESCRPT = 4151;
            public static long NEWDOC_OP_DESCRPT = 4152;
            public static long NEWDOC_CLASS_DESCRPT = 4153;
            public static long NEWDOC_CLIENT_DESCRPT = 4154;
            public static long NEWDOC_MATTER_DESCRPT = 4155;
            public static long NEWDOC_CUSTOM3_DESCRPT = 4156;
            public static long NEWDOC_CUSTOM4_DESCRPT = 4157;
            public static long NEWDOC_CUSTOM5_DESCRPT = 4158;
            public static long NEWDOC_CUSTOM6_DESCRPT = 4159;
            public static long NEWDOC_CUSTOM7_DESCRPT = 4160;
            public static long NEWDOC_CUSTOM8_DESCRPT = 4161;
            public static long NEWDOC_CUSTOM9_DESCRPT = 4162;
            public static long NEWDOC_CUSTOM10_DESCRPT = 4163;
            public static long NEWDOC_CUSTOM11_DESCRPT = 4164;
            public static long NEWDOC_CUSTOM12_DESCRPT = 4165;
            public static long NEWDOC_LASTUSER_DESCRPT = 4166;
            // Edit Folder Profile Dialog constants
            public static long PDATABASE = 380;
            public static long PCUSTOM1 = 385;
            public static long PCUSTOM2 = 386;
            public static long PCUSTOM3 = 387;
            public static long PCUSTOM4 = 388;
            public static long POWNER = 382;
            public static long PPICKOWNER = 392;
            public static long PPICKCUSTOM1 = 395;
            public static long PPICKCUSTOM2 = 396;
            public static long PPICKCUSTOM3 = 397;
            public static long PPICKCUSTOM4 = 398;
            public static long PNAME = 435;
            public static long PDESCRIPTION = 436;
            // Common Between Edit Profile and Query
            // Client Controls
            public static long QODATABASE = 380;
            public static long SECURITY_TEMPLATE_NAME = 5300;
            public static long BROWSE_SECURITY = 5305;
            public static long MULTILINE_COMMENTS = 5310;
            public static long EDITPROFILE_DETAILS = 5314;
            public static long EDITPROFILE_VERSIONS = 5315;
            public static long EDITPROFILE_RELATED = 5316;
            public static long EDITPROFILE_AUDITTRAIL = 5317;
            public static long EDITPROFILE_WHEREUSED = 5318;
            public static long EXTERNAL_WARNING_SIGN = 5319;
            public static long DOCUMENT_TYPE_ICON = 5320;
            public static long DOCSTAT = 5321;
            // Help Resources
            public static long EHELP = 998;
            public static long CDUPLICATE = 4040;
            public static long IDC_EDIT_IMPORT_FOLDER = 4041;
            public static long IDC_BUTTON_IMPORT_FOLDER = 4042;
            // Current Assignments
            public static long NEXT_VALUE_0_899 = 449;
            public static long NEXT_VALUE_900_997 = 953;
            public static long NEXT_VALUE_998_3299 = 999;
            public static long NEXT_VALUE_3300_3999 = 3396;
            public static long NEXT_VALUE_4000_5299 = 4167;
            public static long NEXT_VALUE_5300_5499 = 5322;

        };
    }
}
