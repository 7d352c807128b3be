/*
 * Lists the folders that hold one version of a document and caches that list in the DMS cache
 * under a moniker. Reads work on m_Elements directly. Public Add, Remove(OSFolder), Remove(int)
 * and Clear hand the folder to m_Ops, while the Internal* members change m_Elements directly. The
 * instance must get its ops through SetOps before any asserted member is used, because SetOps is
 * what marks it initialized.
 */
using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Ops;
using Os=Com.Jaldenex.MobileMode;


namespace Com.Jaldenex.MobileMode
{
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		[ComVisible(true)]
		[DefaultMemberAttribute("Item")]
		[Serializable]
		public partial class FoldersForDocument : IManObjectBase, IOSFolders, NRTFolders
	{
        public void SetOps(FoldersForDocumentOps ops)
        {
            m_Ops = ops;
            SetInitialized();
        }


		/// <summary>
		/// Returns the cached instance when one exists. Otherwise it creates one, attaches ops and
		/// loads it. Refresh must come after SetOps because it asserts initialization and calls
		/// m_Ops.
		/// </summary>
		public static FoldersForDocument GetFor(Database db, int docnum, int ver)
		{
            string moniker = GetMonikerFor(db, docnum, ver);

            FoldersForDocument o=(FoldersForDocument)db.Sessioned.DMS.Cache.Request(moniker);

            if (o == null) {
                o = new FoldersForDocument(db, docnum, ver);
                FoldersForDocumentOps fdo = new FoldersForDocumentOps(o, db, docnum, ver);
                o.SetOps(fdo);
                o.Refresh();
            }
            return o;
		}


		/// <summary>
		/// For example, a database moniker DB with docnum 12 and ver 1 gives
		/// "DB!PlainOldFoldersForDocument:12,1:".
		/// </summary>
		public static string GetMonikerFor(Database db, int docnum, int ver)
		{
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("{0}!{1}:{2},{3}:", db.Moniker, "PlainOldFoldersForDocument", docnum, ver);
			return sb.ToString();
		}


		internal Mixins.Databased Databased
		{
			get
			{
				return m_Databased;
			}
		}


		public Database Database
		{
			get
			{
				return m_Databased.Database;
			}
		}


		public bool InternalHasMoniker
		{
			get
			{
				return Monikered.HasMoniker;
			}
		}


		/// <summary>
		/// Enumerates a copy of the elements taken at call time, so later changes to m_Elements do
		/// not affect an enumeration in progress.
		/// </summary>
		internal IEnumerator InternalGetEnumerator()
		{
			return m_Elements.ToArray(typeof(OSFolder)).GetEnumerator();
		}
		public IEnumerator GetEnumerator()
		{
			AssertInitialized();
			return InternalGetEnumerator();
		}


		/// <summary>
		/// Valid indexes run from 1 to Count. With 3 folders, 0 or 4 throws IndexOutOfRange, and 1
		/// returns m_Elements[0].
		/// </summary>
		public OSFolder InternalItemByIndex(int OneBasedIndex)
		{
			lock(m_Elements)
			{
				if (OneBasedIndex < 1 || OneBasedIndex > m_Elements.Count)
					throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
				return (OSFolder)m_Elements[OneBasedIndex-1];
			}
		}
		IOSFolder IOSFolders.ItemByIndex(int OneBasedIndex)
		{
			AssertInitialized();
			return (IOSFolder)InternalItemByIndex(OneBasedIndex);
		}
		public IManFolder ItemByIndex(int OneBasedIndex)
		{
			AssertInitialized();
			return (IManFolder)InternalItemByIndex(OneBasedIndex);
		}


		/// <summary>
		/// Accepts int or short indexes. A short is converted through its string form to an int.
		/// Any other type throws IndexTypeUnknown.
		/// </summary>
		internal OSFolder InternalItem(object index)
		{
			if (index is int)
				return InternalItemByIndex((int)index);
			if (index is short)
			{
				int i=int.Parse(index.ToString());
				return InternalItemByIndex(i);
			}
			throw new RangeException(RangeException.RangeErrors.IndexTypeUnknown);
		}
		public INRTFolder Item(object index)
		{
			AssertInitialized();
			return (INRTFolder)InternalItem(index);
		}


		internal int InternalCount
		{
			get
			{
				return m_Elements.Count;
			}
		}
		/// <summary>
		/// Unlike Empty, Count does not assert initialization.
		/// </summary>
		public int Count
		{
			get
			{
				return InternalCount;
			}
		}

		
		public bool InternalEmpty
		{
			get
			{
				return m_Elements.Count == 0;
			}
		}
		public bool Empty
		{
			get
			{
				AssertInitialized();
				return InternalEmpty;
			}
		}

		
		internal bool InternalContains(OSFolder f)
		{
			return m_Elements.Contains(f);
		}
		public bool Contains(OSFolder f)
		{
			AssertInitialized();
			return InternalContains(f);
		}
		public bool Contains(IManFolder FolderToTestFor)
		{
			AssertInitialized();
			return InternalContains((OSFolder)FolderToTestFor);
		}
		public bool Contains(IOSFolder FolderToTestFor)
		{
			AssertInitialized();
			return InternalContains((OSFolder)FolderToTestFor);
		}


