/*
 * Builds a localizable export-options dialog. InitializeComponent creates each control, loads its
 * text, size and position from the resource set by the control's name, and nests the controls into
 * group boxes. The controls are protected, so a derived class can read the choices and attach
 * handlers; this class attaches none.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace dortaLia
{
	public class LocalizableVisioOptionsForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// These two buttons are added to the form itself rather than to groupBoxOptimize, so they
		/// form one mutually exclusive pair, separate from the page-range buttons inside groupBox1.
		/// </summary>
		protected System.Windows.Forms.RadioButton radioButtonMinimumSize;
		protected System.Windows.Forms.RadioButton radioButtonStandard;
		protected System.Windows.Forms.CheckBox checkBoxOpenOption;
		protected System.Windows.Forms.GroupBox groupBoxOptimize;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.RadioButton radioButtonAll;
		protected System.Windows.Forms.RadioButton radioButtonCurrent;
		protected System.Windows.Forms.RadioButton radioButtonSelection;
		protected System.Windows.Forms.RadioButton radioButtonPages;
		protected System.Windows.Forms.Label label3;
		/// <summary>
		/// Page bounds are limited to 1..1000 and start at 1.
		/// </summary>
		protected System.Windows.Forms.NumericUpDown domainUpDown1;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.NumericUpDown domainUpDown2;
		protected System.Windows.Forms.CheckBox checkBoxBackground;
		protected System.Windows.Forms.CheckBox checkBoxColor;
		protected System.Windows.Forms.RadioButton radioButtonView;
		protected System.Windows.Forms.GroupBox groupBox3;
		protected System.Windows.Forms.CheckBox checkBoxDocumentProperties;
		protected System.Windows.Forms.CheckBox checkBoxDocumentStructureTags;
		protected System.Windows.Forms.CheckBox checkBoxBitmapText;
		protected System.Windows.Forms.CheckBox checkBoxISO;
		protected System.Windows.Forms.GroupBox groupBoxPDF;
		protected System.Windows.Forms.GroupBox groupBoxXPS;
		protected System.Windows.Forms.CheckBox checkBoxPreserve;
		protected System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Unlike buttonCancel, this button gets no DialogResult here.
		/// </summary>
		protected System.Windows.Forms.Button buttonOK;

        public LocalizableVisioOptionsForm()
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
		/// ApplyResources finds entries by the name string passed to it, so renaming a control also
		/// means renaming its resource keys.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalizableVisioOptionsForm));
			this.radioButtonMinimumSize = new System.Windows.Forms.RadioButton();
			this.radioButtonStandard = new System.Windows.Forms.RadioButton();
			this.checkBoxOpenOption = new System.Windows.Forms.CheckBox();
			this.groupBoxOptimize = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxBackground = new System.Windows.Forms.CheckBox();
			this.checkBoxColor = new System.Windows.Forms.CheckBox();
			this.radioButtonView = new System.Windows.Forms.RadioButton();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.radioButtonCurrent = new System.Windows.Forms.RadioButton();
			this.radioButtonSelection = new System.Windows.Forms.RadioButton();
			this.radioButtonPages = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.domainUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.domainUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBoxDocumentProperties = new System.Windows.Forms.CheckBox();
			this.checkBoxDocumentStructureTags = new System.Windows.Forms.CheckBox();
			this.checkBoxBitmapText = new System.Windows.Forms.CheckBox();
			this.checkBoxISO = new System.Windows.Forms.CheckBox();
			this.groupBoxPDF = new System.Windows.Forms.GroupBox();
			this.groupBoxXPS = new System.Windows.Forms.GroupBox();
			this.checkBoxPreserve = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown2)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBoxPDF.SuspendLayout();
			this.groupBoxXPS.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButtonMinimumSize
			// 
			resources.ApplyResources(this.radioButtonMinimumSize, "radioButtonMinimumSize");
			this.radioButtonMinimumSize.Name = "radioButtonMinimumSize";
			this.radioButtonMinimumSize.TabStop = true;
			this.radioButtonMinimumSize.UseVisualStyleBackColor = true;
			// 
			// radioButtonStandard
			// 
			resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
			this.radioButtonStandard.Name = "radioButtonStandard";
			this.radioButtonStandard.TabStop = true;
			this.radioButtonStandard.UseVisualStyleBackColor = true;
			// 
			// checkBoxOpenOption
			// 
			resources.ApplyResources(this.checkBoxOpenOption, "checkBoxOpenOption");
			this.checkBoxOpenOption.Name = "checkBoxOpenOption";
			this.checkBoxOpenOption.UseVisualStyleBackColor = true;
			// 
			// groupBoxOptimize
			// 
			resources.ApplyResources(this.groupBoxOptimize, "groupBoxOptimize");
			this.groupBoxOptimize.Name = "groupBoxOptimize";
			this.groupBoxOptimize.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBoxBackground);
			this.groupBox1.Controls.Add(this.checkBoxColor);
			this.groupBox1.Controls.Add(this.radioButtonView);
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
			// checkBoxBackground
			// 
			resources.ApplyResources(this.checkBoxBackground, "checkBoxBackground");
			this.checkBoxBackground.Name = "checkBoxBackground";
			this.checkBoxBackground.UseVisualStyleBackColor = true;
			// 
			// checkBoxColor
			// 
			resources.ApplyResources(this.checkBoxColor, "checkBoxColor");
			this.checkBoxColor.Name = "checkBoxColor";
			this.checkBoxColor.UseVisualStyleBackColor = true;
			// 
			// radioButtonView
			// 
			resources.ApplyResources(this.radioButtonView, "radioButtonView");
			this.radioButtonView.Name = "radioButtonView";
			this.radioButtonView.TabStop = true;
			this.radioButtonView.UseVisualStyleBackColor = true;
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
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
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
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBoxDocumentProperties);
			this.groupBox3.Controls.Add(this.checkBoxDocumentStructureTags);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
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
			// groupBoxPDF
			// 
			this.groupBoxPDF.Controls.Add(this.checkBoxBitmapText);
			this.groupBoxPDF.Controls.Add(this.checkBoxISO);
			this.groupBoxPDF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			resources.ApplyResources(this.groupBoxPDF, "groupBoxPDF");
			this.groupBoxPDF.Name = "groupBoxPDF";
			this.groupBoxPDF.TabStop = false;
			// 
			// groupBoxXPS
			// 
			this.groupBoxXPS.Controls.Add(this.checkBoxPreserve);
			this.groupBoxXPS.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxXPS, "groupBoxXPS");
			this.groupBoxXPS.Name = "groupBoxXPS";
			this.groupBoxXPS.TabStop = false;
			// 
			// checkBoxPreserve
			// 
			resources.ApplyResources(this.checkBoxPreserve, "checkBoxPreserve");
			this.checkBoxPreserve.Name = "checkBoxPreserve";
			this.checkBoxPreserve.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxXPS);
			this.Controls.Add(this.groupBoxPDF);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.radioButtonMinimumSize);
			this.Controls.Add(this.radioButtonStandard);
			this.Controls.Add(this.checkBoxOpenOption);
			this.Controls.Add(this.groupBoxOptimize);
			this.Name = "VisioOptionsForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.domainUpDown2)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBoxPDF.ResumeLayout(false);
			this.groupBoxPDF.PerformLayout();
			this.groupBoxXPS.ResumeLayout(false);
			this.groupBoxXPS.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
