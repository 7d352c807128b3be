/*
 * Options for hard page breaks in XML output, explicitly numbered 0 to 3.
 */
namespace Lorrono.API.Export
{
	public enum XMLHardPageBreakType
	{
		KVHPBT_SUPPRESS = 0,
		KVHPBT_EMPTY = 1,
		KVHPBT_EMPTYID = 2,
		KVHPBT_ID = 3,
	}
}
