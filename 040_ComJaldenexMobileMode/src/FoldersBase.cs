/*
 * Holds a one-based list of OSFolder subfolders whose contents change only through a
 * FoldersOpsBase or the Internal* members. The COM creation and removal entries always throw a
 * read-only PermissionException, and IsOperationAllowed always reports false. GetFor picks the
 * concrete subfolder list from the folder's type and subtype. Both constructors hand themselves to
 * the ops object, capture a database and mark the object initialized, so no separate
 * initialization step follows construction. Only the folder-based constructor registers the list
 * in the DMS cache under its moniker.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.Utility;
using Com.Jaldenex.Utility.TypeSafe;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite.MonikerLib;

using BasicCollection = System.Collections.ArrayList;

namespace Com.Jaldenex.MobileMode
{
	// NEVER NEVER call SetMembers on this guy, because System.Array will be considered
	// to be a Com implementation of IEnumerable
	
	// NEVER, NEVER ADD A FUNCTION HERE whose name(s) conflict with System.Array, because System.Array
	// will be used to implement the interface instead!

	[ComVisible (true)]
	[ClassInterface (ClassInterfaceType.None)]
	[Serializable]
	public abstract class FoldersBase : IManObjectBase,
										NRTFolders,
										INRTFolders,
										IEnumerable,
										Interfaces.IOSFolders,
										IManFolders,
										IManObject,
										INRTFolders2
	{
		/// <summary>
		/// Type 0 is split by subtype, workspaces get WorkspaceSubfolders, and any other type
		/// throws InvalidType.
		/// </summary>
		public static FoldersBase GetFor (OSFolder f)
		{
			switch (f.InternalType)
			{
				case (int)imObjectType.imSubscriptionFolder: // that is, type is zero
					switch (f.InternalSubtype)
					{
						case "S":
							return SubscriptionSubfolders.GetFor (f);

						case "F":
							return FavoritesSubfolders.GetFor (f);

						case "Q":
						case "":	// normal database folder
						case null:	// used to be normal database folder
							return DocumentFolders.GetFor (f);

						default:
							break;
					}
					break;

				case (int)imObjectType.imWorkspace:
					return WorkspaceSubfolders.GetFor (f);

				default:
					throw new FolderException (FolderException.FolderErrors.InvalidType);
			}
			// Reached only for type 0 with an unlisted subtype, such as "X".
			return null;
		}

		//return moniker used by session and database
		public static string GetMonikerForSubfolders (OSFolder f)
		{
			// Always uses the DocumentFolders moniker, whatever the folder's type.
			return DocumentFolders.GetMonikerFor (f);
		}

		public static FoldersBase GetSubfoldersOfFolder (OSFolder f)
		{
			throw new NotImplementedException ();
		}

		protected FoldersBase (OSFolder f, IManObjectTypeClass t, 
							   string mk, FoldersOpsBase ops) : base(t, mk)
		{
			m_ReadOnly = true;

			// Although the class is 'readwrite', the ops need not actually call
			// functions for it (adding and removing folders to a list does nothing)
			ops.SetFolders (this);

			m_Databased = new Databased (f.InternalDatabase);
			m_Elements = new ArrayList ();
			m_ReadOnly = false;
			// Caching under Moniker lets later requests with the same moniker reuse this instance.
			m_Databased.DMS.Cache.Add (Moniker, this);

			m_FolderID = f.InternalFolderID;

			m_Ops = ops;
			m_Folder = f;
			// Marking initialized last makes the public members usable right after construction.
			SetInitialized ();
		}

		// for folder management functions
		protected FoldersBase(Session sess, IManObjectTypeClass t, string mk, FoldersOpsBase ops)
			: base(t, mk)
		{
			m_ReadOnly = true;

			// Although the class is 'readwrite', the ops need not actually call
			// functions for it (adding and removing folders to a list does nothing)
			ops.SetFolders(this);

			// Takes the session's first database, one-based index 1; unlike the folder
			// constructor, this one does not add itself to the cache.
			m_Databased = new Databased(sess.Databases.InternalItemByIndex(1));
			m_Elements = new ArrayList();
			m_ReadOnly = false;

			// -1 together with a null `m_Folder` means the list has no owning folder.
			m_FolderID = -1;

			m_Ops = ops;
			m_Folder = null;
			SetInitialized();
		}

		internal int InternalFolderID
		{
			get
			{
				return m_FolderID;
			}
		}

		internal OSFolder InternalFolder
		{
			get
			{
				return m_Folder;
			}
		}

		internal Databased Databased
		{
			get
			{
				return m_Databased;
			}
		}

		internal Session InternalSession
		{
			get
			{
				// The session is reached through the captured database.
				return m_Databased.Session;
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
				return ((Monikered) Monikered).HasMoniker;
			}
		}

		internal IEnumerator InternalGetEnumerator ()
		{
			// Enumerates a snapshot array, so later list changes don't affect it;
			// ToArray(typeof(OSFolder)) throws InvalidCastException if any element is not an
			// OSFolder.
			return m_Elements.ToArray(typeof (OSFolder)).GetEnumerator ();
		}
		
		public IEnumerator GetEnumerator ()
		{
			AssertInitialized ();
			return InternalGetEnumerator ();
		}

		public OSFolder InternalItemByIndex (int OneBasedIndex)
		{
			// There is no initialization check here. Indexes are one-based: with 2 folders, 2
			// reads slot 1 and 3 throws RangeException.
			lock (m_Elements)
			{
				if ((OneBasedIndex < 1) || (OneBasedIndex > m_Elements.Count))
					throw new RangeException (RangeException.RangeErrors.IndexOutOfRange);
				return (OSFolder) m_Elements [OneBasedIndex - 1];
			}
		}

		#region IOSFolders impl
		Interfaces.IOSFolder Interfaces.IOSFolders.ItemByIndex (Int32 OneBasedIndex)
		{
			AssertInitialized ();
			return (Interfaces.IOSFolder) InternalItemByIndex (OneBasedIndex);
		}
		#endregion

		public IManFolder ItemByIndex (Int32 OneBasedIndex)
		{
			AssertInitialized ();
			return (IManFolder) InternalItemByIndex (OneBasedIndex);
		}

		/// <summary>
		/// Accepts a boxed Int32 or Int16 position; any other key throws IndexTypeUnknown.
		/// </summary>
		internal OSFolder InternalItem (object index)
		{
			// NOTE! Hashtable is NOT Array!!
			if (index is System.Int32)
				return InternalItemByIndex((System.Int32)index);
			else if (index is System.Int16)
				return InternalItemByIndex((System.Int16)index);
			else
				throw new RangeException (RangeException.RangeErrors.IndexTypeUnknown);
		}

		public INRTFolder Item (Object index)
		{
			AssertInitialized ();
			return (INRTFolder) InternalItem (index);
		}

		internal int InternalCount
		{
			get
			{
				return m_Elements.Count;
			}
		}

		public Int32 Count
		{
			get
			{
				// Unlike Empty, this skips the initialization check.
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
				AssertInitialized ();
				return InternalEmpty;
			}
		}

		internal bool InternalContains (OSFolder f)
		{
			return m_Elements.Contains (f);
		}

		public bool Contains (OSFolder f)
		{
			AssertInitialized ();
			return InternalContains (f);
		}

		public bool Contains (IManFolder FolderToTestFor)
		{
			AssertInitialized ();
			return InternalContains ((OSFolder) FolderToTestFor);
		}

		public bool Contains (Interfaces.IOSFolder FolderToTestFor)
		{
			AssertInitialized ();
			return InternalContains ((OSFolder) FolderToTestFor);
		}

		public bool IsOperationAllowed (imFoldersOp op)
		{
			AssertInitialized ();
			// The listed operations fall into default, so every operation reports false.
			switch (op)
			{
				case imFoldersOp.imAddFolder:
				case imFoldersOp.imRemoveFolder:
				default:
					return false;
			}
		}

		internal void InternalAdd (OSFolder f)
		{
			m_Elements.Add (f);
		}

		public void Add (OSFolder f)
		{
			AssertInitialized ();
			m_Ops.Add (f);
		}

        INRTFolder INRTFolders2.Add2(String name, String desc, SecurityType sec, NRTSearchParameters parms)
        {
            AssertInitialized();
            // Always throws after the initialization check.
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

		internal void InternalRemove (int OneBasedIndex)
		{
			// Converts to zero-based with no range check.
			m_Elements.RemoveAt (OneBasedIndex -1);
		}

		public void Remove (int OneBasedIndex)
		{
			AssertInitialized ();
			// Looks up the folder first so that `m_Ops` receives the folder rather than the index;
			// an out-of-range index raises ArrayList's ArgumentOutOfRangeException.
			OSFolder toRemove = (OSFolder) m_Elements [OneBasedIndex -1];
			m_Ops.Remove (toRemove);
		}

		// internal populating
		internal void InternalRemove (OSFolder f)
		{
			m_Elements.Remove (f);
		}

		public void Remove (OSFolder f)
		{
			AssertInitialized ();
			m_Ops.Remove (f);
		}
		
		internal void InternalRemove (object o)
		{
			// Despite its name, the Int32 branch calls the public Remove(int) and so passes
			// through `m_Ops` and the initialization check.
			if (o is System.Int32)
				Remove((System.Int32) o);
			else if (o is Content)
				Remove ((OSFolder) o);
			else
				throw new RangeException (RangeException.RangeErrors.IndexTypeUnknown);
		}

		public void RemoveByIndex (int Index)
		{
			AssertInitialized ();
			// Index is an int, so this binds to InternalRemove(int) and removes directly,
			// bypassing `m_Ops`.
			InternalRemove (Index);
		}

		public void RemoveByObject (IManFolder FolderToRemove)
		{
			AssertInitialized ();
			// Removes directly, bypassing `m_Ops`; the cast throws InvalidCastException for an
			// IManFolder that is not an OSFolder.
			InternalRemove ((OSFolder)FolderToRemove);
		}

		internal void InternalClear ()
		{
			m_Elements.Clear ();
		}

		public void Clear ()
		{
			AssertInitialized ();
			m_Ops.Clear ();
		}

		/// <summary>
		/// Only the constructors and these accessors set the flag; the folder constructor leaves it
		/// false.
		/// </summary>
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

		public bool ReadOnly
		{
			get
			{
				return InternalReadOnly;
			}
			set
			{
				InternalReadOnly = value;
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

		// Sorting
		internal class Comparer : IComparer
		{
			internal Comparer (IManObjectSort s)
			{
				m_Sorter = s;
			}

			/// <summary>
			/// Maps Less into -1, 1 or 0, just as the contents comparer does.
			/// </summary>
			public int Compare (Object x, Object y)
			{
				IManObject i1 = (IManObject) x;
				IManObject i2 = (IManObject) y;
				if (m_Sorter.Less (i1, i2))
					return -1;
				if (m_Sorter.Less (i2, i1))
					return 1;
				return 0;
			}

			IManObjectSort m_Sorter;
		}

		public void Sort (IManObjectSort sorter)
		{
			IComparer comparer = new Comparer (sorter);
			// Sorts in place; items that compare 0 may change order.
			m_Elements.Sort (comparer);
		}
		
		public void Refresh()
		{
			AssertInitialized ();
			m_Ops.Refresh ();
		}

		/// <summary>
		/// Folder creation through this list always throws after the initialization check.
		/// </summary>
		public INRTFolder Add(string NewFolderName,
							  string NewFolderDescription,
							  SecurityType DefaultSecurity,
							  NRTSearchParameters SearchParms)
		{
			AssertInitialized ();
			throw new PermissionException (PermissionException.PermissionErrors.ReadOnly);
		}

		public INRTFolder AddEx (string NewFolderName, string NewFolderDescription, string Custom1,
								 string Custom2, string Custom3, SecurityType DefaultSecurity,
								 NRTSearchParameters SearchParms)
		{
			AssertInitialized();
			throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
		}

		/// <summary>
		/// A caller whose argument is typed as Object binds here and always gets
		/// PermissionException, whereas typed int or OSFolder arguments reach the overloads that go
		/// through `m_Ops`.
		/// </summary>
		public void Remove(Object IdOrIndexOrObject)
		{
			AssertInitialized ();
			throw new PermissionException (PermissionException.PermissionErrors.ReadOnly);
		}

		public bool CanContain (imObjectType objectttype)
		{
			// Reports false for every object type.
			return false;
		}

		#region GenericCollectionFunction
		internal BasicCollection m_Elements;
		internal FoldersOpsBase m_Ops;
		#endregion GenericCollectionFunction
		
		#region DatabasedGroup
		internal Databased m_Databased;
		#endregion DatabasedGroup
		
		#region FolderMembers
		/// <summary>
		/// This is -1 when the list was built from a session.
		/// </summary>
		internal int m_FolderID;
		internal OSFolder m_Folder;
		#endregion
		
		internal static FoundFolders GetForSearch (WorkArea wa,
		                                         Strings dbs,
		                                         FolderSearchParameters fsps)
		{
			// There is no cache lookup here; each call returns a new FoundFolders.
			return new FoundFolders(wa, dbs, fsps);
		}
	}
}
