/*
 * An otherwise empty user control whose size, text and layout come only from its embedded
 * resources, applied with layout suspended when it is constructed.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Office.Controls
{
    public class MessageBarControl : UserControl
    {
        private IContainer components;

        public MessageBarControl()
        {
            InitializeComponent();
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
        /// The resource entry named $this carries every property of the control itself, so visual
        /// changes go in the resource file rather than here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageBarControl));
            this.SuspendLayout();
            // 
            // MessageBarControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "MessageBarControl";
            this.ResumeLayout(false);
        }
    }
}
