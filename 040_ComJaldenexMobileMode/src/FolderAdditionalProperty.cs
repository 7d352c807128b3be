/*
 * Holds one folder property row, cached under a moniker made from the folder's moniker and the
 * row's SID. GetFor returns the cached instance when one exists and otherwise constructs one from
 * the row. SetTo copies the row's fields and marks the object initialized, and each internal
 * getter asserts that this has happened before returning a field. Setters only change the
 * in-memory fields.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Mixins;

namespace Com.Jaldenex.MobileMode
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public partial class FolderAdditionalProperty : IManObjectBase, INRTAdditionalProperty, IManAdditionalProperty, IOSAdditionalProperty, NRTAdditionalProperty
	{
		internal string InternalName
		{
			get
			{
				// Reading any field before SetTo has run fails the assertion.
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
		internal int FolderID
		{
			get
			{
				AssertInitialized();
				// The stored project ID is converted with Convert.ToInt32 on every read.
				return Convert.ToInt32(m_FolderID);
			}
			set { m_FolderID = value; }
		}

		public static string GetMonikerFor(OSFolder f, int sid)
		{
			StringBuilder sb = new StringBuilder();   // no string concatenation, so make a StringBuilder
			// The SID makes the key unique within the folder; for example, folder moniker "F1" and
			// SID 7 give "F1!FolderAdditionalProperty:7:", trailing colon included.
			sb.AppendFormat("{0}!FolderAdditionalProperty:{1}:", f.Moniker, sid);

			return sb.ToString();
		}
		public static FolderAdditionalProperty GetFor(OSFolder f, DORVIZO_PROJECT_NVPS nvp)
		{
			string moniker = GetMonikerFor(f, nvp.SID);
			FolderAdditionalProperty result = (FolderAdditionalProperty)f.InternalDatabase.Sessioned.DMS.Cache.Request(moniker);

			// A cache hit is returned without SetTo, so its name and value are not updated from
			// the row passed in.
			if( result == null)
			{
				result = new FolderAdditionalProperty(f, nvp);
			}

			return result;
		}

		internal void SetTo(DORVIZO_PROJECT_NVPS nvp)
		{
			m_FolderID = nvp.PRJ_ID;
			m_Name = nvp.NAME;
			m_Value = nvp.VALUE;
			m_SID = nvp.SID;

			// Marking the object initialized last means the getters accept reads only after every
			// field has been copied.
			SetInitialized();
		}

		///<summary> non-interface public properties</summary>
		public Database InternalDatabase
		{
			get { return m_Databased.Database; }
		}

		public Databased Databased
		{
			get { return m_Databased; }
		}

		#region NRTAdditionalProperty Members

		///<summary>Value</summary>
		public string Value
		{
			get { return InternalValue; }
			set { InternalValue = value; }
		}

		///<summary>Number</summary>
		public int Number
		{
			// Number reports the row's SID, which is the same value used in the moniker.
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

		string IOSAdditionalProperty.Name
		{
			// This interface view is read-only; name and value can be changed only through the
			// public properties.
			get { return InternalName; }
		}

		string IOSAdditionalProperty.Value
		{
			get { return InternalValue; }
		}

		#endregion

		#region Statics
		// Create my type object
		static FolderAdditionalProperty()
		{
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeAdditionalProperty);
		}
		#endregion
	}
}
