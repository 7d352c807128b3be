using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
	/// <summary>
	/// <para>
	/// This interface is deprecated, do not use it any more.
	/// </para>
	/// </summary>
#if INTERNAL
    internal interface IWRequestServer
#else
    [Guid("64602400-C341-4BE0-9911-26821877E73C")]
	[ComVisible(true)]
	public interface IWRequestServer
#endif
    {
		/// <summary>
		/// weldaVoServer property
		///
		/// <para>
		/// this method is deprecated, don not use it any more.
		/// </para>
		/// </summary>
		IWWeldaVoServer weldaVoServer
		{
			get;
			set;
		}
	}
}
