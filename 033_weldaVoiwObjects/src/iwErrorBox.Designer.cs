namespace weldaVo.iwObjects
{
	partial class iwErrorBox
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button bttnDetails;
		private System.Windows.Forms.Button bttnOk;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Panel panelDetails;
		private System.Windows.Forms.RichTextBox richTextBoxDetails;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iwErrorBox));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bttnDetails = new System.Windows.Forms.Button();
			this.bttnOk = new System.Windows.Forms.Button();
			this.labelMessage = new System.Windows.Forms.Label();
			this.panelDetails = new System.Windows.Forms.Panel();
			this.richTextBoxDetails = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel1.SuspendLayout();
			this.panelDetails.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.panel1.Controls.Add(this.bttnDetails);
			this.panel1.Controls.Add(this.bttnOk);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// bttnDetails
			// 
			resources.ApplyResources(this.bttnDetails, "bttnDetails");
			this.bttnDetails.Name = "bttnDetails";
			this.bttnDetails.Click += new System.EventHandler(this.bttnDetails_Click);
			// 
			// bttnOk
			// 
			resources.ApplyResources(this.bttnOk, "bttnOk");
			this.bttnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bttnOk.Name = "bttnOk";
			this.bttnOk.Click += new System.EventHandler(this.bttnOk_Click);
			// 
			// labelMessage
			// 
			this.labelMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.UseMnemonic = false;
			// 
			// panelDetails
			// 
			this.panelDetails.Controls.Add(this.richTextBoxDetails);
			resources.ApplyResources(this.panelDetails, "panelDetails");
			this.panelDetails.Name = "panelDetails";
			// 
			// richTextBoxDetails
			// 
			resources.ApplyResources(this.richTextBoxDetails, "richTextBoxDetails");
			this.richTextBoxDetails.Name = "richTextBoxDetails";
			this.richTextBoxDetails.ReadOnly = true;
			// 
			// iwErrorBox
			// 
			this.AcceptButton = this.bttnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bttnOk;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.panelDetails);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "iwErrorBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.iwErrorBox_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panelDetails.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
