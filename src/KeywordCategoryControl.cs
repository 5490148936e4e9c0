/*
 * A WinForms user control that presents one keyword value as a picture, a bold link with its total
 * image count, and an optional breakdown of sites and their locations, each with its own count.
 * The constructor fetches per-location counts for the value, copies only the matching location
 * rows and their parent site rows from a shared dataset into a private one, and sets the picture
 * path. The Load handler builds the breakdown table from that private copy and sizes the control.
 * ShowBreakdown resizes only after Load has run. Clicking the picture, the keyword link, a site or
 * a location opens a QuickSearchViewer narrowed by the value and, where given, the site and
 * location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using CalbemexData;
using SilentImageUtilities;
using SilentImageDialogs;

namespace SilentImage
{
	public class KeywordCategoryControl : System.Windows.Forms.UserControl
	{
		# region Fields
		private System.Windows.Forms.Panel backgroundPanel;
		private System.Windows.Forms.TableLayoutPanel locationsTableLayoutPanel;
		private System.Windows.Forms.LinkLabel keywordValueLinkLabel;
		private System.Windows.Forms.Panel picturePanel;
		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Image count per location id for this keyword value. Its keys decide which locations are
		/// copied into rmvDs, and Load indexes it directly by each copied location id.
		/// </summary>
		private Dictionary<string, int> countsByLocationId;
		/// <summary>
		/// Private dataset holding only the sites and locations that have images for this value.
		/// Load reads the breakdown from this dataset, not the shared one.
		/// </summary>
		private CalbemexMapViewDataSet rmvDs;

		private string keywordName = string.Empty;
		private string sitePath = string.Empty;
		private string keywordPossibleValueId = string.Empty;
		private bool showBreakdown;
		/// <summary>
		/// Set at the end of Load; until then the ShowBreakdown setter only records the value.
		/// </summary>
		private bool isLoaded;

		private System.Windows.Forms.ToolTip toolTips;
		private System.ComponentModel.IContainer components;
		# endregion

		# region Constructors
		public KeywordCategoryControl(string sitePath, string keywordName, string keywordPossibleValueId, CalbemexMapViewDataSet dataSetPopulatedWithAllSitesAndLocations)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Data access and image lookup are skipped whenever DesignMode reports true.
			if (!this.DesignMode)
			{
				this.sitePath = sitePath;
				this.keywordName = keywordName;
				this.keywordPossibleValueId = keywordPossibleValueId;

				this.rmvDs = new CalbemexMapViewDataSet();
				this.countsByLocationId = CalbemexMapViewDataSet.GetCountOfImagesPerLocationIdForKeywordChosenValue(this.keywordPossibleValueId);

				// We need to make a copy of the portions of the passed in dataset that will be required by the user control,
				// Subsequent requests by other users maybe need a different looking dataset, and each user control will be a separate client on the passed in dataset
				foreach (string chosenLocationId in this.countsByLocationId.Keys)
				{
					// Every counted location id must exist in the passed dataset, since locRow is
					// used without a null check.
					CalbemexMapViewDataSet.LocationRow locRow = dataSetPopulatedWithAllSitesAndLocations.Location.FindBylocation_id(chosenLocationId);

					// A site with several counted locations is imported only once.
					if (this.rmvDs.Site.FindBysite_id(locRow.site_id) == null)
					{
						// We are only pulling rows that correspond to images associated with this keyword possible value,
						// so we can safely import the parent row corresponding to this child row
						this.rmvDs.Site.ImportRow(locRow.SiteRow);
					}
					this.rmvDs.Location.ImportRow(locRow);
				}

				string imageFolderPath = GlobalFunctions.GetCurrentImageStorageFolder();
				string imagePath = CalbemexMapViewDataSet.GetRepresentativeImageForKeywordChosenValue(sitePath, keywordPossibleValueId);
				// An empty path leaves ImageLocation unset, which also keeps the hand cursor off
				// in pictureBox_MouseEnter.
				if (imagePath.Length > 0)
				{
					try
					{
						// The folder and relative path are joined with a backslash, so "Images"
						// and "x.jpg" give "Images\x.jpg". Any exception here is swallowed so the
						// control still builds.
						this.pictureBox.ImageLocation = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", imageFolderPath, imagePath);
					}
					catch
					{
					}
				}
			}
		}
		# endregion

		# region Properties
		public bool ShowBreakdown
		{
			get { return this.showBreakdown; }
			set
			{
				// Setting the same value, or setting it before Load, changes no layout; Load
				// applies the stored value itself.
				if (this.isLoaded && this.showBreakdown != value)
				{
					if (value)
					{
						this.locationsTableLayoutPanel.Visible = true;
						// The control grows to the bottom of the table, which docks below the
						// keyword link.
						this.Height = this.locationsTableLayoutPanel.Top + this.locationsTableLayoutPanel.Height;
					}
					else
					{
						// The height is cut back to the bottom of the keyword link, so the table
						// falls outside the control.
						this.Height = this.keywordValueLinkLabel.Top + this.keywordValueLinkLabel.Height;
						this.locationsTableLayoutPanel.Visible = false;
					}
				}
				this.showBreakdown = value;
			}
		}
		# endregion

		# region Methods

		private void KeywordCategoryControl_Load(object sender, System.EventArgs e)
		{
			if (this.showBreakdown)
			{
				this.locationsTableLayoutPanel.Visible = true;
			}
			else
			{
				this.locationsTableLayoutPanel.Visible = false;
			}

			int runningTotal = 0;
			// The table is rebuilt from scratch, dropping the single auto row the designer
			// created.
			this.locationsTableLayoutPanel.Controls.Clear();
			this.locationsTableLayoutPanel.RowStyles.Clear();
			this.locationsTableLayoutPanel.RowCount = 0;

			if (this.rmvDs.Site.Rows.Count > 0)
			{
				// Site Row is as much to space stuff from location rows as it is to print site rows, so we need as many rows as sites and locations
				this.locationsTableLayoutPanel.RowCount = this.rmvDs.Site.Rows.Count + this.rmvDs.Location.Rows.Count;

				for (int i = 0; i < this.locationsTableLayoutPanel.RowCount; i++)
				{
					// Each row is as tall as a line of text in the table's font: a lower link draws no text.
					this.locationsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, TextRenderer.MeasureText("Ag", this.locationsTableLayoutPanel.Font).Height));
				}

				int rowIndex = 0;

				// An empty filter selects every site, sorted by site_name.
				foreach (CalbemexMapViewDataSet.SiteRow site in (CalbemexMapViewDataSet.SiteRow[])this.rmvDs.Site.Select("", "site_name"))
				{
					// j keeps the site's row above its locations. The site link is added only
					// after the inner loop, because its count is known only once its locations are
					// summed.
					int j = rowIndex;
					rowIndex++;
					int sitePicCount = 0;

					foreach (CalbemexMapViewDataSet.LocationRow location in (CalbemexMapViewDataSet.LocationRow[])this.rmvDs.Location.Select(string.Format(CultureInfo.InvariantCulture, "site_id = '{0}'", site.site_id), "location_name"))
					{
						// Location Link
						sitePicCount += this.countsByLocationId[location.location_id];
						// Both totals include every location, listed or not. For example,
						// locations with 3 and 2 images make the site read "(5)".
						runningTotal += this.countsByLocationId[location.location_id];

						// Locations are listed only under sites that are not favorites; a null
						// favorite_ind counts as not favorite. Favorite sites show just their site
						// line, still with the full count.
						if (site.Isfavorite_indNull() || !site.favorite_ind)
						{
							LinkLabel locationLink = new LinkLabel();
							locationLink.AutoSize = false;
							locationLink.AutoEllipsis = true;
							locationLink.Dock = DockStyle.Fill;
							locationLink.Height = 13;
							// The extra 8 pixels of left margin indent location links under their
							// site link.
							locationLink.Margin = new Padding(locationLink.Margin.Left + 8, locationLink.Margin.Top, locationLink.Margin.Right, locationLink.Margin.Bottom);
							locationLink.Text = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", location.location_name, this.countsByLocationId[location.location_id]);

							ArrayList locationLinkArgs = new ArrayList();
							locationLinkArgs.Add(site.site_id);
							locationLinkArgs.Add(location.location_id);

							locationLink.Tag = locationLinkArgs;
							locationLink.Click += new EventHandler(locationLinkLabel_Click);

							this.locationsTableLayoutPanel.Controls.Add(locationLink, 1, rowIndex);
							rowIndex++;

							// A tooltip is added only when the text is wider than the link and so
							// is cut off with an ellipsis.
							if (locationLink.PreferredWidth > locationLink.Width)
							{
								this.toolTips.SetToolTip(locationLink, locationLink.Text);
							}
						}
					}

					// Site Link
					LinkLabel siteLink = new LinkLabel();
					siteLink.AutoSize = false;
					siteLink.AutoEllipsis = true;
					siteLink.Dock = DockStyle.Fill;
					siteLink.Height = 13;
					siteLink.Text = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", site.site_name, sitePicCount);
					// The site link's Tag holds only the site_id. Location links hold [site_id,
					// location_id], and the click handlers read them in that order.
					siteLink.Tag = site.site_id;
					siteLink.Click += new EventHandler(siteLinkLabel_Click);

					this.locationsTableLayoutPanel.Controls.Add(siteLink, 1, j);

					if (siteLink.PreferredWidth > siteLink.Width)
					{
						this.toolTips.SetToolTip(siteLink, siteLink.Text);
					}
				}
			}
			else
			{
				// With no matching sites, the keyword link becomes unclickable and the table holds
				// a single "no pics/vids" label.
				this.keywordValueLinkLabel.LinkArea = new LinkArea(0, 0);
				this.locationsTableLayoutPanel.RowCount = 1;
				this.locationsTableLayoutPanel.RowStyles.Add(new RowStyle());
				Label countZeroLabel = new Label();
				countZeroLabel.AutoSize = true;
				countZeroLabel.Text = "no pics/vids";
				this.locationsTableLayoutPanel.Controls.Add(countZeroLabel, 1, 0);
			}

			// Shows the value and the sum over all locations, for example "Sunset (7)".
			this.keywordValueLinkLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", this.keywordName, runningTotal);

			if (this.keywordValueLinkLabel.PreferredWidth > this.keywordValueLinkLabel.Width)
			{
				this.toolTips.SetToolTip(this.keywordValueLinkLabel, this.keywordValueLinkLabel.Text);
			}

			// Load does the sizing here because the setter skipped it before isLoaded was true.
			if (this.showBreakdown)
			{
				this.Height = this.locationsTableLayoutPanel.Top + this.locationsTableLayoutPanel.Height;
			}
			else
			{
				this.Height = this.keywordValueLinkLabel.Top + this.keywordValueLinkLabel.Height;
			}
			this.isLoaded = true;
		}

		private void locationLinkLabel_Click(object sender, EventArgs e)
		{
			LinkLabel linkLabel = sender as LinkLabel;
			if (linkLabel != null)
			{
				ArrayList args = linkLabel.Tag as ArrayList;
				// Index 0 is the site id and index 1 the location id, in the order Load added
				// them.
				QuickSearchViewer qsv = new QuickSearchViewer(args[0].ToString(), args[1].ToString(), this.keywordPossibleValueId);
				qsv.Show();
			}
		}

		private void siteLinkLabel_Click(object sender, EventArgs e)
		{
			LinkLabel linkLabel = sender as LinkLabel;
			if (linkLabel != null)
			{
				// An empty location id asks the viewer for the whole site.
				QuickSearchViewer qsv = new QuickSearchViewer(linkLabel.Tag.ToString(), string.Empty, this.keywordPossibleValueId);
				qsv.Show();
			}
		}

		private void keywordValueLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Empty site and location ids ask for every image with this value.
			QuickSearchViewer qsv = new QuickSearchViewer(string.Empty, string.Empty, this.keywordPossibleValueId);
			qsv.Show();
		}

		private void pictureBox_Click(object sender, EventArgs e)
		{
			QuickSearchViewer qsv = new QuickSearchViewer(string.Empty, string.Empty, this.keywordPossibleValueId);
			qsv.Show();
		}

		private void pictureBox_MouseEnter(object sender, EventArgs e)
		{
			// The hand cursor is shown only when the constructor set an image path.
			if (this.pictureBox.ImageLocation != null)
			{
				this.Cursor = Cursors.Hand;
			}
		}

		private void pictureBox_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		# endregion

		#region Component Designer generated code

		/// <summary>
		/// Disposing the components container also disposes the tooltip created inside it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.backgroundPanel = new System.Windows.Forms.Panel();
			this.locationsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.keywordValueLinkLabel = new System.Windows.Forms.LinkLabel();
			this.picturePanel = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.backgroundPanel.SuspendLayout();
			this.picturePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// backgroundPanel
			// 
			this.backgroundPanel.AutoSize = true;
			this.backgroundPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.backgroundPanel.Controls.Add(this.locationsTableLayoutPanel);
			this.backgroundPanel.Controls.Add(this.keywordValueLinkLabel);
			this.backgroundPanel.Controls.Add(this.picturePanel);
			this.backgroundPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.backgroundPanel.Location = new System.Drawing.Point(0, 0);
			this.backgroundPanel.Name = "backgroundPanel";
			this.backgroundPanel.Size = new System.Drawing.Size(200, 119);
			this.backgroundPanel.TabIndex = 0;
			// 
			// locationsTableLayoutPanel
			// 
			this.locationsTableLayoutPanel.AutoSize = true;
			this.locationsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.locationsTableLayoutPanel.ColumnCount = 2;
			this.locationsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.locationsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.locationsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.locationsTableLayoutPanel.Location = new System.Drawing.Point(0, 119);
			this.locationsTableLayoutPanel.Name = "locationsTableLayoutPanel";
			this.locationsTableLayoutPanel.RowCount = 1;
			this.locationsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.locationsTableLayoutPanel.Size = new System.Drawing.Size(200, 0);
			this.locationsTableLayoutPanel.TabIndex = 3;
			// 
			// keywordValueLinkLabel
			// 
			this.keywordValueLinkLabel.AutoEllipsis = true;
			this.keywordValueLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.keywordValueLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.keywordValueLinkLabel.Location = new System.Drawing.Point(0, 102);
			this.keywordValueLinkLabel.Name = "keywordValueLinkLabel";
			this.keywordValueLinkLabel.Size = new System.Drawing.Size(200, 17);
			this.keywordValueLinkLabel.TabIndex = 4;
			this.keywordValueLinkLabel.TabStop = true;
			this.keywordValueLinkLabel.Text = "Keyword Possible Value (N)";
			this.keywordValueLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.keywordValueLinkLabel_LinkClicked);
			// 
			// picturePanel
			// 
			this.picturePanel.Controls.Add(this.pictureBox);
			this.picturePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.picturePanel.Location = new System.Drawing.Point(0, 0);
			this.picturePanel.Name = "picturePanel";
			this.picturePanel.Size = new System.Drawing.Size(200, 102);
			this.picturePanel.TabIndex = 5;
			// 
			// pictureBox
			// 
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBox.InitialImage = global::SilentImage.Properties.Resources.blank;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(144, 102);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 1;
			this.pictureBox.TabStop = false;
			this.pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
			this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
			this.pictureBox.MouseEnter += new System.EventHandler(this.pictureBox_MouseEnter);
			// 
			// KeywordCategoryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.backgroundPanel);
			this.Name = "KeywordCategoryControl";
			this.Size = new System.Drawing.Size(200, 132);
			this.Load += new System.EventHandler(this.KeywordCategoryControl_Load);
			this.backgroundPanel.ResumeLayout(false);
			this.backgroundPanel.PerformLayout();
			this.picturePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
