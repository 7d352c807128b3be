/*
 * Shows a preferences dialog with eleven page names in a list and, beside it, the page control
 * that matches the selected name. The constructor works out the help file path from the install
 * language and install root. Load fills the list, places the pages in _controls in the same order,
 * and gives each page the session before it loads its values; a selection change then swaps the
 * visible page. OK makes every page apply its changes and records whether the query builder page
 * changed, while Cancel applies nothing.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jaldenex.Worksite.Search;

namespace Jaldenex.Worksite.Windows
{
    public class WSPreferencesForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so it is shared by all instances: it is true from Load until FormClosed.
        /// </summary>
        public static bool bInvoked;
        private Com.Jaldenex.WorkSite.weldaVo.IManSession _session;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.ListBox listBox;
        private GeneralUserControl generalUserControl;
        private QBUserControl qbUserControl;
        private ESUserControl esUserControl;
        private DocUserControl docUserControl;
        private MinerGeneralControl minerGeneralControl;
        private WspaceUserControl wspaceUserControl;
        private EmailUserControl emailUserControl;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private ESDocMetadataUserControl esDocMetadataUserControl;
        private ESEmailMetadataControl esEmailMetadataControl;
        private ESEmailMiniProfile esEmailMiniProfile;
        private ESDocMiniProfile esDocMiniProfile;

        /// <summary>
        /// Indexed by list position: _controls[i] is the page for listBox item i. The fill order in
        /// Load must match the order the names are added, and a slot left null makes the loops in
        /// Load and buttonOK_Click throw.
        /// </summary>
        Control[] _controls = new Control[11];

        /// <summary>
        /// Returns 0 for a locale name it does not recognise, which the constructor checks before
        /// using the result.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, UInt32 dwFlags);

        public WSPreferencesForm(Com.Jaldenex.WorkSite.weldaVo.IManSession session)
        {
            _session = session;

            InitializeComponent();

            //Set help location
            string installPath = string.Empty;
            string installLanguage = GetLanguageValueAndInstallPath(ref installPath);
            // The UI culture is used only when the lookup returns null; an empty result stays
            // empty.
            string lang = installLanguage?.ToLower() ?? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            helpProvider1.HelpNamespace = System.IO.Path.Combine(installPath, "WorkSite_Express_Search_Help.chm");
            // For a non-English language with identifier N, the help path becomes installPath\N\
            // plus the help file name. English or an unknown name keeps the file directly under
            // installPath.
            if (lang.ToLower() != "en")
            {
                int lcid = LocaleNameToLCID(lang, 0);
                if (lcid > 0)
                {
                    helpProvider1.HelpNamespace = System.IO.Path.Combine(installPath, lcid.ToString());
                    helpProvider1.HelpNamespace = System.IO.Path.Combine(helpProvider1.HelpNamespace, "WorkSite_Express_Search_Help.chm");
                }
            }
            helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
        }

        /// <summary>
        /// Load casts this to int and uses it as the list index, so it must lie in 0 to 10 and
        /// follow the list order.
        /// </summary>
        public OptionEnum DefaultSelectedOption
        {
            get { return _option; }
            set { _option = value; }
        }

        /// <summary>
        /// Set only by buttonOK_Click, from the query builder page's Changed flag, which is read
        /// after that page has applied its changes.
        /// </summary>
        public bool QBChanged
        {
            get;
            private set;
        }

        private OptionEnum _option;

        /// <summary>
        /// Also runs when Load sets SelectedIndex; _controls is already filled by then.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;

            // hide all controls first
            foreach (Control ctrl in _controls)
                ctrl.Visible = false;

            // show the selected control
            _controls[listBox.SelectedIndex].Visible = true;

            // update groupbox title
            groupBox.Text = listBox.SelectedItem.ToString();

            updateHelpTopic();
        }

        /// <summary>
        /// The list and _controls are filled before SelectedIndex is set, because setting it raises
        /// listBox_SelectedIndexChanged, which indexes _controls. Each page gets the session before
        /// its LoadControl call.
        /// </summary>
        private void WSPreferencesForm_Load(object sender, EventArgs e)
        {
            this.Text = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_FORMCAPTION;
            listBox.Items.Clear();
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_GENERAL);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_EXPRESSSEARCH);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_DOCMETADATA);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_EMAILMETADATA);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_DOCMINIPROFILE);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_EMAILMINIPROFILE);

            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_MINER);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_DOCVIEW);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_EMAILVIEW);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_WORKSPACEVIEW);
            listBox.Items.Add(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_PREF_QUERYBUILDER);

            buttonOK.Text = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_BUTTON_OK;
            buttonCancel.Text = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_BUTTON_CANCEL;
            buttonHelp.Text = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_BUTTON_HELP;

            bInvoked = true;

            int controlIndex = 0;
            _controls[controlIndex++] = generalUserControl;
            _controls[controlIndex++] = esUserControl;
            _controls[controlIndex++] = esDocMetadataUserControl;
            _controls[controlIndex++] = esEmailMetadataControl;
            _controls[controlIndex++] = esDocMiniProfile;
            _controls[controlIndex++] = esEmailMiniProfile;
            _controls[controlIndex++] = minerGeneralControl;
            _controls[controlIndex++] = docUserControl;
            _controls[controlIndex++] = emailUserControl;
            _controls[controlIndex++] = wspaceUserControl;
            _controls[controlIndex++] = qbUserControl;
            foreach (Control ctrl in _controls)
            {
                // Every page must implement ISearchPreference, or this cast throws.
                ISearchPreference search = (ISearchPreference)ctrl;

                search.SetCurrentSession(_session);

                search.LoadControl();
            }

            listBox.Focus();
            listBox.SelectedIndex = (int)_option;
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK. Pages apply their changes in
        /// _controls order, and an exception from one leaves the later ones unapplied.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            QBUserControl qbcon;

            foreach (Control ctrl in _controls)
            {
                ISearchPreference search = (ISearchPreference)ctrl;

                search.ApplyChanges();

                qbcon = (search as QBUserControl);
                if (qbcon != null)
                {
                    QBChanged = qbcon.Changed;
                }
            }
        }

        /// <summary>
        /// Every page shares this one keyword, so switching pages leaves the help topic unchanged.
        /// </summary>
        private void updateHelpTopic()
        {
            helpProvider1.SetHelpKeyword(this, "7586854.html");
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.Topic, helpProvider1.GetHelpKeyword(this));
        }

        private void WSPreferencesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            bInvoked = false;
        }

        /// <summary>
        /// installPath always comes from InstallRootPath of a new ReadRegCustomClass. The language
        /// comes from the current user's registry key, or from that object when the key or value is
        /// missing, empty or not a string.
        /// </summary>
        private static string GetLanguageValueAndInstallPath(ref string installPath)
        {
            string installLanguage = string.Empty;

            Microsoft.Win32.RegistryKey RegKey8 = null;

            RegKey8 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Common\\");
            if (RegKey8 != null)
            {
                object objLanguage = RegKey8.GetValue("InstallLanguage");
                if (objLanguage != null)
                {
                    installLanguage = objLanguage as string;
                }
            }
            RenreDex.ReadRegCustomClass Reg = new RenreDex.ReadRegCustomClass();
            if (Reg != null)
            {
                installPath = Reg.InstallRootPath;
                if (string.IsNullOrEmpty(installLanguage))
                {
                    installLanguage = Reg.QueryStringValue("Common\\InstallRoot\\InstallLanguage", null);
                }
            }
            return installLanguage;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and docking come from the form's resources, and Load replaces the
        /// texts. OK and Cancel carry DialogResult values and are the form's Accept and Cancel
        /// buttons, so Enter and Escape close the dialog in the same ways.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSPreferencesForm));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.listBox = new System.Windows.Forms.ListBox();
            this.panelRight = new System.Windows.Forms.Panel();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.esEmailMiniProfile = new ESEmailMiniProfile();
            this.esDocMiniProfile = new ESDocMiniProfile();
            this.esEmailMetadataControl = new ESEmailMetadataControl();
            this.esDocMetadataUserControl = new ESDocMetadataUserControl();
            this.esUserControl = new ESUserControl();
            this.generalUserControl = new GeneralUserControl();
            this.minerGeneralControl = new MinerGeneralControl();
            this.wspaceUserControl = new WspaceUserControl();
            this.emailUserControl = new EmailUserControl();
            this.docUserControl = new DocUserControl();
            this.qbUserControl = new QBUserControl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.panelBottom.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonHelp);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.listBox);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // listBox
            // 
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.groupBox);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.esEmailMiniProfile);
            this.groupBox.Controls.Add(this.esDocMiniProfile);
            this.groupBox.Controls.Add(this.esEmailMetadataControl);
            this.groupBox.Controls.Add(this.esDocMetadataUserControl);
            this.groupBox.Controls.Add(this.esUserControl);
            this.groupBox.Controls.Add(this.generalUserControl);
            this.groupBox.Controls.Add(this.minerGeneralControl);
            this.groupBox.Controls.Add(this.wspaceUserControl);
            this.groupBox.Controls.Add(this.emailUserControl);
            this.groupBox.Controls.Add(this.docUserControl);
            this.groupBox.Controls.Add(this.qbUserControl);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // esEmailMiniProfile
            // 
            resources.ApplyResources(this.esEmailMiniProfile, "esEmailMiniProfile");
            ((Control)this.esEmailMiniProfile).Name = "esEmailMiniProfile";
            // 
            // esDocMiniProfile
            // 
            resources.ApplyResources(this.esDocMiniProfile, "esDocMiniProfile");
            ((Control)this.esDocMiniProfile).Name = "esDocMiniProfile";
            // 
            // esEmailMetadataControl
            // 
            resources.ApplyResources(this.esEmailMetadataControl, "esEmailMetadataControl");
            ((Control)this.esEmailMetadataControl).Name = "esEmailMetadataControl";
            // 
            // esDocMetadataUserControl
            // 
            resources.ApplyResources(this.esDocMetadataUserControl, "esDocMetadataUserControl");
            ((Control)this.esDocMetadataUserControl).Name = "esDocMetadataUserControl";
            // 
            // esUserControl
            // 
            resources.ApplyResources(this.esUserControl, "esUserControl");
            ((Control)this.esUserControl).Name = "esUserControl";
            // 
            // generalUserControl
            // 
            resources.ApplyResources(this.generalUserControl, "generalUserControl");
            ((Control)this.generalUserControl).Name = "generalUserControl";
            // 
            // minerGeneralControl
            // 
            resources.ApplyResources(this.minerGeneralControl, "minerGeneralControl");
            ((Control)this.minerGeneralControl).Name = "minerGeneralControl";
            // 
            // wspaceUserControl
            // 
            resources.ApplyResources(this.wspaceUserControl, "wspaceUserControl");
            ((Control)this.wspaceUserControl).Name = "wspaceUserControl";
            // 
            // emailUserControl
            // 
            resources.ApplyResources(this.emailUserControl, "emailUserControl");
            ((Control)this.emailUserControl).Name = "emailUserControl";
            // 
            // docUserControl
            // 
            resources.ApplyResources(this.docUserControl, "docUserControl");
            ((Control)this.docUserControl).Name = "docUserControl";
            // 
            // qbUserControl
            // 
            resources.ApplyResources(this.qbUserControl, "qbUserControl");
            ((Control)this.qbUserControl).Name = "qbUserControl";
            // 
            // WSPreferencesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSPreferencesForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSPreferencesForm_FormClosed);
            this.Load += new System.EventHandler(this.WSPreferencesForm_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
