/*
 * Maps three database tables to plain classes that LINQ to SQL can fill from query results.
 * TableAttribute ties each class to its table, and ColumnAttribute ties each property to a column.
 * When a row is read, the mapping creates the object through its parameterless constructor and
 * writes the values straight into the private fields named by Storage, so the property setters run
 * only when other code assigns them. No column is marked as a primary key, so a DataContext can
 * query these tables but will not insert, update or delete their rows through these classes. The
 * classes share no state and need no call order.
 */
namespace Com.Jaldenex.MobileMode.Db
{
    /// <summary>
    /// Rows of this table carry five nullable integer columns, and a database NULL arrives as null
    /// rather than 0.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_MHPERMS")]
    public class DORVIZO_MHPERMS
    {
        private global::System.Nullable<int> _PERM1;
        private global::System.Nullable<int> _PERM2;
        private global::System.Nullable<int> _PERM3;
        private global::System.Nullable<int> _PERM4;
        private global::System.Nullable<int> _PERM5;

        /// <summary>
        /// The constructor must stay public and parameterless because LINQ to SQL creates each
        /// instance with no arguments before it fills the storage fields.
        /// </summary>
        public DORVIZO_MHPERMS()
        {
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PERM1", DbType = "Int")]
        public global::System.Nullable<int> PERM1
        {
            get
            {
                return this._PERM1;
            }
            set
            {
                // The lifted comparison treats two nulls as equal and treats null against any
                // number as different. Assigning null over 3 stores null, while assigning null
                // over null does nothing. No change notification is raised either way.
                if ((this._PERM1 != value))
                {
                    this._PERM1 = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PERM2", DbType = "Int")]
        public global::System.Nullable<int> PERM2
        {
            get
            {
                return this._PERM2;
            }
            set
            {
                if ((this._PERM2 != value))
                {
                    this._PERM2 = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PERM3", DbType = "Int")]
        public global::System.Nullable<int> PERM3
        {
            get
            {
                return this._PERM3;
            }
            set
            {
                if ((this._PERM3 != value))
                {
                    this._PERM3 = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PERM4", DbType = "Int")]
        public global::System.Nullable<int> PERM4
        {
            get
            {
                return this._PERM4;
            }
            set
            {
                if ((this._PERM4 != value))
                {
                    this._PERM4 = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PERM5", DbType = "Int")]
        public global::System.Nullable<int> PERM5
        {
            get
            {
                return this._PERM5;
            }
            set
            {
                if ((this._PERM5 != value))
                {
                    this._PERM5 = value;
                }
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_MHPROFILES")]
    public class DORVIZO_MHPROFILES
    {
        /// <summary>
        /// This is the backing field for an nVarChar(254) column, and the setter does not enforce
        /// that length.
        /// </summary>
        private string _NAME;
        private global::System.Nullable<int> _DTYPE;
        private global::System.Nullable<int> _ITEMNUM;
        private string _DATA;

        public DORVIZO_MHPROFILES()
        {
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NAME", DbType = "nVarChar(254)")]
        public string NAME
        {
            get
            {
                return this._NAME;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string from another
                // instance leaves the stored reference unchanged.
                if ((this._NAME != value))
                {
                    this._NAME = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DTYPE", DbType = "Int")]
        public global::System.Nullable<int> DTYPE
        {
            get
            {
                return this._DTYPE;
            }
            set
            {
                if ((this._DTYPE != value))
                {
                    this._DTYPE = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ITEMNUM", DbType = "Int")]
        public global::System.Nullable<int> ITEMNUM
        {
            get
            {
                return this._ITEMNUM;
            }
            set
            {
                if ((this._ITEMNUM != value))
                {
                    this._ITEMNUM = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DATA", DbType = "nVarChar(254)")]
        public string DATA
        {
            get
            {
                return this._DATA;
            }
            set
            {
                if ((this._DATA != value))
                {
                    this._DATA = value;
                }
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DORVIZO_PRJNUMDB")]
    public class DORVIZO_PRJNUMDB
    {
        /// <summary>
        /// The Float column type holds an eight-byte floating value, which matches double without
        /// loss.
        /// </summary>
        private global::System.Nullable<double> _PRJNUM;

        public DORVIZO_PRJNUMDB()
        {
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PRJNUM", DbType = "Float")]
        public global::System.Nullable<double> PRJNUM
        {
            get
            {
                return this._PRJNUM;
            }
            set
            {
                // With nullable doubles, NaN != NaN evaluates to true, so assigning NaN over a
                // stored NaN still rewrites the field.
                if ((this._PRJNUM != value))
                {
                    this._PRJNUM = value;
                }
            }
        }
    }
}
