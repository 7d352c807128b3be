namespace LNDViewer
{
    partial class LNDViewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //---- Browser
        private System.Windows.Forms.WebBrowser viewBrowser;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.viewBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // viewBrowser
            // 
            this.viewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewBrowser.Location = new System.Drawing.Point(0, 0);
            this.viewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.viewBrowser.Name = "viewBrowser";
            this.viewBrowser.Size = new System.Drawing.Size(1028, 732);
            this.viewBrowser.TabIndex = 0;
            // 
            // LNDViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 732);
            this.Controls.Add(this.viewBrowser);
            this.Name = "LNDViewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LND View";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LNDViewForm_FormClosed);
            this.Load += new System.EventHandler(this.LNDViewForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
