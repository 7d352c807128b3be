/*
 * Declares a callback that takes an anchor type number, a maximum and markup bytes, and returns
 * bytes.
 */
namespace Lorrono.API.Export
{
	public interface IGetAnchorCallback
	{
		byte[] GetAnchorCallback(ICallingContext cc, int nAnchorType, int nAnchorMax,byte[] sMarkup);
	}
}
