namespace Lorrono.API.Export
{
	/// <summary>Indicates how style sheets, cascading or otherwise, should be processed.</summary>
	public enum XMLStyleSheetType
	{
		///<summary>Do not include style sheet reference in output XML or XHTML.</summary>
		STYLESHEET_DISABLED = 0,
		/// <summary>Extract CSS info into a separate .CSS style sheet file and include reference in XML or XHTML.</summary>
		XML_CSS = 1,
		/// <summary>Extract XSL info into a separate .XSL style sheet file and include reference in XML or XHTML.</summary>
		XML_XSL = 2
	}
}
