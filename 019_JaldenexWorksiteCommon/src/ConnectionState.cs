/*
 * Two connection states; Connected, declared first, is the default value zero.
 */
namespace Jaldenex.Worksite.Common
{
	public enum ConnectionState
	{
		Connected,
		Disconnected
	}
}
