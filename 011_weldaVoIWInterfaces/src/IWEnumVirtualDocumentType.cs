namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // IDL Information: 
    // [V1] Description: only course enum consts are defined here
    // Interface modifiers : __declspec(uuid("19CD2AA9-EDCD-42FF-8994-01226924A425")) 

    [ComVisible(true)]
    [Guid("19CD2AA9-EDCD-42FF-8994-01226924A425")]
    public enum IWEnumVirtualDocumentType
    {
        iwUnknown,
        iwOnlineNewDocument,
        iwOnlineNewVersion,
        iwOfflineNewDocument,
        iwOfflineNewVersion,
        // Names the document callers use.
        eIWDocID_None = iwUnknown,
        eIWDocID_OnlineProfile = iwOnlineNewDocument,
        eIWDocID_OnlineVersion = iwOnlineNewVersion,
        eIWDocID_OfflineNew = iwOfflineNewDocument,
        eIWDocID_OfflineProfiled = iwOfflineNewVersion
    }
}
