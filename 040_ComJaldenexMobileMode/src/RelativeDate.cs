/*
 * Holds an optional relative-date number for a DMS. A new instance starts unset with value 0, and
 * assigning a value marks it set. The public IsSet and Value properties forward to their Internal
 * counterparts, which own the state.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;

using Com.Jaldenex.MobileMode.Mixins;

namespace Com.Jaldenex.MobileMode 
{
	[Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("02d803ee-8695-4127-8b05-eb5cdad4e641")]
	[System.Runtime.InteropServices.ProgId("Com.Jaldenex.MobileMode.RelativeDate.1")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class RelativeDate : IManObjectBase, IManRelativeDate
	{
        static RelativeDate() { s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeRelativeDate); }
		
		internal RelativeDate(DMS dms) : base(s_Type, null)
		{
			m_DMS = new DMSed(dms);
			m_IsSet = false;
			m_Value = 0;
            SetInitialized();
        }
		
		/// <summary>
		/// Builds a fresh instance on every call; nothing is cached.
		/// </summary>
		public static RelativeDate GetFor(DMS dms)
		{
			return new RelativeDate(dms);
		}

		#region Interface - IManRelativeDate
		public bool InternalIsSet
		{
			set { m_IsSet = value; }
			get { return m_IsSet;}
		}

		public int InternalValue
		{
			// Writing a value also sets the flag. Clearing IsSet later leaves the stored number in
			// place.
			set { m_IsSet = true; m_Value = value; }
			get { return m_Value;}
		}

		public bool IsSet
		{
			set { InternalIsSet = value; }
			get { return InternalIsSet; }
		}

		public int Value
		{
			set { InternalValue = value; }
			get { return InternalValue; }
		}

		#endregion
	}
}
