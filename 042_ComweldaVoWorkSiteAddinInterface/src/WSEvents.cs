/*
 * Keeps a set of event bindings for COM clients in an ArrayList, for order and index access, and
 * in a Hashtable keyed by the lower-cased EventId, for lookup. Add puts an event in both stores,
 * and each removal path takes it out of both, so Count and the hash stay in step. Add skips events
 * with a null or empty EventId and raises CollectionException for an EventId already present in
 * any case. Lookup and removal by identifier trim and lower-case the argument first.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSEvents"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Count"),
    Guid("4D397D43-B025-4aa5-8FCA-DF6C9E4A39AF")]
    public sealed class WSEvents : IWSEvents, IEnumerable
    {
        /// <summary>
        /// Insertion-ordered store used by index access, Count and enumeration.
        /// </summary>
        ArrayList m_aWSEvent = null;
        /// <summary>
        /// Maps the lower-cased EventId to the event, one entry per list element.
        /// </summary>
        Hashtable m_aWSEventHash = null;

        //===================================================================
        public WSEvents()
        {
            m_aWSEvent = new ArrayList();
            m_aWSEventHash = new Hashtable();
        }

        //===================================================================
        public IWSEvent ItemByIndex(int index)
        {
            // Indexes at or past Count raise RangeException; e.g. with two events, index 2 throws.
            if (index >= m_aWSEvent.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (IWSEvent)m_aWSEvent[index];
        }

        //===================================================================
        public IWSEvent ItemByWorkSiteId(string EventId)
        {
            if (string.IsNullOrEmpty(EventId))
            {
                return null;
            }

            // e.g. " Save " becomes "save", matching an event added with EventId "Save".
            string strHashedIndex = EventId.Trim().ToLowerInvariant();

            if (m_aWSEventHash.Contains(strHashedIndex))
            {
                return ((IWSEvent)m_aWSEventHash[strHashedIndex]);
            }
            return null;
        }

        //===================================================================
        public void Add(IWSEvent wsEvent)
        {
            // Null events and events without an EventId are skipped, so they never reach either
            // store.
            if (wsEvent == null || string.IsNullOrEmpty(wsEvent.EventId))
            {
                return;
            }

            // Lower-cased without trimming, so an EventId with surrounding spaces is stored with
            // them.
            string strHashedIndex = wsEvent.EventId.ToLowerInvariant();

            // Rejects case-only duplicates before either store changes.
            if (m_aWSEventHash.ContainsKey(strHashedIndex))
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }

            m_aWSEvent.Add(wsEvent);
            m_aWSEventHash.Add(strHashedIndex, wsEvent);
        }

        //===================================================================
        public void RemoveByEventId(string EventId)
        {
            if (string.IsNullOrEmpty(EventId))
            {
                return;
            }

            string strHashedIndex = EventId.Trim().ToLowerInvariant();

            if (m_aWSEventHash.ContainsKey(strHashedIndex))
            {
                // Both stores change only when the hashed event is also found in the list;
                // otherwise the hash entry is left in place.
                IWSEvent item = m_aWSEventHash[strHashedIndex] as IWSEvent;
                if (item != null)
                {
                    if (m_aWSEvent.Contains(item))
                    {
                        m_aWSEvent.Remove(item);
                        m_aWSEventHash.Remove(strHashedIndex);
                    }
                }
            }
        }

        //===================================================================
        public void RemoveByObject(object WSEvent)
        {
            if (WSEvent == null)
            {
                return;
            }

            // Objects not in the list are ignored; membership is tested by Equals.
            if (false == m_aWSEvent.Contains(WSEvent))
                return;

            IWSEvent item = WSEvent as IWSEvent;
            if (item == null)
            {
                return;
            }

            // The hash key is rebuilt from the current EventId, so it matches the stored entry
            // only if EventId has not changed since Add.
            m_aWSEventHash.Remove(item.EventId.ToLowerInvariant());
            m_aWSEvent.Remove(WSEvent);
        }

        //===================================================================
        public void RemoveByIndex(int index)
        {
            if (index >= m_aWSEvent.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            // An element that is not an IWSEvent leaves both stores untouched.
            IWSEvent item = m_aWSEvent[index] as IWSEvent;
            if (item != null)
            {
                m_aWSEventHash.Remove(item.EventId.ToLowerInvariant());
                m_aWSEvent.RemoveAt(index);
            }
        }

        //===================================================================
        public void Clear()
        {
            // Empties both stores together.
            if (m_aWSEvent != null)
            {
                m_aWSEvent.Clear();
            }

            if (m_aWSEventHash != null)
            {
                m_aWSEventHash.Clear();
            }
        }

        //===================================================================
        public int Count
        {
            get
            {
                if (m_aWSEvent != null) return m_aWSEvent.Count;
                return 0;
            }
        }

        //===================================================================
        public IEnumerator GetEnumerator()
        {
            // Enumerates in insertion order; modifying the collection mid-enumeration makes the
            // ArrayList enumerator throw.
            return m_aWSEvent.GetEnumerator();
        }
    }
}
