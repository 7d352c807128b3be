/*
 * Builds a fixed-size options panel as a UserControl, so it sits inside another window rather than
 * opening as a dialog. InitializeComponent creates the controls, applies localized resources by
 * control name, and spreads the radio buttons over separate group boxes so each box holds its own
 * exclusive choice.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dortaLia
{
	public class LocalizableWordOptionsForm : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.RadioButton radioButtonAll;
		protected System.Windows.Forms.RadioButton radioButtonCurrent;
		protected System.Windows.Forms.RadioButton radioButtonDocument;
		protected System.Windows.Forms.RadioButton radioButtonSelection;
		protected System.Windows.Forms.RadioButton radioButtonPages;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		/// <summary>
		/// The page bound is limited to 1..1000 and defaults to 1. BeginInit and EndInit around its
		/// setup let Minimum, Maximum and Value be set in any order.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown domainUpDown1;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.NumericUpDown domainUpDown2;
		protected System.Windows.Forms.CheckBox checkBoxBookmarks;
		/// <summary>
		/// This button and radioButtonDocument share groupBox2, so they form one exclusive pair.
		/// radioButtonHeadings and radioButtonWordBookmarks form another pair in groupBox3.
		/// </summary>
		protected System.Windows.Forms.RadioButton radioButtonMarkup;
		protected System.Windows.Forms.RadioButton radioButtonHeadings;
		protected System.Windows.Forms.GroupBox groupBox3;
		protected System.Windows.Forms.RadioButton radioButtonWordBookmarks;
		protected System.Windows.Forms.CheckBox checkBoxDocumentProperties;
		protected System.Windows.Forms.CheckBox checkBoxDocumentStructureTags;
		protected System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.GroupBox groupBoxPDF;
		protected System.Windows.Forms.CheckBox checkBoxBitmapText;
		protected System.Windows.Forms.CheckBox checkBoxISO;

        public LocalizableWordOptionsForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Equal MinimumSize and MaximumSize fix the control at 312 by 541 pixels.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableWordOptionsForm));
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.radioButtonCurrent = new System.Windows.Forms.RadioButton();
			this.radioButtonDocument = new System.Windows.Forms.RadioButton();
			this.radioButtonSelection = new System.Windows.Forms.RadioButton();
			this.radioButtonPages = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.domainUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.domainUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.checkBoxBookmarks = new System.Windows.Forms.CheckBox();
			this.radioButtonMarkup = new System.Windows.Forms.RadioButton();
			this.radioButtonHeadings = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radioButtonWordBookmarks = new System.Windows.Forms.RadioButton();
			this.checkBoxDocumentProperties = new System.Windows.Forms.CheckBox();
			this.checkBoxDocumentStructureTags = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBoxPDF = new System.Windows.Forms.GroupBox();
			this.checkBoxBitmapText = new System.Windows.Forms.CheckBox();
			this.checkBoxISO = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown2)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBoxPDF.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButtonAll
			// 
			resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.TabStop = true;
			this.radioButtonAll.UseVisualStyleBackColor = true;
			// 
			// radioButtonCurrent
			// 
			resources.ApplyResources(this.radioButtonCurrent, "radioButtonCurrent");
			this.radioButtonCurrent.Name = "radioButtonCurrent";
			this.radioButtonCurrent.TabStop = true;
			this.radioButtonCurrent.UseVisualStyleBackColor = true;
			// 
			// radioButtonDocument
			// 
			resources.ApplyResources(this.radioButtonDocument, "radioButtonDocument");
			this.radioButtonDocument.Name = "radioButtonDocument";
			this.radioButtonDocument.TabStop = true;
			this.radioButtonDocument.UseVisualStyleBackColor = true;
			// 
			// radioButtonSelection
			// 
			resources.ApplyResources(this.radioButtonSelection, "radioButtonSelection");
			this.radioButtonSelection.Name = "radioButtonSelection";
			this.radioButtonSelection.TabStop = true;
			this.radioButtonSelection.UseVisualStyleBackColor = true;
			// 
			// radioButtonPages
			// 
			resources.ApplyResources(this.radioButtonPages, "radioButtonPages");
			this.radioButtonPages.Name = "radioButtonPages";
			this.radioButtonPages.TabStop = true;
			this.radioButtonPages.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// domainUpDown1
			// 
			resources.ApplyResources(this.domainUpDown1, "domainUpDown1");
			this.domainUpDown1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.domainUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.domainUpDown1.Name = "domainUpDown1";
			this.domainUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButtonAll);
			this.groupBox1.Controls.Add(this.radioButtonCurrent);
			this.groupBox1.Controls.Add(this.radioButtonSelection);
			this.groupBox1.Controls.Add(this.radioButtonPages);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.domainUpDown1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.domainUpDown2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// domainUpDown2
			// 
			resources.ApplyResources(this.domainUpDown2, "domainUpDown2");
			this.domainUpDown2.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.domainUpDown2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.domainUpDown2.Name = "domainUpDown2";
			this.domainUpDown2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// checkBoxBookmarks
			// 
			resources.ApplyResources(this.checkBoxBookmarks, "checkBoxBookmarks");
			this.checkBoxBookmarks.Name = "checkBoxBookmarks";
			this.checkBoxBookmarks.UseVisualStyleBackColor = true;
			// 
			// radioButtonMarkup
			// 
			resources.ApplyResources(this.radioButtonMarkup, "radioButtonMarkup");
			this.radioButtonMarkup.Name = "radioButtonMarkup";
			this.radioButtonMarkup.TabStop = true;
			this.radioButtonMarkup.UseVisualStyleBackColor = true;
			// 
			// radioButtonHeadings
			// 
			resources.ApplyResources(this.radioButtonHeadings, "radioButtonHeadings");
			this.radioButtonHeadings.Name = "radioButtonHeadings";
			this.radioButtonHeadings.TabStop = true;
			this.radioButtonHeadings.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBoxBookmarks);
			this.groupBox3.Controls.Add(this.radioButtonHeadings);
			this.groupBox3.Controls.Add(this.radioButtonWordBookmarks);
			this.groupBox3.Controls.Add(this.checkBoxDocumentProperties);
			this.groupBox3.Controls.Add(this.checkBoxDocumentStructureTags);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// radioButtonWordBookmarks
			// 
			resources.ApplyResources(this.radioButtonWordBookmarks, "radioButtonWordBookmarks");
			this.radioButtonWordBookmarks.Name = "radioButtonWordBookmarks";
			this.radioButtonWordBookmarks.TabStop = true;
			this.radioButtonWordBookmarks.UseVisualStyleBackColor = true;
			// 
			// checkBoxDocumentProperties
			// 
			resources.ApplyResources(this.checkBoxDocumentProperties, "checkBoxDocumentProperties");
			this.checkBoxDocumentProperties.Name = "checkBoxDocumentProperties";
			this.checkBoxDocumentProperties.UseVisualStyleBackColor = true;
			// 
			// checkBoxDocumentStructureTags
			// 
			resources.ApplyResources(this.checkBoxDocumentStructureTags, "checkBoxDocumentStructureTags");
			this.checkBoxDocumentStructureTags.Name = "checkBoxDocumentStructureTags";
			this.checkBoxDocumentStructureTags.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radioButtonDocument);
			this.groupBox2.Controls.Add(this.radioButtonMarkup);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBoxPDF
			// 
			this.groupBoxPDF.Controls.Add(this.checkBoxBitmapText);
			this.groupBoxPDF.Controls.Add(this.checkBoxISO);
			this.groupBoxPDF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			resources.ApplyResources(this.groupBoxPDF, "groupBoxPDF");
			this.groupBoxPDF.Name = "groupBoxPDF";
			this.groupBoxPDF.TabStop = false;
			// 
			// checkBoxBitmapText
			// 
			resources.ApplyResources(this.checkBoxBitmapText, "checkBoxBitmapText");
			this.checkBoxBitmapText.Name = "checkBoxBitmapText";
			this.checkBoxBitmapText.UseVisualStyleBackColor = true;
			// 
			// checkBoxISO
			// 
			resources.ApplyResources(this.checkBoxISO, "checkBoxISO");
			this.checkBoxISO.Name = "checkBoxISO";
			this.checkBoxISO.UseVisualStyleBackColor = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBoxPDF);
			this.MaximumSize = new System.Drawing.Size(312, 541);
			this.MinimumSize = new System.Drawing.Size(312, 541);
			this.Name = "WordOptionsForm";
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown2)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBoxPDF.ResumeLayout(false);
			this.groupBoxPDF.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
