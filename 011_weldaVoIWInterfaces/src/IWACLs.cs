using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Collection of IWAccessRight to profile.
    /// </summary>
    [GuidAttribute("A0A785A5-2735-4F97-8177-F880ED8DE199"),
    ComVisible(true)]
    public interface IWACLs : IEnumerable
    {
        /// <summary>
        /// Clears all of the acl.
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets the number of right in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets an IWAccessRight associated with the provided index.
        /// </summary>
        /// <param name="index">Position  of the object in the collection.</param>
        IWACL ItemByIndex(int index);

        /// <summary>
        /// Gets an IWAccessRight associated with the provided profile name.
        /// </summary>
        /// <param name="id">Profile name.</param>
        IWACL ItemById(string id);

        /// <summary>
        /// Appends one entry to the collection.
        /// </summary>
        void Add(IWACL acl);

        /// <summary>
        /// Appends every entry from another collection.
        /// </summary>
        void AddRange(IWACLs acls);

        /// <summary>
        /// Removes an IWAccessRight from the collection based on the profile name.
        /// </summary>
        /// <param name="id">ID of the IWAccessRight object to return.</param>
        void RemoveById(String id);

        /// <summary>
        /// Removes an IWAccessRight from the collection based on the provided index.
        /// </summary>
        /// <param name="index">Position of the object in the collection.</param>
        void RemoveByIndex(Int32 index);

        /// <summary>
        /// Replaces this collection's contents with those of acls.
        /// </summary>
        void Clone(IWACLs acls);

        /// <summary>
        /// Returns a new collection that holds the copied entries.
        /// </summary>
        IWACLs Clone();
    }
}
