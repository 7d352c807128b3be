namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Event handle for AppMode Change events.
	/// </summary>
	public delegate void AppModeChangedHandler(object sender, AppModeChangedArgs args);
}
