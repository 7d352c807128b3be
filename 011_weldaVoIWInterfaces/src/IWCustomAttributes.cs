/*
 * Declares an enumerable attribute collection looked up by name or by Int32 position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("C8D852FB-3306-4FC1-AB8C-6E09B23A6041")]
    public interface IWCustomAttributes : IEnumerable
    {
        Int32 Count { get; }
        IWCustomAttribute ItemByName(string str);
        IWCustomAttribute ItemByIndex(Int32 id);
    }
}
