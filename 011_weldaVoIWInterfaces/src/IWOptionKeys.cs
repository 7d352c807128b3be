namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("F6D45914-D7DD-48A4-87A5-1FA176A134C7")]
    public interface IWOptionKeys
    {
        // IDL helpstring("Property Collection"),
        IWContextItem ItemByIndex(int index);

        // IDL helpstring("Property Collection"),
        IWContextItem ItemByName(string name);

        // IDL helpstring("Returns the named value"),]
        object ValueByName(string name);

        // IDL helpstring("Add a Property"),
        void Add(string name, object Value);

        // IDL helpstring("Add an exchange option key"),
        void Add(IWContextItem oWSOptionKey);

        /// <summary>
        /// Removes a given QOD object from the collection.
        /// </summary>
        /// <param name="name">The name of the QOD object to be removed</param>
        // IDL helpstring("Removes a given QOD object from the collection."),]
        void RemoveByName(string name);

        /// <summary>
        /// Removes a given QOD object from the collection.
        /// </summary>
        /// <param name="index">The index of the QOD object to be removed</param>
        // IDL helpstring("Removes a given QOD object from the collection."),]
        void RemoveByIndex(int index);

        /// <summary>
        /// Clear the collection.
        /// </summary>
        // IDL helpstring("Clear the collection."),]
        void Clear();

        /// <summary>
        /// Retrieve the number of elements in the collection.
        /// </summary>
        // IDL helpstring("Retrieves the number of elements in the collection")]
        int Count { get; }
    }
}
