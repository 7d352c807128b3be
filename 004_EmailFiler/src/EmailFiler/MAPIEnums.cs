namespace EmailFiler
{
    /// <summary>
    /// Property types. Full list can be found at http://msdn2.microsoft.com/en-us/library/cc842281.aspx.
    /// </summary>
    public enum MAPI_PROP_TYPE
    {
        /// <summary>
        /// The low word of a property tag holds its type, for example PT_UNICODE 0x001F in
        /// PR_MESSAGE_CLASS 0x001A001F.
        /// </summary>
        PT_LONG = 0x0003,
        PT_UNICODE = 0x001F,
        PT_SYSTIME = 0x0040
    }

    /// <summary>
    /// Common MAPI Property Tags. Full list can be found at http://msdn2.microsoft.com/en-us/library/cc816477.aspx.
    /// </summary>
    public enum MAPI_PROP
    {
        /// <summary>
        /// A tag is the property id in the high word and the type in the low word; 0x0003 at the
        /// end means a long.
        /// </summary>
        PR_LAST_VERB_EXECUTED = 0x10810003,
        PR_MESSAGE_CLASS = 0x001A001F,
        PR_ICON_INDEX = 0x10800003, // PR_ICON_INDEX identifies the icon that is associated with an entry in an address book directory and is the index of the icon in the MAPIUID.DLL of a provider. 
    }

    /// <summary>
    /// Standard or daylight time, with 0 when unknown.
    /// </summary>
    public enum cstDSTType
    {
        cstDSTUnknown = 0,
        cstDSTStandard = 1,
        cstDSTDaylight = 2
    };

}
