using System;
using System.Windows.Forms;

namespace LNDViewer
{
    static class Program
    {
        /// <summary>
        /// Starts the hidden host form with the command-line arguments (one viewer per file, /p prints).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new LNDViewerFormMain(args));
        }
    }
}
