using System.IO;
using iManExtInterfaces;
using Xunit;

namespace dortaLia.Tests
{
    public class ExportAsFixedFormatTests
    {
        [Fact]
        public void ConvertDocumentExportsAWordDocumentToPdfBesideIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dortaLia.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // A plain text file is detected as a Word document and exported through Word.
                string source = Path.Combine(dir, "memo.txt");
                File.WriteAllText(source, "Quarterly memo");

                IExportAsFixedFormat export = new ExportAsFixedFormat();
                string pdf = export.ConvertDocument(source, "PDF");

                Assert.Equal(Path.ChangeExtension(source, ".PDF"), pdf);
                string written = File.ReadAllText(pdf);
                Assert.StartsWith("%PDF", written);
                Assert.Contains("Quarterly memo", written);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ExportOptionsSavedWithOpenAfterExportOffAreLoadedOff()
        {
            try
            {
                // The options dialogs save with Persist on OK and read back with Load when shown again.
                var saved = new ExportWordParameters();
                saved.OpenAfterExport = false;
                Call(saved, "Persist");

                var loaded = new ExportWordParameters();
                Call(loaded, "Load");

                Assert.False(loaded.OpenAfterExport);
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Jaldenex\WorkSite\8.0\lanleBex\ExportAsFixedFormat", false);
            }
        }

        private static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, null);
        }
    }
}
