using System;
using System.Runtime.InteropServices;
using System.Text;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// One caption entry as the server's caption list gives it.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WCaptionInfo : IWCaptionInfo
    {
        public string database { get; set; }
        public string id { get; set; }
        public string label { get; set; }
        public Int32 locale { get; set; }

        /// <summary>
        /// Caption id of an enum member: the name without its "im" prefix in snake case, e.g.
        /// imCreateDate gives "create_date" and imCustom1 gives "custom1".
        /// </summary>
        public static string GetIDByEnumID(IWEnumCaptionID enumId)
        {
            string name = enumId.ToString();
            if (name.StartsWith("im"))
                name = name.Substring(2);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (char.IsUpper(c) && i > 0 && name[i - 1] != '_')
                    sb.Append('_');
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }
    }
}
