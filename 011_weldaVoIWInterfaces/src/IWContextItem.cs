/*
 * Pairs a named, untyped object with a cache option and a key; the key and the option appear again
 * in the protected calls on IWContextItems.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("8C8A9047-4B8D-42D0-8F41-942971D26838")]
    public interface IWContextItem
    {
        string Name { get; set; }
        object Object { get; set; }
        IWEnumCacheOption EnumCachingOption { get; set; }
        string Key { get; set; }
    }
}
