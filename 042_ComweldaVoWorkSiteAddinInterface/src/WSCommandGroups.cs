/*
 * Holds command groups for COM clients in two parallel stores: an ArrayList that keeps insertion
 * order for index access and enumeration, and a Hashtable that maps a lower-cased identifier to
 * the same object for lookup by name. The identifier is the group's Id, falling back to IdMso and
 * then CommandbarId. Add, RemoveByObject and RemoveByIndex each derive it in that order so the two
 * stores stay in step. Lookup and removal by name trim and lower-case their argument before
 * probing the hash, and a duplicate identifier raises CollectionException.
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
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSCommandGroups"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Count"),
    Guid("80D73C47-1225-4a8e-9A98-9B9BE1E7CD8B")]
    public sealed class WSCommandGroups : IWSCommandGroups, IEnumerable
    {
        /// <summary>
        /// Insertion-ordered store behind ItemByIndex, RemoveByIndex, Count and enumeration; each
        /// object added here is also put in m_aWSGroupHash.
        /// </summary>
        ArrayList m_aWSGroup = null;
        /// <summary>
        /// Maps the lower-cased identifier chosen in Add to the group, one entry per list element.
        /// </summary>
        Hashtable m_aWSGroupHash = null;

        //===================================================================
        public WSCommandGroups()
        {
            m_aWSGroup = new ArrayList();
            m_aWSGroupHash = new Hashtable();
        }

        //===================================================================
        public IWSCommandGroup ItemByIndex(int index)
        {
            // Indexes at or beyond Count are turned into RangeException here; e.g. with 3 groups,
            // index 3 throws it.
            if (index >= m_aWSGroup.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (IWSCommandGroup)m_aWSGroup[index];
        }

        //===================================================================
        public IWSCommandGroup ItemByName(string name)
        {
            // A null or empty name returns null rather than throwing.
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            // Trimmed and lower-cased, so " Tools " finds a group added with Id "Tools".
            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aWSGroupHash.Contains(strHashedIndex))
            {
                return ((IWSCommandGroup)m_aWSGroupHash[strHashedIndex]);
            }

            return null;
        }

        //===================================================================
        public void Add(IWSCommandGroup oWSGroup)
        {
            if (oWSGroup == null)
            {
                return;
            }
            // Key order is Id, else IdMso, else CommandbarId; e.g. an empty Id with IdMso
            // "TabHome" gives the key "tabhome".
            string id = oWSGroup.Id;
            if (string.IsNullOrEmpty(id))
            {
                id = (String.IsNullOrEmpty(oWSGroup.IdMso)) ? oWSGroup.CommandbarId : oWSGroup.IdMso;
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new Exception("id, idMso or CommandbarId (for toolbar) are required");
            }

            // Lower-cased but not trimmed, so the stored key is the chosen identifier exactly, in
            // lower case.
            string strHashedIndex = id.ToLowerInvariant();

            // An identifier that differs from a stored one only by case counts as a duplicate and
            // throws before either store changes.
            if (m_aWSGroupHash.ContainsKey(strHashedIndex))
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }

            // Both stores are updated only after every check has passed, keeping the list and the
            // hash the same size.
            m_aWSGroup.Add(oWSGroup);
            m_aWSGroupHash.Add(strHashedIndex, oWSGroup);
        }

        //===================================================================
        public void RemoveByName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            string strHashedIndex = name.Trim().ToLowerInvariant();

            // The group is fetched from the hash first so that the list removal targets the same
            // object.
            if (m_aWSGroupHash.ContainsKey(strHashedIndex))
            {
                IWSCommandGroup oWSGroup = (IWSCommandGroup)m_aWSGroupHash[strHashedIndex];
                if (m_aWSGroup.Contains(oWSGroup))
                {
                    m_aWSGroup.Remove(oWSGroup);
                }
                m_aWSGroupHash.Remove(strHashedIndex);
            }
        }

        //===================================================================
        public void RemoveByObject(object element)
        {
            if (element == null)
            {
                return;
            }

            // Objects not in the list are ignored; ArrayList.Contains matches by Equals.
            if (false == m_aWSGroup.Contains(element)) return;

            IWSCommandGroup oWSGroup = (IWSCommandGroup)element;
            if (oWSGroup == null)
            {
                return;
            }
            // Rebuilds the key in the same Id, IdMso, CommandbarId order Add used; if none is set
            // the method returns without removing anything.
            string key = string.IsNullOrEmpty(oWSGroup.Id) ? oWSGroup.IdMso : oWSGroup.Id;
            if (string.IsNullOrEmpty(key))
            {
                key = oWSGroup.CommandbarId;
            }
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            m_aWSGroupHash.Remove(key.ToLowerInvariant());
            m_aWSGroup.Remove(element);
        }

        //===================================================================
        public void RemoveByIndex(int index)
        {
            if (index >= m_aWSGroup.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            // An element that is not an IWSCommandGroup leaves both stores untouched.
            IWSCommandGroup oWSGroup = m_aWSGroup[index] as IWSCommandGroup;

            if (oWSGroup != null)
            {
                string key = oWSGroup.Id;
                if (string.IsNullOrEmpty(key))
                {
                    key = (String.IsNullOrEmpty(oWSGroup.IdMso)) ? oWSGroup.CommandbarId : oWSGroup.IdMso;
                }
                if (!string.IsNullOrEmpty(key))
                {
                    m_aWSGroupHash.Remove(key.ToLowerInvariant());
                }
                // The list entry is removed even when no key could be built, in which case the
                // hash is left as it is.
                m_aWSGroup.RemoveAt(index);
            }
        }

        //===================================================================
        public void Clear()
        {
            // Both stores are emptied together so that they stay in step.
            if (m_aWSGroup != null)
            {
                m_aWSGroup.Clear();
            }

            if (m_aWSGroupHash != null)
            {
                m_aWSGroupHash.Clear();
            }
        }

        //===================================================================
        public int Count
        {
            get
            {
                if (m_aWSGroup != null) return m_aWSGroup.Count;
                return 0;
            }
        }

        //===================================================================
        public IEnumerator GetEnumerator()
        {
            // Enumerates the list in insertion order; changing the collection during enumeration
            // makes the ArrayList enumerator throw.
            return m_aWSGroup.GetEnumerator();
        }
    }
}
