using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImage
{
	/// <summary>
	/// Wizard step listing the pictures and videos of the source folders, all checked, for the
	/// user to choose the ones to load.
	/// </summary>
	/// <remarks>
	/// The load wizards' Parameters: [N, source1..sourceN, K, image1..imageK, destination folder
	/// (importWizard only), delete flag, format flag]. This step writes the K block right after the
	/// sources, replacing the one it wrote before.
	/// </remarks>
	public class importImages : WizardControl.step
	{
		#region Fields
		private System.Windows.Forms.ListView imagesListView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader folderColumn;
		private System.Windows.Forms.Label countLabel;

		/// <summary>Paths the user unchecked, kept across visits to the step.</summary>
		private List<string> uncheckedImages = new List<string>();
		private bool loading;
		#endregion

		#region step overrides
		public override string StepName
		{
			get
			{
				return "Choose Pics/Vids";
			}
		}

		public override string StepDescription
		{
			get
			{
				return "Check the pictures and videos you wish to load";
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Creates the step; the list is filled each time the step is shown.
		/// </summary>
		public importImages()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.imagesListView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.folderColumn = new System.Windows.Forms.ColumnHeader();
			this.countLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// imagesListView
			// 
			this.imagesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.imagesListView.CheckBoxes = true;
			this.imagesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.nameColumn,
				this.folderColumn});
			this.imagesListView.FullRowSelect = true;
			this.imagesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.imagesListView.Location = new System.Drawing.Point(16, 16);
			this.imagesListView.Name = "imagesListView";
			this.imagesListView.Size = new System.Drawing.Size(560, 272);
			this.imagesListView.TabIndex = 0;
			this.imagesListView.View = System.Windows.Forms.View.Details;
			this.imagesListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.imagesListView_ItemChecked);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Pic/Vid";
			this.nameColumn.Width = 220;
			// 
			// folderColumn
			// 
			this.folderColumn.Text = "Folder";
			this.folderColumn.Width = 320;
			// 
			// countLabel
			// 
			this.countLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.countLabel.AutoSize = true;
			this.countLabel.Location = new System.Drawing.Point(16, 296);
			this.countLabel.Name = "countLabel";
			this.countLabel.Size = new System.Drawing.Size(160, 16);
			this.countLabel.TabIndex = 1;
			// 
			// importImages
			// 
			this.Controls.Add(this.countLabel);
			this.Controls.Add(this.imagesListView);
			this.Name = "importImages";
			this.Size = new System.Drawing.Size(592, 320);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Wizard hooks
		public override bool OnSetActive()
		{
			this.loading = true;
			this.imagesListView.BeginUpdate();
			this.imagesListView.Items.Clear();
			ArrayList parameters = this.ParentWizard.Parameters;
			int sourceCount = Convert.ToInt32(parameters[0].ToString(), CultureInfo.InvariantCulture);
			for (int i = 1; i <= sourceCount; i++)
			{
				string folder = parameters[i].ToString();
				foreach (string file in GlobalFunctions.GetImageAndVideoFiles(folder, false))
				{
					ListViewItem item = new ListViewItem(GlobalFunctions.FormatName(file));
					item.SubItems.Add(folder);
					item.Tag = file;
					item.Checked = !this.uncheckedImages.Contains(file);
					this.imagesListView.Items.Add(item);
				}
			}
			this.imagesListView.EndUpdate();
			this.loading = false;
			this.UpdateCount();
			return true;
		}

		public override bool OnSetInActive(bool sender)
		{
			if (sender)
			{
				return this.ValidateStep();
			}
			// going back: nothing to store
			return true;
		}

		/// <summary>
		/// Writes the count and the paths of the checked pictures after the source block,
		/// replacing an earlier image block. False (with a message) when none is checked.
		/// </summary>
		public override bool ValidateStep()
		{
			if (this.imagesListView.CheckedItems.Count == 0)
			{
				MessageBox.Show("Please check a picture or video to load", MapViewConstants.APPNAME,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			ArrayList parameters = this.ParentWizard.Parameters;
			int imageBlockStart = Convert.ToInt32(parameters[0].ToString(), CultureInfo.InvariantCulture) + 1;
			if (parameters.Count > imageBlockStart)
			{
				// an earlier visit wrote its count and paths here
				int earlierCount = Convert.ToInt32(parameters[imageBlockStart].ToString(), CultureInfo.InvariantCulture);
				parameters.RemoveRange(imageBlockStart, earlierCount + 1);
			}

			ArrayList block = new ArrayList();
			block.Add(this.imagesListView.CheckedItems.Count.ToString(CultureInfo.InvariantCulture));
			foreach (ListViewItem item in this.imagesListView.CheckedItems)
			{
				block.Add(item.Tag.ToString());
			}
			parameters.InsertRange(imageBlockStart, block);
			return true;
		}
		#endregion

		#region Handlers
		private void imagesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (this.loading)
			{
				return;
			}
			string path = e.Item.Tag.ToString();
			if (e.Item.Checked)
			{
				this.uncheckedImages.Remove(path);
			}
			else if (!this.uncheckedImages.Contains(path))
			{
				this.uncheckedImages.Add(path);
			}
			this.UpdateCount();
		}

		private void UpdateCount()
		{
			this.countLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} of {1} pics/vids checked",
				this.imagesListView.CheckedItems.Count, this.imagesListView.Items.Count);
		}
		#endregion
	}
}
