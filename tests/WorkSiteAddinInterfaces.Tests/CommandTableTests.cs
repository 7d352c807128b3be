using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Xunit;

namespace WorkSiteAddinInterfaces.Tests
{
    /// <summary>
    /// The command tables the add-in ships (part 042's config, one per integration mode), read by ConfigMgr as the add-in
    /// reads them: every ws_command must come out with the class of its line and the assembly of its line (or of its
    /// section), and that class must be one the add-in can drive (created by name, one of 042's command interfaces).
    /// </summary>
    public class CommandTableTests
    {
        [Theory]
        [InlineData("WSOfficeAddinsConfig.xml")]
        [InlineData("WSOfficeAddinsConfig-ActiveMode.xml")]
        [InlineData("WSOfficeAddinsConfig-PassiveMode.xml")]
        public void EveryCommand_NamesALoadableCommandClassOfItsAssembly(string table)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, table);
            var doc = new XmlDocument();
            doc.Load(path);
            var mgr = new ConfigMgr { ApplicationName = "Microsoft Word", XmlConfigFile = doc };
            mgr.RetrieveConfigInformation();
            IWSEvents events = mgr.GetWSEvents();

            XElement section = XDocument.Load(path).Root.Element("ws_commands");
            var lines = section.Elements("ws_command").ToList();
            Assert.Equal(lines.Count, events.Count);
            foreach (XElement line in lines)
            {
                string id = (string)line.Attribute("idWs");
                IWSEvent command = events.ItemByWorkSiteId(id);
                Assert.Equal((string)line.Attribute("onAction"), command.OnAction);
                Assert.Equal((string)line.Attribute("assemblyName") ?? (string)section.Attribute("assemblyName"), command.AssemblyName);

                Type type = Assembly.Load(command.AssemblyName).GetType(command.OnAction);
                Assert.True(type != null, id + ": no class " + command.OnAction + " in " + command.AssemblyName);
                // a command (IWSBaseInterface and its kin) or a handler of the add-in's own (IViewWSDocument)
                Assert.True(type.GetInterfaces().Any(i => i.Assembly == typeof(IWSBaseInterface).Assembly), id + ": " + command.OnAction + " is no command");
            }
        }
    }
}
