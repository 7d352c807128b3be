/*
 * A COM-visible control that shows four stored text values in read-only boxes, with captionable
 * labels and an Edit button. Each property setter stores its value and, once the window handle
 * exists, reloads all four boxes. Values set before then wait in the fields until the Load event
 * copies them in. Clicking Edit raises EditPropertiesClicked and passes the control itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Office.Controls
{
    /// <summary>
    /// The fixed GUID and ProgId identify the class to COM callers. ClassInterfaceType.None means
    /// COM clients reach it through IPropertiesBarControl.
    /// </summary>
    [Guid("963AD94C-DBC5-465d-83B4-8E17A981B95B")]

    [ProgId("iOffice.PropertiesBarControl")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PropertiesBarControl : UserControl, IPropertiesBarControl
    {
        /// <summary>
        /// Backing values start as empty strings, so the boxes show nothing until a setter runs.
        /// </summary>
        string m_strDescription = "";
        string m_strClient = "";
        string m_strMatter = "";
        string m_strComments = "";
        /// <summary>
        /// This control only stores and returns this flag. It never reads it itself.
        /// </summary>
        bool m_bNeedReactivate;

        private IContainer components;
        private Panel panel1;
        private Label labelMatter;
        private Label labelClient;
        private Label labelDescription;
        private Label labelComment;
        private Button buttonEdit;
        private ImageList imageList1;
        private RichTextBox richTextBoxClient;
        private RichTextBox richTextBoxDescription;
        private RichTextBox richTextBoxComments;
        private RichTextBox richTextBoxMatter;

        public event EditPropertiesEventHandler EditPropertiesClicked;

        public PropertiesBarControl()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return m_strDescription; }
            set 
            { 
                // The value is stored first so that LoadProperties, reached through
                // OnPropertiesSet, reads the new one. Setting any one property refreshes all four
                // boxes.
                m_strDescription = value;
                OnPropertiesSet();
            }
        }

        public string Client
        {
            get { return m_strClient; }
            set
            {
                m_strClient = value;
                OnPropertiesSet();
            }
        }

        public string Matter
        {
            get { return m_strMatter; }
            set
            {
                m_strMatter = value;
                OnPropertiesSet();
            }
        }

        public string Comments
        {
            get { return m_strComments; }
            set
            {
                m_strComments = value;
                OnPropertiesSet();
            }
        }

        public bool NeedReactivate
        {
            get { return m_bNeedReactivate; }
            set { m_bNeedReactivate = value; }
        }

        /// <summary>
        /// Maps an id to a single label: 3 description, 24 comment, 25 client, 26 matter. Any other
        /// id is ignored. For example, SetCaption("Matter", 26) sets only labelMatter.Text.
        /// </summary>
        public void SetCaption(string Caption, int imProfileAttributeID)
        {
            switch (imProfileAttributeID)
            {
                case 3:
                    this.labelDescription.Text = Caption;
                    break;

                case 24:
                    this.labelComment.Text = Caption;
                    break;

                case 25:
                    this.labelClient.Text = Caption;
                    break;

                case 26:
                    this.labelMatter.Text = Caption;
                    break;
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from invoking null.
            EditPropertiesEventHandler handler = EditPropertiesClicked;
            if (handler != null)
            {
                handler(this);
            }
        }

        private void PropertiesBarControl_Load(object sender, EventArgs e)
        {
            LoadProperties();
        }

        void LoadProperties()
        {
            this.richTextBoxDescription.Text = Description;
            this.richTextBoxClient.Text = Client;
            this.richTextBoxMatter.Text = Matter;
            this.richTextBoxComments.Text = Comments;
        }

        void OnPropertiesSet()
        {
            // Before the handle exists, the values remain only in the fields. The Load handler
            // copies them later, so early setters are not lost.
            if (this.IsHandleCreated)
            {
                LoadProperties();
            }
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
        /// The minimum size of 540 by 130 keeps the control from shrinking below that.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertiesBarControl));
            this.panel1 = new Panel();
            this.buttonEdit = new Button();
            this.richTextBoxComments = new RichTextBox();
            this.richTextBoxMatter = new RichTextBox();
            this.richTextBoxClient = new RichTextBox();
            this.richTextBoxDescription = new RichTextBox();
            this.labelComment = new Label();
            this.labelMatter = new Label();
            this.labelClient = new Label();
            this.labelDescription = new Label();
            this.imageList1 = new ImageList(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.buttonEdit);
            this.panel1.Controls.Add(this.richTextBoxComments);
            this.panel1.Controls.Add(this.richTextBoxMatter);
            this.panel1.Controls.Add(this.richTextBoxClient);
            this.panel1.Controls.Add(this.richTextBoxDescription);
            this.panel1.Controls.Add(this.labelComment);
            this.panel1.Controls.Add(this.labelMatter);
            this.panel1.Controls.Add(this.labelClient);
            this.panel1.Controls.Add(this.labelDescription);
            this.panel1.Name = "panel1";
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.BackColor = SystemColors.ButtonFace;
            this.buttonEdit.FlatAppearance.BorderColor = Color.FromArgb(128, 128, 255);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = false;
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            // 
            // richTextBoxComments
            // 
            resources.ApplyResources(this.richTextBoxComments, "richTextBoxComments");
            this.richTextBoxComments.Name = "richTextBoxComments";
            this.richTextBoxComments.ReadOnly = true;
            // 
            // richTextBoxMatter
            // 
            resources.ApplyResources(this.richTextBoxMatter, "richTextBoxMatter");
            this.richTextBoxMatter.Name = "richTextBoxMatter";
            this.richTextBoxMatter.ReadOnly = true;
            // 
            // richTextBoxClient
            // 
            resources.ApplyResources(this.richTextBoxClient, "richTextBoxClient");
            this.richTextBoxClient.Name = "richTextBoxClient";
            this.richTextBoxClient.ReadOnly = true;
            // 
            // richTextBoxDescription
            // 
            resources.ApplyResources(this.richTextBoxDescription, "richTextBoxDescription");
            this.richTextBoxDescription.Name = "richTextBoxDescription";
            this.richTextBoxDescription.ReadOnly = true;
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Name = "labelComment";
            // 
            // labelMatter
            // 
            resources.ApplyResources(this.labelMatter, "labelMatter");
            this.labelMatter.Name = "labelMatter";
            // 
            // labelClient
            // 
            resources.ApplyResources(this.labelClient, "labelClient");
            this.labelClient.Name = "labelClient";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "close16x16.bmp");
            // 
            // PropertiesBarControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new Size(540, 130);
            this.Name = "PropertiesBarControl";
            this.Load += new EventHandler(this.PropertiesBarControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// This explicit implementation gives interface callers read-only access to the inherited
        /// Height.
        /// </summary>
        int IPropertiesBarControl.Height
        {
            get { return this.Height; }
        }
    }
}
