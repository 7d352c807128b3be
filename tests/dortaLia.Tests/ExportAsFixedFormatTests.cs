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
    }
}
