using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Collection of additional name-value paired properties.
    /// </summary>
    [GuidAttribute("A53287EC-4A28-405F-A73B-7DD3FAB64E7A"), ComVisible(true)]
    public interface IWAdditionalProperties : IEnumerable
    {
        /// <summary>
        /// Get the count of the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets an item based on the object's name.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        IWAdditionalProperty ItemByName(string name);

        /// <summary>
        /// Add a new IWAdditionalProperty object.
        /// </summary>
        /// <param name="name">Name of the additional property.</param>
        /// <param name="value">Value of the additional property.</param>
        IWAdditionalProperty AddItem(String name, String value);

        /// <summary>
        /// Remove an IWAdditionalProperty object from collection based on input weldaVo custom field.
        /// </summary>
        /// <param name="name">Name of the additional property.</param>
        void RemoveByName(String name);

        /// <summary>
        /// Clear all IWAdditionalProperty objects. 
        /// </summary>
        void Clear();
    }
}
