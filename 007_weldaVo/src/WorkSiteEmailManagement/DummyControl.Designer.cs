using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WorkSiteEmailManagement
{
    public class DummyControl : System.Windows.Forms.UserControl
    {

        private System.ComponentModel.IContainer components;

        public DummyControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
 
        }
    }
}
