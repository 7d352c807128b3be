using System;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// A named value; Key, when set, names the owner that protects it.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WContextItem : IWContextItem
    {
        public WContextItem() { }

        public WContextItem(string name, object value)
        {
            Name = name;
            Object = value;
        }

        public string Name { get; set; }
        public object Object { get; set; }
        public IWEnumCacheOption EnumCachingOption { get; set; }
        public string Key { get; set; }
    }
}
