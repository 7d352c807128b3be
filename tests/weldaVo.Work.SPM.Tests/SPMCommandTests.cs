using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace weldaVo.Work.SPM.Tests
{
    public class SPMCommandTests
    {
        // Under Mono, disposing or finalizing any WebBrowser shuts the browser engine down for all of them, so a
        // dialog made before an earlier test's undisposed one is finalized could not navigate. Finalize those first.
        public SPMCommandTests()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private const string Page = "IManSPMCommand.HostURL=http://127.0.0.1:8765/spm/editor.html";

        private static string RunCommand(params string[] items)
        {
            var args = new string[items.Length + 3];
            args[0] = "command";
            args[1] = "weldaVo.Work.SPM";
            args[2] = "weldaVo.Work.SPM.ISPMCommand";
            items.CopyTo(args, 3);
            var output = new StringWriter();
            Assert.Equal(0, HostExample.Program.Run(args, output));
            return output.ToString();
        }

        [Fact]
        public void SaveOnThePageGivesThePageTheProfileAndSecurityAndAsksTheHostToRefresh()
        {
            string output;
            using (var page = new EditorPage(external => "{\"action\":\"Save\",\"security\":{\"default_security\":\"public\"}}"))
            {
                output = RunCommand(Page,
                    "IManSPMCommand.ObjectName=Contract draft",
                    "IManSPMCommand.Author=JSMITH",
                    "ICommand.DefaultSecurity=private",
                    "ISPMCommand.UserTrusteesJSON=[{\"name\":\"JSMITH\",\"access\":3}]");

                JObject input = JObject.Parse(page.Input);
                Assert.Equal("Contract draft", (string)input["profile"]["name"]);
                Assert.Equal("JSMITH", (string)input["profile"]["author"]);
                Assert.Equal("private", (string)input["security"]["default_security"]);
                Assert.Equal(3, (int)input["security"]["user_trustees"][0]["access"]);
                Assert.Equal(JTokenType.Null, input["security"]["group_trustees"].Type);
            }
            Assert.Contains("Update: status 0 (enabled)", output);
            Assert.Contains("set IManExt.Refresh = True", output);
        }

        [Fact]
        public void CancelOnThePageTellsTheHostNotToRefresh()
        {
            string output;
            using (new EditorPage(external => "{\"action\":\"Cancel\"}"))
                output = RunCommand(Page, "IManSPMCommand.ObjectName=Contract draft");

            Assert.Contains("set IManExt.Refresh = False", output);
        }

        [Fact]
        public void ClosingTheWindowWithoutAResultIsACancel()
        {
            string output;
            using (new EditorPage(external => null))
                output = RunCommand(Page);

            Assert.Contains("set IManExt.Refresh = False", output);
        }

        [Fact]
        public void WithoutAPageAddressNoDialogShowsAndNothingIsSet()
        {
            string output;
            // Should the dialog show after all, the page saves and the test fails instead of waiting.
            using (new EditorPage(external => "{\"action\":\"Save\"}"))
                output = RunCommand("IManSPMCommand.ObjectName=Contract draft");

            Assert.Contains("Execute: done", output);
            Assert.DoesNotContain("IManExt.Refresh", output);
        }

        [Fact]
        public void MalformedTrusteeJsonStopsTheCommandWithoutReachingTheHost()
        {
            string output;
            using (new EditorPage(external => "{\"action\":\"Save\"}"))
                output = RunCommand(Page, "ISPMCommand.GroupTrusteesJSON=[{\"name\":");

            Assert.Contains("Execute: done", output);
            Assert.DoesNotContain("IManExt.Refresh", output);
        }
    }
}
