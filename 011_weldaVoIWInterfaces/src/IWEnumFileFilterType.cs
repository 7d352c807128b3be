/*
 * COM-visible enum with a fixed GUID naming the file filter by application, numbered 0 (Unknown)
 * through 6 (PDF).
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [Guid("9DC9AF54-B96B-47CE-B92C-94FBC413088D")]
    [ComVisible(true)]
    public enum IWEnumFileFilterType
    {
        Unknown,
        Winword,
        Excel,
        PowerPoint,
        Visio,
        Project,
        PDF
    }
}
