using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Represents the access control granted to a user or group of users in a profile's Access Control List (ACL).
    /// </summary>
    [GuidAttribute("071EBD75-AC31-4564-A15B-3BFE46133DC6"),
    ComVisible(true)]
    public interface IWACL
    {
        /// <summary>
        /// Specifies whether the entry has access control rights.
        /// </summary>
        WSAccessRights access { get; set; }

        /// <summary>
        /// Specifies a list of access rights that is applied to the entry.
        /// </summary>
        string access_level { get; set; }

        /// <summary>
        /// Specifies a value that uniquely identifies the entry.
        /// </summary>
        string id { get; set; }

        /// <summary>
        /// Specifies the name of the entry.
        /// </summary>
        string name { get; set; }

        /// <summary>
        /// Specifies a system identifier for a user.
        /// </summary>
        string sid { get; set; }

        /// <summary>
        /// Specifies whether the entry specifies a user or a group.
        /// </summary>
        string type { get; set; }

        /// <summary>
        /// Copies the values from the given acl into this instance.
        /// </summary>
        void Clone(IWACL acl);

        /// <summary>
        /// Returns a new copy, so changes to it do not affect this entry.
        /// </summary>
        IWACL Clone();
    }
}
