/*
 * Supplies a strict less-than test that orders folder objects by their names, for a sort that
 * compares them in pairs.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using System;
using System.Runtime.InteropServices;

namespace DalvaVel
{
	// Version of an IManObjectSort for name ordering of folders.
	[ComVisible(false)]
	public class CManObjectSort: IManObjectSort
	{
		public CManObjectSort( )
		{
			
		}

		public bool Less( IManObject Obj1, IManObject Obj2 )
		{
			IManFolder iFolder1 = ( IManFolder )Obj1;
			IManFolder iFolder2 = ( IManFolder )Obj2;

			int nRet = System.String.Compare( iFolder1.Name, iFolder2.Name );
			// Equal names return false, so the test stays strict.
			if( nRet >= 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
