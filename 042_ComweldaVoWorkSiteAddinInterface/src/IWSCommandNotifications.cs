using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// The IWSCommandNotifications interface lets an integration extender be 
    /// notified when commands to be attached to the integration extender if the integration 
    /// extender is attaching to Word, or when a snap connection is made if the integration 
    /// extender is incorporated into the weldaVo WorkSite application.
    /// </summary>
    [Guid("975D229A-844C-4380-AB7E-1BE0B0A30862")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSCommandNotifications
    {
        /// <summary>
        /// This event is called by the weldaVo WorkSite application when a snap connection
        /// occurs.
        /// </summary>
        event System.EventHandler OnStatusChanged;

        /// <summary>
        /// This event is called by the Word integrated product when the command buttons
        /// are to be attached.
        /// </summary>
        event System.EventHandler OnSnapConnect;
    }
}
