using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSFiles interface defines the methodology for accessing lists of 
    /// IWSFile objects.
    /// </summary>
    [Guid("E99E0185-95F6-4d91-AF9B-68131E94E460")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSFiles : System.Collections.IEnumerable 
    {
        /// <summary>Retrieves the specified File by ordinal position index.</summary>
        IWSFile ItemByIndex(int index);

        /// <summary>Retrieves the specified File by name.</summary>
        IWSFile ItemByName(string name);

        /// <summary>Adds a File object to the collection.</summary>
        void  Add(IWSFile oWSOpenFile);

        /// <summary>Removes the specified File from the collection by name.</summary>
        void  RemoveByName(string name);

        /// <summary>Removes the specified File from the collection by 
        /// object reference</summary>
        void RemoveByObject(object element);

        /// <summary>Removes the specified File from the collection by 
        /// ordinal position index.</summary>
        void  RemoveByIndex(int index);

        /// <summary>Removes all Files from the collection.</summary>
        void  Clear();

        /// <summary>Gets the number of Files in the collection</summary>
        int Count{get;}
    }
}
