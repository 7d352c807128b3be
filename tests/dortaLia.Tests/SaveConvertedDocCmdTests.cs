using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace dortaLia.Tests
{
    public class SaveConvertedDocCmdTests
    {
        [Fact]
        public void SaveConvertedDocCmdHandsBackThePdfOfTheSelectedDocument()
        {
            using (var dms = new Dms())
            {
                IManDocument doc = dms.CheckIn("Lease terms");
                // The client's install folder holds dortaLia.dll, which the command loads by path.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot"))
                    key.SetValue("Path", Path.GetDirectoryName(typeof(ExportAsFixedFormat).Assembly.Location));

                var output = new StringWriter();
                Assert.Equal(0, HostExample.Program.Run(new[] { "command", typeof(obdaDex.SaveConvertedDocCmd).Assembly.Location,
                    "obdaDex.SaveConvertedDocCmd", "doc=" + doc.Number }, output));

                string pdf = Path.Combine(Path.GetTempPath(), doc.Database.Name + "_" + doc.Number + "_" + doc.Version + ".PDF");
                try
                {
                    Assert.Contains("set ReturnedPDFFiles", output.ToString());
                    Assert.Contains("Lease terms", File.ReadAllText(pdf));
                }
                finally
                {
                    File.Delete(pdf);
                    File.Delete(Path.ChangeExtension(pdf, "." + doc.Extension));
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot", true))
                        key?.DeleteValue("Path", false);
                }
            }
        }
    }
}
