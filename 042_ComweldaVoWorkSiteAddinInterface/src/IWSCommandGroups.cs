using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The WSCommandGroups interface defines the methodology for accessing lists of 
    /// IWSCommandGroup objects.
    /// </summary>
    [Guid("B4464978-1453-40bb-B979-C483CE64A296")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSCommandGroups : System.Collections.IEnumerable 
    {
        /// <summary>Retrieves the specified command Group by ordinal position index.</summary>
        IWSCommandGroup ItemByIndex(int index);

        /// <summary>Retrieves the specified command Group by name.</summary>
        IWSCommandGroup ItemByName(string name);

        /// <summary>Adds a command Group object to the collection.<summary>
        void  Add(IWSCommandGroup oWSButton);

        /// <summary>Removes the specified command Group from the collection by name.<summary>
        void  RemoveByName(string name);

        /// <summary>Removes the specified command Group from the collection by 
        /// object reference<summary>
        void RemoveByObject(object element);

        /// <summary>Removes the specified command Group from the collection by 
        /// ordinal position index.<summary>
        void  RemoveByIndex(int index);

        /// <summary>Removes all command Groups from the collection.<summary>
        void  Clear();

        /// <summary>Gets the number of command Groups in the collection</summary>
        int Count{get;}
    }
}
