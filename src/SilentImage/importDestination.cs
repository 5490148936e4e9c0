/*
 * Lets the user pick a site and one of its camera locations, then records the resulting folder in
 * the wizard's shared Parameters list. Each site selection runs siteComboBox_SelectedIndexChanged,
 * which lists that site's subfolders as locations, and each location selection is kept in the
 * location field, so the choices survive leaving and revisiting the step. On a forward move,
 * ValidateStep joins the images path, site and location and stores the result in the slot after
 * the image block, which importImages.ValidateStep must already have written.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImage
{
	/// <summary>
	/// Wizard step choosing the site and camera location the pictures are loaded into.
	/// </summary>
	/// <remarks>
	/// Writes the destination folder (&lt;images folder&gt;&lt;site&gt;\&lt;location&gt;) right after the
	/// image block of the wizard's Parameters (layout in importImages), replacing the one it wrote
	/// before.
	/// </remarks>
	public class importDestination : WizardControl.step
	{
		#region Fields
		private System.Windows.Forms.Label siteLabel;
		private System.Windows.Forms.ComboBox siteComboBox;
		private System.Windows.Forms.Label locationLabel;
		private System.Windows.Forms.ComboBox locationComboBox;

		private string imagesPath;
		private string site;
		private string location;
		#endregion

		#region step overrides
		public override string StepName
		{
			get
			{
				return "Choose Destination";
			}
		}

		public override string StepDescription
		{
			get
			{
				return "Choose the site and camera location to load the pics/vids into";
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Creates the step for the images folder imgPath (ending with a separator), with site
		/// and location chosen at first.
		/// </summary>
		public importDestination(string imgPath, string site, string location)
		{
			this.InitializeComponent();
			this.imagesPath = imgPath;
			this.site = site;
			this.location = location;
		}

		private void InitializeComponent()
		{
			this.siteLabel = new System.Windows.Forms.Label();
			this.siteComboBox = new System.Windows.Forms.ComboBox();
			this.locationLabel = new System.Windows.Forms.Label();
			this.locationComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// siteLabel
			// 
			this.siteLabel.AutoSize = true;
			this.siteLabel.Location = new System.Drawing.Point(16, 24);
			this.siteLabel.Name = "siteLabel";
			this.siteLabel.Size = new System.Drawing.Size(28, 16);
			this.siteLabel.TabIndex = 0;
			this.siteLabel.Text = "Site:";
			// 
			// siteComboBox
			// 
			this.siteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.siteComboBox.Location = new System.Drawing.Point(128, 20);
			this.siteComboBox.Name = "siteComboBox";
			this.siteComboBox.Size = new System.Drawing.Size(280, 21);
			this.siteComboBox.TabIndex = 1;
			this.siteComboBox.SelectedIndexChanged += new System.EventHandler(this.siteComboBox_SelectedIndexChanged);
			// 
			// locationLabel
			// 
			this.locationLabel.AutoSize = true;
			this.locationLabel.Location = new System.Drawing.Point(16, 64);
			this.locationLabel.Name = "locationLabel";
			this.locationLabel.Size = new System.Drawing.Size(96, 16);
			this.locationLabel.TabIndex = 2;
			this.locationLabel.Text = "Camera location:";
			// 
			// locationComboBox
			// 
			this.locationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.locationComboBox.Location = new System.Drawing.Point(128, 60);
			this.locationComboBox.Name = "locationComboBox";
			this.locationComboBox.Size = new System.Drawing.Size(280, 21);
			this.locationComboBox.TabIndex = 3;
			this.locationComboBox.SelectedIndexChanged += new System.EventHandler(this.locationComboBox_SelectedIndexChanged);
			// 
			// importDestination
			// 
			this.Controls.Add(this.siteLabel);
			this.Controls.Add(this.siteComboBox);
			this.Controls.Add(this.locationLabel);
			this.Controls.Add(this.locationComboBox);
			this.Name = "importDestination";
			this.Size = new System.Drawing.Size(592, 320);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Wizard hooks
		public override bool OnSetActive()
		{
			// the location is kept aside: filling the site combo refills the location combo
			string chosenLocation = this.location;
			this.siteComboBox.Items.Clear();
			this.siteComboBox.Items.AddRange(GlobalFunctions.FindAllSites(false));
			this.location = chosenLocation;
			// Setting the index runs the site handler, which rebuilds the location list and
			// reselects the remembered location. A null site is searched as empty text, and when
			// no site matches, the first one is chosen.
			this.siteComboBox.SelectedIndex = this.siteComboBox.FindStringExact(this.site ?? string.Empty);
			if (this.siteComboBox.SelectedIndex < 0 && this.siteComboBox.Items.Count > 0)
			{
				this.siteComboBox.SelectedIndex = 0;
			}
			return true;
		}

		public override bool OnSetInActive(bool sender)
		{
			if (sender)
			{
				return this.ValidateStep();
			}
			return true;
		}

		/// <summary>
		/// Writes the chosen location's folder after the image block. False (with a message) when
		/// no site or location is chosen.
		/// </summary>
		public override bool ValidateStep()
		{
			if (this.siteComboBox.SelectedIndex < 0 || this.locationComboBox.SelectedIndex < 0)
			{
				MessageBox.Show("Please choose a site and a camera location to load the pics/vids into",
					MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// The images path must end with a separator. A site North and location Gate are
			// appended as North\Gate, with the backslash fixed.
			string destination = string.Format(CultureInfo.InvariantCulture, "{0}{1}\\{2}",
				this.imagesPath, this.siteComboBox.SelectedItem, this.locationComboBox.SelectedItem);

			ArrayList parameters = this.ParentWizard.Parameters;
			// With Parameters [2, srcA, srcB, 3, img1, img2, img3, ...], imageBlockStart is 3 and
			// parameters[3] holds 3, so destinationIndex is 3 + 1 + 3 = 7. A list longer than 7
			// already has a destination there; otherwise it is appended.
			int imageBlockStart = Convert.ToInt32(parameters[0].ToString(), CultureInfo.InvariantCulture) + 1;
			int destinationIndex = imageBlockStart + 1
				+ Convert.ToInt32(parameters[imageBlockStart].ToString(), CultureInfo.InvariantCulture);
			if (parameters.Count > destinationIndex)
			{
				// an earlier visit wrote the destination here
				parameters[destinationIndex] = destination;
			}
			else
			{
				parameters.Add(destination);
			}
			return true;
		}
		#endregion

		#region Handlers
		private void siteComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string chosenLocation = this.location;
			this.locationComboBox.Items.Clear();
			if (this.siteComboBox.SelectedIndex < 0)
			{
				return;
			}
			this.site = this.siteComboBox.SelectedItem.ToString();

			string siteFolder = string.Format(CultureInfo.InvariantCulture, "{0}{1}", this.imagesPath, this.site);
			// A site without a folder gets no locations, which leaves the location list unselected
			// and makes ValidateStep refuse.
			if (Directory.Exists(siteFolder))
			{
				string[] folders = Directory.GetDirectories(siteFolder);
				string[] names = new string[folders.Length];
				for (int i = 0; i < folders.Length; i++)
				{
					// Trailing separators are trimmed so the text after the last one is the
					// folder's own name. With no separator, LastIndexOfAny gives -1 and the whole
					// text is kept.
					string folder = folders[i].TrimEnd('\\', '/');
					names[i] = folder.Substring(folder.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
				}
				Array.Sort(names, StringComparer.CurrentCultureIgnoreCase);
				this.locationComboBox.Items.AddRange(names);
			}

			this.locationComboBox.SelectedIndex = this.locationComboBox.FindStringExact(chosenLocation ?? string.Empty);
			if (this.locationComboBox.SelectedIndex < 0 && this.locationComboBox.Items.Count > 0)
			{
				this.locationComboBox.SelectedIndex = 0;
			}
		}

		private void locationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index -1, as when the list is cleared, is ignored so the remembered location is not
			// lost.
			if (this.locationComboBox.SelectedIndex >= 0)
			{
				this.location = this.locationComboBox.SelectedItem.ToString();
			}
		}
		#endregion
	}
}
