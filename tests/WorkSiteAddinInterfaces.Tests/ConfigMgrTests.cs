using System;
using System.IO;
using System.Xml;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Xunit;

namespace WorkSiteAddinInterfaces.Tests
{
    /// <summary>
    /// ConfigMgr reading the add-in's command table (configuration/productInfo, ws_options,
    /// ws_commandbar_buttons, ws_commands) and the rules the add-in's dispatch rests on.
    /// </summary>
    public class ConfigMgrTests
    {
        // ConfigMgr checks each assemblyName with Assembly.Load; this assembly is always loadable here.
        private const string Loadable = "Com.weldaVo.WorkSiteAddinInterfaces";

        private static ConfigMgr Load(string xml, string application)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var mgr = new ConfigMgr { ApplicationName = application, XmlConfigFile = doc };
            mgr.RetrieveConfigInformation();
            return mgr;
        }

        [Fact]
        public void ShippedCommandTable_MapsRibbonIdsAndEventsToCommandClasses()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WSOfficeAddinsConfig-ActiveMode.xml");
            // The command library (part 050) is not loaded in this test: its name is pointed at a loadable assembly.
            string xml = File.ReadAllText(path).Replace("\"Com.weldaVo.WorkSiteOfficeAddinExt, Culture=neutral, PublicKeyToken=null\"", "\"" + Loadable + "\"")
                                               .Replace("\"Com.weldaVo.WorkSiteOfficeAddins\"", "\"" + Loadable + "\"");
            ConfigMgr mgr = Load(xml, "Microsoft Word");

            IWSEvents events = mgr.GetWSEvents();
            Assert.Equal("Com.weldaVo.WorkSiteOfficeAddinExt.CheckinWSDocument", events.ItemByWorkSiteId("WSSaveDocument").OnAction);
            Assert.Equal("Com.weldaVo.WorkSiteOfficeAddinExt.WSSession", events.ItemByWorkSiteId(" onwsconnection ").OnAction);
            Assert.Equal(Loadable, events.ItemByWorkSiteId("Jaldenex.InsertWorkSiteLink").AssemblyName);
            Assert.Equal("1", mgr.GetWSOptions().ItemByName("INTEGRATION").OptionNameValueCollection.ItemByName("NoZeroByteCreation").Object);

            IWSCommandButton open = mgr.GetWSCommandGroups().ItemByIndex(0).WSCommandButtons.ItemByName("Jaldenex.WorkSiteOpen");
            Assert.Equal("&Open from WorkSite...", open.Label);
            Assert.Equal("Jaldenex", mgr.GetProductInfo().CompanyName);
        }

        [Fact]
        public void Commands_InheritSectionAssembly_AndNeedAnId()
        {
            ConfigMgr mgr = Load(
                "<configuration><ws_commands assemblyName='" + Loadable + "'>" +
                "<ws_command idWs='A' onAction='N.A' />" +
                "<ws_command idWs='B' onAction='N.B' assemblyName='mscorlib' />" +
                "<ws_command onAction='N.NoId' />" +
                "</ws_commands></configuration>", "Word");

            IWSEvents events = mgr.GetWSEvents();
            Assert.Equal(2, events.Count);
            Assert.Equal(Loadable, events.ItemByWorkSiteId("a").AssemblyName);
            Assert.Equal("mscorlib", events.ItemByWorkSiteId("B").AssemblyName);
        }

        [Fact]
        public void ApplicationName_FiltersGroupsAndButtons()
        {
            ConfigMgr mgr = Load(
                "<configuration><ws_commandbar_buttons>" +
                "<ws_group id='g.excel' applicationName='Excel'><ws_button id='x' onAction='N.X' /></ws_group>" +
                "<ws_group id='g.office' applicationName='Word|PPT'>" +
                "  <ws_button id='both' onAction='N.Both' applicationName='Excel,PowerPoint' />" +
                "  <ws_button id='lead' onAction='N.Lead' applicationName='|PowerPoint' />" +
                "  <ws_button id='word' onAction='N.Word' applicationName='Winword' />" +
                "</ws_group></ws_commandbar_buttons></configuration>", "Microsoft PowerPoint");

            IWSCommandGroups groups = mgr.GetWSCommandGroups();
            Assert.Equal(1, groups.Count);
            IWSCommandButtons buttons = groups.ItemByIndex(0).WSCommandButtons;
            Assert.NotNull(buttons.ItemByName("both"));
            Assert.Null(buttons.ItemByName("lead"));   // a list may not start with its separator
            Assert.Null(buttons.ItemByName("word"));
            Assert.Equal("g.office", groups.ItemByIndex(0).Label);   // no resource: the id is the label
        }

        [Fact]
        public void Options_ReadNameValuePairs_ApplyToAllOnlyForTrue()
        {
            ConfigMgr mgr = Load(
                "<configuration><ws_options>" +
                "<ws_option name='INTEGRATION' applyToAll='TRUE'><item name='GUIMode' value='1' /><!-- note --></ws_option>" +
                "<ws_option name='Common' applyToAll='yes' />" +
                "</ws_options></configuration>", "Word");

            IWSOptions options = mgr.GetWSOptions();
            IWSOption integration = options.ItemByName("INTEGRATION");
            Assert.True(integration.ApplyToAll);
            Assert.Equal("1", integration.OptionNameValueCollection.ItemByName("GUIMode").Object);
            Assert.False(options.ItemByName("Common").ApplyToAll);
        }

        [Fact]
        public void MissingFile_LeavesEverySectionUnset()
        {
            var mgr = new ConfigMgr { ApplicationName = "Word", ConfigFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml") };
            mgr.RetrieveConfigInformation();
            Assert.Null(mgr.GetWSEvents());
            Assert.Null(mgr.GetWSCommandGroups());
            Assert.Null(mgr.GetWSOptions());
        }
    }
}
