// Stands in for Redemption's RedemptionLoader (creates Redemption objects without registry activation): here the
// objects are the managed stand-ins; the DLL locations are kept but no native library is loaded.
namespace Redemption
{
    public static class RedemptionLoader
    {
        public static string DllLocation32Bit { get; set; }
        public static string DllLocation64Bit { get; set; }

        public static RDOSession new_RDOSession() => new RDOSessionClass();
        public static SafeMailItem new_SafeMailItem() => new SafeMailItemClass();
        public static SafeAppointmentItem new_SafeAppointmentItem() => new SafeAppointmentItemClass();
        public static SafeMeetingItem new_SafeMeetingItem() => new SafeMeetingItemClass();
        public static MAPIUtils new_MAPIUtils() => new MAPIUtilsClass();
        public static MAPIFolder new_MAPIFolder() => new MAPIFolderClass();
    }
}
