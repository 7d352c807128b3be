/*
 * Event data for a server's connectivity status, with the time the status was set; every property
 * is settable after construction.
 */
using System;

namespace weldaVo.IWInterfaces
{
    public class WServerConnectivityEventArgs : EventArgs
    {
        public string Server { get; set; }
        public EServerConnectivity Status { get; set; }
        public DateTime StatusSetTime { get; set; }

        public WServerConnectivityEventArgs() : base()
        {
        }
    }
}
