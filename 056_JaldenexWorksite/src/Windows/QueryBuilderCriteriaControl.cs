namespace Jaldenex.Worksite.Windows
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Jaldenex.Worksite.Common;

    /// <summary>
    /// One search criterion row. Every event it raises passes this control as sender, except
    /// QueryBuilderLostFocus when it comes from the text box leaving. Exceptions thrown by
    /// subscribers are swallowed in every handler except the Leave handler.
    /// </summary>
    public class QueryBuilderCriteriaControl : UserControl
    {
        private IContainer components;
        private Label labelCaption;
        private Button buttonLookup;
        private QueryRichTextBox textBoxValue;
        /// <summary>
        /// Stays imProfileAttributeIDLAST until AttributeId is set, and that value is what lookup
        /// and F2 handlers receive in CriteriaArgs.
        /// </summary>
        private imProfileAttributeID attrId = imProfileAttributeID.imProfileAttributeIDLAST;

        /// <summary>Initializes a new instance of the <see cref="Jaldenex.Worksite.Windows.QueryBuilderCriteriaControl"></see> class.</summary>
        /// <param name="caption">The string value to be placed into the label for this control.</param>
        /// <returns>This method does not return a value.</returns>
        public QueryBuilderCriteriaControl(string caption)
        {
            this.InitializeComponent();
            this.labelCaption.Text = caption;
            // Wired after InitializeComponent because textBoxValue does not exist before it runs.
            this.textBoxValue.ObjectRemoved += new EventHandler(this.textBoxValue_ObjectRemoved);
            this.textBoxValue.PreviewKeyDown += new PreviewKeyDownEventHandler(this.textBoxValue_PreviewKeyDown);
        }

        /// <summary>Handles the PreviewKeyDown event of the textBoxValue control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">PreviewKeyDownEventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void textBoxValue_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Hands the key to the box's own handler so its preview logic runs for this row.
            this.textBoxValue.QueryRichTextBox_PreviewKeyDown(sender, e);
        }

        /// <summary>Hides the list.</summary>
        /// <returns>This method does not return a value.</returns>
        public void HideList()
        {
            EventArgs e = new EventArgs();
            // Raises the same event as leaving the text box, but here the sender is this control,
            // not the text box, so listeners should not depend on the sender type.
            if (QueryBuilderLostFocus != null)
            {
                QueryBuilderLostFocus(this, e);
            }
        }

        /// <summary>Handles the KeyUp event of the textBoxValue control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">KeyEventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void textBoxValue_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {

                // Only Delete and Backspace are forwarded to the box; every other key release is
                // ignored here.
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        {
                            this.textBoxValue.QueryRichTextBox_KeyUp(sender, e);
                            break;
                        }
                    case Keys.Back:
                        {
                            this.textBoxValue.QueryRichTextBox_KeyUp(sender, e);
                            break;
                        }

                }
            }

            catch
            {
            }
        }

        /// <summary>Handles the ObjectRemoved event of the textBoxValue control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void textBoxValue_ObjectRemoved(object sender, EventArgs e)
        {
            try
            {
                // Only the scope row reacts. Clearing the shared scope object and then raising
                // TextBoxTextChanged lets listeners see the removal as an edit. Rows for other
                // attributes do nothing.
                switch (this.AttributeId)
                {
                    case imProfileAttributeID.imProfileAttributeIDSCOPE:
                        CommonData.SCOPEOBJECT = null;
                        this.textBoxValue_TextChanged(sender, e);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>If Enabled, then displays the	Lookup item.</summary>
        /// <value>Returns true, if the Lookup item is enabled for the Attributes</value>
        public bool LookupButtonEnabled
        {
            get
            {
                // Maps to Visible, not Enabled, so "disabled" means the button is hidden. F2 still
                // raises KeyboardShortCutClicked either way.
                return this.buttonLookup.Visible;
            }
            set
            {
                this.buttonLookup.Visible = value;
            }
        }

        /// <summary>Gets or sets the SearchControlId.</summary>
        /// <value>Contains the ID of the control (SearchControlId).</value>
        /// <returns>ID of the control.</returns>
        public imProfileAttributeID AttributeId
        {
            get
            {
                return this.attrId;
            }
            set
            {
                this.attrId = value;
            }
        }

        /// <summary>Occurs when [text box text changed].</summary>
        public event EventHandler TextBoxTextChanged;

        /// <summary>Occurs when [keyboard short cut clicked].</summary>
        public event EventHandler KeyboardShortCutClicked;

        /// <summary>Handles the TextChanged event of the textBoxValue control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void textBoxValue_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (TextBoxTextChanged != null)
                {
                    TextBoxTextChanged(this, e);
                }

            }
            catch
            {
            }
        }

        /// <summary>Gets the criteria box.</summary>
        /// <value>Returns the QueryRichTextBox.</value>
        public QueryRichTextBox CriteriaBox
        {
            get
            {
                return this.textBoxValue;
            }
        }

        /// <summary>Gets or sets the Caption</summary>
        /// <value>Contains the caption of the control.</value>
        /// <returns>Caption of the control.</returns>
        public string Caption
        {
            get
            {
                return this.labelCaption.Text;
            }
            set
            {
                this.labelCaption.Text = value;
            }
        }

        /// <summary>Gets or sets the criteria value.</summary>
        /// <value>Contains the text of the criteria box.</value>
        /// <returns>Text of the criteria box.</returns>
        public string Value
        {
            get
            {
                return this.textBoxValue.Text;
            }
            set
            {
                this.textBoxValue.Text = value;
            }
        }

        /// <summary>Occurs when [lookup clicked].</summary>
        public event EventHandler LookupClicked;

        /// <summary>Handles the Click event of the buttonLookup control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void buttonLookup_Click(object sender, EventArgs e)
        {
            try
            {
                if (LookupClicked != null)
                {
                    // Carries the attribute id so one handler can serve many rows and tell them
                    // apart.
                    CriteriaArgs ca = new CriteriaArgs(this.attrId);
                    LookupClicked(this, ca);
                }
            }
            catch
            {
            }
        }

        public event EventHandler ExpandQueryBuilderEvent;

        public event EventHandler EnterKeyPressed;

        /// <summary>Handles the KeyDown event of the textBoxValue control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">KeyEventArgs instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void textBoxValue_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                // The checks below are independent, so a key can match more than one.
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        {
                            if (KeyboardShortCutClicked != null)
                            {
                                CriteriaArgs ca = new CriteriaArgs(this.attrId);
                                KeyboardShortCutClicked(this, ca);
                            }
                            break;
                        }
                }

                // Ctrl+Alt+W with Shift not held; the original KeyEventArgs is passed on.
                if ((e.KeyCode == Keys.W) && e.Control && !e.Shift && e.Alt)
                {
                    if (ExpandQueryBuilderEvent != null)
                        ExpandQueryBuilderEvent(this, e);
                }


                // Enter is suppressed even with no subscriber, so the rich text box never gets a
                // newline. If a handler throws, the catch skips the suppression.
                if (e.KeyCode == Keys.Return)
                {
                    if (EnterKeyPressed != null)
                    {
                        EnterKeyPressed(this, e);
                    }
                    e.SuppressKeyPress = true;
                }
            }

            catch
            {

            }
        }

        /// <summary>Sets the text box focus.</summary>
        /// <returns>This method does not return a value.</returns>
        public void SetTextBoxFocus()
        {
            this.textBoxValue.Focus();
        }

        /// <summary>Inserts the object.</summary>
        /// <returns>This method does not return a value.</returns>
        public void InsertObject(string id, string name, string description)
        {
            // Clearing first leaves the inserted object as the only content of the box.
            this.textBoxValue.Text = string.Empty;
            this.textBoxValue.InsertObject(id, name, description, true, true, false, false);
        }

        /// <summary>Handles the Load event of the QueryBuilderCriteriaControl control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        /// <returns>This method does not return a value.</returns>
        private void QueryBuilderCriteriaControl_Load(object sender, EventArgs e)
        {
        }

        public event EventHandler QueryBuilderLostFocus;

        private void textBoxValue_Leave(object sender, EventArgs e)
        {
            if (QueryBuilderLostFocus != null)
            {
                // The sender here is the text box, not this control.
                QueryBuilderLostFocus(sender, e);
            }
        }

        /// <summary>Creates an AccessibleObject for this control.</summary>
        /// <returns>A new <see cref="T:System.Windows.Forms.AccessibleObject"></see> for the control.</returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // Supplies a custom accessible object in place of the default one.
            return new QueryBuilderCriteriaAccessibleObject(this);
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <returns>This method does not return a value.</returns>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        /// <returns>This method does not return a value.</returns>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderCriteriaControl));
            this.labelCaption = new System.Windows.Forms.Label();
            this.buttonLookup = new System.Windows.Forms.Button();
            this.textBoxValue = new Jaldenex.Worksite.Windows.QueryRichTextBox(this.components);
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.AutoEllipsis = true;
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            // 
            // buttonLookup
            // 
            resources.ApplyResources(this.buttonLookup, "buttonLookup");
            this.buttonLookup.Name = "buttonLookup";
            this.buttonLookup.TabStop = false;
            this.buttonLookup.UseVisualStyleBackColor = true;
            this.buttonLookup.Click += new System.EventHandler(this.buttonLookup_Click);
            // 
            // textBoxValue
            // 
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxValue.DetectUrls = false;
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.TextChanged += new System.EventHandler(this.textBoxValue_TextChanged);
            this.textBoxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxValue_KeyDown);
            this.textBoxValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxValue_KeyUp);
            this.textBoxValue.Leave += new System.EventHandler(this.textBoxValue_Leave);
            // 
            // QueryBuilderCriteriaControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonLookup);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.labelCaption);
            this.Name = "QueryBuilderCriteriaControl";
            this.Load += new System.EventHandler(this.QueryBuilderCriteriaControl_Load);
            this.ResumeLayout(false);

        }
    }
}
