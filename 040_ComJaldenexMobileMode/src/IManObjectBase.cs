using System;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.Utility;
using Com.Jaldenex.WorkSite.MonikerLib;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Com.Jaldenex.MobileMode
{
	[ComVisible (true)]
	[ClassInterface (ClassInterfaceType.AutoDispatch)]
	// COM SUPPORT
	[Serializable]
	public partial class IManObjectBase : MarshalByRefObject, IManObject, Interfaces.INRTPortableMode, Interfaces.IOSPortable
	{
		/// <summary>
		/// Helpers are tried in order, and the first non-null result wins.
		/// </summary>
		internal IManObjectBase (IManObjectTypeClass t,
								 string mk,
								 GetObjectByIDHelper[] helpers)
		{
			// Objects start uninitialized; AssertInitialized fails until a subclass calls
			// SetInitialized once its ops are in place.
			m_Initialized = new Initialized();
			m_Monikered = new Monikered (mk);
			m_ObjectTypeClass = t;
			m_Helpers = helpers;
		}

		// allows us to switch m_Initialized for a new value
		// this way we can prove correctness easier -- always know
		// when a field is born (when there is a non-null for it ) if
		// we use new Initialized in the constructor !
		internal IManObjectBase (IManObjectTypeClass t,
								 string mk) : this (t, mk, null)
		{}

		/// <summary>
		/// Returns null when there are no helpers or none of them recognizes the moniker.
		/// </summary>
		[ComVisibleAttribute(false) ]
		internal Object ParseRemainingMoniker (string mk)
		{
			Object result = null;
			if (m_Helpers != null)
			{
				foreach (GetObjectByIDHelper helper in m_Helpers)
				{
					result = helper.TryThisOne (this, mk);
					if (result != null)
						return result;
				}
			}
			return null;
		}

		#region Monikered
		public Monikered Monikered
		{
			get
			{
				return m_Monikered;
			}
		}

		Monikered m_Monikered;
		#endregion Monikered

		#region Finalize/Disposed
		public void SetInitialized ()
		{
			m_Initialized.SetInitialized ();
		}

		public void SetDisposed ()
		{
			m_Initialized.SetDisposed ();
		}

		public void AssertInitialized ()
		{
			m_Initialized.AssertInitialized ();
		}		
		#endregion

		#region IManObject, Interfaces.IOSPortable impl

		public bool HasObjectID
		{
			get
			{
				AssertInitialized ();
				return ((Monikered) Monikered).HasMoniker;
			}
		}
		/// <summary>
		/// Readable before initialization, because the moniker is set in the constructor.
		/// </summary>
		public string ObjectID
		{
			get
			{
				// no assert needed -- always attainable
				return m_Monikered.Moniker;
			}
		}

		public IManObjectType ObjectType
		{
			get
			{
				AssertInitialized ();
				return m_ObjectTypeClass;
			}
		}

		/// <summary>
		/// Is this object portable
		/// </summary>
		/// <returns>True if this object is portable </returns>
		public bool IsPortable ()
		{
			return InternalIsPortable;
		}

		/// <summary>
		/// Always true for every object of this type.
		/// </summary>
		public bool InternalIsPortable
		{
			get
			{
				return true;
			}
		}

		public string ID
		{
			get
			{
				return m_Monikered.Moniker;
			}
		}

		public string Moniker
		{
			get
			{
				return m_Monikered.Moniker;
			}
		}
		#endregion

		#region VirtualDestructor etc

		#region DestructorState
		internal Initialized			m_Initialized;
		#endregion DestructorState

		#endregion

		internal IManObjectTypeClass m_ObjectTypeClass;
		internal GetObjectByIDHelper[] m_Helpers;

		internal bool m_ReadOnly;
		internal bool m_Overflow;
	}
}
