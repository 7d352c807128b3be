/*
 * Holds one folder search criterion, a WFolderSearchAttributeID paired with a string value;
 * WFolderSearchParameters.Add creates and fills these, and its Contains matches entries on
 * Attribute alone.
 */
using System;
using System.Runtime.InteropServices;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    #region ClassWFolderSearchParameter
    /// <summary>
    /// Folder search parameter class.
    /// </summary>
    /// 
    [Serializable]
    [ComVisible(true)]
    [Guid("38ED3C0C-3679-4990-A11E-D4754B27136A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WFolderSearchParameter : IWFolderSearchParameter
    {
        #region Private member varibles

        private WFolderSearchAttributeID m_attr;
        /// <summary>
        /// Stored exactly as assigned, with no trimming or null check, unlike the WEvent setters;
        /// null and empty values are kept as they are.
        /// </summary>
        private String m_value;

        #endregion

        #region IIManWrkFolderSearchParameter_Impl Member Implementation

        /// <summary>
        ///  Attribute.
        /// </summary>
        public WFolderSearchAttributeID Attribute
        {
            get
            {
                return m_attr;
            }
            set
            {
                m_attr = value;
            }
        }

        /// <summary>
        ///  Value to find.
        /// </summary>
        public String Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        #endregion
    }
    #endregion
}
