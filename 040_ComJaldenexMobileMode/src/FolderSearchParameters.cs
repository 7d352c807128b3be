/*
 * Holds an ordered set of folder search criteria, at most one per folder attribute. Two stores are
 * kept in step: m_FSPs keeps insertion order for 1-based index access, and m_AttrToFSPLookup maps
 * each attribute to its parameter so lookups and duplicate checks need no scan. Both interface
 * views share the same add, lookup and remove logic.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;


namespace Com.Jaldenex.MobileMode
{
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		[ComVisible(true)]
		[DefaultMemberAttribute("Item")]
		[Serializable]
		public partial class FolderSearchParameters : IManObjectBase, IManFolderSearchParameters, IOSFolderSearchParameters
	{
		/// <summary>
		/// Builds a fresh instance for the given DMS and copies every parameter of fsps into it; a
		/// null fsps yields an empty collection.
		/// </summary>
		public static FolderSearchParameters GetFor(DMS dms, IManFolderSearchParameters fsps)
		{
			FolderSearchParameters f=new FolderSearchParameters(dms);
			f.SetTo(fsps);
			return f;
		}

		/// <summary>
		/// Replaces the contents rather than merging. Clear asserts initialization, so the instance
		/// must already be initialized before SetTo is called.
		/// </summary>
		public void SetTo(IManFolderSearchParameters fsps)
		{
			Clear();
			if (fsps != null)
			{
				// The source collection is 1-based, so loop index 0 reads item 1. A repeated
				// attribute in the source makes Add throw partway through, leaving the earlier
				// items in place.
				for (int i=0; i < fsps.Count; i++)
				{
					IManFolderSearchParameter fsp=fsps.ItemByIndex(i+1);
					Add(fsp.Attribute, fsp.Value);
				}
			}
		}

		/// <summary>
		/// Shared by both Add overloads. It rejects a second parameter for an attribute before
		/// touching either store, so the list and the lookup keep the same members.
		/// </summary>
		private FolderSearchParameter InternalAdd(imFolderAttributeID attr, string val)
		{
			if (m_AttrToFSPLookup.ContainsKey(attr))
				throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
			FolderSearchParameter fsp=new FolderSearchParameter(m_DMSed.DMS, attr, val);
			m_AttrToFSPLookup.Add(attr, fsp);
			m_FSPs.Add(fsp);
			return fsp;
		}

		public IManFolderSearchParameter Add(imFolderAttributeID attr, string ValueToAdd)
		{
			AssertInitialized();
			return InternalAdd(attr, ValueToAdd);
		}
		IOSFolderSearchParameter IOSFolderSearchParameters.Add(imFolderAttributeID attrid, string ValueToAdd)
		{
			AssertInitialized();
			return InternalAdd(attrid, ValueToAdd);
		}


		public void Clear()
		{
			AssertInitialized();
			m_AttrToFSPLookup.Clear();
			m_FSPs.Clear();
		}


		public int Count
		{
			get
			{
				AssertInitialized();
				return m_FSPs.Count;
			}
		}


		public IEnumerator GetEnumerator()
		{
			AssertInitialized();
			return m_FSPs.GetEnumerator();
		}


		public IManFolderSearchParameter ItemByAttribute(imFolderAttributeID Attribute)
		{
			AssertInitialized();
			FolderSearchParameter fsp=(FolderSearchParameter)m_AttrToFSPLookup[Attribute];
			// A missing attribute is reported as ObjectDoesNotExist naming the attribute, and is
			// not returned as null.
			if (fsp == null)
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, Attribute.ToString(), "SearchParameters");
			return fsp;
		}

		public IManFolderSearchParameter ItemByIndex(int OneBasedIndex)
		{
			AssertInitialized();
			// Converts to the list's 0-based position: index 1 reads m_FSPs[0]. There is no range
			// check here, so an out-of-range index fails inside the list.
			return (FolderSearchParameter)m_FSPs[OneBasedIndex-1];
		}


		IOSFolderSearchParameter IOSFolderSearchParameters.ItemByAttribute(imFolderAttributeID attrid)
		{
			AssertInitialized();
			FolderSearchParameter fsp=(FolderSearchParameter)m_AttrToFSPLookup[attrid];
			if (fsp == null)
				throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, attrid.ToString(), "SearchParameters");
			return fsp;
		}

		IOSFolderSearchParameter IOSFolderSearchParameters.ItemByIndex(int OneBasedIndex)
		{
			AssertInitialized();
			return (FolderSearchParameter)m_FSPs[OneBasedIndex-1];
		}

		
		public bool Contains(imFolderAttributeID AttributeToTestFor)
		{
			AssertInitialized();
			return m_AttrToFSPLookup.ContainsKey(AttributeToTestFor);
		}

		public bool Empty
		{
			get
			{
				AssertInitialized();
				return m_FSPs.Count == 0;
			}
		}


		public bool Overflow
		{
			get
			{
				AssertInitialized();
				return false;
			}
		}


		public void Refresh()
		{
			AssertInitialized();
			//nothing, it's a collection; this is an ADO-ISM that we must conform to
		}


		/// <summary>
		/// Removing an attribute that is not present does nothing. The loop stops at the first
		/// match, which is the only match because InternalAdd refuses duplicates.
		/// </summary>
		public void RemoveByAttribute(imFolderAttributeID Index)
		{
			AssertInitialized();
			if (m_AttrToFSPLookup.ContainsKey(Index))
				m_AttrToFSPLookup.Remove(Index);
			for (int i=0; i < m_FSPs.Count; i++)
			{
				if (((FolderSearchParameter)m_FSPs[i]).Attribute == Index)
				{
					m_FSPs.RemoveAt(i);
					return;
				}
			}
		}


		/// <summary>
		/// Removal goes by the parameter's attribute, so any parameter with the same attribute
		/// removes the stored one.
		/// </summary>
		public void RemoveByObject(IManFolderSearchParameter ParameterToRemove)
		{
			RemoveByAttribute(ParameterToRemove.Attribute);
		}
		void IOSFolderSearchParameters.RemoveByObject(IOSFolderSearchParameter param)
		{
			RemoveByAttribute(param.Attribute);
		}


		//NON-INTERFACE METHODS


		static FolderSearchParameters()
		{
			s_Type=new IManObjectTypeClass(imObjectType.imFolderSearchParameters);
		}
	}
}
