/*
 * Holds the options for filing messages from an email folder and converts them to and from a
 * '|'-separated list of name=value pairs. The string and ManStrings constructors run the matching
 * Parse overload, which sets the three boolean options from the keys it recognizes. ToString
 * writes those options back out and adds two folder placeholders. Parse and ToString use the same
 * key for each option, so a string made by ToString parses back to the same three flags.
 */
using System;
using System.Linq;
using System.Text;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    class FolderFilingOptions
    {
        /// <summary>
        /// SynchData and EnableSynchData are reached only through their properties; neither
        /// ToString nor Parse reads or writes them.
        /// </summary>
        private string m_SynchData;
        private bool m_enableSynchData;
        private bool m_LeaveMessagesInOutlook;
        private bool m_FileMessagesAsPrivate;
        private bool m_FileExternalPartiesMessages;

        public FolderFilingOptions()
        {
            this.m_LeaveMessagesInOutlook = false;
            this.m_FileMessagesAsPrivate = false;
            this.m_FileExternalPartiesMessages = false;
            this.m_SynchData = "";
            this.m_enableSynchData = false;
        }

        /// <summary>
        /// Options not named in the string keep their field defaults; SynchData stays null here,
        /// not the empty string the parameterless constructor sets.
        /// </summary>
        public FolderFilingOptions(string properties)
        {
            Parse(properties);
        }
        public FolderFilingOptions(Com.Jaldenex.WorkSite.weldaVo.ManStrings properties)
        {
            Parse(properties);
        }

        public string SynchData
        {
            get { return this.m_SynchData; }
            set { this.m_SynchData = value; }
        }

        public bool EnableSynchData
        {
            get { return this.m_enableSynchData; }
            set { this.m_enableSynchData = value; }
        }

        public bool LeaveMessagesInOutlook
        {
            get { return this.m_LeaveMessagesInOutlook; }
            set { this.m_LeaveMessagesInOutlook = value; }
        }

        public bool FileMessagesAsPrivate
        {
            get { return this.m_FileMessagesAsPrivate; }
            set { this.m_FileMessagesAsPrivate = value; }
        }

        public bool FileExternalPartiesMessages
        {
            get { return this.m_FileExternalPartiesMessages; }
            set { this.m_FileExternalPartiesMessages = value; }
        }

        /// <summary>
        /// message-delete is written every time, and the other two keys only when their flag is
        /// true. Example: private true, leave false, external false gives
        /// "profile-shareaccess=private|message-delete=false|email-foldername={0}|email-folderpath={0}|".
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (this.FileMessagesAsPrivate)
                stringBuilder.Append("profile-shareaccess=private|");

            if (this.LeaveMessagesInOutlook)
                stringBuilder.Append("message-delete=true|");
            else
                stringBuilder.Append("message-delete=false|");

            // The {0} markers are written as literal text; both use index 0, so string.Format on
            // the result fills both with the same argument.
            stringBuilder.Append("email-foldername={0}|");

            stringBuilder.Append("email-folderpath={0}|");

            ////Append extra attribute as 'true' when 'File external parties' messages only check box is ticked.
            if (this.FileExternalPartiesMessages)
                stringBuilder.Append("profile-ignoreinternal=true|");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Items are read by index from 1 to Count, and null items are skipped. Each item is split
        /// as in the string overload, so a key repeated in a later item overrides the value from an
        /// earlier one.
        /// </summary>
        private void Parse(Com.Jaldenex.WorkSite.weldaVo.ManStrings properties)
        {
            for (int i = 1; i <= properties.Count; i++)
            {
                var property = properties.ItemByIndex(i);
                if (property != null)
                {
                    foreach (string metaData in property.Split("|".ToCharArray()))
                    {
                        // Segments without '=' are skipped, including the empty one left by a
                        // trailing '|'. This guarantees the Split below yields at least two parts,
                        // so index 1 exists.
                        if (metaData.Length > 0 && metaData.IndexOf("=") != -1)
                        {
                            string[] metaDataArray = metaData.Split("=".ToCharArray());
                            if (metaDataArray.Length > 0)
                            {
                                string propertyName = metaDataArray[0];
                                // Only the text between the first and second '=' is used, so
                                // "message-delete=true=x" gives "true".
                                string propertyValue = metaDataArray[1];

                                // Key names match case-insensitively, but the value must be
                                // exactly "private"; "Private" or "shared" sets false. bool.Parse
                                // accepts "true" or "false" in any case and throws FormatException
                                // otherwise, which stops the parse.
                                if (propertyName.Equals("profile-shareaccess", StringComparison.OrdinalIgnoreCase))
                                    FileMessagesAsPrivate = propertyValue == "private" ? true : false;
                                else if (propertyName.Equals("message-delete", StringComparison.OrdinalIgnoreCase))
                                    LeaveMessagesInOutlook = bool.Parse(propertyValue);
                                else if (propertyName.Equals("profile-ignoreinternal", StringComparison.OrdinalIgnoreCase))
                                    FileExternalPartiesMessages = bool.Parse(propertyValue);
                            }

                        }


                    }
                }
            }
        }

        private void Parse(string properties)
        {
            foreach (string metaData in properties.Split("|".ToCharArray()))
            {
                if (metaData.Length > 0 && metaData.IndexOf("=") != -1)
                {
                    string[] metaDataArray = metaData.Split("=".ToCharArray());
                    if (metaDataArray.Length > 0)
                    {
                        string propertyName = metaDataArray[0];
                        string propertyValue = metaDataArray[1];

                        if (propertyName.Equals("profile-shareaccess", StringComparison.OrdinalIgnoreCase))
                            FileMessagesAsPrivate = propertyValue == "private" ? true : false;
                        else if (propertyName.Equals("message-delete", StringComparison.OrdinalIgnoreCase))
                            LeaveMessagesInOutlook = bool.Parse(propertyValue);
                        else if (propertyName.Equals("profile-ignoreinternal", StringComparison.OrdinalIgnoreCase))
                            FileExternalPartiesMessages = bool.Parse(propertyValue);
                    }

                }
            }
        }



    }
}
