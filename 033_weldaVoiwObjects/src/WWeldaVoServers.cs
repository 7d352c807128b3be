/*
 * Keeps an ordered list of servers identified by Display_name. Add ignores null servers, empty
 * display names and names that already exist, using an ordinal, case-sensitive match, and
 * AppendWObjects passes another collection through the same Add.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;

namespace weldaVo.iwObjects
{
	[Serializable()]
	[Guid("7CB24648-8AA8-42C5-91C6-DEE1FD73BAFB")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class WWeldaVoServers : IWWeldaVoServers, IEnumerable
	{
		protected List<IWWeldaVoServer> m_list = new List<IWWeldaVoServer>();

		public WWeldaVoServers()
		{
		}

		public virtual IWWeldaVoServer ItemByID(string id)
		{
			foreach (IWWeldaVoServer server in m_list)
			{
				// A linear ordinal scan in which the first match wins.
				if (string.CompareOrdinal(server.Display_name, id) == 0)
				{
					return server;
				}
			}
			return null;
		}

		public virtual IWWeldaVoServer Item(int index)
		{
			// An index out of range returns null instead of throwing.
			return index >= 0 && index < m_list.Count ? m_list[index] : null;
		}

		public virtual int Count
		{
			get { return m_list.Count; }
		}

		public virtual IEnumerator GetEnumerator()
		{
			// Returns the enumerator of the live list, so adding during a foreach over it makes
			// the enumerator throw.
			return m_list.GetEnumerator();
		}

		public virtual void Add(IWWeldaVoServer server)
		{
			if (server != null && !string.IsNullOrEmpty(server.Display_name) && ItemByID(server.Display_name) == null)
			{
				m_list.Add(server);
			}
		}

		public virtual void AppendWObjects(IWWeldaVoServers colObjects)
		{
			if (colObjects != null && colObjects.Count > 0)
			{
				foreach (IWWeldaVoServer server in colObjects)
				{
					Add(server);
				}
			}
		}

		public virtual void Clear()
		{
			m_list.Clear();
		}
	}
}
