/*
 * Declares a callback that takes an anchor type number and an anchor string, and returns a string.
 */
namespace Lorrono.API.Export
{
	public interface IGetAuxOutputCallback
	{
		string GetAuxOutputCallback(ICallingContext cc, int nAnchorType, string sAnchor);
	}
}
