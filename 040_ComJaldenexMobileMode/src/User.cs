/*
 * Represents a DMS user by its user ID and hands out one instance per database and user ID through
 * the DMS cache. GetFor builds the moniker <database moniker>!User:<id>: and returns the cached
 * User when one is present. Otherwise the private constructor creates a new User, which adds
 * itself to the cache under that moniker so later calls get the same object. Name is answered from
 * the stored ID. The preferred-database members are read from the session reached through the
 * database mixin rather than from data kept on the user.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;  
using Com.Jaldenex.Exceptions;
using RhinoLog;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// The User class represents a user in DMS.
    /// Instead of a proper constructor/destructor pair use a static member function and a private constructor.
    /// This allows us to limit its creation only to who should be authorized to create projections
    /// </summary>
    [System.Serializable]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMemberAttribute("Name")]
    [ComVisibleAttribute(true)]
    public partial class User : IManObjectBase, INRTUser, IManUser, IManObject, Interfaces.IOSUser, NRTUser
    {
        /// <summary>
        /// Order matters here. m_Databased must exist before the cache Add, because the Add reaches
        /// the DMS through it. SetInitialized comes last, so Name's AssertInitialized only passes
        /// on a fully built object.
        /// </summary>
        private User(Database database, string UserID, string mk)
            : base(s_Type, mk)
        {
            m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(database);
            this.m_Name = UserID;
            // Registering here is what lets GetFor find this same instance next time; GetFor
            // itself never adds to the cache.
            m_Databased.DMS.Cache.Add(base.Monikered, this);
            this.SetInitialized();
        }

        static User()
        {
            // Shared type descriptor for all User instances, built once by the static constructor.
            s_Type = new IManObjectTypeClass(imObjectType.imUSER);
        }

        //
        // Methods
        //
        public static string GetMonikerFor(Database db, string UserID)
        {
            StringBuilder monikerBuilder = new StringBuilder();

            // Example: a database moniker M and UserID jdoe give M!User:jdoe:. The UserID is
            // inserted as given.
            monikerBuilder.AppendFormat("{0}!User:{1}:", db.Moniker, UserID);

            return monikerBuilder.ToString();
        }

        public static User GetFor(Database db, string UserID)
        {
            string monikerstring = GetMonikerFor(db, UserID);

            // A null from Request is a cache miss. A hit is cast to User, on the assumption that
            // only Users are stored under a User moniker.
            User usr = (User)(db.Sessioned.DMS.Cache.Request(monikerstring));

            if (usr == null)
            {
                // The new User registers itself in the cache inside its constructor, so no Add is
                // needed here.
                usr = new User(db, UserID, monikerstring);
            }
            return usr;
        }

        //
        // Properties
        //
        public string Comment
        {
            get { throw new NotImplementedException(); }
        }

        public string Custom1
        {
            get { throw new NotImplementedException(); }
        }

        public string Custom2
        {
            get { throw new NotImplementedException(); }
        }

        public string Custom3
        {
            get { throw new NotImplementedException(); }
        }

        public NRTSecurityTemplate DefaultSecurityTemplate
        {
            get { throw new NotImplementedException(); }
        }

        public string DomainName
        {
            get { throw new NotImplementedException(); }
        }

        public string Email
        {
            get { throw new NotImplementedException(); }
        }

        public string Email2
        {
            get { throw new NotImplementedException(); }
        }

        public string Email3
        {
            get { throw new NotImplementedException(); }
        }

        public string Email4
        {
            get { throw new NotImplementedException(); }
        }

        public string Email5
        {
            get { throw new NotImplementedException(); }
        }

        public string Extension
        {
            get { throw new NotImplementedException(); }
        }

        public string Fax
        {
            get { throw new NotImplementedException(); }
        }

        public string FullName
        {
            get { throw new NotImplementedException(); }
        }

        public NRTGroups Groups
        {
            get { throw new NotImplementedException(); }
        }

        internal bool InternalHasPreferredDatbase
        {
            // True when the session reached through the database mixin has a preferred database.
            // The user stores none of its own, so every User sharing that session gives the same
            // answer.
            get { return m_Databased.Session.InternalPreferredDatabase != null; }
        }

        public bool HasPreferredDatabase
        {
            // Both this wrapper and the internal check read the session at call time, so the
            // result follows later changes to the session's preferred database.
            get { return InternalHasPreferredDatbase; }
        }

        public string Location
        {
            get { throw new NotImplementedException(); }
        }

        public bool LoginEnabled
        {
            get { throw new NotImplementedException(); }
        }

        public string Mobile
        {
            get { throw new NotImplementedException(); }
        }

        public int NOS
        {
            get { throw new NotImplementedException(); }
        }

        public string Name
        {
            get
            {
                // Throws if called before construction has finished. m_Name is the UserID given to
                // GetFor, and Users uses it as its lookup key.
                this.AssertInitialized();
                return this.m_Name;
            }
        }

        public string Other
        {
            get { throw new NotImplementedException(); }
        }

        public string Pager
        {
            get { throw new NotImplementedException(); }
        }

        public string Password
        {
            get { throw new NotImplementedException(); }
        }

        public bool PasswordExpires
        {
            get { throw new NotImplementedException(); }
        }

        public string Phone
        {
            get { throw new NotImplementedException(); }
        }

        internal Database InternalPreferredDatabase
        {
            // Reads the session's preferred database on each call; it may be null, which is the
            // case HasPreferredDatabase reports.
            get { return m_Databased.Session.InternalPreferredDatabase; }
        }

        public INRTDatabase PreferredDatabase
        {
            // Returns the same Database object as the IManUser view below, which relies on
            // Database implementing both INRTDatabase and IManDatabase.
            get { return InternalPreferredDatabase; }
        }

        IManDatabase IManUser.PreferredDatabase
        {
            get { return InternalPreferredDatabase; }
        }

        public NRTRole Role
        {
            get { throw new NotImplementedException(); }
        }

        public NRTSecurityTemplates SecurityTemplates
        {
            get { throw new NotImplementedException(); }
        }

        public bool Supervisor
        {
            get { throw new NotImplementedException(); }
        }

        IManSecurityTemplate IManUser.DefaultSecurityTemplate
        {
            get { throw new NotImplementedException(); }
        }

        IManGroups IManUser.Groups
        {
            get { throw new NotImplementedException(); }
        }

        public bool HasPreferredFileServer
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsExternal
        {
            get { throw new NotImplementedException(); }
        }

        imNOS IManUser.NOS
        {
            get { throw new NotImplementedException(); }
        }

        public string PreferredFileServer
        {
            get { throw new NotImplementedException(); }
        }

        IManRole IManUser.Role
        {
            get { throw new NotImplementedException(); }
        }

        IManSecurityTemplates IManUser.SecurityTemplates
        {
            get { throw new NotImplementedException(); }
        }
    } //User
} //Com.Jaldenex.MobileMode
