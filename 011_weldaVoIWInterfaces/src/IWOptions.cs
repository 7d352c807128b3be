namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("25749B24-CCBA-4615-9A11-93EAAC888147")]
    public interface IWOptions : IEnumerable
    {
        // IDL helpstring("FileOption Item by Index"),
        IWOption ItemByIndex(int index);

        // IDL helpstring("FileOption Item by Name"),
        IWOption ItemByName(string name);

        // IDL helpstring("Add wsFileOption object into the collection"),
        void Add(IWOption oWSOption);

        // IDL helpstring("Add wsFileOption object into the collection"),
        void Add(string Name, bool ApplyToAll, IWOptionKeys keys);

        // IDL helpstring("Delete wsFileOption object using name from the collection"),
        void RemoveByName(string name);

        // IDL helpstring("Delete wsFileOption object using index from the collection"),
        void RemoveByIndex(int index);

        // IDL helpstring("Delete all objects in the collection"),
        void Clear();

        // IDL helpstring("Returns the total count of objects"),
        int Count { get; }
    }
}
