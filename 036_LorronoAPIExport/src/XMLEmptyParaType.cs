namespace Lorrono.API.Export
{
	/// <summary>Indicates how empty paragraphs, new lines, carriage returns, etc.. should be rendered.</summary>
	public enum XMLEmptyParaType
	{
		/// <summary>
		/// Implicit values 0 to 2; suppression is the zero default.
		/// </summary>
		KVEPT_SUPPRESS,
		KVEPT_EMPTY,
		KVEPT_VERBOSE
	}
}
