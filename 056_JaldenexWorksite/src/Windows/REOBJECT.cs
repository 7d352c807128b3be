using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// A class rather than a struct, so it passes by reference to GetObject and InsertObject.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class REOBJECT
    {
        public Int32
            cbStruct; // Size of structure
        public Int32
            cp; // Character position of object
        public Guid
            clsid; // Class ID of object
        public IntPtr
            poleobj; // OLE object interface
        public IStorage
            pstg; // Associated storage interface
        public IOleClientSite
            polesite; // Associated client site interface
        public Size
            sizel; // Size of object (may be 0,0)
        public UInt32
            dvaspect; // Display aspect to use
        public UInt32
            dwFlags; // Object status flags
        public UInt32
            dwUser; // Dword for user's use

        /// <summary>
        /// cbStruct has to hold the marshalled size before the call, so every new instance sets it
        /// here.
        /// </summary>
        public REOBJECT()
        {
            cbStruct = Marshal.SizeOf(typeof(REOBJECT));
        }
    }

}
