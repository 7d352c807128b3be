namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("7271F5EB-4BAD-4FFE-B13E-F4E106C0F4B2")]
    public interface IWObjects : IEnumerable
    {
        /// <summary>
        /// Return the item whose ID matches the given parameter
        /// </summary>
        /// <param name="id">the ID to match</param>
        IWObject ItemByID(string id);

        // IDL helpstring("Item collection"),
        IWObject Item(int index);

        /// <summary>
        /// The count of items in this collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The underlying list of items in this collection
        /// </summary>
        ArrayList InternalList { get; }

        /// <summary>
        /// Return a new collection by filtering the type
        /// </summary>
        /// <param name="type">the type to filter by</param>
        IWObjects Filter(WSTypes type);

        /// <summary>
        /// Appends one object; the parameter is not restricted to documents.
        /// </summary>
        void AddItem(IWObject doc);

        // IDL helpstring("Append given collection"),]
        void AppendWObjects(IWObjects colObjects);

        // IDL helpstring("Sort by version description"),]
        void DescendingSort();

        /// <summary>
        /// Both counts default to zero.
        /// </summary>
        void GetSubList(int index = 0, int nCount = 0);

        void Clear();
    }
}
