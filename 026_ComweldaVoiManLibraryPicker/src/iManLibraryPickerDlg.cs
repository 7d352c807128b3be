/*
 * Shows library candidates from an ILibraryPickerData as a two-level checkable tree and mirrors
 * the checked items into a sorted list box. Checking a node writes its state back to that node's
 * data item, gives the same state to every node with the same text, and rebuilds the list from
 * Data.SelectedItems. A toggle switches between manual selection and an automatic mode in which
 * the tree and list are disabled. In automatic mode the refresh icon writes an update request to
 * the settings and starts a timer that polls them until LastUpdateTime changes, then checks the
 * recent libraries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Com.weldaVo.iManLibraryPicker.Properties;

namespace Com.weldaVo.iManLibraryPicker
{
    /// <summary>
    /// This class displays a tree view with possible library candidates that can be selected by end users.
    /// </summary>
    public class iManLibraryPickerDlg : Form
    {
        private Image Loader { get; } = Resources.loader;
        private Image UpdateNow { get; } = Resources.Refresh;
        /// <summary>
        /// The toggle resources are icons, so they are turned into bitmaps once here for use as
        /// PictureBox images.
        /// </summary>
        private Image ToggleOn { get; } = Resources.ToggleOn.ToBitmap();
        private Image ToggleOff { get; } = Resources.ToggleOff.ToBitmap();

        private IContainer components;
        private TreeView treeView;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelLibraries;
        private ListBox listBox;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label labelOn;
        private PictureBox pictureBox;
        private Label labelDate;
        private Timer timer1;
        private PictureBox pictureBoxRefresh;
        private PictureBox pictureBoxLoader;
        private Panel panel1;
        private ToolTip toolTip1;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Root of the data: its Items become top-level nodes, and each of their Items becomes a
        /// child node.
        /// </summary>
        private ILibraryPickerData Data { get; }
        private bool FeatureEnabled { get; }
        /// <summary>
        /// Replaced by the timer once it reads settings with a different LastUpdateTime.
        /// </summary>
        private WLibBuilderSettings Settings { get; set; }

        /// <summary>
        /// The arguments are stored before InitializeComponent because the Load handler reads all
        /// three.
        /// </summary>
        public iManLibraryPickerDlg(ILibraryPickerData data, bool featureEnabled, WLibBuilderSettings settings)
        {
            Data = data;
            FeatureEnabled = featureEnabled;
            Settings = settings;

            InitializeComponent();
            
        }

        private void iManLibraryPickerDlg_Load(object sender, EventArgs e)
        {
            treeView.ImageList = CreateImageList();

            toolTip1.SetToolTip(pictureBoxRefresh, Resources.TOOLTIP_ON_REFRESH);
            toolTip1.SetToolTip(pictureBox, Resources.TOOLTIP_ON_TOGGLE);
            toolTip1.SetToolTip(pictureBoxLoader, Resources.TOOLTIP_ON_SCANNING);

            listBox.Items.AddRange(Data.SelectedItems.ToArray());

            // With the feature off, automatic mode is forced off here, and pictureBox_Click
            // returns early, so it cannot be turned back on.
            if (!FeatureEnabled) {
                Data.Automatic = false;
            }

            // This image is provisional; UpdateButtonStatus replaces it to match Data.Automatic.
            pictureBox.Image = ToggleOn;
            pictureBoxRefresh.Image = UpdateNow;
            pictureBoxLoader.Image = Loader;

            ShowTreeView(Data);

            UpdateButtonStatus();

            labelDate.Text = ParseDateTime(Settings.LastUpdateTime);
            // 300 ms polling interval; the timer only starts when the refresh icon is clicked.
            timer1.Interval = 300;
        }

        private ImageList CreateImageList()
        {
            // Index 0 is used for top-level nodes and index 1 for child nodes in ShowTreeView.
            return new ImageList()
            {
                ColorDepth = ColorDepth.Depth32Bit,
                TransparentColor = Color.Transparent,
                ImageSize = new Size(16, 16),
                Images =
                {
                    Resources.session_16,
                    Resources.database_16
                }
            };
        }

        /// <summary>
        /// Parses the stored "yyyy-MM-dd HH:mm:ss.fff" text as local time and formats it with the
        /// current culture's "G" pattern; if parsing fails, TryParseExact leaves DateTime.MinValue,
        /// which is what gets shown.
        /// </summary>
        private string ParseDateTime(string date)
        {
            DateTime dateTime = DateTime.MinValue;
            string format = "yyyy-MM-dd HH:mm:ss.fff";
            DateTime.TryParseExact(date, format, null, DateTimeStyles.AssumeLocal, out dateTime);
            return dateTime.ToString("G");
        }

        private void ShowTreeView(ILibraryPickerData data)
        {
            // Suspends repainting while the whole tree is built.
            treeView.BeginUpdate();

            foreach (ILibraryPickerData parent in data.Items)
            {
                var parentNode = new LibraryTreeNode(parent) {ImageIndex = 0, SelectedImageIndex = 0};

                treeView.Nodes.Add(parentNode);

                foreach (ILibraryPickerData child in parent.Items)
                {
                    var childNode = new LibraryTreeNode(child) {ImageIndex = 1 , SelectedImageIndex = 1};

                    parentNode.Nodes.Add(childNode);
                }

                parentNode.ExpandAll();
            }

            treeView.EndUpdate();
        }


        /// <summary>
        /// Setting Checked on other nodes from here raises AfterCheck again; the recursion ends
        /// because nodes are only assigned when their state differs.
        /// </summary>
        private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            var node = (LibraryTreeNode) e.Node;
            node.Data.Selected = node.Checked;

            UpdateMatchedNodesCheckState(node.Text, node.Checked);
            // Children are reset to their own data item's Selected flag, not to the parent's new
            // state.
            UpdateChildrenCheckState(node);
            UpdateButtonStatus();
        }

        /// <summary>
        /// "*" matches every node; otherwise the text comparison ignores case. Union drops
        /// duplicates while the subtree results are merged.
        /// </summary>
        private List<TreeNode> Find(TreeNode node, string key)
        {
            var result = new List<TreeNode>();

            if (key == "*" || string.Compare(node.Text, key, true) == 0)
            {
                result.Add(node);
            }

            foreach (LibraryTreeNode child in node.Nodes)
            {
                result = result.Union(Find(child, key)).ToList();
            }

            return result;
        }

        /// <summary>
        /// Collects the node and every descendant whose Checked equals the given value.
        /// </summary>
        private List<TreeNode> Find(TreeNode node, bool check)
        {
            var result = new List<TreeNode>();

            if (node.Checked == check)
            {
                result.Add(node);
            }

            foreach (LibraryTreeNode child in node.Nodes)
            {
                result = result.Union(Find(child, check)).ToList();
            }

            return result;
        }

        private void UpdateChildrenCheckState(LibraryTreeNode node) {

            treeView.BeginUpdate();
            foreach (LibraryTreeNode child in node.Nodes) {

                if (child.Checked != child.Data.Selected) {
                    child.Checked = child.Data.Selected;
                }
                // Called once per child, always with the parent's text and state.
                UpdateMatchedNodesCheckState(node.Text, node.Checked);
            }
            treeView.EndUpdate();

            // The list is always rebuilt from the data's selection, so it follows whatever the
            // check cascade left behind.
            listBox.BeginUpdate();
            listBox.Items.Clear();
            listBox.Items.AddRange(Data.SelectedItems.ToArray());
            listBox.EndUpdate();
        }

        /// <summary>
        /// Searches every top-level subtree, so a library name shown under several parents is
        /// checked or unchecked everywhere.
        /// </summary>
        private void UpdateMatchedNodesCheckState(string key, bool check)
        {
            foreach (LibraryTreeNode node in treeView.Nodes)
            {
                Find(node, key).ForEach(x =>
                {
                    if (x.Checked != check)
                    {
                        x.Checked = check;
                    }
                });
            }
        }

        private void pictureBox_Click(object sender, EventArgs e)
        {
            if (!FeatureEnabled) return;

            Data.Automatic = !Data.Automatic;

            if (Data.Automatic)
            {
                pictureBox.Image = Resources.ToggleOn.ToBitmap();
            }
            else
            {
                pictureBox.Image = Resources.ToggleOff.ToBitmap();
            }

            UpdateButtonStatus();
        }

        /// <summary>
        /// The OK button stays enabled in automatic mode even with an empty list; in manual mode it
        /// needs at least one listed item.
        /// </summary>
        private void UpdateButtonStatus()
        {
            if (!Data.Automatic) timer1.Stop();

            if (!Data.Automatic && listBox.Items.Count == 0)
            {
                buttonOK.Enabled = false;
            }
            else {
                buttonOK.Enabled = true;
            }
            treeView.Enabled = !Data.Automatic;
            listBox.Enabled = treeView.Enabled;

            pictureBox.Image = Data.Automatic ? ToggleOn : ToggleOff;
            pictureBoxRefresh.Visible = Data.Automatic;
            // The refresh icon's visibility was just set to Data.Automatic, so this hides the
            // loader in both modes.
            pictureBoxLoader.Visible = Data.Automatic && !pictureBoxRefresh.Visible;

            labelOn.Text = Data.Automatic ? Resources.Label_On : Resources.Label_Off;
            labelLibraries.Text = Data.Automatic ? Resources.Label_Recent_Libraries : Resources.Label_Selected_Libraries;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Reloads the settings from storage on every tick and detects a finished update only
            // by a changed LastUpdateTime.
            WLibBuilderSettings settings = WLibBuilderSettings.GetLibBuilderSettings();
            if (settings.LastUpdateTime != Settings.LastUpdateTime)
            {
                timer1.Stop();
                Settings = settings;

                if (Data.Automatic)
                {
                    pictureBoxRefresh.Visible = true;
                    pictureBoxLoader.Visible = false;
                    labelDate.Text = ParseDateTime(Settings.LastUpdateTime);
                }
                
                // Runs whenever a change is seen, even if automatic mode was switched off
                // meanwhile.
                RefreshLibraies(settings);
            }
        }

        private void pictureBoxRefresh_Click(object sender, EventArgs e)
        {
            // The timer starts before the request is written, so the change it waits for cannot be
            // missed.
            this.timer1.Start();
            pictureBoxRefresh.Visible = false;
            pictureBoxLoader.Visible = true;

            Settings.UpdateNow = 1;
            Settings.Automatic = true;
            WLibBuilderSettings.WriteLibBuilderSettings(Settings);
            // Reset only in memory after the write, so later writes of Settings do not repeat the
            // request.
            Settings.UpdateNow = 0;
        }

        private void RefreshLibraies(WLibBuilderSettings settings)
        {
            // Unchecks every node first. Each later check raises AfterCheck, which also writes
            // Selected into the data items.
            UpdateMatchedNodesCheckState("*", false);
            foreach (string library in settings.RecentLibraries)
            {
                this.UpdateMatchedNodesCheckState(library, true);
            }
            listBox.BeginUpdate();
            listBox.Items.Clear();
            // The list shows the recent-library names directly, including any that match no tree
            // node.
            listBox.Items.AddRange(settings.RecentLibraries.ToArray());
            listBox.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the timer and tooltip created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. ApplyResources takes positions and texts from the form's resource
        /// file, and AcceptButton and CancelButton bind Enter and Escape to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(iManLibraryPickerDlg));
            this.treeView = new TreeView();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.labelLibraries = new Label();
            this.listBox = new ListBox();
            this.label1 = new Label();
            this.pictureBox = new PictureBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.labelOn = new Label();
            this.labelDate = new Label();
            this.pictureBoxRefresh = new PictureBox();
            this.pictureBoxLoader = new PictureBox();
            this.timer1 = new Timer(this.components);
            this.panel1 = new Panel();
            this.toolTip1 = new ToolTip(this.components);
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxRefresh)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxLoader)).BeginInit();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.BorderStyle = BorderStyle.FixedSingle;
            this.treeView.CheckBoxes = true;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.AfterCheck += new TreeViewEventHandler(this.treeView_AfterCheck);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelLibraries
            // 
            resources.ApplyResources(this.labelLibraries, "labelLibraries");
            this.labelLibraries.Name = "labelLibraries";
            // 
            // listBox
            // 
            this.listBox.BorderStyle = BorderStyle.FixedSingle;
            this.listBox.FormattingEnabled = true;
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.Name = "listBox";
            this.listBox.Sorted = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Click += new EventHandler(this.pictureBox_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelOn
            // 
            resources.ApplyResources(this.labelOn, "labelOn");
            this.labelOn.Name = "labelOn";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // pictureBoxRefresh
            // 
            resources.ApplyResources(this.pictureBoxRefresh, "pictureBoxRefresh");
            this.pictureBoxRefresh.Name = "pictureBoxRefresh";
            this.pictureBoxRefresh.TabStop = false;
            this.pictureBoxRefresh.Click += new EventHandler(this.pictureBoxRefresh_Click);
            // 
            // pictureBoxLoader
            // 
            resources.ApplyResources(this.pictureBoxLoader, "pictureBoxLoader");
            this.pictureBoxLoader.Name = "pictureBoxLoader";
            this.pictureBoxLoader.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labelOn);
            this.panel1.Controls.Add(this.pictureBox);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.labelDate);
            this.flowLayoutPanel1.Controls.Add(this.pictureBoxRefresh);
            this.flowLayoutPanel1.Controls.Add(this.pictureBoxLoader);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // iManLibraryPickerDlg
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.labelLibraries);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.treeView);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "iManLibraryPickerDlg";
            this.ShowIcon = false;
            this.Load += new EventHandler(this.iManLibraryPickerDlg_Load);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            ((ISupportInitialize)(this.pictureBoxRefresh)).EndInit();
            ((ISupportInitialize)(this.pictureBoxLoader)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
