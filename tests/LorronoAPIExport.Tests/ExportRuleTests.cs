using System;
using System.IO;
using System.Linq;
using System.Text;
using Lorrono.API.Export;
using Xunit;

namespace LorronoAPIExport.Tests
{
    /// <summary>The rules the export jobs rest on: input checks, options, callbacks, sessions, INI files.</summary>
    public class ExportRuleTests : IDisposable
    {
        private readonly ExportJobTests m_files = new ExportJobTests();
        private string Dir { get { return m_files.Dir; } }

        public void Dispose()
        {
            m_files.Dispose();
        }

        private class Callbacks : IContinueCallback, IGetAnchorCallback, IGetAuxOutputCallback, IUserCBCallback
        {
            public bool Continue = true;
            public string Anchor;
            public string AuxDir;
            public bool ContinueCallback(ICallingContext cc, int nPercentComplete) { return Continue; }
            public byte[] GetAnchorCallback(ICallingContext cc, int nAnchorType, int nAnchorMax, byte[] sMarkup)
            {
                return Anchor == null ? null : Encoding.ASCII.GetBytes(Anchor);
            }
            public string GetAuxOutputCallback(ICallingContext cc, int nAnchorType, string sAnchor) { return AuxDir; }
            public byte[] UserCBCallback(ICallingContext cc, string sUserCBid) { return Encoding.ASCII.GetBytes("<!--" + sUserCBid + "-->"); }
        }

        private static string ToHtml(HtmlExport export, string text)
        {
            MemoryStream output = new MemoryStream();
            export.Convert(ExportJobTests.Utf8(text), output);
            return Encoding.UTF8.GetString(output.ToArray());
        }

        [Fact]
        public void MissingInputFileIsRejected()
        {
            using (HtmlExport export = new HtmlExport())
            {
                Assert.Throws<ExportException>(() => export.SetInputSource(Path.Combine(Dir, "none.txt")));
                ExportException ex = Assert.Throws<ExportException>(() => export.ConvertTo(new MemoryStream()));
                Assert.Equal(ErrorCode.KVERR_badInputStream, ex.ErrorCode);
            }
        }

        [Fact]
        public void ConfigOptionMustBeKnownTypeAndOnOff()
        {
            using (XmlExport export = new XmlExport())
            {
                Assert.Throws<ExportException>(() => export.SetConfigOption(new ConfigOption(0x4000000, 1)));
                Assert.Throws<ExportException>(() => export.SetConfigOption(new ConfigOption(XmlExport.KVCFG_SUPPRESSIMAGES, 2)));
                export.SetConfigOption(new ConfigOption(XmlExport.KVCFG_SUPPRESSIMAGES, 1));
                Assert.Equal(1, export.GetConfigOption(XmlExport.KVCFG_SUPPRESSIMAGES).ConfigOptionValue);
                MemoryStream output = new MemoryStream();
                export.Convert(ExportJobTests.Utf8("x"), output);
                Assert.True(output.Length > 0);
            }
        }

