using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Lorrono.weldaVo.WorkSite.Windows;
using Xunit;

namespace LorronoWorkSiteWindows.Tests
{
    public class CodePageConversionTests
    {
        [Fact]
        public void SavingRedecodesTheProfileTextAndAsksTheHostToRefresh()
        {
            using (var dms = new Dms())
            {
                // Cyrillic text stored through the Western code page reads as Latin-1 letters.
                string stored = System.Text.Encoding.GetEncoding(1252).GetString(System.Text.Encoding.GetEncoding(1251).GetBytes("Договор"));
                IManDocument doc = dms.CheckIn(stored, "ok");
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom13, "C13");
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom14, "C14");
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom15, "C15");
                doc.SetAttributeByID(imProfileAttributeID.imProfileCustom16, "C16");
                doc.Update();
                // The database is configured for US English (its "Locale" setting, an LCID).
                File.AppendAllText(DmsStore.Get(dms.Session.ServerName, dms.Session.PreferredDatabase.Name).SettingsFile, "Locale=1033\n");

                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form1 form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    timer.Stop();
                    // Under Mono the culture lists are empty (no installed Win32 cultures), so the
                    // form converts between the database's locale and the current culture.
                    typeof(Form1).GetMethod("buttonSave_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form, new object[] { null, EventArgs.Empty });
                    form.Close();
                };
                timer.Start();
                var output = new StringWriter();
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(1049);
                try
                {
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(CodePageConversionCmd).Assembly.Location,
                    "Lorrono.weldaVo.WorkSite.Windows.CodePageConversionCmd", "doc=" + doc.Number }, output));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                    timer.Dispose();
                }

                Assert.Contains("set IManExt.Refresh = True", output.ToString());
                IManDocument saved = dms.Session.PreferredDatabase.GetDocument(doc.Number, doc.Version);
                Assert.Equal("Договор", saved.Description);
                Assert.Equal("C13", saved.GetAttributeValueByID(imProfileAttributeID.imProfileCustom13));
            }
        }

        [Fact]
        public void SavingTheNextDocumentKeepsItsUnsetCustomFieldsEmpty()
        {
            using (var dms = new Dms())
            {
                IManDocument first = dms.CheckIn("First", "ok");
                first.SetAttributeByID(imProfileAttributeID.imProfileCustom13, "C13");
                first.SetAttributeByID(imProfileAttributeID.imProfileCustom14, "C14");
                first.SetAttributeByID(imProfileAttributeID.imProfileCustom15, "C15");
                first.SetAttributeByID(imProfileAttributeID.imProfileCustom16, "C16");
                first.Update();
                IManDocument second = dms.CheckIn("Second", "ok");
                File.AppendAllText(DmsStore.Get(dms.Session.ServerName, dms.Session.PreferredDatabase.Name).SettingsFile, "Locale=1033\n");

                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form1 form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    timer.Stop();
                    foreach (string handler in new[] { "buttonNext_Click", "buttonSave_Click" })
                        typeof(Form1).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(form, new object[] { null, EventArgs.Empty });
                    form.Close();
                };
                timer.Start();
                try
                {
                    Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(CodePageConversionCmd).Assembly.Location,
                    "Lorrono.weldaVo.WorkSite.Windows.CodePageConversionCmd", "doc=" + first.Number, "doc=" + second.Number }, new StringWriter()));
                }
                finally
                {
                    timer.Dispose();
                }

                // The second document has no custom 13: the first document's value is not written onto it.
                IManDocument saved = dms.Session.PreferredDatabase.GetDocument(second.Number, second.Version);
                Assert.Equal("Second", saved.Description);
                Assert.True(string.IsNullOrEmpty(Convert.ToString(saved.GetAttributeValueByID(imProfileAttributeID.imProfileCustom13))));
            }
        }
    }
}
