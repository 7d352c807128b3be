using System;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Agent for workspace calls (the interface has none yet).
    /// </summary>
    public class WRestWorkspaceAgent : WRestAgentBase, IWRestWorkspaceAgent, IDisposable
    {
        public static Func<IWRestConnector, IWRestWorkspaceAgent> CreateInstance = (c) => { return new WRestWorkspaceAgent(c); };

        public WRestWorkspaceAgent(IWRestConnector c) : base(c)
        {}

        public void Dispose()
        {
        }
    }
}
