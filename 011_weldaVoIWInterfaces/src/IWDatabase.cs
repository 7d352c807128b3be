/*
 * Identifies a database by string ID and IEnumDBType.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("1F3542DA-87F6-477A-A5B4-F17A5B34491C")]
    public interface IWDatabase
    {
        String ID { get; set; }
        IEnumDBType Type { get; set; }
    }
}
