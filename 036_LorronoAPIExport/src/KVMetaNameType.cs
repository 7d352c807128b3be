/*
 * Internal enum that tells whether a metadata name is an integer (0) or a string (1).
 */
namespace Lorrono.API.Export
{
	internal enum KVMetaNameType
	{
		KVMetaNameType_Integer,
		KVMetaNameType_String
	}
}
