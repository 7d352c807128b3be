using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The WSCommandButtons interface defines the methodology for accessing lists of 
    /// IWSCommandButton objects.
    /// </summary>
    [Guid("FF6C6A77-9DF1-4ddc-8D5D-4870B5F598ED")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSCommandButtons : System.Collections.IEnumerable 
    {
        /// <summary>Retrieves the specified command Button by ordinal position index.</summary>
        IWSCommandButton ItemByIndex(int index);

        /// <summary>Retrieves the specified command Button by name.</summary>
        IWSCommandButton ItemByName(string name);

        /// <summary>Adds a command Button object to the collection.<summary>
        void  Add(IWSCommandButton oWSButton);

        /// <summary>Removes the specified command Button from the collection by name.<summary>
        void  RemoveByName(string name);

        /// <summary>Removes the specified command Button from the collection by 
        /// object reference<summary>
        void RemoveByObject(object element);

        /// <summary>Removes the specified command Button from the collection by 
        /// ordinal position index.<summary>
        void  RemoveByIndex(int index);

        /// <summary>Removes all command Buttons from the collection.<summary>
        void  Clear();

        /// <summary>Gets the number of command Buttons in the collection</summary>
        int Count{get;}
    }
}
