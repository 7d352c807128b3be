using System;
using System.IO;
using Xunit;

namespace LNDParser.Tests
{
    public class DxlTests
    {
        [Fact]
        public void ReadsHeaderFieldsAndAttachmentNames()
        {
            string file = SampleDxl.WriteMemo(SampleDxl.NewFolder());
            ILNDParser1 parser = new Dxl();

            Assert.Equal(0, parser.ProcessDXL(file));
            Assert.Equal("Quarterly report", parser.GetSubject());
            Assert.Equal("Alice Smith/Acme", parser.GetFrom());
            // 10:30 at +01:00 is 09:30 UTC, shown in local time.
            Assert.Equal(new DateTime(2024, 1, 2, 9, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString("g"), parser.GetSentTime());
            int count;
            Assert.Equal(new[] { "Bob Jones/Acme", "carol@example.com" }, parser.GetTo(out count));
            Assert.Equal(2, count);
            Assert.Equal(new[] { "Dave Brown/Acme" }, parser.GetCC(out count));
            Assert.Equal(new[] { "report.txt" }, parser.GetAttachmentNames(out count));
            Assert.Equal(1, count);
        }

        [Fact]
        public void GenerateHtmlWritesHeaderBodyAndAttachmentLinks()
        {
            string dir = SampleDxl.NewFolder();
            string file = SampleDxl.WriteMemo(dir);
            var parser = new Dxl();
            Assert.Equal(0, parser.ProcessDXL(file));

            string html = Path.Combine(dir, "out", "memo.html");
            Directory.CreateDirectory(Path.GetDirectoryName(html));
            Assert.Equal(0, parser.GenerateHTML(html));

            string page = File.ReadAllText(html);
            Assert.Contains("<b>Quarterly report</b>", page);
            Assert.Contains("Bob Jones/Acme;carol@example.com", page);
            // The rich-text body goes through the "richtext" XSLT; its line break becomes <br/>.
            Assert.Contains("Hello Bob,<br/>the numbers are attached.", page);
            Assert.Contains("<caption><b>Attachments</b></caption>", page);
            // The attachment is saved beside the page under iman/<dxl name>/ and linked.
            string saved = Path.Combine(dir, "out", "iman", "memo", "report.txt");
            Assert.Equal(SampleDxl.AttachmentText, File.ReadAllText(saved));
            Assert.Contains(">report.txt</a>", page);
        }

        [Fact]
        public void SavesAttachmentByNameAndByIndex()
        {
            string dir = SampleDxl.NewFolder();
            ILNDParser1 parser = new Dxl();
            Assert.Equal(0, parser.ProcessDXL(SampleDxl.WriteMemo(dir)));
            string target = Path.Combine(dir, "saved");

            Assert.Equal(0, parser.GetAttachment("report.txt", "byname.txt", target));
            Assert.Equal(0, parser.GetAttachment("report.txt", 0, "byindex.txt", target));
            Assert.Equal(SampleDxl.AttachmentText, File.ReadAllText(Path.Combine(target, "byname.txt")));
            Assert.Equal(SampleDxl.AttachmentText, File.ReadAllText(Path.Combine(target, "byindex.txt")));

            Assert.Equal(1, parser.GetAttachment("other.txt", "x.txt", target));
            Assert.Equal(80, parser.GetAttachment("report.txt", "byname.txt", target));
        }

        [Fact]
        public void AttachmentNameLeavingTheOutputDirectoryIsRefused()
        {
            string dir = SampleDxl.NewFolder();
            var parser = new Dxl();
            Assert.Equal(0, parser.ProcessDXL(SampleDxl.WriteMemo(dir)));
            string target = Path.Combine(dir, "saved");

            Assert.Equal(1, parser.SaveAttachment("report.txt", "../escaped.txt", target));
            Assert.Equal(1, parser.SaveAttachment("report.txt", 0, "../escaped2.txt", target));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "escaped2.txt")));
        }

        [Fact]
        public void MimeBodyAndEncodedSubjectAreDecoded()
        {
            string dir = SampleDxl.NewFolder();
            string file = SampleDxl.WriteMimeMemo(dir, "Grüße", "Grüße aus Köln\r\nZeile zwei");
            var parser = new Dxl();
            Assert.Equal(0, parser.ProcessDXL(file));
            Assert.Equal("Grüße", parser.GetSubject());

            string html = Path.Combine(dir, "mime.html");
            Assert.Equal(0, parser.GenerateHTML(html));
            string page = File.ReadAllText(html);
            // base64 body decoded as utf-8; line breaks become <br>, spaces non-breaking.
            Assert.Contains("Grüße\u00A0aus\u00A0Köln<br>Zeile\u00A0zwei", page);
        }

        [Fact]
        public void ShortDocumentOpensAndIsLeftIntact()
        {
            // Under 1000 bytes: the DOCTYPE stripping copies the file back over itself.
            string dir = SampleDxl.NewFolder();
            string file = Path.Combine(dir, "short.dxl");
            string text = "<?xml version='1.0' encoding='utf-8'?>\n<document xmlns='http://www.lotus.com/dxl' form='Memo'>" +
                          "<item name='Subject'><text>Short one</text></item></document>\n";
            File.WriteAllText(file, text);
            var parser = new Dxl();

            Assert.Equal(0, parser.ProcessDXL(file));
            Assert.True(parser.IsValid);
            Assert.Equal("Short one", parser.GetSubject());
            Assert.Equal(text, File.ReadAllText(file));
        }
    }
}
