/*
 * Keeps a one-based list of content items and sends every public change through an operations
 * object, `m_Ops`. Work-area lists, document versions and related documents, folder documents and
 * search results all use it. Each static GetFor* factory looks for the list in the DMS cache by
 * its moniker. On a miss it builds the list, calls InitializeOps, which attaches the ops and marks
 * the list initialized, and then calls Refresh to fill it. Public members check initialization and
 * delegate to `m_Ops`, while the Internal* members change `m_Elements` directly. Lists built from
 * a work area hold only a Sessioned; lists built from a folder or document also hold a Databased.
 */
using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.Utility;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.WorkSite.MonikerLib;

using BasicCollection = System.Collections.ArrayList;

namespace Com.Jaldenex.MobileMode
{
	[ComVisible (true)]
	[ClassInterface (ClassInterfaceType.None)]
	[Serializable]
	public partial class ContentsBase : IManObjectBase
	{
		internal OSFolder InternalFolder
		{
			get
			{
				return m_Folder;
			}
		}

		internal ContentsCollectionOpsBase Ops
		{
			get
			{
				return m_Ops;
			}
		}

		internal Sessioned Sessioned
		{
			get
			{
				return m_Sessioned;
			}
		}

		internal Databased Databased
		{
			get
			{
				return m_Databased;
			}
		}

		public Database InternalDatabase
		{
			get
			{
				AssertInitialized ();
				// This is null for lists built from a work area, because that constructor leaves
				// `m_Databased` null.
				return (m_Databased == null) ? null : m_Databased.Database;
			}
		}

		internal Session InternalSession
        {
            get
            {
                // Uses the database's session when there is one, and otherwise the Sessioned
                // captured at construction, as for work-area lists.
                return (m_Databased == null) ? m_Sessioned.Session : m_Databased.Session;
            }
        }

		/// <summary>
		/// This must run before any public member, since it flips the flag that AssertInitialized
		/// checks; the factories therefore call it before Refresh.
		/// </summary>
		internal void InitializeOps (ContentsCollectionOpsBase ops)
		{
			m_Ops = ops;
			SetInitialized ();
		}

		internal object InternalItemByIndex (int index)
		{
			AssertInitialized ();
			// The lock keeps the bounds check and the read on the same count. Indexes are
			// one-based: with 3 elements, 1 reads slot 0 and 3 reads slot 2, while 0 or 4 throws
			// RangeException.
			lock (m_Elements)
			{
				if ((index < 1) || (index > m_Elements.Count))
					throw new RangeException (RangeException.RangeErrors.IndexOutOfRange);
				return m_Elements [index - 1];
			}
		}

		/// <summary>
		/// Only a boxed Int32 or Int16 is taken as a position; any other key type, strings
		/// included, throws IndexTypeUnknown.
		/// </summary>
		internal object InternalItem (object index)
		{
			AssertInitialized ();
			
			// NOTE! Hashtable is NOT Array!!
			if (index is System.Int32)
				return InternalItemByIndex ((System.Int32)index);
			if (index is System.Int16)
				return InternalItemByIndex ((System.Int16)index);
			throw new RangeException (RangeException.RangeErrors.IndexTypeUnknown);
		}

		internal bool Contains (Content c)
		{
			return m_Elements.Contains (c);
		}

		public bool Contains (IManContent ContentToTestFor)
		{
			AssertInitialized ();
			// The direct cast throws InvalidCastException for an IManContent that is not a
			// Content.
			return Contains ((Content) ContentToTestFor);
		}

		public virtual void Add (Content c)
		{
			AssertInitialized ();
			m_Ops.Add (c);
		}

		/// <summary>
		/// Appends with no lock, no initialization check and no duplicate check, so the same
		/// Content can be added twice.
		/// </summary>
		internal void InternalAdd (Content c)
		{
			m_Elements.Add (c);
		}

		public bool IsOperationAllowed (imContentsOp Operation)
		{
			return m_Ops.IsOperationAllowed (Operation);
		}

		/// <summary>
		/// OneBasedIndex follows the same one-based rule as InternalItemByIndex.
		/// </summary>
		public virtual void Remove (int OneBasedIndex)
		{
			AssertInitialized ();
			m_Ops.Remove (OneBasedIndex);
		}

