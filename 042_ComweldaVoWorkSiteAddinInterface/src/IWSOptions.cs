using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSOptions interface defines the methodology for accessing lists of 
    /// IWSOptions objects that are contained in the configuration file given to
    /// the integration extender.
    /// </summary>
    [Guid("4D2CAEF1-BCBB-4063-9520-6E0FDD00B0B3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSOptions : System.Collections.IEnumerable 
    {
        /// <summary>Retrieves the specified Option by ordinal position index.</summary>
        IWSOption ItemByIndex(int index);

        /// <summary>Retrieves the specified Option by name.</summary>
        IWSOption ItemByName(string name);

        /// <summary>Adds a Option object to the collection.<summary>
        void  Add(IWSOption oWSOption);

        /// <summary>Adds an option but not its child items to the collection.<summary>
        void  Add(string Name, bool ApplyToAll, IWSOptionKeys keys);

        /// <summary>Removes the specified Option from the collection by name.<summary>
        void  RemoveByName(string name);

        /// <summary>Removes the specified Option from the collection by 
        /// ordinal position index.<summary>
        void  RemoveByIndex(int index);

        /// <summary>Removes all Options from the collection.<summary>
        void  Clear();

        /// <summary>Gets the number of Options in the collection</summary>
        int Count{get;}
    }
}
