using System;
using System.Xml;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Reads an options file (imWorkOptions.xml):
    /// &lt;configuration&gt;
    ///   &lt;productInfo company="" suitename="" suiteVersion="" productName="" productVersion=""/&gt;
    ///   &lt;ws_options&gt;&lt;ws_option name="common" applyToAll="true"&gt;&lt;item name="..." value="..."/&gt;&lt;/ws_option&gt;&lt;/ws_options&gt;
    /// &lt;/configuration&gt;
    /// </summary>
    internal class WConfigMgr
    {
        private XmlDocument _doc;

        public void RetrieveConfigInformation(string filename)
        {
            _doc = null;
            try
            {
                var doc = new XmlDocument();
                doc.Load(filename);
                _doc = doc;
            }
            catch (Exception ex)
            {
                Log.PublishException(ExceptionType.Error, ex, string.Format("read options file {0}", filename));
            }
        }

        /// <summary>
        /// The productInfo attributes; null when the file has none.
        /// </summary>
        public IWProductInfo GetProductInfo()
        {
            var node = _doc?.SelectSingleNode("configuration/productInfo") as XmlElement;
            if (node == null)
                return null;

            return new WProductInfo
            {
                CompanyName = node.GetAttribute("company"),
                SuiteName = node.GetAttribute("suitename"),
                SuiteVersion = node.GetAttribute("suiteVersion"),
                ProductName = node.GetAttribute("productName"),
                ProductVersion = node.GetAttribute("productVersion")
            };
        }

        /// <summary>
        /// The ws_option sections with their name-value items; null when the file has no ws_options.
        /// </summary>
        public IWOptions GetWSOptions()
        {
            if (_doc?.SelectSingleNode("configuration/ws_options") == null)
                return null;

            var options = new WOptions();
            foreach (XmlNode node in _doc.SelectNodes("configuration/ws_options/ws_option"))
            {
                var el = node as XmlElement;
                if (el == null)
                    continue;

                var keys = new WOptionKeys();
                foreach (XmlNode child in el.ChildNodes)
                {
                    var item = child as XmlElement;
                    if (item != null)
                        keys.Add(item.GetAttribute("name"), item.GetAttribute("value"));
                }

                options.Add(el.GetAttribute("name"),
                    string.Compare(el.GetAttribute("applyToAll"), "true", StringComparison.OrdinalIgnoreCase) == 0, keys);
            }
            return options;
        }
    }

    internal class WProductInfo : IWProductInfo
    {
        public string CompanyName { get; set; }
        public string SuiteName { get; set; }
        public string SuiteVersion { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
    }
}
