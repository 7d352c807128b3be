/*
 * Collects file descriptions for COM clients, storing each in an ArrayList for order and index
 * access and in a Hashtable under the lower-cased Name for lookup. Add skips files with no name
 * and rejects a name already present in any case with CollectionException. Removal by name, object
 * or index takes the entry out of both stores, so Count and the hash stay aligned. Because the key
 * is the name alone, two files with the same name in different folders cannot both be held.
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
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSFiles"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Count"),
    Guid("38BDDA22-2DE6-4332-A847-D6FB5AC0307F")]
    public class WSFiles : IWSFiles, IEnumerable
    {
        /// <summary>
        /// Insertion-ordered store used by index access, Count and enumeration.
        /// </summary>
        ArrayList m_aFiles = null;
        /// <summary>
        /// Maps the lower-cased file name to the file, one entry per list element.
        /// </summary>
        Hashtable m_aFilesHash = null;

        //===================================================================
        public WSFiles()
        {
            m_aFiles = new ArrayList();
            m_aFilesHash = new Hashtable();
        }

        //===================================================================
        public IWSFile ItemByIndex(int index)
        {
            // Indexes at or past Count raise RangeException; e.g. with one file, index 1 throws.
            if (index >= m_aFiles.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (IWSFile)m_aFiles[index];
        }

        //===================================================================
        public IWSFile ItemByName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }
            // e.g. " Report.DOC " becomes "report.doc".
            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aFilesHash.Contains(strHashedIndex))
            {
                return ((IWSFile)m_aFilesHash[strHashedIndex]);
            }

            return null;
        }

        //===================================================================
        public void Add(IWSFile oWSOpenFile)
        {
            // Null files and files without a name are skipped, so neither store sees them.
            if (oWSOpenFile == null || string.IsNullOrEmpty(oWSOpenFile.Name))
            {
                return;
            }

            // Lower-cased without trimming; a WSFile's Name is already trimmed by its setter.
            string strHashedIndex = oWSOpenFile.Name.ToLowerInvariant();
            // Case-only duplicates throw before either store changes.
            if (m_aFilesHash.ContainsKey(strHashedIndex))
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }

            m_aFiles.Add(oWSOpenFile);
            m_aFilesHash.Add(strHashedIndex, oWSOpenFile);
        }

        //===================================================================
        public void RemoveByName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            string strHashedIndex = name.Trim().ToLowerInvariant();

            if (m_aFilesHash.ContainsKey(strHashedIndex))
            {
                // The hash entry goes first; the list is then scanned for the first file whose
                // Name equals the key ignoring case, and only that one is removed.
                m_aFilesHash.Remove(strHashedIndex);

                for (int nIdx = 0; nIdx < this.m_aFiles.Count; nIdx++)
                {
                    IWSFile oWSOpenFile = m_aFiles[nIdx] as IWSFile;
                    if(oWSOpenFile!=null && string.Compare(oWSOpenFile.Name, strHashedIndex, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        m_aFiles.Remove(oWSOpenFile);
                        return;
                    }
                }
            }
        }

        //===================================================================
        public void RemoveByObject(object element)
        {
            // Membership is tested by Equals; objects not in the list are ignored.
            if (m_aFiles.Contains(element))
            {
                IWSFile oWSOpenFile = element as IWSFile;
                if(oWSOpenFile==null)
                {
                    return;
                }
                // The key is rebuilt from the current Name, so it matches the hash entry only
                // while Name is unchanged since Add.
                string strHashedIndex = oWSOpenFile.Name.ToLowerInvariant();
                m_aFilesHash.Remove(strHashedIndex);

                m_aFiles.Remove(element);
            }
        }

        //===================================================================
        public void RemoveByIndex(int index)
        {
            if (index >= m_aFiles.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            // An element that is not an IWSFile leaves both stores untouched.
            IWSFile oWSOpenFile = m_aFiles[index] as IWSFile;
            if (oWSOpenFile != null)
            {
                string strHashedIndex = oWSOpenFile.Name.ToLowerInvariant();
                m_aFilesHash.Remove(strHashedIndex);
                m_aFiles.RemoveAt(index);
            }
        }

        //===================================================================
        public void Clear()
        {
            // Empties both stores together.
            m_aFilesHash.Clear();
            m_aFiles.Clear();
        }

        //===================================================================
        public int Count
        {
            get
            {
                if (m_aFiles != null) return m_aFiles.Count;
                return 0;
            }
        }

        //===================================================================
        public IEnumerator GetEnumerator()
        {
            // Enumerates in insertion order; modifying the collection mid-enumeration makes the
            // ArrayList enumerator throw.
            return m_aFiles.GetEnumerator();
        }
    }
}
