// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.IManSyncCheckin
{
    [ComImport, Guid("07584682-604D-399C-A0DA-AF7327EC6E12"), CoClass(typeof(SynchCheckinCmdClass))]
    public interface SynchCheckinCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

}
