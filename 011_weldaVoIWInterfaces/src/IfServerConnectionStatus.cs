namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfServerConnectionStatus
#else
    public interface IfServerConnectionStatus
#endif
    {
        bool IsServerReachable();
        void SetServerReachableModeObject(IServerReachableRealStatus setModeObj);
    }
}
