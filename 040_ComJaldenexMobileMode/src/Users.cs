/*
 * Collects the users of a database. It keeps them in insertion order in one list and by user name
 * in a dictionary, so callers can fetch a user by one-based index or by ID. GetFor returns the
 * instance cached under <database moniker>!Users, or builds a new one. InternalAdd and
 * InternalClear keep both structures in step, and the public and interface accessors go through
 * the Internal* helpers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;  
using Com.Jaldenex.Exceptions;
using RhinoLog;

namespace Com.Jaldenex.MobileMode
{
    [System.Serializable]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisibleAttribute(true)]
    public partial class Users : IManObjectBase, INRTUsers, System.Collections.IEnumerable, IManUsers, IManObject, Interfaces.IOSUsers, NRTUsers
    {
        static Users()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imUSERS);
        }

        internal static string GetMonikerFor(Database db)
        {
            StringBuilder monikerBuilder = new StringBuilder();

            monikerBuilder.AppendFormat("{0}!Users", db.Moniker);

            return monikerBuilder.ToString();
        }

        internal static Users GetFor(Database db)
        {
            string monikerstring = GetMonikerFor(db);

            Users users = (Users)(db.Sessioned.DMS.Cache.Request(monikerstring));

            if (users == null)
            {
                users = new Users(db, monikerstring);
            }
            return users;
        }
        internal void InternalClear()
        {
            this.m_Users.Clear();
            this.m_UsersByUserID.Clear();
        }

        /// <summary>
        /// The duplicate check runs before either structure is touched, so a rejected user leaves
        /// the list and the dictionary consistent. The key is User.Name, which is the user ID.
        /// </summary>
        internal void InternalAdd(User user)
        {
            if (m_UsersByUserID.ContainsKey(user.Name))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            m_UsersByUserID.Add(user.Name, user);
            m_Users.Add(user);
        }
        /// <summary>
        /// Indexes are one-based, so 1 maps to m_Users[0]. Only the upper bound is checked here:
        /// with 3 users, index 4 raises RangeException.
        /// </summary>
        internal User InternalItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex > m_Users.Count)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            return (User)m_Users[OneBasedIndex - 1];
        }
        internal User InternalItemByID(string UserID)
        {
            if (!m_UsersByUserID.ContainsKey(UserID))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, UserID, "Users");
            return (User)m_UsersByUserID[UserID];
        }

        internal Boolean InternalContains(string UserID)
        {
            return (m_UsersByUserID.ContainsKey(UserID));
        }

        internal Boolean InternalEmpty()
        {
            return (m_Users.Count == 0);
        }

        //
        // Methods
        //
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_Users.GetEnumerator();
        }

        public NRTUser Item(Object Index)
        {
            try
            {
                // Unboxing succeeds only for a boxed int. Any exception on this path, including
                // RangeException for an index that is too large, is discarded, and Index is then
                // treated as a user ID string.
                int OneBasedIndex = (int)Index;
                return InternalItemByIndex(OneBasedIndex);
            }
            catch (Exception)
            {
            }

            // For an Index that is neither an int nor a string, this cast throws
            // InvalidCastException.
            string UserID = (string)Index;
            return InternalItemByID(UserID);
        }

        //
        // Properties
        //
        public int Count
        {
            get { return this.m_Users.Count; }
        }

        public IManUser ItemByName(string val)
        {
            return (IManUser)(InternalItemByID(val));
        }

        public Boolean Contains(string val)
        {
            return (InternalContains(val));
        }
        
        IManUser IManUsers.ItemByIndex(int val)
        {
            return (IManUser)(InternalItemByIndex(val));
        }

        public bool Overflow
        {
            // Always reports no overflow.
            get { return false; }
        }
        Interfaces.IOSUser Com.Jaldenex.MobileMode.Interfaces.IOSUsers.ItemByID(string UserID)
        {
            return (Interfaces.IOSUser)InternalItemByID(UserID);
        }

        Interfaces.IOSUser Com.Jaldenex.MobileMode.Interfaces.IOSUsers.ItemByIndex(int OneBasedIndex)
        {
            return (Interfaces.IOSUser)InternalItemByIndex(OneBasedIndex);
        }

        public bool Empty
        {
            get { return InternalEmpty(); }
        }

        public bool CanContain(imObjectType objectttype)
        {
            // Only the user object type is accepted.
            return (objectttype == imObjectType.imUSER);
        }

        Boolean Interfaces.IOSUsers.Contains(Interfaces.IOSUser user)
        {
            // Membership is checked by name, so any IOSUser whose Name matches counts, not only
            // this exact object.
            return InternalContains(user.Name);
        }
    } //Users

} //Com.Jaldenex.MobileMode
