using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LNDViewer.Tests
{
    public class ViewerTests
    {
        static string Dxl(string name, string ns, string subject)
        {
            string dir = Path.Combine(Path.GetTempPath(), "lndviewtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name + "_" + Guid.NewGuid().ToString("N") + ".dxl");
            File.WriteAllText(path,
                "<?xml version='1.0' encoding='utf-8'?>\n<!DOCTYPE document SYSTEM 'xmlschemas/domino_8_5_3.dtd'>\n" +
                "<document xmlns='" + ns + "' form='Memo'>\n" +
                "<item name='Subject'><text>" + subject + "</text></item>\n" +
                "<item name='From'><text>CN=Alice Smith/O=Acme</text></item>\n" +
                "<item name='SendTo'><textlist><text>bob@example.com</text></textlist></item>\n" +
                "<item name='Body'><richtext><par><run><font/>Body of " + subject + "</run></par></richtext></item>\n" +
                "</document>\n");
            return path;
        }

        static LNDViewForm[] Viewers()
        {
            return Application.OpenForms.OfType<LNDViewForm>().ToArray();
        }

        static string TempHtml(string dxl)
        {
            // The viewer works on a copy in <temp>/imanem and writes the page beside it.
            return Path.ChangeExtension(Path.Combine(Path.GetTempPath(), "imanem", Path.GetFileName(dxl)), "html");
        }

        static object PrintHandler(LNDViewForm form)
        {
            var browser = (WebBrowser)typeof(LNDViewForm).GetField("viewBrowser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Mono keeps the DocumentCompleted subscribers in a private field of that name.
            return typeof(WebBrowser).GetField("DocumentCompleted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
        }

        [Fact]
        public void OpensOneViewerPerFileAndClosesWhenTheyClose()
        {
            string a = Dxl("a", "http://www.lotus.com/dxl", "First mail");
            string b = Dxl("b", "http://www.lotus.com/dxl", "Second mail");
            var host = new LNDViewerFormMain(new[] { a, b, Path.Combine(Path.GetTempPath(), "no_such_file.dxl") });
            host.Show();
            try
            {
                var viewers = Viewers();
                Assert.Equal(2, viewers.Length);
                Assert.Contains(viewers, v => v.Text == "(LND) Lotus Notification Delivery (First mail)");
                Assert.Contains(viewers, v => v.Text == "(LND) Lotus Notification Delivery (Second mail)");
                Assert.Contains("Body of First mail", File.ReadAllText(TempHtml(a)));
                Assert.All(viewers, v => Assert.Null(PrintHandler(v)));

                foreach (var v in viewers) v.Close();
                Assert.False(File.Exists(TempHtml(a)));
                Assert.True(host.IsDisposed);
            }
            finally
            {
                foreach (var v in Viewers()) v.Dispose();
                host.Dispose();
            }
        }

        [Fact]
        public void NonDxlFileShowsErrorPageAndMissingFileOpensNothing()
        {
            string other = Dxl("other", "urn:not-dxl", "Not a mail");
            var host = new LNDViewerFormMain(new[] { other });
            host.Show();
            try
            {
                var viewer = Assert.Single(Viewers());
                Assert.Equal("(LND) Lotus Notification Delivery", viewer.Text);
                Assert.Contains("Error: </font><font color='#000000'>Error reading", File.ReadAllText(TempHtml(other)));
                viewer.Close();
            }
            finally
            {
                foreach (var v in Viewers()) v.Dispose();
                host.Dispose();
            }

            var empty = new LNDViewerFormMain(new[] { Path.Combine(Path.GetTempPath(), "no_such_file.dxl") });
            empty.Show();
            Assert.Empty(Viewers());
            Assert.True(empty.IsDisposed);
        }

        [Fact]
        public void PrintSwitchAttachesThePrintHandler()
        {
            string a = Dxl("p", "http://www.lotus.com/dxl", "Print me");
            var host = new LNDViewerFormMain(new[] { "/P", a });
            host.Show();
            try
            {
                var viewer = Assert.Single(Viewers());
                Assert.NotNull(PrintHandler(viewer));
                viewer.Close();
            }
            finally
            {
                foreach (var v in Viewers()) v.Dispose();
                host.Dispose();
            }
        }
    }
}
