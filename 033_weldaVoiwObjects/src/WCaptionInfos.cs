/*
 * Keeps an ordered collection of caption entries, exposed to COM through IWCaptionInfos and
 * enumerable from .NET, and answers lookups by position or caption ID. Lookups by enum ID map the
 * enum through WCaptionInfo.GetIDByEnumID and then reuse the string search. Both GetLabelByID
 * overloads build on ItemByID and fall back to a default label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    [Guid("0CC3A9E3-3130-46EC-8954-15720EC709DE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class WCaptionInfos : IWCaptionInfos, IEnumerable
    {
        private ArrayList m_caplist = new ArrayList();

        public WCaptionInfos()
        {
            m_caplist = new ArrayList();
        }

        /// <summary>
        /// Entries equal under Equals to one already added are skipped, so duplicates in the source
        /// list appear once; AddItem does no such check.
        /// </summary>
        public WCaptionInfos(List<WCaptionInfo> captionList)
        {
            m_caplist = new ArrayList();
            if (captionList != null)
            {
                foreach (WCaptionInfo captionInfo in captionList)
                {
                    if (!m_caplist.Contains(captionInfo))
                    {
                        m_caplist.Add(captionInfo);
                    }
                }
            }
        }

        public int Count
        {
            get { return m_caplist.Count; }
        }

        public void AddItem(IWCaptionInfo capInfo)
        {
            if (capInfo != null)
                m_caplist.Add(capInfo);
        }

        public void Clear()
        {
            m_caplist.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_caplist.GetEnumerator();
        }

        public string GetLabelByID(string id, string defaultCaption = null)
        {
            IWCaptionInfo capInfo = ItemByID(id);
            if (capInfo != null)
            {
                return capInfo.label;
            }

            // A null or empty default becomes an empty string, so this overload never returns
            // null; the enum overload below returns the default unchanged, null included.
            if (String.IsNullOrEmpty(defaultCaption))
            {
                return String.Empty;
            }

            return defaultCaption;
        }

        public string GetLabelByID(IWEnumCaptionID id, string defaultCaption = null)
        {
            IWCaptionInfo capInfo = ItemByID(id);
            if (capInfo != null)
            {
                return capInfo.label;
            }
            return defaultCaption;
        }

        /// <summary>
        /// An index outside 0 to Count-1 gives null instead of throwing.
        /// </summary>
        public IWCaptionInfo Item(int index)
        {
            if (index >= 0 && index < m_caplist.Count)
            {
                return (IWCaptionInfo)m_caplist[index];
            }
            return null;
        }

        public IWCaptionInfo ItemByID(string id)
        {
            if (!String.IsNullOrEmpty(id))
            {
                foreach (IWCaptionInfo captionInfo in m_caplist)
                {
                    // The comparison is case-insensitive through invariant lowercasing, entries
                    // without an ID are skipped, and the first match in insertion order wins; a
                    // null or empty id finds nothing.
                    if (captionInfo != null && !String.IsNullOrEmpty(captionInfo.id) &&
                        captionInfo.id.ToLowerInvariant() == id.ToLowerInvariant())
                    {
                        return captionInfo;
                    }
                }
            }
            return null;
        }

        public IWCaptionInfo ItemByID(IWEnumCaptionID enumId)
        {
            string id = WCaptionInfo.GetIDByEnumID(enumId);
            return ItemByID(id);
        }
    }
}
