using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Com.weldaVo.WorkSiteLib
{
    /// <summary>
    /// The Win32 functions and structures FileUtil and LogHelperForLog4Net call (long path names, network adapters, module file name).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        public static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int32 pBufOutLen);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint GetLongPathName([In] string lpszShortPath, [Out] StringBuilder lpszLongPath, uint cchBuffer);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetModuleFileName(int hModule, StringBuilder lpFilename, int nSize);

        private const Int32 MAX_ADAPTER_NAME_LENGTH = 256;
        private const Int32 MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        private const Int32 MAX_ADAPTER_ADDRESS_LENGTH = 8;

        public struct IP_ADDRESS_STRING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Address;
        }

        public struct IP_ADDR_STRING
        {
            public IntPtr Next;
            public IP_ADDRESS_STRING IpAddress;
            public IP_ADDRESS_STRING Mask;
            public Int32 Context;
        }

        public struct IP_ADAPTER_INFO
        {
            public IntPtr Next;
            public UInt32 ComboIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (MAX_ADAPTER_NAME_LENGTH + 4))]
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (MAX_ADAPTER_DESCRIPTION_LENGTH + 4))]
            public string AdapterDescription;
            public UInt32 AddressLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
            public Byte[] Address;
            public UInt32 Index;
            public UInt32 Type;
            public UInt32 DhcpEnabled;
            public IntPtr CurrentIpAddress;
            public IP_ADDR_STRING IpAddressList;
            public IP_ADDR_STRING GatewayList;
            public IP_ADDR_STRING DhcpServer;
            public Boolean HaveWins;
            public IP_ADDR_STRING PrimaryWinsServer;
            public IP_ADDR_STRING SecondaryWinsServer;
            public UInt32 LeaseObtained;
            public UInt32 LeaseExpires;
        }
    }
}
