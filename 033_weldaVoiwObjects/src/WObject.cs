/*
 * Concrete object identified by a database name and an ID string, with an optional server name;
 * both constructors pass their arguments to Initialize, which sets the fields before handing the
 * ID to the base parser.
 */
using weldaVo.IWInterfaces;
using System.Runtime.InteropServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// This object implements the IUnknown methods.
    /// </summary>
    [ProgId("weldaVo.iwObjects.WObject")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("868CB454-13D5-4054-872B-C072353CA117")]
    [ComVisible(true)]
    public partial class WObject : WObjectBase, IWObject
    {
        public WObject(string db, string id)
        {
            Initialize(db, id);
        }

        public WObject(string db, string id, string serverName)
        {
            Initialize(db, id, serverName);
        }

        /// <summary>
        /// BaseNumber is reset to 0 so that ParsingObjectID does not skip. Database is set first,
        /// so for an ID without a "Server:" prefix the supplied database is kept and not taken from
        /// the ID.
        /// </summary>
        private void Initialize(string db, string id, string serverName = null)
        {
            ServerName = serverName;
            Database = db;
            BaseNumber = 0;
            BaseVersion = 0;

            ParsingObjectID(id);
        }
    }
}
