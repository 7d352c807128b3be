using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WUser : IWUser
    {
        public string distinguished_name { get; set; }
        public string email { get; set; }
        public string full_name { get; set; }
        public string id { get; set; }
        public bool is_external { get; set; }
        public string location { get; set; }
        public string phone { get; set; }
        public string preferred_database { get; set; }
        public string sync_id { get; set; }
        public string user_domain { get; set; }
        public string user_id { get; set; }
        public int user_nos { get; set; }
        public string share_jwt { get; set; }
    }
}
