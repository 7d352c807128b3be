// Stand-in for DotNetBrowser.BrowserView and DotNetBrowser.WinForms (WinFormsBrowserView,
// WinFormsDefaultNetworkDelegate): a control showing the loaded page as plain text, and a network
// delegate that asks the user for credentials.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DotNetBrowser
{
    public interface BrowserView
    {
        Browser Browser { get; }
    }
}

namespace DotNetBrowser.WinForms
{
    public class WinFormsBrowserView : UserControl, BrowserView
    {
        private readonly TextBox _page;

        public WinFormsBrowserView(Browser browser)
        {
            Browser = browser;
            _page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, BackColor = Color.White };
            Controls.Add(_page);
            Browser.DocumentLoaded += Browser_DocumentLoaded;
        }

        public Browser Browser { get; private set; }

        private void Browser_DocumentLoaded(object sender, EventArgs e)
        {
            string html = Browser.HTML ?? "";
            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = System.Net.WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", " "));
            text = Regex.Replace(text, "[ \t]*(\r?\n[ \t]*)+", Environment.NewLine).Trim();
            if (!IsHandleCreated) { _page.Text = text; return; }
            try { BeginInvoke(new Action(() => _page.Text = text)); }
            catch (InvalidOperationException) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Browser.DocumentLoaded -= Browser_DocumentLoaded;
            base.Dispose(disposing);
        }
    }

    public class WinFormsDefaultNetworkDelegate : DefaultNetworkDelegate
    {
        private readonly Control _owner;

        public WinFormsDefaultNetworkDelegate(Control owner)
        {
            _owner = owner;
        }

        /// <summary>Asks for user name and password; true (cancel) when the user declines.</summary>
        public override bool OnAuthRequired(AuthRequiredParams parameters)
        {
            Func<bool> ask = () =>
            {
                using (var form = new Form { Text = parameters.Url, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(320, 110), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
                {
                    var user = new TextBox { Location = new Point(100, 10), Width = 210, Text = parameters.Username ?? "" };
                    var pass = new TextBox { Location = new Point(100, 40), Width = 210, UseSystemPasswordChar = true };
                    var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 75) };
                    var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
                    form.Controls.AddRange(new Control[] { new Label { Text = "User name", Location = new Point(10, 13), AutoSize = true }, user,
                        new Label { Text = "Password", Location = new Point(10, 43), AutoSize = true }, pass, ok, cancel });
                    form.AcceptButton = ok;
                    form.CancelButton = cancel;
                    if (form.ShowDialog(_owner != null && !_owner.IsDisposed ? _owner.FindForm() : null) != DialogResult.OK) return true;
                    parameters.Username = user.Text;
                    parameters.Password = pass.Text;
                    return false;
                }
            };
            if (_owner != null && _owner.IsHandleCreated && _owner.InvokeRequired)
                return (bool)_owner.Invoke(ask);
            return ask();
        }
    }
}
