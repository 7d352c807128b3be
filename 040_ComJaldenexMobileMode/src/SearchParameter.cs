/*
 * Pairs one profile attribute with a search value for a DMS search. The attribute is fixed at
 * construction and exposed both as imProfileAttributeID and, through INRTSearchParameter, cast to
 * AttributeID. Value and SearchValue read and write the same field.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode 
{
	[Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Attribute")]
    public partial class SearchParameter : IManObjectBase, INRTSearchParameter, IManProfileSearchParameter, NRTSearchParameter,IOSProfileSearchParameter
    {
        static SearchParameter() { s_Types = new IManObjectTypeClass(imObjectType.imObjectTypeSearchParameter); }
        /// <summary>
        /// Copies the attribute and current value from an existing parameter into a new one bound
        /// to dms, so reassigning the value on either object later does not affect the other.
        /// </summary>
        public static SearchParameter GetFor(DMS dms, IManProfileSearchParameter manProf)
        {
            return new SearchParameter(dms, manProf.Attribute, manProf.Value);
        }

        internal SearchParameter(DMS dms, imProfileAttributeID attrid, string val)
            : base(s_Types, null)
        {
            m_DMS = new DMSed(dms);
            m_AttributeID = attrid;
            m_Value = val;
            SetInitialized();
        }

        public string SearchValue
        {
            set { AssertInitialized(); m_Value = value; }
            get { AssertInitialized(); return m_Value; }
        }

        #region Interface - IManProfileSearchParameter
        public string Value
        {
            set { AssertInitialized(); m_Value = value; }
            get { AssertInitialized(); return m_Value; }
        }
        #endregion
        #region Interface - NRTSearchParameter
        AttributeID INRTSearchParameter.Attribute
        {
            // The enum cast keeps the underlying number, so the result names the same attribute
            // only where both enums use the same numbering.
            get { AssertInitialized(); return (AttributeID)m_AttributeID; }
        }
        #endregion
        #region Interface - IOSProfileSearchParameter
        public imProfileAttributeID Attribute
        {
            get { AssertInitialized(); return m_AttributeID; }
        }
        #endregion
    }
}
