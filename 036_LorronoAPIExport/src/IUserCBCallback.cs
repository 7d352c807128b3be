/*
 * Declares a callback that returns bytes for a calling context and a string identifier.
 */
namespace Lorrono.API.Export
{
	public interface IUserCBCallback
	{
		byte[] UserCBCallback(ICallingContext cc, string sUserCBid);
	}
}
