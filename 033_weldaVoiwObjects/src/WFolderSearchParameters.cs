using System;
using System.Runtime.InteropServices;
using System.Collections;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    #region ClassWFolderSearchParameters
    /// <summary>
    /// A collection of IManWrkFolderSearchParameter.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Property and method interface for interface IIManWrkFolderSearchParameters.
    /// </para>
    /// </remarks>
    ///
    
    [Serializable]
    [ComVisible(true)]
    [Guid("92676E93-ACA9-4E61-83F9-AAC56EC47606")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WFolderSearchParameters : IWFolderSearchParameters
    {
    #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through Search Attributes.
        /// </summary>
        /// 
        /// <returns></returns>
        /// 
        public IEnumerator GetEnumerator()
        {
            return (m_arr.GetEnumerator());
        }
        #endregion
    #region IIManWrkFolderSearchParameters_Impl Member Implementation
        /// <summary>
        /// Parameters are kept in insertion order and duplicates of the same attribute are allowed.
        /// </summary>
        private ArrayList m_arr = new ArrayList();

        #region Public methods
        /// <summary>
        /// Adds a new IIManWrkFolderSearchParameter object to the current collection and returns the object.
        /// </summary>
        /// 
        /// <param name="AttributeToAdd">Attribute of the IManWrkFolderSearchParameter Object.</param>
        /// <param name="ValueToAdd">Value of the IManWrkFolderSearchParameter Object.</param>
        /// 
        /// <returns>Object of IManWrkFolderSearchParameter.</returns>
        /// 
        public IWFolderSearchParameter Add(WFolderSearchAttributeID AttributeToAdd, String ValueToAdd)
        {
            // Create and Initialize the IIManWrkFolderSearchParameter object.
            WFolderSearchParameter param = new WFolderSearchParameter();
            param.Attribute = AttributeToAdd;
            param.Value = ValueToAdd;

            // Add the IIManWrkFolderSearchParameter object to the list.
            m_arr.Add(param);
            // The created parameter is returned so callers can change it after adding; the list
            // holds that same instance.
            return param;
        }

        /// <summary>
        /// Clears the current collection.
        /// </summary>
        ///
        public void Clear()
        {
            m_arr.Clear();
            return;
        }

        /// <summary>
        /// Determines if a particular search attribute belongs to this collection.
        /// </summary>
        /// 
        /// <param name="AttributeToTestFor">Search Attribute ID.</param>
        /// 
        /// <returns></returns>
        /// 
        public Boolean Contains(WFolderSearchAttributeID AttributeToTestFor)
        {
            // The cast assumes every entry is a WFolderSearchParameter, which holds because Add is
            // the only way entries are created.
            foreach (WFolderSearchParameter searchParam in m_arr)
            {
                if (searchParam.Attribute == AttributeToTestFor)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
    }
    #endregion
}
