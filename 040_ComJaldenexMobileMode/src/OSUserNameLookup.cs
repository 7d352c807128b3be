/*
 * Looks up the user name stored for a server in the offline main database and gives it to COM
 * clients.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode
{
    [Serializable, ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name")]
    public class OSUserNameLookup : IOSUserNameLookup
    {
        public string getExistingUserName(string strServerName_)
        {
            var username = string.Empty;
            try
            {
                // Any exception gives an empty string, so callers can't tell a failed lookup from
                // a missing name.
                username = OffSiteMainDbUtils.getUsernameOfServer(strServerName_);
            }
            catch (Exception)
            {
                username = string.Empty;
            }
            return username;
        }
    }
}
