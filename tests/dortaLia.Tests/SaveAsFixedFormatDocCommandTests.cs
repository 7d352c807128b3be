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
                using (var user = new Timer { Interval = 100 })
                {
                    user.Tick += (sender, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f is obdaDex.SaveAsPortableDocForm);
                        if (dialog == null)
                            return;
                        user.Stop();
                        shownNumber = Field<TextBox>(dialog, "textBoxNumber").Text;
                        Field<RadioButton>(dialog, "radioBtnNewVersion").Checked = true;
                        Field<Button>(dialog, "btnnOk").PerformClick();
                    };
                    user.Start();
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(obdaDex.SaveAsFixedFormatDocCommand).Assembly.Location,
                        "obdaDex.SaveAsFixedFormatDocCommand", "doc=" + doc.Number, "ApplicationName=" + (int)ExportApplicationType.enWORD }, output));
                }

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
                using (var user = new Timer { Interval = 100 })
                {
                    user.Tick += (sender, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f is obdaDex.SaveAsPortableDocForm);
                        if (dialog == null)
                            return;
                        user.Stop();
                        options = dialog.Controls.OfType<PPOptionsForm>().Single();
                        Field<ComboBox>(options, "comboBoxPublishWhat").SelectedItem = "Handouts";
                        Field<Button>(dialog, "btnnOk").PerformClick();
                    };
                    user.Start();
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(obdaDex.SaveAsFixedFormatDocCommand).Assembly.Location,
                        "obdaDex.SaveAsFixedFormatDocCommand", "doc=" + doc.Number, "ApplicationName=" + (int)ExportApplicationType.enPOWERPOINT }, new StringWriter()));
                }

                Assert.Equal(Microsoft.Office.Interop.PowerPoint.PpPrintOutputType.ppPrintOutputSixSlideHandouts, options.ExportParams.OutputType);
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
