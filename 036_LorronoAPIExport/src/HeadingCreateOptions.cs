namespace Lorrono.API.Export
{
	///<summary>Indicates the preferred format for the table of contents in HTML generation.</summary>
	public enum HeadingCreateOptions
	{
		///<summary>Only create the table of contents if the document type this based on contains
/// native heading boundaries i.e. the TOC generation capabilities of the document type.</summary>
		KVHC_DocHeadingsOnly = 0,
		///<summary>Always create the table of contents if determined that applying heading attributes
/// via property "SetHTMLHeadingInfo" to a document stream will facilitate enhanced retrieval of
/// a table of contents for the document stream regardless of if it is natively supported.</summary>
		KVHC_CreateHeadingsAlways = 1
	}
}
