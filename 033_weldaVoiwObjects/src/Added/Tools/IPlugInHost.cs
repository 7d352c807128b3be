using System;

namespace weldaVo.Work.Tools
{
    /// <summary>
    /// The program hosting the plug-ins; it raises Shutdown when it closes.
    /// </summary>
    public interface IPlugInHost
    {
        event EventHandler Shutdown;
    }
}
