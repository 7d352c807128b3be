using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>Implements the WSDeleteDocHandler interface</summary>
    [Guid("C3526D70-FB7C-4b29-8C03-650C184C614E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSDeleteDocHandler : IWSFileHandler
    {
        /// <summary>
        /// Set this property when deleting the document if you want WSIntegration to delete a document when
        /// the file in a zero byte file.
        /// </summary>
        bool ZeroByteCondition { set;}
    }
}