		internal void InternalRemove (int OneBasedIndex)
		{
			// Converts to zero-based, so index 1 removes slot 0; there is no range check, so a bad
			// index raises ArrayList's ArgumentOutOfRangeException.
			m_Elements.RemoveAt (OneBasedIndex - 1);
		}

		public virtual void Remove (Content c)
		{
			AssertInitialized();
			m_Ops.Remove(c);
		}

		internal void InternalRemove (Content c)
		{
			m_Elements.Remove (c);
		}

		/// <summary>
		/// Dispatches on runtime type: a boxed Int32 is a one-based position and a Content is the
		/// item itself. An Int16, which InternalItem accepts, is rejected here.
		/// </summary>
		public virtual void Remove (object o)
		{
			if (o is System.Int32)
				Remove ((System.Int32) o);
			else if (o is Content)
				Remove ((Content) o);
			else
				throw new RangeException (RangeException.RangeErrors.IndexTypeUnknown);
		}

		/// <summary>
		/// Uses the same dispatch as Remove(object), but calls the direct Internal removals,
		/// skipping both `m_Ops` and the initialization check.
		/// </summary>
		internal void InternalRemove (object o)
		{
			if (o is System.Int32)
				InternalRemove ((System.Int32) o);
			else if (o is Content)
				InternalRemove ((Content) o);
			else
				throw new RangeException (RangeException.RangeErrors.IndexTypeUnknown);
		}

		public virtual void Clear () 
		{
			AssertInitialized ();
			m_Ops.Clear ();
		}

		internal void InternalClear ()
		{
			m_Elements.Clear ();
		}

		/// <summary>
		/// The constructors set this flag; only work-area worklists and folder-based lists end up
		/// writable.
		/// </summary>
		public bool ReadOnly {
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}

		public bool Overflow {
			get { return m_Overflow; }
			set { m_Overflow = value; }
		}

		// Lists (unlike folders) don't have sub items, so no list manager is created
		static internal Versions GetForVersions (Document doc)
		{
			// On a cache hit the existing Versions is returned as is, with no Refresh; only a
			// newly built list is filled.
			string mk = Versions.GetMonikerFor (doc);
			Versions versions = (Versions) doc.Databased.DMS.Cache.Request (mk);
			if (versions == null)
			{
				versions = new Versions (doc, ContentsBase.ContentsType.Versions);
				VersionsOps ops = new VersionsOps (versions);
				// The order matters: construct, attach the ops to mark the list initialized, then
				// Refresh, which asserts initialization.
				versions.InitializeOps (ops);
				versions.Refresh ();
			}
			return versions;
		}

		static internal EmptyContents GetForSearch (WorkArea wa,
											Strings dbs,
											SearchParameters sps)
		{
			// Search results skip the cache, so each call builds and refreshes a new list.
			EmptyContents results = new EmptyContents (wa, dbs, sps);
			DocSearchOps ops = new DocSearchOps (results, dbs, sps);
			results.InitializeOps (ops);
			results.Refresh ();
			return results;
		}

		static internal RelatedDocuments GetForRelatedDocuments (Document doc)
		{
			string mk = RelatedDocuments.GetMonikerFor (doc);
			RelatedDocuments relatedDocs = (RelatedDocuments) doc.Databased.DMS.Cache.Request (mk);
			if (relatedDocs == null)
			{
				relatedDocs = new RelatedDocuments (doc, ContentsBase.ContentsType.RelatedDocuments);
				RelatedDocumentsOps ops = new RelatedDocumentsOps (relatedDocs);
				relatedDocs.InitializeOps (ops);
				relatedDocs.Refresh ();
			}
			return relatedDocs;
		}

		static internal WorkAreaWorklistContents GetFor(WorkArea wa)
		{
			string mk = GetMonikerForWorkAreaWorklist (wa);
			// Work-area lists have no database, so the lookup uses the session's DMS cache.
			WorkAreaWorklistContents worklistContents = (WorkAreaWorklistContents)wa.Sessioned.DMS.Cache.Request(mk);
			if (worklistContents == null)
			{
				worklistContents = new WorkAreaWorklistContents (wa, ContentsBase.ContentsType.WorkAreaWorklist);
				WorklistOps ops = new WorklistOps (worklistContents);
				worklistContents.InitializeOps (ops);
				worklistContents.Refresh ();
			}
			return worklistContents;
		}

