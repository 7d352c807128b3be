/*
 * Summary property value types numbered from 1, so KV_Other is 8 and zero names no member.
 */
namespace Lorrono.API.Export
{
	public enum SummaryInfoType
	{
		KV_String = 1,
		KV_Int4,
		KV_DateTime,
		KV_ClipBoard,
		KV_Bool,
		KV_Unicode,
		KV_IEEE8,
		KV_Other
	}
}
