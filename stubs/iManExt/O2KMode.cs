// Stand-in declarations of the DMS client's command-host type library (iManExt) that the interop
// part 016 lacks: how the Office integration is connected, as O2KModeCmd reports it in the
// ContextItems ("iManO2K.ConnectMode"), and the result numbers of a command's Status.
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

namespace Com.Jaldenex.Worksite.iManExt
{
    /// <summary>Results a command reports in its Status, as numbers to compare with it.</summary>
    public static class ResultType
    {
        public const int RESULT_ENABLED = (int)CommandStatus.nrActiveCommand;
    }
}
