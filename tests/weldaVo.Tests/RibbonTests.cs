using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using weldaVo.Worksite.Common.EmailAssist;
using Xunit;

namespace weldaVo.Tests
{
    public class RibbonTests
    {
        /// <summary>
        /// Outlook asks the add-in for the explorer's ribbon; every control the ribbon names is clicked through a callback of
        /// Connect, so each onAction must name one of its public methods.
        /// </summary>
        [Fact]
        public void ExplorerRibbonNamesConnectCallbacks()
        {
            var connect = new Connect();
            string xml = connect.GetCustomUI("Microsoft.Outlook.Explorer");

            XDocument ribbon = XDocument.Parse(xml);
            var actions = ribbon.Descendants().Select(e => (string)e.Attribute("onAction")).Where(a => a != null).Distinct().ToList();
            Assert.Contains("OnActionButtonClicked", actions);
            Assert.Contains("showWhereUsed", actions);
            var methods = typeof(Connect).GetMethods(BindingFlags.Public | BindingFlags.Instance).Select(m => m.Name).ToList();
            foreach (string action in actions)
                Assert.Contains(action, methods);
        }
    }
}
