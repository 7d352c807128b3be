// The item-selection dialog WsSyncOptionsForm.buttonAdd_Click opens. It lists
// the session's My Matters and My Favorites with their sub-folders, checked where already included, and returns
// the folders the user newly checked.
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Offsite
{
	public class WsSyncSelectionForm : Form
	{
		private const int MAX_DEPTH = 4;

		private readonly List<string> m_includedItems = new List<string>();
		private readonly List<string> m_newlyIncludedItems = new List<string>();
		private IManSession m_session;

		protected TreeView treeView;
		protected Button buttonOK;
		protected Button buttonCancel;

		public WsSyncSelectionForm()
		{
			treeView = new TreeView();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			treeView.CheckBoxes = true;
			treeView.Location = new System.Drawing.Point(12, 12);
			treeView.Size = new System.Drawing.Size(360, 300);
			treeView.Name = "treeView";
			buttonOK.Location = new System.Drawing.Point(216, 322);
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.Text = "OK";
			buttonOK.Name = "buttonOK";
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			buttonCancel.Location = new System.Drawing.Point(297, 322);
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.Text = "Cancel";
			buttonCancel.Name = "buttonCancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			ClientSize = new System.Drawing.Size(384, 357);
			Controls.Add(treeView);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Select Items";
			Name = "WsSyncSelectionForm";
			ResumeLayout(false);
			Load += new System.EventHandler(WsSyncSelectionForm_Load);
		}

		public IManSession WorksiteSession
		{
			get { return m_session; }
			set { m_session = value; }
		}

		/// <summary>Object IDs of the folders already included (shown checked).</summary>
		public List<string> IncludedItems
		{
			get { return m_includedItems; }
		}

		/// <summary>IDs of the folders checked here that were not included before (valid after OK).</summary>
		public List<string> NewlyIncludedItems
		{
			get { return m_newlyIncludedItems; }
		}

		private void WsSyncSelectionForm_Load(object sender, System.EventArgs e)
		{
			treeView.Nodes.Clear();
			if (m_session == null || m_session.WorkArea == null)
				return;
			AddFolder(treeView.Nodes, m_session.WorkArea.SubscriptionFolder, 0);
			AddFolder(treeView.Nodes, m_session.WorkArea.FavoritesFolder, 0);
			treeView.ExpandAll();
		}

		private void AddFolder(TreeNodeCollection nodes, IManFolder folder, int depth)
		{
			if (folder == null)
				return;
			TreeNode node = new TreeNode(folder.Name);
			node.Tag = folder.ObjectID;
			node.Checked = m_includedItems.Contains(folder.ObjectID);
			nodes.Add(node);
			if (depth >= MAX_DEPTH)
				return;
			try
			{
				foreach (IManFolder sub in folder.SubFolders)
				{
					AddFolder(node.Nodes, sub, depth + 1);
				}
			}
			catch
			{
			}
		}

		private void CollectChecked(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				string id = node.Tag as string;
				if (node.Checked && id != null && !m_includedItems.Contains(id) && !m_newlyIncludedItems.Contains(id))
					m_newlyIncludedItems.Add(id);
				CollectChecked(node.Nodes);
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			m_newlyIncludedItems.Clear();
			CollectChecked(treeView.Nodes);
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
