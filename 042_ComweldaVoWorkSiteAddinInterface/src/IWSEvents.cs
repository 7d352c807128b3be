using System.Collections;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSEvents interface defines the methodology for accessing lists of 
    /// IWSEvent objects that are contained in the configuration file given to
    /// the integration extender.
    /// </summary>
    [Guid("EF679CCE-8137-4d20-89FD-80960CEEFF5C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSEvents : System.Collections.IEnumerable 
    {
        /// <summary>Retrieves the specified Event by ordinal position index.</summary>
        IWSEvent ItemByIndex(int index);

        /// <summary>Retrieves the specified Event by name.</summary>
        IWSEvent ItemByWorkSiteId(string EventId);

        /// <summary>Adds a Event object to the collection.<summary>
        void  Add(IWSEvent wsEvent);

        /// <summary>Removes the specified Event from the collection by name.<summary>
        void  RemoveByEventId(string EventId);

        /// <summary>Removes the specified Event from the collection by 
        /// object reference<summary>
        void RemoveByObject(object WSEvent);

        /// <summary>Removes the specified Event from the collection by 
        /// ordinal position index.<summary>
        void RemoveByIndex(int index);

        /// <summary>Removes all Events from the collection.<summary>
        void  Clear();

        /// <summary>Gets the number of Events in the collection</summary>
        int Count{get;}
    }
}
