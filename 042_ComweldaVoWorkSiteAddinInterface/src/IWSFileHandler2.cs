using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>The IWSSpecialHandlingFile2 interface is used to define the methodology that the 
    /// macro or command line executable that will be executed by the Integration layer will receive
    /// additional items.</summary>
    [Guid("A3A96AF8-B5BA-4336-9753-B2D54527F410")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSFileHandler2 : IWSFileHandler
    {
        /// <summary>This property is used to retrieve the arrylist of opened files for each profile
        /// object selected in Explorer and passed to the integration handler.<summary>
        /// <remarks>If you check in a profile folder, the opened files list include all opened files
        /// because each of them will be checked in.
        /// You can use the Count property of ArrayList to determine how many elements in the
        /// collection. For each element is IWSItemToOpenList collection, you can retrieve
        /// every element as IWSFile type.</remarks>
        ArrayList WSItemList {get;}
    }
}
