namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// Option value names under the client's Common options (read by the Office
	/// add-in's RegMgr and its commands' caption building).
	/// </summary>
	public struct iKeyVal
	{
		/// <summary>The custom format of the Office window caption for a DMS document (placeholders filled from its profile).</summary>
		public const string VALUE_OFFICECAPTIONFORMAT = "OfficeCaptionFormat";
	}
}
