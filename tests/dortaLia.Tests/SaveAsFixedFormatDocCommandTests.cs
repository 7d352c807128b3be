using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using iManExtInterfaces;
using Xunit;

namespace dortaLia.Tests
{
    public class SaveAsFixedFormatDocCommandTests
    {
        [Fact]
        public void SaveAsFixedFormatDocCommandReturnsTheOptionsTheUserChoseForTheSelectedDocument()
        {
            using (var dms = new Dms())
            {
                IManDocument doc = dms.CheckIn("Purchase order");
                var output = new StringWriter();
                string shownNumber = null;
                // The user picks "new version" in the save-as-PDF options dialog and presses OK.
                RunCommand(doc, ExportApplicationType.enWORD, output, dialog =>
                {
                    shownNumber = Field<TextBox>(dialog, "textBoxNumber").Text;
                    Field<RadioButton>(dialog, "radioBtnNewVersion").Checked = true;
                });

                Assert.Contains("set IManExt.SaveAsOptionCmd.SaveAsOption = " + Com.Jaldenex.Worksite.iManExt.SaveAsDisposition.saveasNewVersion, output.ToString());
                Assert.Contains("set ExportAsFixedParams", output.ToString());
                Assert.Equal(doc.Number.ToString(), shownNumber);
            }
        }

        [Fact]
        public void HandoutsChosenInThePowerPointOptionsAreExportedAsHandouts()
        {
            using (var dms = new Dms())
            {
                IManDocument doc = dms.CheckIn("Sales deck");
                PPOptionsForm options = null;
                // The user picks Handouts in the PowerPoint options, leaves slides per page as shown and presses OK.
                RunCommand(doc, ExportApplicationType.enPOWERPOINT, new StringWriter(), dialog =>
                {
                    options = dialog.Controls.OfType<PPOptionsForm>().Single();
                    Field<ComboBox>(options, "comboBoxPublishWhat").SelectedItem = "Handouts";
                });

                Assert.Equal(Microsoft.Office.Interop.PowerPoint.PpPrintOutputType.ppPrintOutputSixSlideHandouts, options.ExportParams.OutputType);
            }
        }

        /// <summary>Runs SaveAsFixedFormatDocCommand on the document through the host example; the user does what
        /// choose says in the save-as-PDF options dialog, then presses OK.</summary>
        private static void RunCommand(IManDocument doc, ExportApplicationType application, TextWriter output, System.Action<Form> choose)
        {
            using (var user = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f is obdaDex.SaveAsPortableDocForm);
                    if (dialog == null)
                        return;
                    user.Stop();
                    choose(dialog);
                    Field<Button>(dialog, "btnnOk").PerformClick();
                };
                user.Start();
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(obdaDex.SaveAsFixedFormatDocCommand).Assembly.Location,
                    "obdaDex.SaveAsFixedFormatDocCommand", "doc=" + doc.Number, "ApplicationName=" + (int)application }, output));
            }
        }

        private static T Field<T>(Control form, string name) where T : class
        {
            for (System.Type type = form.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(form) as T;
            }
            return null;
        }
    }
}
