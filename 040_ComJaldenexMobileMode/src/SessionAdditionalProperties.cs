/*
 * Presents session-level properties, built from settings rather than database rows, as a read-only
 * collection that can be read by one-based position or by name. GetFor looks the collection up in
 * the session cache by a moniker based on the session's moniker. On a miss it constructs one and
 * fills it through SetTo. SetTo clears the list and the name map, walks the settings, resolves
 * each entry through SessionAdditionalProperty.GetFor, adds it, and then marks the collection
 * initialized. Compared with the folder collection, a duplicate name throws, an index past the end
 * throws, and Refresh does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Interfaces;


namespace Com.Jaldenex.MobileMode
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public partial class SessionAdditionalProperties : IManObjectBase, INRTAdditionalProperties, IManAdditionalProperties, IOSAdditionalProperties, NRTAdditionalProperties
	{
		#region Initialization
		public static string GetMonikerFor(Session session)
		{
			StringBuilder sb = new StringBuilder();   // no string concatenation, so make a StringBuilder
			// For example, session moniker "S1" gives "S1!SessionAdditionalProperties".
			sb.AppendFormat("{0}!SessionAdditionalProperties", session.Moniker);

			return sb.ToString();
		}

		public static SessionAdditionalProperties GetFor(Session session, AdditionalPropertiesSettings additionalPropertiesSettings)
		{
			string moniker = GetMonikerFor(session);
			// A cache hit is returned without applying the settings argument, so once the
			// collection is cached, settings passed on later calls have no effect.
			SessionAdditionalProperties result = (SessionAdditionalProperties)session.InternalDMS.Cache.Request(moniker);

			if (result == null)
			{
				result = new SessionAdditionalProperties(session);
				result.SetTo(additionalPropertiesSettings);
			}

			return result;
		}

		internal void SetTo(AdditionalPropertiesSettings additionalPropertiesSettings)
		{
			InternalClear();

			// Settings are indexed from one, so the loop runs from 1 through Count inclusive; for
			// example, Count 3 visits 1, 2 and 3.
			for (int i = 1; i <= additionalPropertiesSettings.Count; i++)
			{
				AdditionalPropertySettings oneAdditionalPropertySettings = additionalPropertiesSettings.ItemByIndex(i);
				SessionAdditionalProperty oneAdditionalProperty = SessionAdditionalProperty.GetFor(m_Sessioned.Session, oneAdditionalPropertySettings);
				InternalAdd(oneAdditionalProperty);
			}

			// The collection is marked initialized only after every entry has been added.
			SetInitialized();
		}

		private void InternalClear()
		{
			m_AdditionalPropertiesByName.Clear();
			m_AdditionalProperties.Clear();
		}
		#endregion

		#region Internal Properties
		internal int InternalCount
		{
			get { return m_AdditionalProperties.Count; }
		}

		internal bool InternalEmpty
		{
			get { return InternalCount == 0; }
		}
		#endregion

		#region Internal Methods

		internal void InternalAdd(SessionAdditionalProperty additionalProperty)
		{
			// A repeated name throws ObjectAlreadyExists, which leaves SetTo partway through, with
			// the earlier entries added and SetInitialized not reached.
			if (m_AdditionalPropertiesByName.ContainsKey(additionalProperty.InternalName))
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);

			m_AdditionalPropertiesByName.Add(additionalProperty.InternalName, additionalProperty);
			m_AdditionalProperties.Add(additionalProperty);
		}

		internal SessionAdditionalProperty InternalItem(object StringOrIntIndex)
		{
			if (StringOrIntIndex is int)
				return InternalItemByIndex((int)StringOrIntIndex);
			else
				return InternalItemByName((string)StringOrIntIndex);
		}

		internal SessionAdditionalProperty InternalItemByIndex(int OneBasedIndex)
		{
			// An index past the end throws RangeException; for example, with Count 2, index 3
			// throws, whereas a missing name returns null.
			if (OneBasedIndex > m_AdditionalProperties.Count)
				throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

			// get the NRTAdditionalProperty object from the valuelist
			return (SessionAdditionalProperty)m_AdditionalProperties[OneBasedIndex - 1];
		}

		internal SessionAdditionalProperty InternalItemByName(string name)
		{
			// A missing name yields null rather than an exception.
			if (!m_AdditionalPropertiesByName.ContainsKey(name))
				return null;
			return (SessionAdditionalProperty)m_AdditionalPropertiesByName[name];
		}

		internal bool InternalContainsByName(string name)
		{
			return m_AdditionalPropertiesByName.ContainsKey(name);
		}
		#endregion

		///<summary> non-interface public properties</summary>
		public Session InternalSession
		{
			get { return m_Sessioned.Session; }
		}

		public Sessioned InternalSessioned
		{
			get { return m_Sessioned; }
		}

		///<summary> IEnumerable interface methods </summary>
		public IEnumerator GetEnumerator()
		{
			// Enumeration follows the positional list, in the order in which the settings were
			// added.
			return m_AdditionalProperties.GetEnumerator();
		}
		#region IManAdditionalProperties Members

		public NRTAdditionalProperty Item(Object Index)
		{
			return InternalItem(Index);

		}

		public void Remove(Object IdOrIndexOrObject)
		{
			// All mutators throw because contents come only from the settings given to GetFor.
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		public void Clear()
		{
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		public NRTAdditionalProperty Add(string Name, string val)
		{
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		/// <summary>
		/// Settings are applied only when GetFor misses the cache, so there is nothing here to
		/// reload.
		/// </summary>
		public void Refresh()
		{
			// This collection can't be refreshed at this point
		}

		public int Count
		{
			get { return InternalCount; }
		}

		public IManAdditionalProperty ItemByName(string val)
		{
			return this.InternalItemByName(val);
		}

		public void RemoveByName(string val)
		{
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		public bool ContainsByName(string val)
		{
			return this.InternalContainsByName(val);
		}

		public void RemoveByIndex(int val)
		{
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		IManAdditionalProperty IManAdditionalProperties.Add(string Name, string val)
		{
			throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
		}

		public IManAdditionalProperty ItemByIndex(int val)
		{
			// Past the end this throws, through InternalItemByIndex.
			return InternalItemByIndex(val);
		}

		//<summary> implement IOSAdditionalProperties interface </summary>
		IOSAdditionalProperty IOSAdditionalProperties.ItemByIndex(int OneBasedIndex)
		{
			return InternalItemByIndex(OneBasedIndex);
		}

		IOSAdditionalProperty IOSAdditionalProperties.ItemByName(string name)
		{
			return InternalItemByName(name);
		}

		#endregion

		#region IManAdditionalProperties Members
		public bool Empty
		{
			get { return InternalEmpty; }
		}
		#endregion


		#region Statics
		// Create my type object
		static SessionAdditionalProperties()
		{
			// Sets the type object shared by all instances before any instance is created.
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeAdditionalProperties);
		}
		#endregion
	}
}
