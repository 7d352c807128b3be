/*
 * Table border choices numbered 0 to 2: base on the document, no border, or border.
 */
namespace Lorrono.API.Export
{
	public enum TableBorder
	{
		SA_BaseOnDocument,
		SA_NoBorder,
		SA_Border
	}
}
