/*
 * Keeps the name/value items of one option in an ArrayList, for order and index access, and in a
 * Hashtable keyed by the lower-cased item name, for lookup. Items can be added ready-made or built
 * from a name and value, and both routes share one duplicate check that raises
 * CollectionException. Each removal path takes the item out of both stores, so Count and the hash
 * stay aligned. Lookup and removal by name trim and lower-case the argument first.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WeldaVo;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSOptionKeys"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Count"),
    Guid("E8E2C7E8-32A1-4bbd-A812-4E32BBCEDAE8")]
    public sealed class WSOptionKeys : IWSOptionKeys
    {
        /// <summary>
        /// Insertion-ordered store used by index access, Count and enumeration.
        /// </summary>
        ArrayList m_aWSItem = null;
        /// <summary>
        /// Maps the lower-cased item name to the item, one entry per list element.
        /// </summary>
        Hashtable m_aWSItemHash = null;

        //===================================================================
        public WSOptionKeys()
        {
            m_aWSItem = new ArrayList();
            m_aWSItemHash = new Hashtable();
        }

        //===================================================================
        public IWSItem ItemByIndex(int index)
        {
            // Indexes at or past Count raise RangeException; e.g. with two items, index 2 throws.
            if (index >= m_aWSItem.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (IWSItem)m_aWSItem[index];
        }

        //===================================================================
        public IWSItem ItemByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // e.g. " Color " becomes "color".
            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aWSItemHash.Contains(strHashedIndex))
            {
                return ((IWSItem)m_aWSItemHash[strHashedIndex]);
            }
            return null;
        }

        //===================================================================
        public void Add( IWSItem oWSOptionKey)
        {
            // Null items and items with no name are skipped, so a default WSItem, whose Name is
            // empty, is never stored.
            if (oWSOptionKey == null || string.IsNullOrEmpty(oWSOptionKey.Name))
            {
                return;
            }

            // Lower-cased without trimming; items built by the name/value overload are already
            // trimmed by WSItem's Name setter.
            string strHashedIndex = oWSOptionKey.Name.ToLowerInvariant();
            // Case-only duplicates throw before either store changes.
            if (m_aWSItemHash.ContainsKey(strHashedIndex))
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }

            m_aWSItem.Add(oWSOptionKey);
            m_aWSItemHash.Add(strHashedIndex, oWSOptionKey);
        }

        //===================================================================
        public void Add(string name, object Value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // Wraps the pair in a WSItem and defers to the other Add, so the same skip and
            // duplicate rules apply; e.g. (" Color ", 1) is stored under "color".
            WSItem oWSOptionKey = new WSItem(name, Value);
            Add(oWSOptionKey);
        }

        //===================================================================
        public void RemoveByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aWSItemHash.ContainsKey(strHashedIndex))
            {
                // The hash entry goes first; the list is then scanned for the first item whose
                // Name equals the key ignoring case, and only that one is removed.
                m_aWSItemHash.Remove(strHashedIndex);
                for (int nIdx = 0; nIdx < this.m_aWSItem.Count; nIdx++)
                {
                    IWSItem oWSItem =  m_aWSItem[nIdx] as IWSItem;
                    if (oWSItem != null && string.Compare(oWSItem.Name, strHashedIndex, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        m_aWSItem.Remove(oWSItem);
                        return;
                    }
                }
            }
        }

        //===================================================================
        public void RemoveByIndex(int index)
        {
            if (index >= m_aWSItem.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            // An element that is not an IWSItem leaves both stores untouched.
            IWSItem oWSItem = m_aWSItem[index] as IWSItem;
            if (oWSItem == null)
            {
                return;
            }
            // The key is rebuilt from the current Name, so it matches the hash entry only while
            // Name is unchanged since Add.
            m_aWSItemHash.Remove(oWSItem.Name.ToLowerInvariant());
            m_aWSItem.RemoveAt(index);
        }

        //===================================================================
        public void Clear()
        {
            // Empties both stores together.
            if (m_aWSItemHash != null)
            {
                m_aWSItemHash.Clear();
            }

            if (m_aWSItem != null)
            {
                m_aWSItem.Clear();
            }
        }

        //===================================================================
        public int Count
        {
            get
            {
                if (m_aWSItem != null) return m_aWSItem.Count;
                return 0;
            }
        }

        //===================================================================
        public IEnumerator GetEnumerator()
        {
            // Public even though the class does not list IEnumerable, so a C# foreach can still
            // use it by pattern.
            return m_aWSItem.GetEnumerator();
        }
    }
}
