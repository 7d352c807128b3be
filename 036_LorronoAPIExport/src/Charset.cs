// Own type of Lorrono.API.Export, written from its callers (options, extract configs, ExportUtil).
namespace Lorrono.API.Export
{
	/// <summary>
	/// Character sets the engine is told about. Unknown (0) lets the engine decide.
	/// </summary>
	public enum Charset
	{
		KVCS_UNKNOWN = 0,
		KVCS_ASCII = 1,
		KVCS_1252 = 2,
		KVCS_UTF8 = 3,
		KVCS_UNICODE = 4
	}
}
