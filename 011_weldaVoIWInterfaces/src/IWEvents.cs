/*
 * COM-visible, enumerable collection of IWEvent items. Items can be read, added and removed by
 * index, by EventId or by object reference, and the collection also offers Count and Clear.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    // IDL uuid("CBB5A7AA-39F8-45BD-97AB-0708701B608D"),
    // IDL helpstring("Event collection class object")

    [ComVisible(true)]
    [Guid("CBB5A7AA-39F8-45BD-97AB-0708701B608D")]
    public interface IWEvents : IEnumerable
    {
        IWEvent ItemByIndex(int index);

        IWEvent ItemByEventId(string EventId);

        void Add(IWEvent wsEvent);

        void RemoveByEventId(string EventId);

        void RemoveByObject(object WSEvent);

        void RemoveByIndex(int index);

        void Clear();

        int Count { get; }
    }
}
