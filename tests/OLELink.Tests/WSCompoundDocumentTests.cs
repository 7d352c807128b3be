using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Jaldenex.Worksite.Common.OLELink;
using W = DocumentFormat.OpenXml.Wordprocessing;
using S = DocumentFormat.OpenXml.Spreadsheet;
using P = DocumentFormat.OpenXml.Presentation;
using Xunit;

namespace OLELink.Tests
{
    public class WSCompoundDocumentTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "olelink-" + Guid.NewGuid().ToString("N"));

        public WSCompoundDocumentTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        private string MakeDocx()
        {
            string path = Path.Combine(_dir, "doc.docx");
            using (var d = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                d.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("text")))));
            }
            return path;
        }

        private string MakeXlsx()
        {
            string path = Path.Combine(_dir, "book.xlsx");
            using (var d = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                d.AddWorkbookPart().Workbook = new S.Workbook(new S.Sheets());
            }
            return path;
        }

        private string MakePptx()
        {
            string path = Path.Combine(_dir, "deck.pptx");
            using (var d = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                d.AddPresentationPart().Presentation = new P.Presentation();
            }
            return path;
        }

        private static WSCompoundDocument Write(string path, string stream, params string[] locationIdVersion)
        {
            var doc = new WSCompoundDocument();
            doc.Open(path, true);
            doc.WorkSiteLinks.Clear();
            for (int i = 0; i < locationIdVersion.Length; i += 3)
                doc.WorkSiteLinks.Add(locationIdVersion[i], locationIdVersion[i + 1], locationIdVersion[i + 2] == "Y");
            doc.Stream = stream;
            doc.Close();
            return doc;
        }

        private static WSCompoundDocument Read(string path)
        {
            var doc = new WSCompoundDocument();
            doc.Open(path, false);
            doc.Close();
            return doc;
        }

        [Fact]
        public void Docx_links_and_link_stream_written_then_read_back()
        {
            string path = MakeDocx();
            Write(path, "stream-data", "!nrtdms:0:!session:SRV:!database:DB:!document:12,1:", "12", "Y",
                                       "C:\\other.xlsx", "13", "N");

            var doc = Read(path);

            Assert.Equal(FileFormat.Word, doc.FileFormat);
            Assert.True(doc.OpenXMLPackage);
            Assert.Equal("stream-data", doc.Stream);
            Assert.Equal(2, doc.WorkSiteLinks.Count);
            IWSLink first = doc.WorkSiteLinks.ItemByIndex(0);
            Assert.Equal("!nrtdms:0:!session:SRV:!database:DB:!document:12,1:", first.Location);
            Assert.Equal("12", first.ID);
            Assert.True(first.Version);
            IWSLink second = doc.WorkSiteLinks.ItemByIndex(1);
            Assert.Equal("C:\\other.xlsx", second.Location);
            Assert.False(second.Version);
        }

        [Fact]
        public void Link_to_a_path_with_an_apostrophe_and_ampersand_is_read_back()
        {
            string path = MakeDocx();
            Write(path, "s", "C:\\Q1 & Q2\\O'Brien.xlsx", "14", "Y");

            var doc = Read(path);

            Assert.Equal("s", doc.Stream);
            Assert.Equal("C:\\Q1 & Q2\\O'Brien.xlsx", doc.WorkSiteLinks.ItemByIndex(0).Location);
        }
    

        [Theory]
        [InlineData("xlsx", FileFormat.Excel)]
        [InlineData("pptx", FileFormat.PPT)]
        public void Workbook_and_presentation_keep_links_on_their_main_part(string kind, FileFormat expected)
        {
            string path = kind == "xlsx" ? MakeXlsx() : MakePptx();
            Write(path, "s", "loc", "7", "Y");

            var doc = Read(path);

            Assert.Equal(expected, doc.FileFormat);
            Assert.Equal("s", doc.Stream);
            Assert.Equal("7", doc.WorkSiteLinks.ItemByIndex(0).ID);
        }

        [Fact]
        public void A_file_that_is_no_open_xml_package_stays_unknown()
        {
            string path = Path.Combine(_dir, "plain.doc");
            File.WriteAllText(path, "not a package");

            // Read-only: under Mono a read-write open of a non-package rewrites it as an empty package.
            var doc = Read(path);

            Assert.Equal(FileFormat.Unknown, doc.FileFormat);
            Assert.False(doc.OpenXMLPackage);
            Assert.Equal(0, doc.WorkSiteLinks.Count);
            Assert.Null(doc.Stream);
        }

        [Fact]
        public void Rewriting_replaces_the_links_part_and_emptying_removes_it()
        {
            string path = MakeDocx();
            Write(path, "first", "a", "1", "Y");
            Write(path, null, "b", "2", "Y");
            using (var d = WordprocessingDocument.Open(path, false))
                Assert.Single(d.MainDocumentPart.CustomXmlParts);
            var doc = Read(path);
            Assert.Null(doc.Stream);
            Assert.Equal("b", doc.WorkSiteLinks.ItemByIndex(0).Location);
            Assert.Equal(1, doc.WorkSiteLinks.Count);

            doc = new WSCompoundDocument();
            doc.Open(path, true);
            doc.WorkSiteLinks.Clear();
            doc.Close();

            using (var d = WordprocessingDocument.Open(path, false))
                Assert.Empty(d.MainDocumentPart.CustomXmlParts);
        }

        [Fact]
        public void Plain_form_part_is_read_only_exact_N_means_no_version_and_is_cleaned_up_on_write()
        {
            string path = MakeDocx();
            using (var d = WordprocessingDocument.Open(path, true))
            {
                var part = d.MainDocumentPart.AddNewPart<CustomXmlPart>("application/xml", "otherId");
                using (var w = new StreamWriter(part.GetStream()))
                    w.Write("<links><link location='x' id='1' version='N'/><link location='y' id='2' version='n'/><linkstream>old</linkstream></links>");
            }

            // Not under the links relationship id: reading finds nothing.
            Assert.Equal(0, Read(path).WorkSiteLinks.Count);

            using (var d = WordprocessingDocument.Open(path, true))
            {
                var part = d.MainDocumentPart.AddNewPart<CustomXmlPart>("application/xml", "Com.Jaldenex.Worksite.OLELink.WorksiteLinks");
                using (var w = new StreamWriter(part.GetStream()))
                    w.Write("<links><link location='x' id='1' version='N'/><link location='y' id='2' version='n'/><linkstream>old</linkstream></links>");
            }

            var doc = new WSCompoundDocument();
            doc.Open(path, true);
            Assert.Equal("old", doc.Stream);
            Assert.False(doc.WorkSiteLinks.ItemByIndex(0).Version);
            Assert.True(doc.WorkSiteLinks.ItemByIndex(1).Version);
            doc.Close();

            using (var d = WordprocessingDocument.Open(path, false))
                Assert.Single(d.MainDocumentPart.CustomXmlParts);
        }

        [Fact]
        public void Read_only_open_saves_nothing_and_reopening_does_not_append()
        {
            string path = MakeDocx();
            Write(path, null, "a", "1", "Y");

            var doc = new WSCompoundDocument();
            doc.Open(path, false);
            doc.WorkSiteLinks.Add("b", "2", true);
            doc.Close();
            doc.Open(path, false);
            doc.Close();

            Assert.Equal(1, doc.WorkSiteLinks.Count);
        }
    }
}
