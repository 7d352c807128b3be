/*
 * Declares an enumerable COM-visible command list. Items are looked up by index or name and added
 * with an optional name to insert before.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
	[ComVisible(true)]
    [Guid("8BDC3FD0-8EB2-4FB1-9EA9-8A17C788F1E5")]
    public interface IWCommands : IEnumerable
    {
        /// <summary>
        /// Count is Int64 while ItemByIndex takes Int32, so a count must be narrowed before it is
        /// used as an index.
        /// </summary>
        Int64 Count{ get; }
        bool IsReadOnly { get; set; }
        IWCommand ItemByIndex(Int32 index);
        IWCommand ItemByName(string name);
        /// <summary>
        /// addBefore defaults to null; the bool result reports whether the add took place.
        /// </summary>
        bool Add(IWCommand command, string addBefore = null);
        bool Remove(System.Object element);
        bool RemoveByName(string name);
    }
}