		static internal WorkAreaCheckedOutListContents GetForCheckedOutList(WorkArea wa)
		{
			string mk = GetMonikerForWorkAreaCheckedOutList (wa);
			WorkAreaCheckedOutListContents checkedOutListContents = (WorkAreaCheckedOutListContents)wa.Sessioned.DMS.Cache.Request(mk);
			if (checkedOutListContents == null)
			{
				checkedOutListContents = new WorkAreaCheckedOutListContents(wa, ContentsBase.ContentsType.WorkAreaCheckedOutList);
				CheckedOutListOps ops = new CheckedOutListOps(checkedOutListContents);
				checkedOutListContents.InitializeOps (ops);
				checkedOutListContents.Refresh ();
			}
			return checkedOutListContents;
		}

		static internal WorkAreaModifiedDocuments GetForModifiedDocuments(WorkArea wa)
		{
			string mk = GetMonikerForWorkAreaModifiedDocuments (wa);
			WorkAreaModifiedDocuments modifiedDocs = (WorkAreaModifiedDocuments)wa.Sessioned.DMS.Cache.Request(mk);
			if (modifiedDocs == null)
			{
				modifiedDocs = new WorkAreaModifiedDocuments(wa, ContentsBase.ContentsType.WorkAreaModifiedDocuments);
				ModifiedDocumentsOps ops = new ModifiedDocumentsOps(modifiedDocs);
				modifiedDocs.InitializeOps (ops);
				modifiedDocs.Refresh ();
			}
			return modifiedDocs;
		}

		static internal Documents GetForDocuments(OSFolder folder)
		{
			// The moniker from GetMonikerForDocuments serves both as the cache key and as the new
			// list's own moniker.
			Documents documents = GetForDocumentsIfExists(folder);
			if (documents == null)
			{
				documents = new Documents (folder, ContentsBase.ContentsType.DocumentContents, GetMonikerForDocuments(folder));
				SIDedContentsOps ops = new SIDedContentsOps (documents);
				documents.InitializeOps (ops);
				documents.Refresh ();
			}
			return documents;
		}

		static internal Documents GetForDocumentsIfExists(OSFolder folder)
		{
			string mk = GetMonikerForDocuments (folder);
			// Returns null on a cache miss and creates nothing; the lookup goes through the
			// folder's database session.
			return (Documents)folder.Databased.Session.InternalDMS.Cache.Request(mk);
		}

		static internal ContentsBase GetFor (OSFolder f)
		{
			// Always yields the folder's documents list.
			return GetForDocuments (f);
		} 

		static internal string GetMonikerForDocuments(OSFolder folder)
		{
			StringBuilder sb = new StringBuilder();
			// For example, folder moniker "F" gives "F!DocumentContents".
			sb.AppendFormat ("{0}!DocumentContents", folder.Moniker);
			return sb.ToString ();
		}

		static internal string GetMonikerForWorkAreaWorklist(WorkArea wa)
		{
			StringBuilder sb = new StringBuilder();
			// For example, moniker "W" gives "W!WorkList:", with the trailing colon as part of the
			// key.
			sb.AppendFormat ("{0}!WorkList:", wa.Moniker);
			return sb.ToString ();
		}

		static internal string GetMonikerForFolderContents(OSFolder f)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat ("{0}!Contents", f.Moniker);
			return sb.ToString ();
		}

		static internal string GetMonikerForWorkAreaCheckedOutList(WorkArea wa)
		{
			return WorkAreaCheckedOutListContents.GetMonikerFor(wa);
		}

		static internal string GetMonikerForWorkAreaModifiedDocuments(WorkArea wa)
		{
			return WorkAreaModifiedDocuments.GetMonikerFor (wa);
		}

		#region GenericCollectionFunctions
		/// <summary>
		/// The backing list is zero-based, while every index the public members take is one-based.
		/// </summary>
		internal BasicCollection m_Elements;
		internal ContentsCollectionOpsBase m_Ops;
		#endregion GenericCollectionFunctions

		#region SessionedGroup
		Sessioned m_Sessioned;
		#endregion SessionedGroup

		#region DatabasedGroup
		Databased m_Databased;
		#endregion DatabasedGroup

		/// <summary>
		/// Only the folder constructor sets this; every other kind of list leaves it null.
		/// </summary>
		internal OSFolder m_Folder;

