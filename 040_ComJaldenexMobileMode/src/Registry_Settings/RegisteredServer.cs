/*
 * A plain, settable property bag for one server entry: login credentials and login-mode flags, the
 * server name, its database names, a service port, and ADFS and REST URLs. It has no behaviour of
 * its own.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace Com.Jaldenex.MobileMode.Registry_Settings
{    
    /// <summary>
    /// Holds Worksite Server Properties
    /// </summary>
    public class RegisteredServer
    {        
        public string UserId { get; set; }
        public string Password { get; set; }
        public bool Local { get; set; }
        public bool TrustedLogin { get; set; }
        public string ServerName { get; set; }
        public IEnumerable<string> Databases { get; set; }
        public int HostedDMServicePort { get; set; }
        public bool ADFSLogin { get; set; }
        public string ADFSUrl { get; set; }
        public string RestUrl { get; set; }
    }
}
