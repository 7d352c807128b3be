namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// SynchronizationErrors event handler.
	/// </summary>
	public delegate void SynchronizationErrorsHandler(object sender, SynchronizationResult args);
}
