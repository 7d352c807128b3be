using System.Runtime.InteropServices;

namespace Com.Jaldenex.MobileMode.Interfaces
{
    /// <summary>
    /// One item of an IOSContents collection (documents are the contents the offline DMS holds).
    /// </summary>
    [Guid("6F2C8A51-3D7E-4B0A-9C1F-2E5D8B7A4C60")]
    [ComVisible(true)]
    public interface IOSContent : IOSObject
    {
    }
}
