// EmailFiler's copy of Redemption's loader (each product assembly carries its own in
// its namespace): creates the Redemption objects without registry activation. Here they come from the Redemption stand-in.
namespace EmailFiler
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
    }
}
