using System;
using System.Linq;
using System.Windows.Forms;
using weldaVo.Work.SPM;

namespace weldaVo.Work.SPM.Tests
{
    /// <summary>
    /// Does what the editor page does once the dialog shows it (no page runs under Mono): it reads
    /// window.external (the dialog's WebBrowser.ObjectForScripting) and answers through it.
    /// </summary>
    internal sealed class EditorPage : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 100 };
        private readonly Func<IObjectForScripting, object> _answer;

        /// <summary>The InputParameters the page read.</summary>
        public string Input { get; private set; }

        /// <summary>answer: the OutputParameters to set, or null to close the window without a result.</summary>
        public EditorPage(Func<IObjectForScripting, object> answer)
        {
            _answer = answer;
            _timer.Tick += OnTick;
            _timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            SPMEditorDialog dialog = Application.OpenForms.OfType<SPMEditorDialog>().FirstOrDefault();
            if (dialog == null || !dialog.Visible)
                return;
            _timer.Stop();
            WebBrowser browser = dialog.Controls.OfType<WebBrowser>().Single();
            IObjectForScripting external = (IObjectForScripting)browser.ObjectForScripting;
            Input = external.InputParameters;
            external.Logger().Debug("page loaded");
            object output = _answer(external);
            if (output != null)
                external.OutputParameters = output;
            else
                dialog.Close();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
