/*
 * Declares an enumerable collection of configuration file entries, looked up by id or index, with
 * single adds, appending of a whole collection, and Clear.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("11B41F1A-C581-4786-8B1E-F684616F590A")]
    public interface IWConfigFileInfos : IEnumerable
    {
        IWConfigFileInfo ItemByID(string id);
        IWConfigFileInfo Item(Int32 index);
        Int32 Count { get; }
        void AddItem(IWConfigFileInfo doc);
        void AppendWObjects(IWConfigFileInfos colObjects);
        void Clear();
    }
}
