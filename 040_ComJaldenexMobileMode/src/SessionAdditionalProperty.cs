/*
 * Holds one session-level property taken from settings, identified by its SID and cached under a
 * moniker made from the session's moniker and that SID. GetFor returns the cached instance or
 * constructs a new one. The constructor registers the new instance in the cache, which is what
 * lets later GetFor calls for the same SID reuse it. It then stores the SID and sets the name and
 * value through Initialize. Internal getters assert that initialization happened before returning
 * a field.
 */
using System.Text;
using System.Runtime.InteropServices;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;


namespace Com.Jaldenex.MobileMode
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public partial class SessionAdditionalProperty : IManObjectBase, INRTAdditionalProperty, IManAdditionalProperty, IOSAdditionalProperty, NRTAdditionalProperty
	{
		internal string InternalName
		{
			get
			{
				// Reading a field before Initialize has run fails the assertion.
				AssertInitialized();
				return m_Name;
			}
			set { m_Name = value; }
		}

		internal string InternalValue
		{
			get
			{
				AssertInitialized();
				return m_Value;
			}
			set { m_Value = value; }
		}
		internal int InternalSID
		{
			get
			{
				AssertInitialized();
				return m_SID;
			}
			set { m_SID = value; }
		}

		public SessionAdditionalProperty(Session session, string name, string val, int sid)
			: base(s_Type, GetMonikerFor(session, sid))
		{
			m_Sessioned = new Sessioned(session);
			// Registering in the cache is what lets GetFor find this instance on the next request
			// for the same session and SID.
			m_Sessioned.DMS.Cache.Add(Monikered, this);

			// The SID is used in the moniker and stored in m_SID so Number can report it.
			m_SID = sid;
			// Initialize stores the name and value and marks the object initialized, so the
			// getters accept reads from this point.
			Initialize(name, val);
		}

		/// <summary>
		/// Because this is public, calling it again replaces the name and value on the cached
		/// instance.
		/// </summary>
		public void Initialize(string name, string val)
		{
			m_Name = name;
			m_Value = val;

			SetInitialized();
		}

		public static string GetMonikerFor(Session session, int sid)
		{
			StringBuilder sb = new StringBuilder();   // no string concatenation, so make a StringBuilder
			// For example, session moniker "S1" and SID 4 give "S1!SessionAdditionalProperty:4:".
			sb.AppendFormat("{0}!SessionAdditionalProperty:{1}:", session.Moniker, sid);

			return sb.ToString();
		}
		public static SessionAdditionalProperty GetFor(Session session, AdditionalPropertySettings additionalPropertySettings)
		{
			string moniker = GetMonikerFor(session, additionalPropertySettings.SID);
			SessionAdditionalProperty result = (SessionAdditionalProperty)session.InternalDMS.Cache.Request(moniker);

			// A cache hit is returned without the settings' name and value, so changed settings do
			// not reach an instance that is already cached.
			if (result == null)
			{
				result = new SessionAdditionalProperty(session, additionalPropertySettings.Name, additionalPropertySettings.Value, additionalPropertySettings.SID);
			}

			return result;
		}

		public Session InternalSession
		{
			get { return m_Sessioned.Session; }
		}

		public Sessioned Sessioned
		{
			get { return m_Sessioned; }
		}
		#region NRTAdditionalProperty Members

		///<summary>Value</summary>
		public string Value
		{
			get { return InternalValue; }
			// The setter changes only the in-memory value.
			set { InternalValue = value; }
		}

		///<summary>Number</summary>
		public int Number
		{
			// Number reports the SID, which is the same value embedded in the moniker.
			get { return InternalSID; }
		}

		#endregion

		#region NRTAdditionalProperty Members

		///<summary>Name</summary>
		public string Name
		{
			get	{ return InternalName; }
			set	{ InternalName = value; }
		}

		#endregion

		#region IOSAdditionalProperty Members

		/// <summary>
		/// This interface view is read-only; changes go through the public Name and Value
		/// properties.
		/// </summary>
		string IOSAdditionalProperty.Name
		{
			get { return InternalName; }
		}

		string IOSAdditionalProperty.Value
		{
			get { return InternalValue; }
		}

		#endregion

		#region Statics
		// Create my type object
		static SessionAdditionalProperty()
		{
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeAdditionalProperty);
		}
		#endregion
	}
}
