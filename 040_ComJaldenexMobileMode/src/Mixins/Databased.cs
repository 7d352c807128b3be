/*
 * Binds an object to one database and, through the base class, to that database's session, so a
 * holder can reach both.
 */
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.MobileMode;

namespace Com.Jaldenex.MobileMode.Mixins
{
	[ComVisible(false)]
	[ClassInterface(ClassInterfaceType.None)]
	[Serializable]
	public partial class Databased : Sessioned
	{
		public Databased( Database database ) : base( database.InternalSession )
		{
			m_Database = database;
		}

		public Database Database
		{
			get { return m_Database; }
		}
	}
}
