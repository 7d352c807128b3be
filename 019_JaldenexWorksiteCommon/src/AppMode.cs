namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Application states.
	/// </summary>
	public enum AppMode
	{
		/// <summary>
		/// Zero is the default, so an unset field or a failed parse reads as None rather than
		/// Online.
		/// </summary>
		None = 0,
		Online,
		Offline,
		/// <summary>
		/// Mixed follows Offline, so the numeric values are 0 to 3 in declaration order; inserting
		/// a member in between changes the values of the later ones.
		/// </summary>
		Mixed,
		Disconnected
	}
}
