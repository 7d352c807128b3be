using System;
using System.IO;
using System.Linq;
using System.Text;
using Lorrono.API.Export;
using Xunit;

namespace LorronoAPIExport.Tests
{
    /// <summary>One test per job of the export API, through HtmlExport, XmlExport and their Extract calls.</summary>
    public class ExportJobTests : IDisposable
    {
        internal readonly string Dir;
        internal readonly string TextFile;

        public ExportJobTests()
        {
            Dir = Path.Combine(Path.GetTempPath(), "lxexport_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            TextFile = Path.Combine(Dir, "memo.txt");
            File.WriteAllText(TextFile, "Quarterly memo\nSales < costs & \"margin\" fell\n\nSee you\n");
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        internal static MemoryStream Utf8(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s));
        }

        [Fact]
        public void ConvertFileToHtmlFile()
        {
            string outFile = Path.Combine(Dir, "memo.html");
            using (HtmlExport export = new HtmlExport())
            {
                export.Convert(TextFile, outFile);
            }
            string html = File.ReadAllText(outFile);
            Assert.Contains("<title>Quarterly memo</title>", html);
            Assert.Contains("<h1>Quarterly memo</h1>", html);
            Assert.Contains("<p>Sales &lt; costs &amp; &quot;margin&quot; fell</p>", html);
            Assert.Contains("<p>See you</p>", html);
        }

        [Fact]
        public void ConvertHtmlByItsContent()
        {
            MemoryStream output = new MemoryStream();
            using (HtmlExport export = new HtmlExport())
            {
                export.Convert(Utf8("<!DOCTYPE html>\n<html><head><title>Board memo</title><style>p { }</style></head>\n<body><p>Sales &lt; costs &amp;\n  more</p><p>See&nbsp;you</p>\n<table><tr><th>Unit</th><th>Rent</th></tr><tr><td>Unit 9</td><td>1200</td></tr></table><dl><dt>Term</dt><dd>10 years</dd></dl></body></html>"), output);
            }
            string html = Encoding.UTF8.GetString(output.ToArray());
            Assert.Contains("<title>Board memo</title>", html);
            Assert.Contains("<h1>Board memo</h1>", html);
            Assert.Contains("<p>Sales &lt; costs &amp; more</p>", html);
            Assert.Contains("<p>See you</p>", html);
            Assert.Contains("<p>Unit Rent</p>", html);
            Assert.Contains("<p>Unit 9 1200</p>", html);
            Assert.Contains("<p>Term</p>\n<p>10 years</p>", html);
            Assert.DoesNotContain("&lt;p&gt;", html);
            Assert.DoesNotContain("p { }", html);
        }

        [Fact]
        public void ConvertStreamToHtmlStream()
        {
            MemoryStream output = new MemoryStream();
            using (HtmlExport export = new HtmlExport())
            {
                export.Convert(Utf8("Title\na>b"), output);
            }
            string html = Encoding.UTF8.GetString(output.ToArray());
            Assert.Contains("<h1>Title</h1>", html);
            Assert.Contains("<p>a&gt;b</p>", html);
            Assert.EndsWith("</html>\n", html);
        }

        [Fact]
        public void ConvertFileToXmlStream()
        {
            MemoryStream output = new MemoryStream();
            using (XmlExport export = new XmlExport())
            {
                export.Convert(TextFile, output);
            }
            string xml = Encoding.UTF8.GetString(output.ToArray());
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", xml);
            Assert.Contains("<heading level=\"1\">Quarterly memo</heading>", xml);
            Assert.Contains("<p>Sales &lt; costs &amp; &quot;margin&quot; fell</p>", xml);
        }

        [Fact]
        public void ConvertStreamToXmlFile()
        {
            string outFile = Path.Combine(Dir, "out.xml");
            using (XmlExport export = new XmlExport())
            {
                export.Convert(Utf8("It's\n"), outFile);
            }
            Assert.Contains("<heading level=\"1\">It&apos;s</heading>", File.ReadAllText(outFile));
        }

        [Fact]
        public void DetectFormat()
        {
            string pdf = Path.Combine(Dir, "scan.pdf");
            File.WriteAllBytes(pdf, Encoding.ASCII.GetBytes("%PDF-1.7\n%\xE2\xE3\n1 0 obj\n"));
            using (HtmlExport export = new HtmlExport())
            {
                export.SetInputSource(pdf);
                AutoDetectInfo info = export.GetAutoDetectInfo();
                Assert.Equal(DocumentFormat.Pdf, info.DocFormat);
                Assert.Equal(17, info.Version);
                Assert.False(info.IsConvertible);

                export.SetInputSource(Utf8("<?xml version=\"1.0\"?><a/>"));
                Assert.Equal(DocumentFormat.Xml, export.GetAutoDetectInfo().DocFormat);
            }
        }

        [Fact]
        public void ReadSummaryInfo()
        {
            using (XmlExport export = new XmlExport())
            {
                export.SetInputSource(TextFile);
                var summary = export.GetSummaryInfo();
                SummaryInfoElement title = summary.Single(e => e.ElementName == "Title");
                Assert.Equal(SummaryInfoType.KV_String, title.SumInfoType);
                Assert.Equal("Quarterly memo", title.Data);
                Assert.Equal(4, summary.Single(e => e.ElementName == "Lines").DataInt4);
                Assert.Equal(10, summary.Single(e => e.ElementName == "Words").DataInt4);
            }
        }

        [Fact]
        public void OpenForExtractionListAndExtractSubFile()
        {
            using (HtmlExport export = new HtmlExport())
            {
                long doc = export.ExtractOpenDocument(TextFile, new ExtractOpenDocConfig { ExtractDirectory = Dir });
                try
                {
                    ExtractMainFileInfo main = export.ExtractGetMainFileInfo(doc);
                    Assert.Equal(1, main.NumSubFiles);
                    Assert.Equal(DocumentFormat.Text, main.DocFormatInfo.DocFormat);

                    ExtractSubFileInfo sub = export.ExtractGetSubFileInfo(doc, 0);
                    Assert.Equal("memo.txt", sub.FileName);
                    Assert.Equal(new FileInfo(TextFile).Length, sub.SubFileSize);

                    ExtractSubFileExtractInfo extracted = export.ExtractSubFile(doc, 0,
                        new ExtractSubFileExtractConfig { ExtractDirectory = Dir, FilePath = "copy.txt" });
                    Assert.True(extracted.FileCreated);
                    Assert.Equal("copy.txt", extracted.FileName);
                    Assert.Equal(File.ReadAllBytes(TextFile), File.ReadAllBytes(Path.Combine(Dir, "copy.txt")));
                }
                finally
                {
                    export.ExtractCloseDocument(doc);
                }
            }
        }

        [Fact]
        public void UnsupportedInputGivesExportException()
        {
            string zip = Path.Combine(Dir, "bundle.zip");
            File.WriteAllBytes(zip, new byte[] { 0x50, 0x4B, 0x03, 0x04, 0x14, 0x00, 0x00, 0x00 });
            using (HtmlExport export = new HtmlExport())
            {
                ExportException ex = Assert.Throws<ExportException>(() => export.Convert(zip, new MemoryStream()));
                Assert.Equal(ErrorCode.KVERR_FormatNotSupported, ex.ErrorCode);
            }
        }
    }
}
