/*
 * Wraps netapi32 calls that look up a user account, the current workstation user and a domain
 * controller name. Each native call returns a status code and, on success, a buffer that the API
 * allocates. The managed wrappers copy what they need out of that buffer and then release it with
 * NetApiBufferFree. When the status is nonzero, a wrapper copies nothing and frees nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  public class NetApi32
  {
    /// <summary>
    /// These are Win32 error codes that the native calls may return.
    /// </summary>
    public enum ERROR : int
    {
      SUCCESS = 0,
      ACCESS_DENIED = 5,
      NOT_ENOUGH_MEMORY = 8,
      INVALID_PARAMETER = 87,
      INVALID_NAME = 123,
      INVALID_LEVEL = 124,
      NO_LOGON_SERVERS = 1311,
      NO_SUCH_DOMAIN = 1355,
      NO_TRUST_LSA_SECRET = 1786,
      NO_TRUST_SAM_ACCOUNT = 1787,
      DOMAIN_TRUST_INCONSISTENT = 1810,
    }
    /// <summary>
    /// These are network management status codes relative to BASE. For example, UserNotFound is
    /// 2100 + 121.
    /// </summary>
    public enum NErr : int
    {
      Success = 0,
      BASE = 2100,
      UserNotFound = 2221,
      InvalidComputer = 2351,
      DCNotFound = 2453
    }

    public class USER_INFO
    {
      /* From lmaccess.h */

      private USER_INFO(){}

      /// <summary>
      /// PtrToStructure copies the native record field by field in this order, so the fields must
      /// stay in order and keep matching sizes. Each string field is read from a wide-string
      /// pointer and copied into a managed string.
      /// </summary>
      [StructLayout( LayoutKind.Sequential, CharSet=CharSet.Unicode )]
      public struct _2
      {
        public string    usri2_name;
        public string    usri2_password;
        public int    usri2_password_age;
        public int    usri2_priv;
        public string    usri2_home_dir;
        public string    usri2_comment;
        public int    usri2_flags;
        public string    usri2_script_path;
        public int    usri2_auth_flags;
        public string    usri2_full_name;
        public string    usri2_usr_comment;
        public string    usri2_parms;
        public string    usri2_workstations;
        public int    usri2_last_logon;
        public int    usri2_last_logoff;
        public int    usri2_acct_expires;
        public int   usri2_max_storage;
        public int   usri2_units_per_week;
        /// <summary>
        /// This stays a raw pointer into the API buffer. NetUserGetInfo2 frees that buffer before
        /// it returns, so the pointer cannot be read afterward.
        /// </summary>
        public IntPtr usri2_logon_hours;
        public int   usri2_bad_pw_count;
        public int   usri2_num_logons;
        public string    usri2_logon_server;
        public int   usri2_country_code;
        public int   usri2_code_page;
      }
    }

    public class WKSTA_USER_INFO
    {
      private WKSTA_USER_INFO(){}

      /// <summary>
      /// The field order must match the native record, as with USER_INFO._2.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
      public struct _1
      {
        public string    wkui1_username;
        public string wkui1_logon_domain;
        public string    wkui1_oth_domains;
        public string    wkui1_logon_server;
      }
    }

    [DllImport("netapi32.dll", CharSet=CharSet.Unicode)]
    public static extern int NetWkstaUserGetInfo(IntPtr reserved, int level, out IntPtr bufptr);

    [DllImport("netapi32.dll", CharSet=CharSet.Unicode)]
    public static extern int NetUserGetInfo(string servername, string username, int level, out IntPtr bufptr);

    /// <summary>
    /// Requests level 2, so the buffer is laid out as USER_INFO._2. When the status is nonzero,
    /// info is left as the caller passed it. The raw status is returned so the caller can compare
    /// it with ERROR or NErr.
    /// </summary>
    public static int NetUserGetInfo2(string servername, string username, ref USER_INFO._2 info)
    {
      IntPtr bufptr;
      int ret = NetUserGetInfo(servername, username, 2, out bufptr);
      if (ret == 0)
      {
        // The copy must happen before the free, because after the free the buffer and its string
        // pointers are no longer valid.
        info = (USER_INFO._2)Marshal.PtrToStructure(bufptr, typeof(USER_INFO._2));
        NetApiBufferFree(bufptr);
      }

      return ret;
    }
    [DllImport("netapi32.dll")]
    public static extern int NetApiBufferFree(IntPtr buffer);

    [DllImport("netapi32.dll", CharSet=CharSet.Unicode)]
    public static extern int NetGetDCName(string servername, string domainname, out IntPtr bufptr);
    [DllImport("netapi32.dll", CharSet=CharSet.Unicode)]
    public static extern int NetGetAnyDCName(string servername, string domainname, out IntPtr bufptr);

    /// <summary>
    /// Returns null for every nonzero status, so a caller cannot tell which error occurred.
    /// </summary>
    public static string NetGetDCName(string servername, string domainname)
    {
      string ret = null;
      IntPtr bufptr;
      int nret = NetGetDCName(servername, domainname, out bufptr);
      if (nret == 0)
      {
        // The name must be copied into a managed string before the native buffer is freed.
        ret = Marshal.PtrToStringUni(bufptr);
        NetApiBufferFree(bufptr);
      }

      return ret;
    }

    public static string NetGetAnyDCName(string servername, string domainname)
    {
      string ret = null;
      IntPtr bufptr;
      // This works the same way as NetGetDCName; any failure collapses to null.
      int nret = NetGetAnyDCName(servername, domainname, out bufptr);
      if (nret == 0)
      {
        ret = Marshal.PtrToStringUni(bufptr);
        NetApiBufferFree(bufptr);
      }
      return ret;
    }
    private NetApi32(){}
  }
}
