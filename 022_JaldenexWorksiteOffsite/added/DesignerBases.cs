// The designer placeholder control and the SyncDetailsForm designer base, which part 023 lacks
// (the controls and names are the ones SyncDetailsForm.cs uses).
using System.Windows.Forms;

namespace Jaldenex.Worksite.Offsite
{
	/// <summary>Placeholder the designers put where a real user control goes; replaced at run time.</summary>
	public class DummyUserControl : UserControl
	{
	}

	/// <summary>Stage of a synchronisation run, as shown by SyncDetailsForm ("step x of 4").</summary>
	public enum SyncStage
	{
		STAGE_ERROR = 0,
		STAGE_INITIALIZING = 1,
		STAGE_DOWNLOADING = 2,
		STAGE_CLEANUP = 3,
		STAGE_COMPLETED = 4,
	}

	public class LocalizableSyncDetailsForm : Form
	{
		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.Label labelStep;
		protected System.Windows.Forms.Label labelDescription;
		protected System.Windows.Forms.Label labelItem;
		protected System.Windows.Forms.Label labelPct;
		protected System.Windows.Forms.ProgressBar progressBar;
		protected System.Windows.Forms.Button buttonDetail;
		protected System.Windows.Forms.Button buttonClose;
		protected System.Windows.Forms.ListView listView;
		protected System.Windows.Forms.ColumnHeader columnItem;
		protected System.Windows.Forms.ColumnHeader columnStatus;
		protected System.Windows.Forms.ImageList imageList;
		protected System.Windows.Forms.ImageList imageListState;

		public LocalizableSyncDetailsForm()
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

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			labelStep = new System.Windows.Forms.Label();
			labelDescription = new System.Windows.Forms.Label();
			labelItem = new System.Windows.Forms.Label();
			labelPct = new System.Windows.Forms.Label();
			progressBar = new System.Windows.Forms.ProgressBar();
			buttonDetail = new System.Windows.Forms.Button();
			buttonClose = new System.Windows.Forms.Button();
			listView = new System.Windows.Forms.ListView();
			columnItem = new System.Windows.Forms.ColumnHeader();
			columnStatus = new System.Windows.Forms.ColumnHeader();
			imageList = new System.Windows.Forms.ImageList(components);
			imageListState = new System.Windows.Forms.ImageList(components);
			SuspendLayout();
			labelStep.Location = new System.Drawing.Point(12, 9);
			labelStep.Size = new System.Drawing.Size(360, 16);
			labelStep.Name = "labelStep";
			labelDescription.Location = new System.Drawing.Point(12, 29);
			labelDescription.Size = new System.Drawing.Size(360, 16);
			labelDescription.Name = "labelDescription";
			labelItem.Location = new System.Drawing.Point(12, 49);
			labelItem.Size = new System.Drawing.Size(320, 16);
			labelItem.Name = "labelItem";
			labelPct.Location = new System.Drawing.Point(336, 49);
			labelPct.Size = new System.Drawing.Size(40, 16);
			labelPct.Name = "labelPct";
			progressBar.Location = new System.Drawing.Point(12, 69);
			progressBar.Size = new System.Drawing.Size(364, 18);
			progressBar.Name = "progressBar";
			buttonDetail.Location = new System.Drawing.Point(12, 95);
			buttonDetail.Size = new System.Drawing.Size(90, 23);
			buttonDetail.Text = "Details >>";
			buttonDetail.Enabled = false;
			buttonDetail.Name = "buttonDetail";
			buttonClose.Location = new System.Drawing.Point(301, 95);
			buttonClose.Size = new System.Drawing.Size(75, 23);
			buttonClose.Text = "Close";
			buttonClose.Name = "buttonClose";
			columnItem.Text = "Item";
			columnItem.Width = 240;
			columnStatus.Text = "Status";
			columnStatus.Width = 110;
			listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnItem, columnStatus });
			listView.Location = new System.Drawing.Point(12, 126);
			listView.Size = new System.Drawing.Size(364, 160);
			listView.View = System.Windows.Forms.View.Details;
			listView.SmallImageList = imageList;
			listView.StateImageList = imageListState;
			listView.Name = "listView";
			imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			imageListState.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			ClientSize = new System.Drawing.Size(388, 126);
			Controls.Add(labelStep);
			Controls.Add(labelDescription);
			Controls.Add(labelItem);
			Controls.Add(labelPct);
			Controls.Add(progressBar);
			Controls.Add(buttonDetail);
			Controls.Add(buttonClose);
			Controls.Add(listView);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LocalizableSyncDetailsForm";
			Text = "Synchronization";
			ResumeLayout(false);
		}
	}
}
