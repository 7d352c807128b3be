/*
 * Runs as an invisible host form that opens one viewer window for each existing file path in the
 * command-line arguments. A "/p" argument anywhere turns on printing for every file. The form
 * counts open viewers, and each viewer calls ReduceRefCount when it closes. The host closes itself
 * when that count reaches zero, or at once if no viewer could be opened.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LNDViewer
{
    public partial class LNDViewerFormMain : Form
    {
        //----------------------------------------------- Members
        private string  [] _args;
        /// <summary>
        /// Number of viewer windows opened and not yet closed.
        /// </summary>
        private Int32 _refCount;

        //----------------------------------------------- Constructors / Finalizer
        public LNDViewerFormMain(string[] args)
        {
            InitializeComponent();
            _args = args;
        }
        //----------------------------------------------- Event Handlers
        private void LNDViewerFormMain_Load(object sender, EventArgs e)
        {
            //--  Set timer
            hideIt.Tick += new EventHandler(timer1_Tick);
            hideIt.Start();
            // Zero opacity keeps the host from flashing on screen before Hide takes effect.
            this.Opacity = 0.0;

            LNDViewForm viewerForm = null;

            //--    Determine if we will print
            Boolean bPrint = false;
            foreach (String arg in _args)
            {
                // Case-insensitive, so "/P" also enables printing.
                bPrint = (String.Compare(arg, @"/p", true) == 0);
                if (bPrint)
                {
                    break;
                }
            }

            foreach (String arg in _args)
            {
                if (String.Compare(arg, @"/p", true) != 0)
                {
                    try
                    {
                        // Arguments that are not existing files are skipped silently; an exception
                        // while opening a viewer is shown with the argument as the caption.
                        if (File.Exists(arg))
                        {
                            LNDViewForm newForm = new LNDViewForm(this, arg, bPrint);
                            newForm.Show();
                            viewerForm = newForm;
                            _refCount += 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, arg);
                    }
                }
            }
            Hide();
            SendToBack();
            if (null != viewerForm)
            {
                viewerForm.BringToFront();
                viewerForm.Focus();
            }
            else
            {
                // With no viewer open, nothing would ever call ReduceRefCount, so the host closes
                // here.
                this.Close();
            }
        }
        void timer1_Tick(object sender, EventArgs e)
        {
            // Hides the form once more after it is shown and then stops the timer, so this runs
            // only once.
            this.Hide();
            hideIt.Stop();
        }
        //----------------------------------------------- Public methods
        public void ReduceRefCount()
        {
            _refCount -= 1;
            // Using <= rather than == still closes the form if the count has already gone below
            // zero.
            if (_refCount <= 0)
            {
                this.Close();
            }
        }
    }
}
