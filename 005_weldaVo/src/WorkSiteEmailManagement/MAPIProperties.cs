namespace WorkSiteEmailManagement
{
    /// <summary>
    /// Class for simple MAPI properties.
    /// </summary>
    internal class MAPIProperties
    {
        /// <summary>
        /// MAPI property tags: upper 16 bits are the property id, lower 16 bits the type, 0x0040
        /// for time and 0x001F for Unicode strings.
        /// </summary>
        public const uint PR_MESSAGE_DELIVERY_TIME = 0x0E060040;    //received timestamp
        public const uint PR_CLIENT_SUBMIT_TIME = 0x00390040;       //sent timestamp
        public const uint PR_SENDER_NAME = 0x0C1A001F;              //sender name
        /// <summary>
        /// Display lists of names only, not addresses.
        /// </summary>
        public const uint PR_DISPLAY_CC_W = 0x0E03001F;             //cc names
        public const uint PR_DISPLAY_BCC_W = 0x0E02001F;            //bcc names
        public const uint PR_SUBJECT_PREFIX_W = 0x003D001F;         //subject prefix
        public const uint PR_SENDER_EMAIL_ADDRESS = 0x0C1F001F;     //sender email address
    }
}
