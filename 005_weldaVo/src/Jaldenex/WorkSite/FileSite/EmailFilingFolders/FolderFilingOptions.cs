/*
 * Holds the email filing choices for a folder and converts them to and from a list of name=value
 * options separated by "|". The two parsing constructors fill the flags from one string or from
 * every entry of a ManStrings collection. ToString writes the flags back out, with {0}
 * placeholders for the folder name and path. Option names are matched without regard to case,
 * unknown names are ignored, and when a name repeats, the last value wins.
 */
using System;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    internal class FolderFilingOptions
    {
        private string m_SynchData;
        private bool m_enableSynchData;
        private bool m_LeaveMessagesInOutlook;
        private bool m_FileMessagesAsPrivate;
        private bool m_FileExternalPartiesMessages;
        private bool m_NotifyDocketingSystem;

        /// <summary>
        /// Sets every flag to false and SynchData to an empty string. The parsing constructors skip
        /// this step, so with them, flags missing from the input are false and SynchData stays
        /// null.
        /// </summary>
        public FolderFilingOptions()
        {
            m_LeaveMessagesInOutlook = false;
            m_FileMessagesAsPrivate = false;
            m_FileExternalPartiesMessages = false;
            m_NotifyDocketingSystem = false;
            m_SynchData = "";
            m_enableSynchData = false;
        }
        public FolderFilingOptions( string properties )
        {
            Parse( properties );
        }
        public FolderFilingOptions( ManStrings properties )
        {
            Parse( properties );
        }

        public string SynchData
        {
            get { return m_SynchData; }
            set { m_SynchData = value; }
        }

        public bool EnableSynchData
        {
            get { return m_enableSynchData; }
            set { m_enableSynchData = value; }
        }

        public bool LeaveMessagesInOutlook
        {
            get { return m_LeaveMessagesInOutlook; }
            set { m_LeaveMessagesInOutlook = value; }
        }

        public bool FileMessagesAsPrivate
        {
            get { return m_FileMessagesAsPrivate; }
            set { m_FileMessagesAsPrivate = value; }
        }

        public bool FileExternalPartiesMessages
        {
            get { return m_FileExternalPartiesMessages; }
            set { m_FileExternalPartiesMessages = value; }
        }

        public bool NotifyDocketingSystem
        {
            get { return m_NotifyDocketingSystem; }
            set { m_NotifyDocketingSystem = value; }
        }

        /// <summary>
        /// With every flag false the result is
        /// "message-delete=false|email-foldername={0}|email-folderpath={0}|". Setting
        /// FileMessagesAsPrivate puts "profile-shareaccess=private|" first. NotifyDocketingSystem
        /// is never written out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            if ( FileMessagesAsPrivate )
            {
                builder.Append( "profile-shareaccess=private|" );
            }

            // The message-delete value is LeaveMessagesInOutlook exactly as stored, which matches
            // how Parse reads it back, so a round trip keeps the flag.
            if ( LeaveMessagesInOutlook )
            {
                builder.Append( "message-delete=true|" );
            }
            else
            {
                builder.Append( "message-delete=false|" );
            }

            // Both placeholders use index {0}, so a String.Format call fills both with the same
            // first argument.
            builder.Append( "email-foldername={0}|" );
            builder.Append( "email-folderpath={0}|" );

            if ( FileExternalPartiesMessages )
            {
                builder.Append( "profile-ignoreinternal=true|" );
            }

            return builder.ToString();
        }

        private void Parse( ManStrings properties )
        {
            // The collection is indexed from 1 through Count inclusive. Each entry can hold
            // several "|"-separated options, and null entries are skipped.
            for ( int i = 1 ; i <= ( ( IManStrings )properties ).Count ; i++ )
            {
                string item = ( ( IManStrings )properties ).ItemByIndex( i );
                if ( item != null )
                {
                    string[] strArray = item.Split( ( "|" ).ToCharArray() );
                    foreach ( string option in strArray )
                    {
                        if ( ( option.Length > 0 ) && ( option.IndexOf( "=" ) != -1 ) )
                        {
                            // A "=" was found, so Split returns at least two parts and
                            // assertion[1] exists. For "a=b=c" the value is just "b".
                            string[] assertion = option.Split( ( "=" ).ToCharArray() );
                            if ( assertion.Length > 0 )
                            {
                                string name = assertion[ 0 ];
                                string val = assertion[ 1 ];

                                if ( name.Equals( "profile-shareaccess", StringComparison.OrdinalIgnoreCase ) )
                                {
                                    // The value is compared with "private" with case taken into
                                    // account, so "Private" or any other text sets the flag to
                                    // false.
                                    FileMessagesAsPrivate = ( val == "private" );
                                }
                                else if ( name.Equals( "message-delete", StringComparison.OrdinalIgnoreCase ) )
                                {
                                    // bool.Parse accepts only "true" or "false", in any case, and
                                    // throws FormatException on other text such as "yes" or an
                                    // empty value.
                                    LeaveMessagesInOutlook = bool.Parse( val );
                                }
                                else if ( name.Equals( "profile-ignoreinternal", StringComparison.OrdinalIgnoreCase ) )
                                {
                                    FileExternalPartiesMessages = bool.Parse( val );
                                }
                                else if ( name.Equals( "PR_CUSTOM25", StringComparison.OrdinalIgnoreCase ) )
                                {
                                    // PR_CUSTOM25 is recognised only when parsing a ManStrings
                                    // collection. The string overload ignores it.
                                    NotifyDocketingSystem = bool.Parse( val );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a single options string with the same rules as the collection overload. A null
        /// argument throws when Split is called on it.
        /// </summary>
        private void Parse( string properties )
        {
            string[] strArray = properties.Split( ( "|" ).ToCharArray() );
            foreach ( string option in strArray )
            {
                if ( ( option.Length > 0 ) && ( option.IndexOf( "=" ) != -1 ) )
                {
                    string[] assertion = option.Split( ( "=" ).ToCharArray() );
                    if ( assertion.Length > 0 )
                    {
                        string name = assertion[ 0 ];
                        string val = assertion[ 1 ];

                        if ( name.Equals( "profile-shareaccess", StringComparison.OrdinalIgnoreCase ) )
                        {
                            FileMessagesAsPrivate = ( val == "private" );
                        }
                        else if ( name.Equals( "message-delete", StringComparison.OrdinalIgnoreCase ) )
                        {
                            LeaveMessagesInOutlook = bool.Parse( val );
                        }
                        else if ( name.Equals( "profile-ignoreinternal", StringComparison.OrdinalIgnoreCase ) )
                        {
                            FileExternalPartiesMessages = bool.Parse( val );
                        }
                    }
                }
            }
        }
    }
}
