using System;
using System.Collections.Generic;

// Com.Jaldenex.Utility: the object cache the offline DMS keeps its COM objects in, keyed by moniker.
namespace Com.Jaldenex.Utility
{
    /// <summary>
    /// Objects by moniker. Entries are held weakly, so an object nobody uses any more drops out and is built
    /// again on the next request.
    /// </summary>
    public class Cache
    {
        readonly Dictionary<string, WeakReference> m_Items = new Dictionary<string, WeakReference>(StringComparer.OrdinalIgnoreCase);

        public void Add(string moniker, object obj)
        {
            lock (m_Items)
            {
                m_Items[moniker] = new WeakReference(obj);
            }
        }

        public void Add(Com.Jaldenex.MobileMode.Mixins.Monikered moniker, object obj)
        {
            Add(moniker.Moniker, obj);
        }

        /// <summary>The object cached under the moniker, or null.</summary>
        public object Request(string moniker)
        {
            lock (m_Items)
            {
                WeakReference reference;
                if (!m_Items.TryGetValue(moniker, out reference)) return null;
                object obj = reference.Target;
                if (obj == null) m_Items.Remove(moniker);
                return obj;
            }
        }

        public void Remove(string moniker)
        {
            lock (m_Items)
            {
                m_Items.Remove(moniker);
            }
        }

        public void Clear()
        {
            lock (m_Items)
            {
                m_Items.Clear();
            }
        }
    }
}

namespace Com.Jaldenex.Utility.TypeSafe
{
}
