using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// This interface is used to define a WorkSite item object</summary>
    [Guid("A1819038-389C-4276-9556-46BA79BC788B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSItem
    {
        /// <summary>This property defines the item name</summary>
        string Name {get; set;}

        /// <summary>
        /// When known Work I used the DMS Object interface object to allow you to call the IDMObject 
        /// methods directly for any reason you may need to. Otherwise this will be NOTHING
        /// </summary>
        object Object { get; set;}

        /// <summary>This property defines how to cache this item. This value can be either 
        /// NoCaching, CacheFileValidateDynamic or CacheFileValidateRealTime. Please note
        /// that when using CacheFileValidateRealTime, if WorkSite does not validate the 
        /// data in real time, the last opened data will be used</summary>
        EnumCachingOption EnumCachingOption {get; set;}

        /// <summary>This property defines the key to the item</summary>
        string Key{get; set;}
    }
}
