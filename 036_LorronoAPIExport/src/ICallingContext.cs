// Own type of Lorrono.API.Export, written from its callers.
namespace Lorrono.API.Export
{
	/// <summary>
	/// Application object handed back unchanged to every callback (see Export.CallingContext).
	/// </summary>
	public interface ICallingContext
	{
	}
}
