/*
 * Wraps a single DateTime with a flag that records whether it has been set, so an unset date can
 * be told apart from any real value. Assigning Value sets the flag, and Clear drops the flag and
 * resets the value to DateTime.MinValue.
 */
using System;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	[System.Reflection.DefaultMember("Value")]
	public partial class Date : IManObjectBase, IManDate, IManObject, IOSDate
	{
		static Date()
		{
			s_Type = new IManObjectTypeClass( imObjectType.imTypeDate );
		}

		private Date( DMS dms ) : base( s_Type, null )
		{
			m_DMS = new DMSed( dms );
			m_IsSet = false ;
			SetInitialized();
		}

		/// <summary>
		/// Each call builds a new, unset Date; nothing is cached or shared.
		/// </summary>
		public static Date GetFor( DMS dms )
		{
			return new Date( dms );
		}

		#region Internal Methods

		public bool InternalIsSet
		{
			get
			{
				return m_IsSet ;
			}
			set
			{
				m_IsSet = value ;
			}
		}

		public DateTime InternalValue
		{
			get
			{
				return m_Value ;
			}
			set
			{
				// Writing a value always marks the date as set, even when the value is
				// DateTime.MinValue.
				m_IsSet = true ;
				m_Value = value ;
			}
		}

		public void InternalClear()
		{
			m_IsSet = false ;
			m_Value = DateTime.MinValue ;
		}

		#endregion


		#region IManDate Members

		public void Clear()
		{
			InternalClear();
		}

		public bool IsSet
		{
			get
			{
				return InternalIsSet;
			}
		}

		public DateTime Value
		{
			get
			{
				return InternalValue;
			}
			set
			{
				InternalValue = value;
			}
		}

		#endregion
	}
}
