using System.Collections;
using System.Runtime.InteropServices;



namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// <para>
	/// This interface is deprecated, do not use it any more.
	/// </para>
	/// </summary>
#if INTERNAL
    internal interface IWStrings : IEnumerable
#else
    [Guid("A57A3D09-6286-4A61-A5B8-A999730EB944")]
	[ComVisible(true)]
	public interface IWStrings : IEnumerable
#endif
    {
		/// <summary>
		/// Item
		///
		/// <para>
		/// This method is deprecated, don not use it any more.
		/// </para>
		///</summary>
		/// <returns></returns>
		string ItemByIndex (int index);

		/// <summary>
		/// Number of documents in the collection
		///
		/// <para>
		/// This method is deprecated, don not use it any more.
		/// </para>
		/// </summary>
		int Count{ get; }

		/// <summary>
		/// Add item
		///
		/// <para>
		/// This method is deprecated, don not use it any more.
		/// </para>
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		void AddItem (string doc);

		/// <summary>
		/// Empty
		///
		/// <para>
		/// This method is deprecated, don not use it any more.
		/// </para>
		/// </summary>
		/// <returns></returns>
		bool Empty {get;}

		/// <summary>
		/// Clear all the items currently in collection
		///
		/// <para>
		/// This method is deprecated, don not use it any more.
		/// </para>
		/// </summary>
		/// <returns></returns>
		void Clear();
	}
}
