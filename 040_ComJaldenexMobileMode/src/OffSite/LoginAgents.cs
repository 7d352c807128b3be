// Stand-ins for the sign-in components (COM coclasses) the connection pool creates as login agents:
// CommonLogin (REST sign-in) and ADFSLogin (ADFS sign-in). They keep the settings the pool gives
// them and hand the agent to DmsClass.LogonWithAgent; there is no sign-in service here, so
// Authenticate and RunAuthenticator return no token.
using System;

using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.Coclasses
{
    internal class CommonLogin : ICommonLogin, ICommonLogin2, ILoginAgent
    {
        public string Authenticate() { return Token; }
        public string ServerName { get; set; }
        public int TimeOut { get; set; }
        public string RunAuthenticator(bool bRpc) { return Token; }
        public string RestUrl { get; set; }
        public string AppID { get; set; }

        public string Token { get { return string.Empty; } }
        public string AppCookie { set { m_AppCookie = value; } }
        public string UserID { get { return Environment.UserName; } }
        public string UserEmail { get { return string.Empty; } }
        public string PreferredLibrary { get { return string.Empty; } }

        private string m_AppCookie;
    }

    internal class ADFSLogin : IADFSLogin, ILoginAgent
    {
        public string Authenticate() { return string.Empty; }
        public bool TokenCreator { get { return false; } }
        public string ServerName { get; set; }
        public int ServicePort { get; set; }
        public int TimeOut { get; set; }
        public string RunAuthenticator(bool bRpc) { return string.Empty; }
        public long ParentWindow { get { return 0; } }
        public string ADFSUrl { get; set; }
    }
}
