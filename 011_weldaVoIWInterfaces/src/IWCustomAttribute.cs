/*
 * Describes a named, typed attribute that can be enabled or disabled. Parent is of the same
 * interface type, so attributes can be chained into a hierarchy.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("6799434A-2675-4DB2-A5BF-0CF1DF1EE9A5")]
    public interface IWCustomAttribute
    {
        string Name { get; set; }
        string Description { get; set; }
        bool Enabled { get; set; }
        WCustomAttributType WSType { get; set; }
        IWCustomAttribute Parent { get; set; }
    }
}
