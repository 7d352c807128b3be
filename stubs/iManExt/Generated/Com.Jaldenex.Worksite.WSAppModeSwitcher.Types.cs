// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.WSAppModeSwitcher
{
    [ComImport, Guid("6A94EDDB-315C-3A6F-BA62-C18A2320735A"), CoClass(typeof(WSAppModeSwitchHelperClass))]
    public interface WSAppModeSwitchHelper : IWSAppModeSwitchHelper
    {
    }

}
