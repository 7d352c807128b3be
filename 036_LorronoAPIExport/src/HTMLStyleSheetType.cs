namespace Lorrono.API.Export
{
	/// <summary>Indicates how cascading style sheets should be processed.</summary>
	public enum HTMLStyleSheetType
	{
		///<summary>Do not include style sheet reference in output HTML or XHTML.</summary>
		STYLESHEET_DISABLED = 0,
		/// <summary>Extract CSS info and inline as styles into single element HTML or XHTML.</summary>
		CSS_INLINE = 1,
		/// <summary>Extract CSS info into a separate .CSS style sheet file and include reference in HTML or XHTML.</summary>
		CSS_TOFILE = 2
	}
}
