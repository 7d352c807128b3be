using System.IO;
using Xunit;

namespace HostExample.Tests
{
    public class CommandHostTests
    {
        public CommandHostTests()
        {
            // The host logs in to the DMS stand-in, which keeps its data here.
            System.Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "HostExample.Tests"));
        }

        private static string RunHost(params string[] args)
        {
            var output = new StringWriter();
            Assert.Equal(0, Program.Run(args, output));
            return output.ToString();
        }

        [Fact]
        public void NorroTorIsEnabledByUpdateAndExecutes()
        {
            string output = RunHost("command", "NorroTor", "NorroTor.NorroTor");

            Assert.Contains("Update: status 0 (enabled)", output);
            Assert.Contains("Execute: done", output);
        }

        [Fact]
        public void NewOfTheHostsAppModeCommandReachesItsStandIn()
        {
            string output = RunHost("command", "Com.Jaldenex.Worksite", "Com.Jaldenex.Worksite.iManExt.AppModeCmdClass", "host.IManExt.AppMode=2");

            Assert.Contains("set IManExt.AppMode = 2", output);
        }
    }
}