        [Fact]
        public void PdfLogicalOrderTakesRightToLeftAndAutoModes()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.SetConfigOption(new ConfigOption(Export.KVCFG_LOGICALPDF, Export.PDF_LOGICAL_ORDER_RTL));
                export.SetConfigOption(new ConfigOption(Export.KVCFG_LOGICALPDF, Export.PDF_LOGICAL_ORDER_AUTO));
                Assert.Equal(Export.PDF_LOGICAL_ORDER_AUTO, export.GetConfigOption(Export.KVCFG_LOGICALPDF).ConfigOptionValue);
                Assert.Contains("<p>See you</p>", ToHtml(export, "Memo\nSee you\n"));
            }
        }

        [Fact]
        public void CancelledByContinueCallback()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.ContinueCallback = new Callbacks { Continue = false };
                ExportException ex = Assert.Throws<ExportException>(() => ToHtml(export, "a\nb"));
                Assert.Equal(ErrorCode.KVERR_processCancelled, ex.ErrorCode);
            }
        }

        [Fact]
        public void AnchorIsCutToTheEngineBuffer()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.GetAnchorCallback = new Callbacks { Anchor = new string('a', 100) };
                string html = ToHtml(export, "Heading\nbody");
                // the engine offers 64 bytes: 63 are copied and the terminator goes last
                Assert.Contains("<h1><a name=\"" + new string('a', 63) + "\"></a>Heading</h1>", html);
            }
        }

        [Fact]
        public void StyleSheetGoesToAuxiliaryOutputInsideItsDirectory()
        {
            string aux = Path.Combine(Dir, "aux");
            Directory.CreateDirectory(aux);
            using (HtmlExport export = new HtmlExport())
            {
                Callbacks cb = new Callbacks { Anchor = "memo.css", AuxDir = aux };
                export.GetAnchorCallback = cb;
                export.GetAuxOutputCallback = cb;
                export.OptionInfo = new HtmlOptionInfo { StyleSheetType = HTMLStyleSheetType.CSS_TOFILE };

                string html = ToHtml(export, "T\nx");
                Assert.Contains("href=\"memo.css\"", html);
                Assert.Contains("p {", File.ReadAllText(Path.Combine(aux, "memo.css")));
                Assert.Contains("memo.css", export.GetConvertFileList());

                // an anchor that leaves the application's directory gets no file
                cb.Anchor = "../escape.css";
                html = ToHtml(export, "T\nx");
                Assert.False(File.Exists(Path.Combine(Dir, "escape.css")));
                Assert.DoesNotContain("href=\"../escape.css\"", html);
            }
        }

        [Fact]
        public void UserCallbackWritesIntoTheOutputStream()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.UserCBCallback = new Callbacks();
                Assert.Contains("<body>\n<!--body-start--><h1>", ToHtml(export, "T\nx"));
            }
        }

        [Fact]
        public void ExternalStyleSheetIsReferencedByFileName()
        {
            using (XmlExport export = new XmlExport())
            {
                export.ExternalStyleFile = "styles/site/report.css";
                MemoryStream output = new MemoryStream();
                export.Convert(ExportJobTests.Utf8("x"), output);
                Assert.Contains("<?xml-stylesheet type=\"text/css\" href=\"report.css\"?>", Encoding.UTF8.GetString(output.ToArray()));
            }
        }

        [Fact]
        public void HighlightWrapsTerms()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.Highlight = new HtmlHighlight { Terms = new[] { "cost" }, MarkupStart = "<mark>", MarkupEnd = "</mark>" };
                Assert.Contains("<p>Low <mark>Cost</mark>s</p>", ToHtml(export, "T\nLow Costs"));
            }
        }

        [Fact]
        public void IniFileSetsTemplateAndStyleMapping()
        {
            string ini = Path.Combine(Dir, "export.ini");
            File.WriteAllLines(ini, new[]
            {
                "[KVHTMLTemplateEx]",
                "szMainTop=<div class=\"doc\">",
                "szMainBottom=</div>",
                "[KVStyle]",
                "NumStyles=1",
                "StyleName=Normal",
                "MarkUpStart=<span>",
                "MarkUpEnd=</span>",
                "Flags=KVSTYLE_PRE",
            });
            using (HtmlExport export = new HtmlExport())
            {
                export.IniFileName = ini;
                Assert.Equal("<div class=\"doc\">", export.TemplateInfo.MainTop);
                Assert.Equal((int)StyleMapping.KVSTYLEVALUE.KVSTYLEVALUE_PRE, export.StyleMapping[0].ProcessFlag);
                string html = ToHtml(export, "T\nx");
                Assert.StartsWith("<div class=\"doc\">", html);
                Assert.Contains("<span>x</span>", html);
                Assert.EndsWith("</div>", html);
            }
        }

        [Fact]
        public void SessionConvertsTheInputItWasStartedWith()
        {
            using (XmlExport export = new XmlExport())
            {
                export.SetInputSource(ExportJobTests.Utf8("Session input"));
                Assert.True(export.StartOOPSession() > 0);
                MemoryStream output = new MemoryStream();
                export.ConvertTo(output);
                export.EndOOPSession(false);
                Assert.Contains(">Session input</heading>", Encoding.UTF8.GetString(output.ToArray()));
                Assert.Throws<ExportException>(() => export.EndOOPSession(false));
            }
        }

        [Fact]
        public void ExtractFromStreamToStreamAndReadMetadata()
        {
            using (XmlExport export = new XmlExport())
            {
                long doc = export.ExtractOpenDocument(ExportJobTests.Utf8("plain body"), null);
                MemoryStream sub = new MemoryStream();
                ExtractSubFileExtractInfo info = export.ExtractSubFile(doc, 0, new ExtractSubFileExtractConfig { OutputStream = sub });
                Assert.False(info.FileCreated);
                Assert.Equal("plain body", Encoding.UTF8.GetString(sub.ToArray()));

                ExtractSubFileMetadata meta = export.ExtractGetSubFileMetadata(doc, 0, new[] { "FileName" },
                    new ExtractSubFileMetaConfig { TargetCharset = Charset.KVCS_UNICODE });
                Assert.Equal("document.txt", meta.MetaInfos.Single().Data);

                Assert.Throws<ExportException>(() => export.ExtractGetSubFileInfo(doc, 1));
                export.ExtractCloseDocument(doc);
            }
        }

        [Fact]
        public void SummaryOfUnsupportedInputIsEmpty()
        {
            using (HtmlExport export = new HtmlExport())
            {
                export.SetInputSource(new MemoryStream(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A }));
                Assert.Empty(export.GetSummaryInfo());
                Assert.Equal(DocumentFormat.Png, export.GetAutoDetectInfo().DocFormat);
            }
        }
    }
}
