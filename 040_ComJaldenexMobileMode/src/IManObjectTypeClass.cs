/*
 * Describes which WorkSite object types an item supports, with one of them treated as the default.
 * Construction stores the types in a nested collection. That collection always puts a fixed type
 * constant first and the default type second, followed by any extra types. ObjectType reads the
 * default from that second slot, and SupportsType does a linear search of the whole array.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
	[Serializable]
	[ComVisible(true)]
	public class IManObjectTypeClass : IManObjectType
	{
		private readonly IManObjectTypesClass m_ObjectTypesClass;
		/// <summary>
		/// OtherTypes are copied into the nested array when the object is built, so later changes
		/// to the passed array have no effect.
		/// </summary>
		public IManObjectTypeClass(imObjectType DefaultType, params imObjectType[] OtherTypes)
		{
			m_ObjectTypesClass = new IManObjectTypesClass(DefaultType, OtherTypes);
		}

		public IManObjectTypeClass(imObjectType DefaultType)
		{
			m_ObjectTypesClass = new IManObjectTypesClass(DefaultType);
		}

		public bool SupportsType( Com.Jaldenex.WorkSite.weldaVo.imObjectType ObjectTypeEnum )
		{
			return m_ObjectTypesClass.Contains(ObjectTypeEnum);
		}

		public imObjectType ObjectType { get { return m_ObjectTypesClass.DefaultObjectType; } }
		public Com.Jaldenex.WorkSite.weldaVo.IManObjectTypes SupportedTypes { get { return m_ObjectTypesClass; } }

		[Serializable]
		[ComVisible(true)]
		class IManObjectTypesClass : IManObjectTypes, IEnumerable
		{
			// Object type that every item supports
			private const imObjectType FileObjectType = (imObjectType)82;

			private readonly imObjectType[] m_ObjectTypes;
			public IManObjectTypesClass(imObjectType DefaultType, imObjectType[] OtherTypes)
			{
				// Two slots are reserved ahead of the extras. With default D and OtherTypes [A,
				// B], the array becomes [FileObjectType, D, A, B] and Count is 4; with no extras
				// it is [FileObjectType, D] and Count is 2.
				m_ObjectTypes = new imObjectType[(OtherTypes == null) ? 2 : 2 + OtherTypes.Length];
				m_ObjectTypes[0] = FileObjectType;
				m_ObjectTypes[1] = DefaultType;
				if (OtherTypes != null)
					OtherTypes.CopyTo(m_ObjectTypes, 2);
			}

			public IManObjectTypesClass(imObjectType DefaultType) : this(DefaultType, null) { }
			#region IManObjectTypes Members

			/// <summary>
			/// Duplicates are kept as they are, for example when DefaultType equals FileObjectType,
			/// so Count can include repeated types while Contains still returns true once a match
			/// is found.
			/// </summary>
			public bool Contains(imObjectType t)
			{
				foreach (imObjectType ot in m_ObjectTypes)
					if (ot == t)
						return true;
				return false;
			}

			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return m_ObjectTypes.GetEnumerator();
			}

			#endregion

			/// <summary>
			/// Indexing is one-based. ItemByIndex(1) returns FileObjectType and ItemByIndex(2)
			/// returns the default, while 0 or Count + 1 throws RangeException.
			/// </summary>
			public imObjectType ItemByIndex(int OneBasedIndex)
			{
				if (OneBasedIndex < 1 || OneBasedIndex > m_ObjectTypes.Length)
					throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
				return m_ObjectTypes[OneBasedIndex - 1];
			}

			public int Count { get { return m_ObjectTypes.Length; } }

			/// <summary>
			/// Because the array always has at least two entries, Empty is always false.
			/// </summary>
			public bool Empty { get { return m_ObjectTypes.Length == 0; } }

			public bool Overflow { get { return false; } }

			#endregion

			public imObjectType DefaultObjectType { get { return m_ObjectTypes[1]; } }
		}
	}
}
