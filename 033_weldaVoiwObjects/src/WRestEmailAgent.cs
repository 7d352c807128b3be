/*
 * Binds a REST connector to an email agent that has no requests of its own, only construction and
 * a disposal flag.
 */
using System;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class WRestEmailAgent : WRestAgentBase, IWRestEmailAgent, IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// A public static delegate, so callers can swap in another factory; the default one wraps
        /// the given connector.
        /// </summary>
        public static Func<IWRestConnector, IWRestEmailAgent> CreateInstance = (c) => { return new WRestEmailAgent(c); };

        public WRestEmailAgent(IWRestConnector c) : base(c)
        {}

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
