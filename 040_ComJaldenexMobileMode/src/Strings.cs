/*
 * Keeps an ordered list of strings behind a COM collection interface that uses 1-based indexes,
 * filled from another IManStrings through GetFor or SetTo.
 */
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode {
    [ComVisible( true )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]

    // COM Default Member
    [System.Reflection.DefaultMember("ItemByIndex")]

    [Serializable]
    [Guid( "54763E6F-18C0-4dbe-8D29-56DB2285E54D" )]
    [ProgId( "Com.Jaldenex.MobileMode.Strings.1" )]
    public partial class Strings : IManObjectBase, ManStrings, IOSStrings {
        static Strings() {
            s_Type = new IManObjectTypeClass( imObjectType.imStrings );
        }

        public static Strings GetFor( IManStrings manStrings ) {
            Strings strings = new Strings( );
            strings.SetTo( manStrings );
            return strings;
        }

        /// <summary>
        /// Clears first, so calling it again replaces rather than appends; a null source leaves the
        /// list empty. The source is read at indexes 1 to Count.
        /// </summary>
        public void SetTo( IManStrings manStrings ) {
            Clear( );
            if( manStrings != null ) {
                for( int i = 0; i < manStrings.Count; i++ ) {
                    string val = manStrings.ItemByIndex( i + 1 );
                    Add( val );
                }
            }
        }

        public void Add( string newVal ) {
            m_Values.Add( newVal );
        }
        public void Clear( ) {
            m_Values.Clear( );
        }
        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive; a null target matches a null
        /// entry.
        /// </summary>
        public bool Contains( string TargetString ) {
            foreach( object o in m_Values ) {
                if( (string) o == TargetString ) {
                    return true;
                }
            }
            return false;
        }
        public int Count { get { return m_Values.Count; } }

        public bool Empty { get { return m_Values.Count == 0; } }

        public IEnumerator GetEnumerator( ) {
            return m_Values.GetEnumerator( );
        }

        /// <summary>
        /// Index 1 maps to the first entry; unlike RemoveByIndex, an out-of-range index is passed
        /// on to the list unchecked.
        /// </summary>
        public string ItemByIndex( int Index ) {
            return (string) m_Values[Index - 1];
        }

        public bool Overflow { get { return false; } }

        /// <summary>
        /// Indexes outside 1..Count are silently ignored.
        /// </summary>
        public void RemoveByIndex( int Index ) {
            if( Index >= 1 && Index <= m_Values.Count ) {
                m_Values.RemoveAt( Index - 1 );
            }
        }

        /// <summary>
        /// Only the first matching entry is removed; the break stops the scan there.
        /// </summary>
        public void RemoveByString( string ValueToRemove ) {
            for( int i = 0; i < m_Values.Count; i++ ) {
                if( (string) m_Values[i] == ValueToRemove ) {
                    m_Values.RemoveAt( i );
                    break;
                }
            }
        }
    }
}
