using System;
using Com.Jaldenex.Worksite.iManExt;
using Newtonsoft.Json;
using Xunit;

namespace weldaVo.Work.SPM.Tests
{
    public class EditorDialogTests
    {
        // Under Mono, disposing or finalizing any WebBrowser shuts the browser engine down for all of them, so a
        // dialog made before an earlier test's undisposed one is finalized could not navigate. Finalize those first.
        public EditorDialogTests()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private static ContextItems Context(params string[] items)
        {
            ContextItems context = new ContextItemsClass();
            context.Add("IManSPMCommand.HostURL", "http://127.0.0.1:8765/spm/editor.html");
            for (int i = 0; i < items.Length; i += 2)
                context.Add(items[i], items[i + 1]);
            return context;
        }

        [Fact]
        public void TheSecurityThePageReturnsReachesOnOK()
        {
            SPMDialogEventArgs saved = null;
            var dialog = new SPMEditorDialog();
            Assert.True(dialog.Initialize(Context(
                "ICommand.DefaultSecurity", "view",
                "ISPMCommand.UserTrusteesJSON", "[{\"name\":\"JSMITH\",\"access\":3}]")));
            dialog.OnOK += e => saved = e;
            dialog.OnCancel += e => Assert.Fail("OnCancel");

            using (new EditorPage(external =>
            {
                // The page edits what it was given and hands it back.
                InputParameters input = JsonConvert.DeserializeObject<InputParameters>(external.InputParameters);
                input.security.default_security = "private";
                input.security.group_trustees = new[] { new Trustee { name = "LITIGATION", access = 1 } };
                return JsonConvert.SerializeObject(new { action = "Save", security = input.security });
            }))
                dialog.ShowEditorDialog();

            Assert.NotNull(saved);
            Assert.Equal("private", saved.DefaultSecurity);
            Assert.Equal("JSMITH", Assert.Single(saved.NewUserTrustees).name);
            Trustee group = Assert.Single(saved.NewGroupTrustees);
            Assert.Equal("LITIGATION", group.name);
            Assert.Equal(1, group.access);
        }

        [Fact]
        public void AResultThatIsNoJsonThrowsOutOfTheDialog()
        {
            var dialog = new SPMEditorDialog();
            dialog.Initialize(Context());

            using (new EditorPage(external => "saved"))
                Assert.ThrowsAny<JsonException>(() => dialog.ShowEditorDialog());
        }
    }
}
