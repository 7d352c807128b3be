// Stand-in declarations of the DMS client's command-host type library (iManExt) that the interop
// part 016 lacks: how the Office integration is connected, as O2KModeCmd reports it in the
// ContextItems ("iManO2K.ConnectMode").
namespace Com.Jaldenex.Worksite.iManExt
{
    public enum WSConnectMode
    {
        wscmConnected = 0,
        wscmCredentialed = 1,
        wscmCache = 2,
        wscmOther = 3,
    }
}
