/*
 * Declares the dual COM interface for utility calls: testing whether a path is a WorkSite file,
 * and resolving objects by ID or by file path through a WSCache.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using System;
    using System.Runtime.InteropServices;

    [Guid("7AE51434-EF48-421e-B069-54658382FF52"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSUtility
    {
        bool IsWorkSiteFile(string FileFullName);
        object GetObjectByID(WSCache wsCache, string sObjectID);
        object GetObjectFromFilePath(WSCache wsCache, string FileFullName);
    }
}
