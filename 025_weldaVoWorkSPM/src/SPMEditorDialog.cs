using System;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Newtonsoft.Json;

namespace weldaVo.Work.SPM
{
    public delegate void SPMDialogEventHandler(SPMDialogEventArgs e);

    /// <summary>
    /// Hosts the SPM editor page (the host URL from the context items) in a WebBrowser whose
    /// window.external is an ObjectForScripting: the page reads InputParameters, and setting
    /// OutputParameters closes the dialog. The returned action decides between OnOK and OnCancel.
    /// </summary>
    public class SPMEditorDialog : Form
    {
        public event SPMDialogEventHandler OnOK;
        public event SPMDialogEventHandler OnCancel;

        private readonly WebBrowser webBrowser;
        private readonly ObjectForScripting _objectForScripting = new ObjectForScripting();
        private string _hostURL = string.Empty;

        public SPMEditorDialog()
        {
            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.ObjectForScripting = _objectForScripting;
            Controls.Add(webBrowser);
            Text = "SPM Editor";
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            _objectForScripting.CloseRequestHandler += OnCloseRequest;
        }

        /// <summary>
        /// Takes the page address and the profile and security input from the context items; false
        /// when there is no page to show.
        /// </summary>
        public bool Initialize(ContextItems contextItems)
        {
            Log.Debug("Enter", "SPMEditorDialog.Initialize");
            _hostURL = Convert.ToString(contextItems.Item(Constants.HostURL));
            _objectForScripting.InputParameters = JsonConvert.SerializeObject(InputParameters.Get(contextItems));
            Log.Debug("Exit", "SPMEditorDialog.Initialize");
            return !string.IsNullOrEmpty(_hostURL);
        }

        /// <summary>
        /// Shows the page modally; when it closes, hands its OutputParameters to OnOK (action Save)
        /// or OnCancel (anything else, also a window closed without a result).
        /// </summary>
        public void ShowEditorDialog()
        {
            webBrowser.Navigate(_hostURL);
            ShowDialog();

            OutputParameters output = new OutputParameters(Convert.ToString(_objectForScripting.OutputParameters));
            SPMDialogEventArgs e = new SPMDialogEventArgs();
            e.NewUserTrustees = output.NewUserTrustees;
            e.NewGroupTrustees = output.NewGroupTrustees;
            e.DefaultSecurity = output.default_security;
            if (string.Equals(output.action, Constants.Save, StringComparison.OrdinalIgnoreCase))
            {
                if (OnOK != null)
                    OnOK(e);
            }
            else if (OnCancel != null)
                OnCancel(e);
        }

        private void OnCloseRequest(object source, EventArgs e)
        {
            Close();
        }
    }
}
