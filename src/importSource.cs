/*
 * Lists the subfolders of a home folder that hold pictures or videos, each with a checkbox, and
 * previews the first file of the selected folder. Each time the step is shown, LoadList rebuilds
 * the list from disk. The checkedItems list remembers which paths are checked, so checks come back
 * after a rebuild. The loading flag keeps list filling from changing that list. On moving forward,
 * ValidateStep puts the checked paths at the front of the wizard's Parameters as a count followed
 * by the paths.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace SilentImage
{
	/// <summary>
	/// Summary description for importSource.
	/// </summary>
	public class importSource : WizardControl.step
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList camLocationImgList;
		private System.Windows.Forms.ImageList LocationPreview;

		private string homeDir;
		private System.Windows.Forms.ColumnHeader CameraStartDate;
		private System.Windows.Forms.ColumnHeader numImages;
		private System.Windows.Forms.ImageList treeImageList;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox previewPictureBox;
		private System.Windows.Forms.ListView LocationListView;
		private System.Windows.Forms.ColumnHeader camStartDate;
		private System.Windows.Forms.ColumnHeader numOfImages;
		private System.Windows.Forms.FolderBrowserDialog SourcePathBrowserDlg;
		private System.Windows.Forms.GroupBox Separator1;
		private System.Windows.Forms.LinkLabel linkUnCheckAll;
		private System.Windows.Forms.LinkLabel linkCheckAll;
		private const int DRIVE_REMOVEABLE =  0x02;
		/// <summary>
		/// True while LoadList fills the list, so LocationListView_ItemCheck leaves checkedItems
		/// alone.
		/// </summary>
		private bool loading;

		[DllImport("kernel32", EntryPoint="GetDriveType")]
		public static extern int GetDriveType(string drivename);

		public override string StepName
		{
			get
			{
				return "Choose Source Folder(s)";
			}
		}
		public override string StepDescription
		{
			get
			{
				return "Check the folders on the memory card that you wish to view or copy images/videos from";
			}
		}

		/// <summary>
		/// Full folder paths the user has checked, matched against each item's Tag when the list is
		/// rebuilt.
		/// </summary>
		private System.Collections.ArrayList checkedItems = new ArrayList(); 
		public importSource(string str)
		{
			InitializeComponent();
			homeDir = str;

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(importSource));
			this.LocationPreview = new System.Windows.Forms.ImageList(this.components);
			this.camLocationImgList = new System.Windows.Forms.ImageList(this.components);
			this.treeImageList = new System.Windows.Forms.ImageList(this.components);
			this.CameraStartDate = new System.Windows.Forms.ColumnHeader();
			this.numImages = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.LocationListView = new System.Windows.Forms.ListView();
			this.camStartDate = new System.Windows.Forms.ColumnHeader();
			this.numOfImages = new System.Windows.Forms.ColumnHeader();
			this.SourcePathBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.Separator1 = new System.Windows.Forms.GroupBox();
			this.linkUnCheckAll = new System.Windows.Forms.LinkLabel();
			this.linkCheckAll = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// LocationPreview
			// 
			this.LocationPreview.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.LocationPreview.ImageSize = new System.Drawing.Size(100, 75);
			this.LocationPreview.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// camLocationImgList
			// 
			this.camLocationImgList.ImageSize = new System.Drawing.Size(16, 16);
			this.camLocationImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("camLocationImgList.ImageStream")));
			this.camLocationImgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// treeImageList
			// 
			this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
			this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CameraStartDate
			// 
			this.CameraStartDate.Text = "Folder";
			this.CameraStartDate.Width = 225;
			// 
			// numImages
			// 
			this.numImages.Text = "# of Pics/Vids";
			this.numImages.Width = 101;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(344, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(115, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Preview of first image:";
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.Location = new System.Drawing.Point(344, 40);
			this.previewPictureBox.Name = "previewPictureBox";
			this.previewPictureBox.Size = new System.Drawing.Size(192, 136);
			this.previewPictureBox.TabIndex = 6;
			this.previewPictureBox.TabStop = false;
			// 
			// LocationListView
			// 
			this.LocationListView.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Bottom;
			this.LocationListView.CheckBoxes = true;
			this.LocationListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.camStartDate,
																								this.numOfImages});
			this.LocationListView.FullRowSelect = true;
			this.LocationListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.LocationListView.HideSelection = false;
			this.LocationListView.Location = new System.Drawing.Point(16, 40);
			this.LocationListView.MultiSelect = false;
			this.LocationListView.Name = "LocationListView";
			this.LocationListView.Size = new System.Drawing.Size(312, 272);
			this.LocationListView.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.LocationListView.TabIndex = 3;
			this.LocationListView.View = System.Windows.Forms.View.Details;
			this.LocationListView.SelectedIndexChanged += new System.EventHandler(this.LocationListView_SelectedIndexChanged);
			this.LocationListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.LocationListView_ItemCheck);
			
			this.camStartDate.Text = "Folder";
			this.camStartDate.Width = 248;
			this.numOfImages.Text = "Pics/Vids";
		
			// 
			// SourcePathBrowserDlg
			// 
			this.SourcePathBrowserDlg.Description = "Choose the source folder";
			this.SourcePathBrowserDlg.ShowNewFolderButton = false;
			// 
			// Separator1
			// 
			this.Separator1.Location = new System.Drawing.Point(72, 8);
			this.Separator1.Name = "Separator1";
			this.Separator1.Size = new System.Drawing.Size(2, 24);
			this.Separator1.TabIndex = 1;
			this.Separator1.TabStop = false;
			// 
			// linkUnCheckAll
			// 
			this.linkUnCheckAll.AutoSize = true;
			this.linkUnCheckAll.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkUnCheckAll.Location = new System.Drawing.Point(80, 16);
			this.linkUnCheckAll.Name = "linkUnCheckAll";
			this.linkUnCheckAll.Size = new System.Drawing.Size(70, 16);
			this.linkUnCheckAll.TabIndex = 2;
			this.linkUnCheckAll.TabStop = true;
			this.linkUnCheckAll.Text = "Un-Check All";
			this.linkUnCheckAll.Click += new System.EventHandler(this.ClearAll_Click);
			// 
			// linkCheckAll
			// 
			this.linkCheckAll.AutoSize = true;
			this.linkCheckAll.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkCheckAll.Location = new System.Drawing.Point(16, 16);
			this.linkCheckAll.Name = "linkCheckAll";
			this.linkCheckAll.Size = new System.Drawing.Size(52, 16);
			this.linkCheckAll.TabIndex = 0;
			this.linkCheckAll.TabStop = true;
			this.linkCheckAll.Text = "Check All";
			this.linkCheckAll.Click += new System.EventHandler(this.CheckAll_Click);
			// 
			// importSource
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.Separator1);
			this.Controls.Add(this.linkUnCheckAll);
			this.Controls.Add(this.linkCheckAll);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.previewPictureBox);
			this.Controls.Add(this.LocationListView);
			this.Name = "importSource";
			this.Size = new System.Drawing.Size(592, 320);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Returns false, after a message, when nothing is checked. Otherwise it writes the checked
		/// paths into Parameters and returns true.
		/// </summary>
		public override bool ValidateStep() 
		{
			
			bool disable;
			
			disable = false; 			
			ArrayList PathArray = new ArrayList();
			if (0 >= this.LocationListView.CheckedIndices.Count)
			{
				MessageBox.Show("Please check a folder to load images/videos from", SilentImageUtilities.MapViewConstants.APPNAME, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				
			}
			else
			{
				PathArray.Clear();

				foreach (ListViewItem lvi in this.LocationListView.CheckedItems)
				{
					PathArray.Add(lvi.Tag);
				}
				disable = true;
			}

			if (disable)
			{
				//Add the parameters to the wizard.
				if (this.ParentWizard.Parameters.Count > 0)
				{
					// Parameters[0] holds the count of earlier paths, so this removes that count
					// and its paths and keeps whatever later steps added: with ["2","A","B",X] and
					// only C checked, the list becomes ["1","C",X].
					this.ParentWizard.Parameters.RemoveRange(0, Convert.ToInt32(this.ParentWizard.Parameters[0], 
						System.Globalization.CultureInfo.InvariantCulture) + 1);
					// add new folder paths
					this.ParentWizard.Parameters.Insert(0, PathArray.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));

					for (int i = 0; i < PathArray.Count; i++)
					{
						this.ParentWizard.Parameters.Insert(i+1, PathArray[i].ToString());
					}
				}
				else
				{
					// With no earlier entries, the list starts over as the count followed by the
					// paths.
					this.ParentWizard.Parameters.Clear();
					this.ParentWizard.Parameters.Add(PathArray.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));

					for (int i = 0; i < PathArray.Count; i++)
					{
						this.ParentWizard.Parameters.Add(PathArray[i].ToString());
					}
				}


			}
			// returns true if this page allows us to continue to the next page
			return disable;
		}

		/// <summary>
		/// Reloads the folder list every time the step is shown, so folders added or removed on
		/// disk appear.
		/// </summary>
		public override bool OnSetActive() 
		{
			this.loading = true;
			this.LocationListView.Items.Clear();
			this.LoadList(this.homeDir, true);
			return false;
		}
		public override bool OnSetInActive(bool sender) 
		{
			//Make sure that the current step is valid, do not open a step if there's no data
			System.Boolean disable = false;
			// Frees the preview image before leaving, because the step may not be shown again for
			// a while.
			if(this.previewPictureBox.Image != null)
			{
				this.previewPictureBox.Image.Dispose();
				this.previewPictureBox.Image = null;
			}
			// Only forward moves are checked; going back always leaves the step.
			if (sender==true)
				disable = ValidateStep();
			else
				//the user went backwards so we don't care what the data is
				disable = true;
 
			return disable;
		}

		/// <summary>
		/// Turns an all-digit name such as "20050314_001" into "03-14-2005-001": the 4-digit year,
		/// then 2-digit month and day, then three characters after the skipped ninth character. A
		/// name with any lowercase letter is returned as it is. A name shorter than 12 characters
		/// throws in Substring and is also returned unchanged.
		/// </summary>
		public string ParseCalbemexDirectoryName(string name)
		{
			string sString = "";
			string sAlphabet = "abcedfghijklmnopqrstuvwxyz";
			try
			{
				if(name.IndexOfAny(sAlphabet.ToCharArray()) < 0)
				{
					// Directory Name is in all numbers...therefore would have come from older versions of
					// SIDV or from CopyImages/Convert to Jpeg

					string sYear =  name.Substring(0,4);
					string sMonth = name.Substring(4,2);
					string sDay =   name.Substring(6,2);
					string sRest =  name.Substring(9,3);

					sString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}-{1}-{2}-{3}", sMonth, sDay, sYear, sRest);
				}
				else
				{
					// name already contains a letter so it's the new format already.
					sString = name;
				}
			}
			catch(Exception)
			{
				// can't.. just return it 
				sString = name;
			}
			return sString;
		}

		/// <summary>
		/// Counts the files GetImageAndVideoFiles finds directly in path; LoadList uses this both
		/// for the count column and to hide empty folders.
		/// </summary>
		public int FindTotalImages(string path)
		{
			return SilentImageUtilities.GlobalFunctions.GetImageAndVideoFiles(path, false).Length;
		}

		private void LocationListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(LocationListView.SelectedItems.Count > 0)
			{
				// MultiSelect is false, so the first selected index is the only one.
				int iSelected = LocationListView.SelectedIndices[0];
				string[] sImagePaths = SilentImageUtilities.GlobalFunctions.GetImageAndVideoFiles(LocationListView.Items[iSelected].Tag.ToString(), false);

				// The previous preview is let go first, so a folder with no picture to show leaves
				// the preview empty.
				if(this.previewPictureBox.Image != null)
				{
					this.previewPictureBox.Image.Dispose();
					this.previewPictureBox.Image = null;
				}
				Image fullImage = null;
				try
				{
					// An empty folder or a first file that is no picture throws; the catch
					// swallows it.
					fullImage = Image.FromFile(sImagePaths[0]);
					Image.GetThumbnailImageAbort scaleImageCallback = null;
					// Scales to the exact box size, so the aspect ratio is not kept; the thumbnail
					// is a separate image, which lets the full image be disposed below.
					this.previewPictureBox.Image = fullImage.GetThumbnailImage(this.previewPictureBox.Width, this.previewPictureBox.Height, scaleImageCallback, System.IntPtr.Zero);
				}
				catch(Exception)
				{

				}
				finally
				{
					// Image.FromFile keeps the file open until the image is disposed, so disposing
					// here releases the file on the card.
					if(fullImage != null)
					{
						fullImage.Dispose();
						fullImage = null;
					}
				}
			}
			else
			{
				// With no selection the preview is cleared.
				if(this.previewPictureBox.Image != null)
				{
					this.previewPictureBox.Image.Dispose();
					this.previewPictureBox.Image = null;
				}
			}

		}
		/// <summary>
		/// Checks every listed folder, so ValidateStep will take all of them.
		/// </summary>
		private void CheckAll_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < this.LocationListView.Items.Count; i++)
			{
				this.LocationListView.Items[i].Checked = true;
			}
		}

		private void ClearAll_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < this.LocationListView.Items.Count; i++)
			{
				this.LocationListView.Items[i].Checked = false;
			}
		}

		/// <summary>
		/// Each item shows the folder name, keeps the full path in Tag and shows the file count as
		/// a subitem; only folders with at least one file are added.
		/// </summary>
		private void LoadList(string path, System.Boolean fmtcond) 
		{ 
			LocationListView.Items.Clear();
			
			if(this.previewPictureBox.Image != null)
			{
				this.previewPictureBox.Image.Dispose();
				this.previewPictureBox.Image = null;
			}
			this.loading = true;
			/*Displayed in camera location list box*/
			foreach (string dirs in Directory.GetDirectories(path)) 
			{
				ListViewItem item = new ListViewItem();

				item.Text = Path.GetFileName(dirs);

				item.Tag = dirs;
				item.SubItems.Add(this.FindTotalImages(dirs).ToString(System.Globalization.CultureInfo.InvariantCulture));

				// The match is on the full path, so a folder checked before a reload is checked
				// again.
				if(checkedItems.Contains(item.Tag))
					item.Checked = true;

				if(this.FindTotalImages(dirs) > 0)
					LocationListView.Items.Add(item);
			}

			// Selecting the first row raises SelectedIndexChanged, which fills the preview.
			if(LocationListView.Items.Count > 0)
				LocationListView.Items[0].Selected = true;
			this.loading = false;
		}

		/// <summary>
		/// Each user change adds the path if it is missing and removes it if present, which keeps
		/// checkedItems in step with the boxes.
		/// </summary>
		private void LocationListView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(!this.loading)
			{
				if(checkedItems.Contains(LocationListView.Items[e.Index].Tag.ToString()))
				{
					checkedItems.Remove(LocationListView.Items[e.Index].Tag.ToString());
				}
				else
				{
					checkedItems.Add(LocationListView.Items[e.Index].Tag.ToString());
				}
	
				// Moves the selection to the row just checked, so the preview shows that folder.
				LocationListView.Items[e.Index].Selected = true;
				LocationListView.Items[e.Index].Focused = true;
			}
		}
	}
}
