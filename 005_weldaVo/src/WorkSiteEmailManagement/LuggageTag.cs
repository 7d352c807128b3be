using System;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;
using weldaVo.Worksite.Common.EmailAssist;

namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Holds the parts of a filing tag read from an email subject: database, client, matter and
    /// folder, plus which firm id matched. Every string starts empty, so a failed Parse leaves
    /// blanks instead of nulls.
    /// </summary>
    class LuggageTag
    {
        public LuggageTag()
        {
            FirmId = string.Empty;
            DatabaseName = string.Empty;
            FolderId = string.Empty;
            Client = string.Empty;
            Matter = string.Empty;
            // -1 means the folder id had neither the FIDX nor the FID prefix; 1 is set for FIDX
            // and 0 for FID.
            FileAsPrivate = -1;
            PartsCount = 0;

            //saved tag
            Tag = string.Empty;
        }

        public string FirmId
        {
            get;
            set;
        }

        public string DatabaseName
        {
            get;
            set;
        }

        public string FolderId
        {
            get;
            set;
        }

        public string Client
        {
            get;
            set;
        }

        public string Matter
        {
            get;
            set;
        }

        public int FileAsPrivate
        {
            get;
            set;
        }

        public int PartsCount
        {
            get;
            set;
        }

        public string Tag { get; set; }

        public string TagWithFirmID { get; set; }

        /// <summary>
        /// Returns true only when a bracketed tag that starts with the current or the old firm id,
        /// followed by '-', splits into a known part layout with a database name. Only the first
        /// such tag in the subject is used. Any exception is logged and gives false.
        /// </summary>
        public bool Parse(string Subject, ref Debug Log)
        {
            bool bRetVal = false;
            try
            {
                Subject = Subject.Trim();
                if (Subject.Length > 0)
                {
                    string FirmIDStr = RegistryHandler.FirmID;
                    if (!string.IsNullOrEmpty(FirmIDStr))
                    {
                        // The old firm id is used as the second prefix. A null value is taken as
                        // empty, because its Length is read below.
                        string OldFirmIDStr = RegistryHandler.GetOldFirmID(Log) ?? string.Empty;
                        if (!string.IsNullOrEmpty(OldFirmIDStr))
                            OldFirmIDStr.Trim();

                        // Splitting on '[' puts any text before the first bracket in element 0,
                        // which the loop skips. For "Re: x [AB-db.1.2.FID3]" the split gives "Re:
                        // x " and "AB-db.1.2.FID3]".
                        string[] Tags = Subject.Split("[".ToCharArray());
                        int NumTags = Tags.GetLength(0);

                        if (2 <= NumTags)
                        {
                            string TagValue = string.Empty;

                            // skip the first tag as it would be empty
                            for (int i = 1; i < NumTags; i++)
                            {
                                string Tag = Tags[i];

                                //Tags may not contain the closing brackets. These are considered malformed tags. Outlook swallows them if a matching closing tag is not found.
                                if (Tag.Contains("]"))
                                {
                                    Tag = Tag.Trim();
                                    // Anything after the first ']' in the piece is dropped, so
                                    // "db.1]tail" becomes "db.1".
                                    int ClosingIndex = Tag.IndexOf(']');
                                    if (0 <= ClosingIndex)
                                    {
                                        Tag = Tag.Substring(0, ClosingIndex);
                                        Tag.Trim();
                                    }
                                    if (Tag.Length > 0)
                                    {
                                        // Substring below needs the tag to be at least as long as
                                        // the prefix it is compared with, so each prefix is only
                                        // compared when the tag is longer than it. An empty old
                                        // firm id is not compared.
                                        if ((Tag.Length > FirmIDStr.Length) || (Tag.Length > OldFirmIDStr.Length))
                                        {
                                            if (((Tag.Length > FirmIDStr.Length) && (0 == string.Compare(FirmIDStr, Tag.Substring(0, FirmIDStr.Length), true)))
                                                    || ((OldFirmIDStr.Length > 0) && (Tag.Length > OldFirmIDStr.Length) && (0 == string.Compare(OldFirmIDStr, Tag.Substring(0, OldFirmIDStr.Length), true))))
                                            {
                                                //we found the valid firm id.
                                                //add it to the same tag in the email subject we found. This will update subject with new tag
                                                this.Tag = "[" + Tag + "]";
                                                //if the email has no toolbar, use old weldaVo firm id if available. 
                                                if (Tag.StartsWith(FirmIDStr, StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    this.TagWithFirmID = "[" + Tag.Replace(FirmIDStr, OldFirmIDStr).Trim() + "]";
                                                    Tag = Tag.Substring(FirmIDStr.Length).Trim();
                                                }
                                                else
                                                {
                                                    this.TagWithFirmID = "[" + Tag.Replace(OldFirmIDStr, FirmIDStr).Trim() + "]";
                                                    Tag = Tag.Substring(OldFirmIDStr.Length).Trim();
                                                    // Once the old id matched, the FirmId stored below
                                                    // and the alias lookup both use the old id.
                                                    FirmIDStr = OldFirmIDStr;
                                                }

                                                // This throws when nothing is left after the prefix.
                                                // Tags without a '-' right after the firm id are
                                                // ignored.
                                                if ('-' == Tag[0])
                                                {
                                                    Tag = Tag.Substring(1).Trim();

                                                    if (Tag.Length > 0)
                                                    {
                                                        //note: we won't check that certain expectations (e.g. GUID) are met, 
                                                        //in case they decide to go in another direction
                                                        TagValue = Tag;
                                                        break;
                                                    }
                                                } // remainder checks
                                            }
                                        } // firmID length checks
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(TagValue))
                            {
                                // The value is split on '.'. With six parts, client and matter
                                // each keep an inner dot: "db.C.1.M.2.FID9" gives Client "C.1" and
                                // Matter "M.2".
                                string[] Parts = TagValue.Split(".".ToCharArray());
                                int NumParts = Parts.GetLength(0);

                                if (1 < NumParts)
                                {
                                    PartsCount = NumParts;

                                    if (6 == NumParts)
                                    {
                                        DatabaseName = Parts[0];
                                        Client = Parts[1] + "." + Parts[2];
                                        Matter = Parts[3] + "." + Parts[4];
                                        FolderId = Parts[5];
                                    }
                                    else if (5 == NumParts)
                                    {
                                        DatabaseName = Parts[0];
                                        Client = Parts[1];
                                        Matter = Parts[2] + "." + Parts[3];
                                        FolderId = Parts[4];
                                    }
                                    else if (4 == NumParts)
                                    {
                                        DatabaseName = Parts[0];
                                        Client = Parts[1];
                                        Matter = Parts[2];
                                        FolderId = Parts[3];
                                    }
                                    else if (3 == NumParts)
                                    {
                                        DatabaseName = Parts[0];
                                        Client = Parts[1];
                                        Matter = Parts[2];

                                        // With three parts there is no folder part. In format mode
                                        // 2 the matter part is also used as the folder id.
                                        if (RegistryHandler.getEnableClientMatterTagFormat() == 2)
                                            FolderId = Parts[2];
                                    }
                                    else if (2 == NumParts)
                                    {
                                        DatabaseName = Parts[0];
                                        FolderId = Parts[1];
                                    }

                                    // check if file as private:
                                    if (!string.IsNullOrEmpty(FolderId))
                                    {
                                        // The prefix is compared in upper case, and the id stays
                                        // upper case after the FIDX or FID prefix is removed. FIDX
                                        // is checked first because FID is a prefix of it, so
                                        // "FIDX42" gives private 1 and folder "42".
                                        FolderId = FolderId.Trim().ToUpper();
                                        if (FolderId.StartsWith("FIDX", StringComparison.Ordinal))
                                        {
                                            FileAsPrivate = 1;
                                            FolderId = FolderId.Substring(4); // skip the FIDX
                                        }
                                        else if (FolderId.StartsWith("FID", StringComparison.Ordinal))
                                        {
                                            FileAsPrivate = 0;
                                            FolderId = FolderId.Substring(3); // skip the FID
                                        }
                                    }

                                    // retVal now depends on config
                                    if ((2 == NumParts) || (4 == NumParts) || (6 == NumParts))
                                    {
                                        if ( ( ! string.IsNullOrEmpty(DatabaseName) ) && ( !  string.IsNullOrEmpty(FolderId) ) )
                                        {
                                            FirmId = FirmIDStr;

                                            //Handle DB aliases. 
                                            //If FolderId is for an older FirmID, the above code would attempt to parse the filing with a concatenated FirmID+DB name. Since it won't find it, it would attempt to map the old FirmID.
                                            //However, the case of DB being used in an email is different from the case in DMS or aliases. To compensate, get correct name from alias.
                                            string dbName = RegistryHandler.GetDBNameFromAlias(string.Format("{0}-{1}", FirmId, DatabaseName));
                                            if(dbName.Length > 0)
                                            {
                                                if(0 != string.Compare(DatabaseName, dbName, true))
                                                {
                                                    //TagWithFirmID always points to the correct DB and case. Replace with what was in the email.
                                                    Tag = Tag.Replace(DatabaseName, dbName);
                                                    DatabaseName = dbName; //Aliased name seemed to be different if AssumeDefaultDB = 1 and default had lowercase.
                                                }
                                            }
                                            // it's a tag
                                            bRetVal = !string.IsNullOrEmpty(DatabaseName);
                                        }
                                    }
                                    else
                                    {
                                        // A five-part tag always sets both client and matter, but
                                        // a three-part tag can still reach here with empty ones.
                                        if ((!string.IsNullOrEmpty(Client)) && (!string.IsNullOrEmpty(Matter)))
                                        {
                                            FirmId = FirmIDStr;

                                            //Map Database to alias
                                            string dbName = RegistryHandler.GetDBNameFromAlias(string.Format("{0}-{1}", FirmId, DatabaseName));
                                            if (dbName.Length > 0)
                                            {
                                                if (0 != string.Compare(DatabaseName, dbName, true))
                                                {
                                                    //TagWithFirmID always points to the correct DB and case. Replace with what was in the email.
                                                    Tag = Tag.Replace(DatabaseName, dbName);
                                                    DatabaseName = dbName; //Aliased name seemed to be different if AssumeDefaultDB = 1 and default had lowercase.
                                                }
                                            }
                                        // it's a tag
                                        bRetVal = !string.IsNullOrEmpty(DatabaseName);
                                        }
                                    }
                                }
                            }
                        } //2 <= Parts.GetLength(0)
                    } // check for FirmIDStr
                } // check for empty string
            }
            catch (Exception Ex)
            {
                bRetVal = false;
                Log.Add(LogType.Error, "Exception: " + Ex.Message + Ex.StackTrace, "LuggageTag.Parse");
            }
            return bRetVal;
         }
    }
}
