namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // IDL Information: 
    // [V1] Description: only course enum consts are defined here
    // Interface modifiers : __declspec(uuid("4359FC4D-7B97-4D48-8AA2-91E96AA661BB")) 

    [ComVisible(true)]
    [Guid("4359FC4D-7B97-4D48-8AA2-91E96AA661BB")]
    public enum IWEnumDocumentType
    {
        iwUnknown,
        iwLocalDocument,
        iwOnlineDocument,
        iwPartialDocument,
        iwVirtualDocument,
        // Names the document callers use.
        eIWUnknownDocumentType = iwUnknown,
        IWEnumDocInvalidType = iwUnknown,
        eIWOfflineDocument = iwLocalDocument,
        eIWCompleteOnlineDocument = iwOnlineDocument,
        // Online, but the profile was read only in part.
        eIWOnlineVersionDocument = iwPartialDocument,
        IWEnumNRCDocument = iwPartialDocument
    }
}
