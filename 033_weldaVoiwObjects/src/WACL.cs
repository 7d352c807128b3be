/*
 * Holds one access-control entry for a member account: an identifier, display name, SID, member
 * type and access right. The access right is kept both as a WSAccessRights value and as a separate
 * string. The class is exposed to COM with a fixed GUID and ProgID and no generated class
 * interface, so COM clients reach it through IWACL. The two Clone methods copy all six properties,
 * one into this object from another entry and one out into a new WACL.
 */
using System;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("2121D8AA-0488-4815-8CF4-20F9AAE9AF30")]
    [ProgId("weldaVo.iwObjects.WACL")]
    public class WACL : IWACL
    {
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public WACL()
        {
            // Every new entry starts with read-write access until it is set or copied from another
            // entry.
            access = WSAccessRights.iwsAccess_RW;
        }
        #endregion
        #region public properties

        /// <summary>
        /// ID
        /// </summary>
        public string id
        {
            get;
            set;
        }
        /// <summary>
        /// Display name for the Member Account
        /// </summary>
        public string name
        {
            get;
            set;
        }
        
        /// <summary>
        /// SID
        /// </summary>
        public string sid
        {
            get;
            set;
        }
        
        /// <summary>
        /// Type: user or user_group
        /// </summary>
        public string type
        {
            get;
            set;
        }
        
        /// <summary>
        /// Access level
        /// </summary>
        public WSAccessRights access
        {
            get;
            set;
        }
        
        /// <summary>
        /// Access level
        /// </summary>
        public string access_level
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Copies all six properties from the given entry onto this one, the opposite direction to
        /// the parameterless Clone; a null argument is ignored and leaves this entry unchanged.
        /// </summary>
        public void Clone(IWACL acl)
        {
            if (acl == null)
            {
                return;
            }
            this.access = acl.access;
            this.access_level = acl.access_level;
            this.id = acl.id;
            this.name = acl.name;
            this.sid = acl.sid;
            this.type = acl.type;
        }

        /// <summary>
        /// Builds a new WACL and copies the six properties into it; they are strings and an enum,
        /// so reassigning a property on either object later does not affect the other.
        /// </summary>
        public IWACL Clone()
        {
            WACL acl = new WACL();
            acl.access = this.access;
            acl.access_level = this.access_level;
            acl.id = this.id;
            acl.name = this.name;
            acl.sid = this.sid;
            acl.type = this.type;
            return acl;
        }
    }
}
