using System;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Id and login-type helpers shared by the object classes.
    /// </summary>
    public class InternalUtil
    {
        /// <summary>
        /// Internal id of an object of the server at url: "server:id", the server being the host
        /// name the server list shows (e.g. "srv:db!12.1").
        /// </summary>
        public string GetInternalID(string url, string id)
        {
            if (string.IsNullOrEmpty(id))
                return id;

            string server = UrlUtil.GetRelativeUrl(url, true);
            if (string.IsNullOrEmpty(server))
                return id;

            return server + ":" + id;
        }

        /// <summary>
        /// Server, database, number and version parsed from an id; null when the id names no
        /// database.
        /// </summary>
        public IWObject GetPartialObjectInfoFromID(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;

            var wObj = new WObject(null, id);
            if (string.IsNullOrEmpty(wObj.Database))
                return null;

            return wObj;
        }

        /// <summary>
        /// Login type named in a server list ("network", "SAML", ...), ignoring case; unknown
        /// for any other name.
        /// </summary>
        public static IWEnumLoginType GetLoginTypeByName(string name)
        {
            IWEnumLoginType loginType;
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out loginType))
                return loginType;

            return IWEnumLoginType.LoginType_UnKnown;
        }
    }
}
