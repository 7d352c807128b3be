/*
 * Holds a list of profile search criteria, each pairing an attribute ID with a string value, for
 * enumeration and COM clients. Add wraps each pair in a new parameter object kept in one
 * ArrayList, which Contains scans and Clear empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("CC29124F-B41B-43AF-A66B-F4BA403C4853")]
    public class WProfileSearchParameters : weldaVo.IWInterfaces.IWProfileSearchParameters, IEnumerable
    {
        #region weldaVo.IWInterfaces.IWProfileSearchParameters Members
        public IEnumerator GetEnumerator()
        {
            return m_arr.GetEnumerator();
        }

        /// <summary>
        /// Duplicates are kept: adding the same attribute twice stores two entries.
        /// </summary>
        public weldaVo.IWInterfaces.IWProfileSearchParameter Add(weldaVo.IWInterfaces.WSProfileAttributeID AttributeToAdd, string ValueToAdd)
        {
            WProfileSearchParameter insert = new WProfileSearchParameter();
            insert.Attribute = AttributeToAdd;
            insert.Value = ValueToAdd;
            m_arr.Add(insert);
            return insert;
        }

        public void Clear()
        {
            m_arr.Clear();
        }

        /// <summary>
        /// Returns at the first matching attribute; an empty list gives false.
        /// </summary>
        public bool Contains(weldaVo.IWInterfaces.WSProfileAttributeID AttributeToTestFor)
        {
            foreach (WProfileSearchParameter param in m_arr)
            {
                if (param.Attribute == AttributeToTestFor)
                    return true;
            }
            return false;
        }
        #endregion

        #region Private Stuff
        /// <summary>
        /// Starts empty, and entries enter it only through Add.
        /// </summary>
        private ArrayList m_arr = new ArrayList();

        #endregion
    }
}
