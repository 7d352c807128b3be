namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Event handler for iManDMS connection status change events.
	/// </summary>
	public delegate void ConnectionStateChangedHandler(object sender, ConnectionStateChangedEventArgs args);
}
