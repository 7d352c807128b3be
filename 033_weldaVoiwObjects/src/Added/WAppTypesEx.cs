using System;
using System.Collections.Generic;
using System.Linq;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Lookups over a server's type mapping list by file extension or type id.
    /// </summary>
    public class WAppTypesEx : IWAppTypes
    {
        private readonly WAppTypes _appTypes;
        private readonly IiClientV2 _restService;

        public WAppTypesEx(WAppTypes appTypes, IiClientV2 restService)
        {
            _appTypes = appTypes;
            _restService = restService;
        }

        private IEnumerable<IWAppType> Items
        {
            get { return _appTypes?.data ?? Enumerable.Empty<WAppType>(); }
        }

        /// <summary>
        /// First type whose application extension matches, ignoring case and a leading '.'.
        /// </summary>
        public IWAppType ItemByApp_Extension(string ext)
        {
            if (string.IsNullOrEmpty(ext))
                return null;

            ext = ext.TrimStart('.');
            return Items.FirstOrDefault(t => string.Compare(t.App_Extension?.TrimStart('.'), ext, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public IWAppType ItemByApp_ID(string ID)
        {
            if (string.IsNullOrEmpty(ID))
                return null;

            return Items.FirstOrDefault(t => string.Compare(t.ID, ID, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public IWAppType[] GetAppTypesByExtensions(string commaSeparated)
        {
            var list = new List<IWAppType>();
            if (string.IsNullOrEmpty(commaSeparated))
                return list.ToArray();

            foreach (var ext in commaSeparated.Split(','))
            {
                var t = ItemByApp_Extension(ext.Trim());
                if (t != null && !list.Contains(t))
                    list.Add(t);
            }
            return list.ToArray();
        }

        public string GetCommaSeparatedTypeIDsByExtensions(string commaSeparated)
        {
            return string.Join(",", GetAppTypesByExtensions(commaSeparated).Select(t => t.ID));
        }
    }
}
