namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWServerProbe
#else
    public interface IWServerProbe
#endif
    {
        bool Execute();
        IWOptions WOptions { set; }
    }
}
