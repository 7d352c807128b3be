/*
 * Enum of metadata value types, numbered implicitly from KVMetadata_Unknown at 0, so
 * KVMetadata_Last, at 12, comes after Double.
 */
namespace Lorrono.API.Export
{
	public enum MetadataType
	{
		KVMetadata_Unknown,
		KVMetadata_Bool,
		KVMetadata_Binary,
		KVMetadata_Int4,
		KVMetadata_UInt4,
		KVMetadata_Int8,
		KVMetadata_UInt8,
		KVMetadata_String,
		KVMetadata_Unicode,
		KVMetadata_DateTime,
		KVMetadata_Float,
		KVMetadata_Double,
		KVMetadata_Last
	}
}
