/*
 * Exposes a command collection and a context collection, loaded from an untyped source object and
 * refreshed through Update.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
	[ComVisible(true)]
    [Guid("BC208DBB-38B0-4389-BEE2-5FB4A16DE067")]
    public interface IWCommandMgr
    {
        IWCommands Commands { get; }
        IWContextItems Context { get; }
        void Load(Object Source);
        void Update();
    }
}
