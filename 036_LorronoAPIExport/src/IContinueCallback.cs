/*
 * Declares a progress callback that takes a calling context and percent complete and returns a
 * bool.
 */
namespace Lorrono.API.Export
{
	public interface IContinueCallback
	{
		bool ContinueCallback(ICallingContext cc, int nPercentComplete);
	}
}
