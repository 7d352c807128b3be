// TEMP until 040 (MobileMode, which defines IOSPortable) builds: then a ProjectReference to
// ../040_ComJaldenexMobileMode/MobileMode.csproj replaces this copy of its interface.
namespace Com.Jaldenex.MobileMode.Interfaces
{
    [System.Runtime.InteropServices.Guid("9F637DE3-07E3-4ba0-91F5-3E55136E20EC")]
    public interface IOSPortable
    {
        [System.Runtime.InteropServices.DispId(0)]
        bool IsPortable();
    }
}
