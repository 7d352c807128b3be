/*
 * A blank placeholder control that only sets font autoscaling, the system Info background and its
 * name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{

    public class DummyControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        
        public DummyControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// components is never assigned here, so the null check skips straight to the base
        /// disposal.
        /// </summary>
        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DummyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Name = "DummyControl";
            this.ResumeLayout(false);
        }
    }
}
