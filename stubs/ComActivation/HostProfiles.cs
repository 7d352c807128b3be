// Stand-in for the DMS desktop client's portable-folder helper (iManExt3.PortableDirClass),
// created with `new` of the [ComImport] class declared for part 016.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt3;

namespace ComActivation
{
    /// <summary>
    /// The folders of the portable (off-site) copies: the host settings PortableDir and EchoDir,
    /// else NrPortbl and NrEcho in the user's local application data.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class PortableDirStandIn : IPortableDir, PortableDir
    {
        public string PortableDir => HostSettings.Get("PortableDir") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NrPortbl");

        public string EchoDir => HostSettings.Get("EchoDir") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NrEcho");
    }
}
