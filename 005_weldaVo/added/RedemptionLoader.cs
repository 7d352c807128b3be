// The add-in's copy of Redemption's loader (each product assembly carries its own):
// creates the Redemption objects without registry activation. Here they come from the Redemption stand-in.
namespace EMM
{
    public static class RedemptionLoader
    {
        public static string DllLocation32Bit
        {
            get { return Redemption.RedemptionLoader.DllLocation32Bit; }
            set { Redemption.RedemptionLoader.DllLocation32Bit = value; }
        }

        public static string DllLocation64Bit
        {
            get { return Redemption.RedemptionLoader.DllLocation64Bit; }
            set { Redemption.RedemptionLoader.DllLocation64Bit = value; }
        }

        public static Redemption.RDOSession new_RDOSession() => Redemption.RedemptionLoader.new_RDOSession();
        public static Redemption.SafeMailItem new_SafeMailItem() => Redemption.RedemptionLoader.new_SafeMailItem();
        public static Redemption.MAPIUtils new_MAPIUtils() => Redemption.RedemptionLoader.new_MAPIUtils();
        public static Redemption.SafeAppointmentItem new_SafeAppointmentItem() => Redemption.RedemptionLoader.new_SafeAppointmentItem();
        public static Redemption.SafeMeetingItem new_SafeMeetingItem() => Redemption.RedemptionLoader.new_SafeMeetingItem();
    }
}
