/*
 * Presents a folder's name/value rows as a read-only collection that can be read by one-based
 * position or by name. GetFor looks the collection up in the session cache under a moniker built
 * from the folder's moniker. On a miss it constructs one and loads it through InternalRefresh,
 * which fetches the folder's rows from the database and hands them to SetTo. SetTo clears and
 * rebuilds a positional list and a name map together, and the two must stay in step because Count
 * and index lookups read the list while name lookups read the map. Refresh is the only public
 * member that changes contents; every public Add and Remove method, and Clear, throws a read-only
 * collection error.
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
	public partial class FolderAdditionalProperties : IManObjectBase, INRTAdditionalProperties, IManAdditionalProperties, IOSAdditionalProperties, NRTAdditionalProperties
	{
		#region Initialization
		/// <summary>
		/// The moniker is the folder's moniker plus a fixed suffix, so each folder has exactly one
		/// cache key; for example, folder moniker "F1" gives "F1!FolderAdditionalProperties".
		/// </summary>
		public static string GetMonikerFor(OSFolder folder)
		{
			StringBuilder sb = new StringBuilder();   // no string concatenation, so make a StringBuilder
			sb.AppendFormat("{0}!FolderAdditionalProperties", folder.Moniker);

			return sb.ToString();
		}

		public static FolderAdditionalProperties GetFor(OSFolder folder)
		{
			string moniker = GetMonikerFor(folder);
			// The cast assumes that whatever the cache holds under this moniker is this type.
			FolderAdditionalProperties result = (FolderAdditionalProperties)folder.InternalDatabase.Sessioned.DMS.Cache.Request(moniker);

			// A cache hit is returned as it is, without reloading rows; only Refresh rereads the
			// database for an existing instance.
			if (result == null)
			{
				result = new FolderAdditionalProperties(folder);
				// The new instance is loaded at once, so callers never receive an empty, unloaded
				// collection from a miss.
				result.InternalRefresh();
			}

			return result;
		}

		internal void InternalRefresh()
		{
			// Rows are selected by the database name and the folder's ID, so the result reflects
			// the database's current state at the time of the call.
			IList<DORVIZO_PROJECT_NVPS> nvpsList = ImanDbUtils.getNvpsForProject(m_Databased.Database.Name, m_Folder.FolderID);
			SetTo(nvpsList);
		}

		internal void SetTo(IEnumerable<DORVIZO_PROJECT_NVPS> nvps)
		{
			// Clearing first makes a refresh replace the contents instead of appending to them.
			InternalClear();
			foreach (DORVIZO_PROJECT_NVPS oneNvps in nvps)
			{
				// Each row is resolved through the property's own cache by SID, so a row seen
				// before yields the same property object.
				FolderAdditionalProperty oneAdditionalProperty = FolderAdditionalProperty.GetFor(m_Folder, oneNvps);
				InternalAdd(oneAdditionalProperty);
			}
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

		internal void InternalAdd(FolderAdditionalProperty nvp)
		{
			// The first entry with a given name wins and later ones are dropped silently, so Count
			// counts distinct names; for example, rows named A, B, A give Count 2.
			if(m_AdditionalPropertiesByName.ContainsKey(nvp.Name))
			{
				//this Name alread exist. skip it
				return;
			}
			m_AdditionalPropertiesByName.Add(nvp.Name, nvp);
			m_AdditionalProperties.Add(nvp);
		}

		internal FolderAdditionalProperty InternalItem(object StringOrIntIndex)
		{
			// An int selects by position; any other value is cast to string and looked up by name.
			if (StringOrIntIndex is int)
				return InternalItemByIndex((int)StringOrIntIndex);
			else
				return InternalItemByName((string)StringOrIntIndex);
		}

		internal FolderAdditionalProperty InternalItemByIndex(int OneBasedIndex)
		{
			// Only the upper bound is checked here; for example, with Count 3, index 3 returns the
			// third entry and index 4 returns null instead of throwing.
			if (OneBasedIndex > m_AdditionalProperties.Count)
				return null;

			// get the NRTAdditionalProperty object from the valuelist
			return (FolderAdditionalProperty)m_AdditionalProperties[OneBasedIndex - 1];
		}

		internal FolderAdditionalProperty InternalItemByName(string name)
		{
			// A missing name yields null rather than an exception.
			if (!m_AdditionalPropertiesByName.ContainsKey(name))
				return null;
			return (FolderAdditionalProperty)m_AdditionalPropertiesByName[name];
		}

		internal bool InternalContainsByName(string name)
		{
			return m_AdditionalPropertiesByName.ContainsKey(name);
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

		///<summary> IEnumerable interface methods </summary>
		public IEnumerator GetEnumerator()
		{
			// Enumeration walks the positional list, in the same order that ItemByIndex uses.
			return m_AdditionalProperties.GetEnumerator();
		}
		#region IManAdditionalProperties Members

		public NRTAdditionalProperty Item(Object Index)
		{
			return InternalItem(Index);

		}

		public void Remove(Object IdOrIndexOrObject)
		{
			// All mutators throw because contents come only from the database through Refresh.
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

		public void Refresh()
		{
			// Rereads the folder's rows and rebuilds both the list and the name map.
			InternalRefresh();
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
			// Past the end this returns null, unlike the session-level collection, which throws.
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
		static FolderAdditionalProperties()
		{
			// Sets the type object shared by all instances before any instance is created.
			s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeAdditionalProperties);
		}
		#endregion
	}
}
