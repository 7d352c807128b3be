/*
 * COM-visible event record holding settable string properties for its event ID, its action and an
 * assembly name.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    // IDL uuid("A001CF9F-82AB-491E-90B6-F6CA50CC3664"),
    // IDL helpstring("Event class object."),

    [ComVisible(true)]
    [Guid("A001CF9F-82AB-491E-90B6-F6CA50CC3664")]
    public interface IWEvent
    {
        string EventId { get; set; }

        string OnAction { get; set; }

        string AssemblyName { get; set; }
    }
}
