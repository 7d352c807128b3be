/*
 * Builds a fixed-layout destination picker that shows search results in a three-column details
 * list with single selection. Enter triggers OK and Escape returns DialogResult.Cancel. Button and
 * column captions come from Resources, while the title, search label and "Item(s) Loaded" counter
 * keep literal text.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Jaldenex.WorkSite.FileSite.EmailFilingFolders;
using WorkSiteEmailManagement.Properties;

#endregion

namespace weldaVo.Worksite.Common.EmailAssist
{
    public class LocalizableFileForm : Form
    {
        private IContainer components;

        protected Button buttonOK;

        protected Button buttonCancel;

        protected ImageList imageList1;

        protected ListView listViewLocations;

        protected Label labelSearch;

        protected Label labelLoaded;

        protected ColumnHeader columnName;

        protected ColumnHeader columnOwner;

        protected ColumnHeader columnLocation;


        public LocalizableFileForm()
        {
            InitializeComponent();
        }


        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Container owns imageList1, so Dispose releases it. The list is anchored on all four
        /// sides, so it grows with the form, while the buttons and counter stay pinned to the
        /// bottom edge above the 746x488 minimum size.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            buttonOK = new Button();
            buttonCancel = new Button();
            imageList1 = new ImageList(components);
            listViewLocations = new ListView();
            columnName = new ColumnHeader();
            columnOwner = new ColumnHeader();
            columnLocation = new ColumnHeader();
            labelSearch = new Label();
            labelLoaded = new Label();
            SuspendLayout();
            buttonOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            buttonOK.Location = new Point(480, 379);
            buttonOK.Margin = new Padding(4, 5, 4, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(119, 41);
            buttonOK.TabIndex = 1;
            buttonOK.Text = Resources.buttonOK;
            buttonOK.UseVisualStyleBackColor = true;
            buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(607, 379);
            buttonCancel.Margin = new Padding(4, 5, 4, 5);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(119, 41);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = Resources.buttonCancel;
            buttonCancel.UseVisualStyleBackColor = true;
            imageList1.ColorDepth = ColorDepth.Depth32Bit;
            imageList1.ImageSize = new Size(16, 16);
            imageList1.TransparentColor = Color.Transparent;
            listViewLocations.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            listViewLocations.Columns.AddRange(new ColumnHeader[]
                                                   {
                                                       columnName,
                                                       columnOwner,
                                                       columnLocation
                                                   });
            listViewLocations.Cursor = Cursors.Default;
            listViewLocations.HideSelection = false;
            listViewLocations.LargeImageList = imageList1;
            listViewLocations.Location = new Point(12, 45);
            listViewLocations.Margin = new Padding(4, 5, 4, 5);
            listViewLocations.MultiSelect = false;
            listViewLocations.Name = "listViewLocations";
            listViewLocations.Size = new Size(712, 304);
            listViewLocations.SmallImageList = imageList1;
            listViewLocations.TabIndex = 32;
            listViewLocations.UseCompatibleStateImageBehavior = false;
            listViewLocations.View = View.Details;
            columnName.Text = Resources.gridHeadName;
            columnName.Width = 325;
            columnOwner.Text = Resources.gridHeadAuthor;
            columnOwner.Width = 80;
            columnLocation.Text = Resources.gridHeadLocation;
            columnLocation.Width = 125;
            labelSearch.AutoSize = true;
            labelSearch.Location = new Point(8, 18);
            labelSearch.Margin = new Padding(4, 0, 4, 0);
            labelSearch.Name = "labelSearch";
            labelSearch.Size = new Size(80, 15);
            labelSearch.TabIndex = 30;
            labelSearch.Text = "Search Result:";
            labelLoaded.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            labelLoaded.AutoSize = true;
            labelLoaded.Location = new Point(8, 361);
            labelLoaded.Margin = new Padding(4, 0, 4, 0);
            labelLoaded.Name = "labelLoaded";
            labelLoaded.Size = new Size(98, 15);
            labelLoaded.TabIndex = 31;
            labelLoaded.Text = "Item(s) Loaded: 0";
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = buttonCancel;
            ClientSize = new Size(741, 461);
            Controls.Add(listViewLocations);
            Controls.Add(labelLoaded);
            Controls.Add(labelSearch);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Font = new Font("Segoe UI", 9F);
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(746, 488);
            Name = "FileForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Destination";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