				// constructor for creating worklists 
		internal ContentsBase(WorkArea wa, ContentsType t,
			IManObjectTypeClass s_Type, string mk) : base (s_Type, mk)
		{
			// Starts read-only, and each case below sets the final value.
			m_ReadOnly = true;

			switch (t)
			{
				// The worklist is the only work-area kind that is writable.
				case ContentsType.WorkAreaWorklist:
				{
					m_Sessioned = new Sessioned (wa.InternalSession);

					m_Databased = null;
					m_Elements = new ArrayList ();

					m_ReadOnly = false;
					m_Sessioned.DMS.Cache.Add (Moniker, this);
				}
				break;

				case ContentsType.WorkAreaCheckedOutList:
				{
					m_Sessioned = new Sessioned (wa.InternalSession);

					m_Databased = null;
					m_Elements = new ArrayList ();

					m_ReadOnly = true;
					m_Sessioned.DMS.Cache.Add (Moniker, this);
				}
				break;

				case ContentsType.WorkAreaModifiedDocuments:
				{

					m_Sessioned = new Sessioned (wa.InternalSession);

					m_Databased = null;
					m_Elements = new ArrayList ();

					m_ReadOnly = true;
					m_Sessioned.DMS.Cache.Add (Moniker, this);
				}
				break;

				// Search lists are the one work-area kind never added to the cache.
				case ContentsType.Search:
				{
					m_Sessioned = new Sessioned (wa.InternalSession);

					m_Databased = null;
					m_Elements = new ArrayList ();

					m_ReadOnly = true;
				}
				break;
				
				default:
					throw new ApplicationStateException (ApplicationStateException.AppStates.UnknownEnumerator);  // caller bug (internal)
			}

		}

		internal ContentsBase(OSFolder f,
			IManObjectTypeClass s_Type, string mk) : base (s_Type, mk)
		{
			m_ReadOnly = true;

			// capture all because contents belongs to database and not folder --
			// moving it to another folder in the same dms shouldn't kill it
			m_Databased = new Databased (f.InternalDatabase);
			// The session comes from the folder's database, not from the folder itself.
			m_Sessioned = new Sessioned (f.Databased.Database.InternalSession);
			m_Elements = new ArrayList ();

			m_Folder = f;
			m_ReadOnly = false;
			// Registers under Moniker, so a later cache request with the same moniker returns this
			// instance.
			m_Databased.DMS.Cache.Add (Moniker, this);
		}

		// For contents of documents. 
		internal ContentsBase(Document doc, ContentsType t,
			IManObjectTypeClass s_Type, string mk) : base(s_Type, mk)
		{
			m_ReadOnly = true;

			switch (t)
			{
				// Versions and RelatedDocuments share a read-only, cached setup; any other type
				// throws NotImplementedException.
				case ContentsType.Versions:
				case ContentsType.RelatedDocuments:
				{
					m_Databased = new Databased (doc.InternalDatabase);
					m_Sessioned = new Sessioned (doc.Databased.Database.InternalSession);
					m_Elements = new ArrayList ();

					m_ReadOnly = true;
					m_Databased.DMS.Cache.Add (Moniker, this);
				}
				break;
				
				default:
					throw new NotImplementedException ("Can't create session collection");
			}
		}

		public void Refresh ()
		{
			AssertInitialized ();
			// Refilling the list is left to the ops object.
			m_Ops.Refresh ();
		}

		public bool Empty {
			get
			{
				AssertInitialized ();
				return m_Elements.Count == 0;
			}
		}

		public IManContent ItemByID (string ID)
		{
			AssertInitialized ();
			throw new NotImplementedException ();
		}

		public IEnumerator GetEnumerator ()
		{
			AssertInitialized ();
			// Returns the live list's enumerator, so changing the list mid-enumeration makes the
			// next MoveNext throw.
			return m_Elements.GetEnumerator ();
		}

		public int Count
		{
			get
			{
				AssertInitialized ();
				return m_Elements.Count;
			}
		}

		/// <summary>
		/// Turns a Less predicate into a three-way result: -1 if x comes first, 1 if y comes first,
		/// and 0 when neither is less.
		/// </summary>
		internal class Comparer : IComparer
		{
			internal Comparer (IManObjectSort s)
			{
				m_Sorter = s;
			}

			public int Compare (Object x, Object y)
			{
				// Elements must implement IManObject, or the casts throw InvalidCastException.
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
			// Sorts in place; ArrayList.Sort is not stable, so items that compare 0 may change
			// order.
			m_Elements.Sort (comparer);
		}
	}
}
