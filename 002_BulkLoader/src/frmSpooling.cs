/*
 * A progress window that holds a current count and a maximum and writes them into txtProgress. The
 * label's designer text is kept in the constructor and used as the format string, with {0}
 * receiving the count and {1} the maximum. Setting Progress or calling Reset redraws at once, and
 * ElapsedSeconds counts from the start time passed to Reset. HandleHolder wraps a raw window
 * handle as an IWin32Window so these forms can take it as their owner.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using BulkLoader.Properties;

namespace BulkLoader
{
    public class FormSpooling : LocalizableFormSpooling
    {
        int lProgressMax;
        int lProgress;
		String initial_format;
		bool bCancelClicked = false;
		DateTime dStartTime;

		public delegate void infoevent(object sender, System.EventArgs e);
		public event infoevent dlgevent;

		public int ProgressMax
		{
			get{return lProgressMax;}
			set{lProgressMax = value;}
		}

		public int Progress
		{
			get{return lProgress;}
			set
			{
				lProgress = value;
				SetProgress();
			}
		}

		public int ElapsedSeconds()
		{
			TimeSpan totalTime = DateTime.Now - dStartTime;
			// The cast truncates, so 12.9 seconds returns 12.
			return (int)totalTime.TotalSeconds;
		}

        
		public void Reset(int intProgress, int intMax, DateTime dtStartTime)
		{
			lProgress = intProgress;
			lProgressMax = intMax;
			dStartTime = dtStartTime;

			SetProgress();
		}

		
		public void ShowDlg( HandleHolder oHandle )
		{
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Show(oHandle);
			this.Refresh();
            this.Visible = true;
			this.Update();
		}

		public void DisableCancelButton()
		{
			cmdCancel.Enabled = false;
		}

		private void SetProgress()
		{
			String progress = String.Format(initial_format, lProgress,lProgressMax);
			txtProgress.Text = progress;

			// Invalidate followed by Update forces the repaint to run now instead of waiting for a
			// later paint message.
			this.Invalidate();
			this.Update();
		}

		public FormSpooling(int lProg, int lProgMax)
        {
            AddEvents();
			
			this.CancelButton = cmdCancel;

			lProgress = lProg;
			lProgressMax = lProgMax;
			// The text must be captured before any SetProgress call overwrites the label, or the
			// format would be lost after the first update.
			initial_format = txtProgress.Text;
        }
		private void AddEvents()
		{
			this.cmdCancel.Click += new EventHandler(cmdCancel_Click);
			this.Load += new EventHandler(FormSpooling_Load);
		}

		private void FormSpooling_Load(object sender, System.EventArgs e)
		{
			SetProgress();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			bCancelClicked = true;
			dlgevent(this, e);
		}

		public bool CancelClicked
		{
			get{return bCancelClicked;}
		}
    }

	// We needed a wrapper around the import logic HWND to handle .NET's direction
	// that the parent be an IWin32Window
	public class HandleHolder : System.Windows.Forms.IWin32Window
	{
		private System.IntPtr _handle;
		public HandleHolder(System.IntPtr handle)
		{
			_handle = handle;
		}

		public IntPtr Handle
		{
			get { return _handle; }
		}
	}
}
