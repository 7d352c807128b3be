/*
 * Lists the printers known to the spooler by calling EnumPrinters twice. The first call passes no
 * buffer and learns how many bytes are needed. The second call fills an unmanaged buffer with
 * consecutive PRINTER_INFO_2 records, whose strings sit in the same block. Each record is copied
 * into managed form, and the buffer is freed in a finally block.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  public class WinPrinter
  {
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PRINTER_INFO_2
    {
      public string pServerName;
      public string pPrinterName;
      public string pShareName;
      public string pPortName;
      public string pDriverName;
      public string pComment;
      public string pLocation;
      public IntPtr pDevMode;
      public string pSepFile;
      public string pPrintProcessor;
      public string pDatatype;
      public string pParameters;
      public IntPtr pSecurityDescriptor;
      public UInt32 Attributes;
      public UInt32 Priority;
      public UInt32 DefaultPriority;
      public UInt32 StartTime;
      public UInt32 UntilTime;
      public UInt32 Status;
      public UInt32 cJobs;
      public UInt32 AveragePPM;
    }

    /// <summary>
    /// CONNECTIONS and FAVORITE share the bit 0x4, so they select the same thing.
    /// </summary>
    [Flags]
    public enum PrinterEnumFlags
    {
      PRINTER_ENUM_DEFAULT = 0x00000001,
      PRINTER_ENUM_LOCAL = 0x00000002,
      PRINTER_ENUM_CONNECTIONS = 0x00000004,
      PRINTER_ENUM_FAVORITE = 0x00000004,
      PRINTER_ENUM_NAME = 0x00000008,
      PRINTER_ENUM_REMOTE = 0x00000010,
      PRINTER_ENUM_SHARED = 0x00000020,
      PRINTER_ENUM_NETWORK = 0x00000040,
      PRINTER_ENUM_EXPAND = 0x00004000,
      PRINTER_ENUM_CONTAINER = 0x00008000,
      PRINTER_ENUM_ICONMASK = 0x00ff0000,
      PRINTER_ENUM_ICON1 = 0x00010000,
      PRINTER_ENUM_ICON2 = 0x00020000,
      PRINTER_ENUM_ICON3 = 0x00040000,
      PRINTER_ENUM_ICON4 = 0x00080000,
      PRINTER_ENUM_ICON5 = 0x00100000,
      PRINTER_ENUM_ICON6 = 0x00200000,
      PRINTER_ENUM_ICON7 = 0x00400000,
      PRINTER_ENUM_ICON8 = 0x00800000,
      PRINTER_ENUM_HIDE = 0x01000000
    }

    /// <summary>
    /// CharSet.Auto picks the wide entry point on NT-based Windows, which matches the Unicode
    /// layout of PRINTER_INFO_2.
    /// </summary>
    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool EnumPrinters(PrinterEnumFlags Flags, string Name, uint Level, IntPtr pPrinterEnum, uint cbBuf,
        ref uint pcbNeeded, ref uint pcReturned);

    [DllImport("kernel32.dll")]
    public static extern long PtrToStr(string retVal, long ptr);

    [DllImport("kernel32.dll")]
    public static extern long StrLen(long ptr);

    [DllImport("kernel32.dll")]
    public static extern uint GetLastError();

    /// <summary>
    /// cchBuffer is counted in characters, not bytes.
    /// </summary>
    [DllImport("kernel32.dll",CharSet = CharSet.Auto, SetLastError = true)]
    public static extern uint GetShortPathName(
      [MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath,
      [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder lpszShortPath,
      uint cchBuffer);

    public static PRINTER_INFO_2[] ListPrinters()
    {
      // Combines local printers with printer connections.
      return EnumPrinters(PrinterEnumFlags.PRINTER_ENUM_LOCAL | PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS);
    }
    static public PRINTER_INFO_2[] EnumPrinters(PrinterEnumFlags Flags)
    {
      PRINTER_INFO_2[] editedPrinters = new PRINTER_INFO_2[0];
      uint cbNeeded = 0, cReturned = 0;
      // This probe's return value is ignored; only cbNeeded is used afterward.
      EnumPrinters(Flags, null, 2, IntPtr.Zero, 0, ref cbNeeded, ref cReturned);
      // When no bytes are needed, the empty array created above is returned.
      if (cbNeeded > 0)
      {
        IntPtr pAddr = Marshal.AllocHGlobal((int)cbNeeded);
        try
        {
          // If this call fails, the result stays an empty array rather than a partial one.
          if (EnumPrinters(Flags, null, 2, pAddr, cbNeeded, ref cbNeeded, ref cReturned))
          {
            editedPrinters = new PRINTER_INFO_2[cReturned];
            IntPtr currentItemPtr = pAddr;
            for (int i = 0; i < cReturned; i++)
            {
              editedPrinters[i] = (PRINTER_INFO_2)Marshal.PtrToStructure(currentItemPtr, typeof(PRINTER_INFO_2));
              // Each record has the fixed managed size. With 13 pointer fields and 7 UInt32
              // fields, that is 136 bytes on 64-bit and 80 bytes on 32-bit. The address is stepped
              // through Int64 so the arithmetic works for both pointer widths.
              long increment = currentItemPtr.ToInt64();
              increment += Marshal.SizeOf(editedPrinters[i]);
              currentItemPtr = new IntPtr(increment);
            }
          }
        }
        finally
        {
          // The strings were already copied into managed strings, so freeing here is fine for
          // them. However, pDevMode and pSecurityDescriptor in the results point into this freed
          // block.
          Marshal.FreeHGlobal(pAddr);
        }
      }

      return editedPrinters;
    }
    public WinPrinter(){}
  }
}
