/*
 * COM-visible, enumerable server collection with lookup by ID or index, a count, adding one server
 * or appending another collection, and Clear.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("983D2CC9-5620-4DE3-B045-188DA21A65D5")]
    public interface IWWeldaVoServers : IEnumerable
    {
        IWWeldaVoServer ItemByID(string id);

        IWWeldaVoServer Item(int index);

        int Count { get; }

        void Add(IWWeldaVoServer server);

        void AppendWObjects(IWWeldaVoServers colObjects);

        void Clear();
    }
}
