using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The WSOptionKeys interface defines the methodology for accessing lists of 
    /// IWSItem objects that are contained in a Work Site "Option" object.
    /// </summary>
    [Guid("93DFEF53-8BEC-4e5a-A515-4B454241319B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSOptionKeys
    {
        /// <summary>Retrieves the specified Key by ordinal position index.</summary>
        IWSItem ItemByIndex(int index);

        /// <summary>Retrieves the specified Key by name.</summary>
        IWSItem ItemByName(string name);

        /// <summary>Adds a Key object to the collection.<summary>
        void Add(string name, object Value);

        /// <summary>Adds a Key object to the collection.<summary>
        void  Add(IWSItem oWSOptionKey);

        /// <summary>Removes the specified Key from the collection by name.<summary>
        void  RemoveByName(string name);

        /// <summary>Removes the specified Key from the collection by 
        /// ordinal position index.<summary>
        void  RemoveByIndex(int index);

        /// <summary>Removes all Keys from the collection.<summary>
        void  Clear();

        /// <summary>Gets the number of Keys in the collection</summary>
        int Count{get;}
    }
}