		/// <summary>
		/// Every operation, named or not, is reported as not allowed.
		/// </summary>
		public bool IsOperationAllowed(imFoldersOp op)
		{
			AssertInitialized();
			switch (op)
			{
				case imFoldersOp.imFoldersAddOp:
					return false;
				case imFoldersOp.imFoldersRemoveOp:
					return false;
				default:
					return false;
			}
		}


		internal void InternalAdd(OSFolder f)
		{
			m_Elements.Add(f);
		}
		public void Add(OSFolder f)
		{
			AssertInitialized();
            m_Ops.Add(f);
		}
		
		internal void InternalRemove(int OneBasedIndex)
		{
			m_Elements.RemoveAt(OneBasedIndex-1);
		}
		public void Remove(int OneBasedIndex)
		{
			AssertInitialized();
            // No range check is done before the lookup, so an invalid index fails inside the list
            // before reaching m_Ops.
            m_Ops.Remove((OSFolder)(m_Elements[OneBasedIndex - 1]));
		}
		internal void InternalRemove(OSFolder f)
		{
			m_Elements.Remove(f);
		}
		public void Remove(OSFolder f)
		{
			AssertInitialized();
            m_Ops.Remove(f);
		}
		internal void InternalRemove(object o)
		{
			if (o is int)
				Remove((int)o);
			else if (o is Content)
				Remove((OSFolder)o);
			else
				throw new RangeException(RangeException.RangeErrors.IndexTypeUnknown);
		}
		/// <summary>
		/// Overload resolution picks InternalRemove(int), so this removes from m_Elements directly
		/// and does not go through m_Ops.
		/// </summary>
		public void RemoveByIndex(int Index)
		{
			AssertInitialized();
			InternalRemove(Index);
		}
		/// <summary>
		/// The cast selects the InternalRemove(OSFolder) overload, which edits m_Elements directly
		/// rather than routing through m_Ops.
		/// </summary>
		public void RemoveByObject(IManFolder FolderToRemove)
		{
			AssertInitialized();
			InternalRemove((OSFolder)FolderToRemove);
		}


		internal void InternalClear()
		{
			m_Elements.Clear();
		}
		public void Clear()
		{
			AssertInitialized();
            m_Ops.Clear();
		}


		public bool InternalReadOnly
		{
			get
			{
				return m_ReadOnly;
			}
			set
			{
				m_ReadOnly = value;
			}
		}
		/// <summary>
		/// The setter writes the field directly; no initialization assert is made on either
		/// accessor.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return InternalReadOnly;
			}
			set
			{
				m_ReadOnly = value;
			}
		}


		public bool InternalOverflow
		{
			get
			{
				return m_Overflow;
			}
			set
			{
				m_Overflow = value;
			}
		}
		public bool Overflow
		{
			get
			{
				return InternalOverflow;
			}
			set
			{
				InternalOverflow = value;
			}
		}


		internal partial class Comparer : IComparer
		{
			internal Comparer(IManObjectSort s)
			{
				m_Sorter = s;
			}


			/// <summary>
			/// Turns a less-than predicate into a three-way result. If neither object is less than
			/// the other, they count as equal and 0 is returned.
			/// </summary>
			public int Compare(object x, object y)
			{
				if (m_Sorter.Less((IManObject)x, (IManObject)y))
					return -1;
				else if (m_Sorter.Less((IManObject)y, (IManObject)x))
					return 1;
				else return 0;
			}
		}
		/// <summary>
		/// Sorts the stored list in place; no initialization check is made.
		/// </summary>
		public void Sort(IManObjectSort sorter)
		{
			m_Elements.Sort(new Comparer(sorter));
		}
		
		
		public void Refresh()
		{
			AssertInitialized();
			m_Ops.Refresh();
		}


		/// <summary>
		/// Creating a folder here is refused: after the initialization check it always throws
		/// ReadOnly.
		/// </summary>
		public INRTFolder Add(string NewFolderName, string NewFolderDescription, SecurityType DefaultSecurity, NRTSearchParameters SearchParms)
		{
			AssertInitialized();
			throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
		}
		public INRTFolder AddEx(string NewFolderName, string NewFolderDescription, string Custom1, string Custom2, string Custom3, SecurityType DefaultSecurity, NRTSearchParameters SearchParms)
		{
			AssertInitialized();
			throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
		}


		//no interface members below here


		public void Remove(object IdOrIndexOrObject)
		{
			AssertInitialized();
			throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
		}


		/// <summary>
		/// Reports that no object type can be contained.
		/// </summary>
		public bool CanContain(imObjectType objectttype)
		{
			return false;
		}


		static FoldersForDocument()
		{
			s_Type=new IManObjectTypeClass(imObjectType.imFolders, new imObjectType[]{imObjectType.imFolders});
		}
	}
}
