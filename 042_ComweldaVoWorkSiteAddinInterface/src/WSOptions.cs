/*
 * Keeps a set of named options in an ArrayList, for order and index access, and in a Hashtable
 * keyed by the trimmed, lower-cased option name, for lookup. Options can be added ready-made or
 * built from a name, an ApplyToAll flag and a key collection, and both routes share one duplicate
 * check that raises CollectionException. Each removal path takes the option out of both stores, so
 * Count and the hash stay aligned. Lookup and removal by name trim and lower-case the argument the
 * same way Add does.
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
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSOptions"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Count"),
    Guid("9300DE30-89AB-49c1-840C-64CD7C5F87DF")]
    public sealed class WSOptions : IWSOptions, IEnumerable
    {
        /// <summary>
        /// Insertion-ordered store used by index access, Count and enumeration.
        /// </summary>
        ArrayList m_aWSOption = null;
        /// <summary>
        /// Maps the trimmed, lower-cased option name to the option, one entry per list element.
        /// </summary>
        Hashtable m_aWSOptionHash = null;

        //===================================================================
        public WSOptions()
        {
            m_aWSOption = new ArrayList();
            m_aWSOptionHash = new Hashtable();
        }

        //===================================================================
        public IWSOption ItemByIndex(int index)
        {
            // Indexes at or past Count raise RangeException; e.g. with three options, index 3
            // throws.
            if (index >= m_aWSOption.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (IWSOption)m_aWSOption[index];
        }

        //===================================================================
        public IWSOption ItemByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // e.g. " Save " becomes "save".
            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aWSOptionHash.Contains(strHashedIndex))
            {
                return ((IWSOption)m_aWSOptionHash[strHashedIndex]);
            }
            return null;
        }

        //===================================================================
        public void Add(IWSOption oWSOption)
        {
            // Null options and options with no name are skipped, so neither store sees them.
            if (oWSOption == null || string.IsNullOrEmpty(oWSOption.Name))
            {
                return;
            }

            // Trimmed before lower-casing, so the key matches what ItemByName and RemoveByName
            // compute from the same text.
            string strHashedIndex = oWSOption.Name.Trim().ToLowerInvariant();

            // Case-only duplicates throw before either store changes.
            if (m_aWSOptionHash.ContainsKey(strHashedIndex))
            {
               throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }

            m_aWSOption.Add(oWSOption);
            m_aWSOptionHash.Add(strHashedIndex, oWSOption);
        }

        //===================================================================
        public void Add(string Name, bool ApplyToAll, IWSOptionKeys keys)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }

            // The default WSOptionKeys made by WSOption's constructor is replaced by keys, even
            // when keys is null.
            WSOption oWSOption = new WSOption();
            oWSOption.Name = Name.Trim();
            oWSOption.ApplyToAll = ApplyToAll;
            oWSOption.OptionNameValueCollection = keys;

            // Defers to the other Add, so the same skip and duplicate rules apply.
            Add(oWSOption);
        }

        //===================================================================
        public void RemoveByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aWSOptionHash.ContainsKey(strHashedIndex))
            {
                // The hash entry goes first; the list is then scanned for the first option whose
                // Name equals the key ignoring case, and only that one is removed.
                m_aWSOptionHash.Remove(strHashedIndex);
                for (int nIdx = 0; nIdx < this.m_aWSOption.Count; nIdx++)
                {
                    IWSOption oWSOption = (IWSOption)m_aWSOption[nIdx];
                    if (oWSOption != null && string.Compare(oWSOption.Name, strHashedIndex, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        m_aWSOption.Remove(oWSOption);
                        return;
                    }
                }
            }
        }

        //===================================================================
        public void RemoveByIndex(int index)
        {
            if (index >= m_aWSOption.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            // The entry is removed from the hash under the same key Add computed, then from the list.
            IWSOption oWSItem = m_aWSOption[index] as IWSOption;
            if (oWSItem == null)
            {
                return;
            }
            m_aWSOptionHash.Remove(oWSItem.Name.Trim().ToLowerInvariant());
            m_aWSOption.RemoveAt(index);
        }

        //===================================================================
        public void Clear()
        {
            // Empties both stores together.
            if (m_aWSOption != null)
            {
                m_aWSOption.Clear();
            }
            if (m_aWSOptionHash != null)
            {
                m_aWSOptionHash.Clear();
            }
        }

        //===================================================================
        public int Count
        {
            get
            {
                if (m_aWSOption != null) return m_aWSOption.Count;
                return 0;
            }
        }

        //===================================================================
        public IEnumerator GetEnumerator()
        {
            // Enumerates in insertion order; modifying the collection mid-enumeration makes the
            // ArrayList enumerator throw.
            return m_aWSOption.GetEnumerator();
        }
    }
}
