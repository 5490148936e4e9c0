using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SilentImage;

namespace SilentImageUtilities
{
	/// <summary>
	/// Tasks on the camera's memory card: loading its pictures, erasing it and starting the camera
	/// configuration program. Path and ImagePath come from GlobalFunctions.DetectCFCard.
	/// </summary>
	public class CFController
	{
		#region Fields
		private string path = string.Empty;
		private string imagePath = string.Empty;
		private string configAppPath = string.Empty;
		#endregion

		#region Properties
		/// <summary>
		/// The card's root.
		/// </summary>
		public string Path
		{
			get { return this.path; }
			set { this.path = value; }
		}

		/// <summary>
		/// The card's picture folder, whose sub-folders hold the pictures and videos.
		/// </summary>
		public string ImagePath
		{
			get { return this.imagePath; }
			set { this.imagePath = value; }
		}

		/// <summary>
		/// Path of the camera configuration program.
		/// </summary>
		public string ConfigAppPath
		{
			get { return this.configAppPath; }
			set { this.configAppPath = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Runs the load wizard on the card's picture folder, offering site and location as the
		/// destination. Returns the location folder the pictures went into, or an empty string
		/// when nothing was loaded.
		/// </summary>
		public string ImportFromCFCard(string imgPath, string site, string location)
		{
			if (!this.CardHoldsPictures())
			{
				MessageBox.Show("Card Contains No Images or Videos", MapViewConstants.APPNAME,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return string.Empty;
			}

			string importedLocation = string.Empty;
			using (importWizard wizard = new importWizard("Import From Memory Card",
				"Load New Images/Videos Wizard", this.imagePath, true, imgPath, site, location, this.configAppPath))
			{
				wizard.ShowDialog();
				// destDir is set by the summary step; ImportDone by the progress step at its end.
				if (wizard.ImportDone && wizard.destDir != null)
				{
					importedLocation = wizard.destDir;
				}
			}
			return importedLocation;
		}

		/// <summary>
		/// Asks first, then deletes every picture, video and folder in the card's picture folder
		/// and says what was done.
		/// </summary>
		public void EraseCFCard()
		{
			DialogResult result = MessageBox.Show(
				string.Format(CultureInfo.CurrentCulture,
				"WARNING: Erasing your memory card will remove ALL pictures and videos from the card.\n" +
				"\nCard: {0}\nVolume Label: {1}\n\nDo you want to continue?",
				this.path, GlobalFunctions.GetVolumeLabel(this.path)),
				MapViewConstants.APPNAME,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button2);
			if (result != DialogResult.Yes)
			{
				return;
			}

			try
			{
				if (Directory.Exists(this.imagePath))
				{
					foreach (string file in Directory.GetFiles(this.imagePath))
					{
						File.SetAttributes(file, FileAttributes.Normal);
						File.Delete(file);
					}
					foreach (string directory in Directory.GetDirectories(this.imagePath))
					{
						Directory.Delete(directory, true);
					}
				}
				MessageBox.Show("The memory card was erased.", MapViewConstants.APPNAME,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (IOException ex)
			{
				this.ShowEraseError(ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				this.ShowEraseError(ex);
			}
		}

		/// <summary>
		/// Starts the camera configuration program at ConfigAppPath, handing it the card's root when
		/// a card is in. Unless silent, says so when the program is not there.
		/// </summary>
		public void LaunchConfigApp(bool silent)
		{
			if (string.IsNullOrEmpty(this.configAppPath) || !File.Exists(this.configAppPath))
			{
				if (!silent)
				{
					MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
						"The camera configuration program was not found:\n\n{0}", this.configAppPath),
						MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				return;
			}

			string cardPath;
			string cardImagesPath;
			string arguments = string.Empty;
			if (GlobalFunctions.DetectCFCard(out cardPath, out cardImagesPath, true, true))
			{
				arguments = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", cardPath.TrimEnd('\\', '/'));
			}

			ProcessStartInfo startInfo = new ProcessStartInfo(this.configAppPath, arguments);
			startInfo.UseShellExecute = false;
			try
			{
				Process.Start(startInfo);
			}
			catch (Win32Exception ex)
			{
				if (!silent)
				{
					MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
						"The camera configuration program could not be started:\n\n{0}\n\n{1}", this.configAppPath, ex.Message),
						MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// True when a folder of the card's picture folder holds a picture or video (the load
		/// wizard lists only such folders).
		/// </summary>
		private bool CardHoldsPictures()
		{
			if (!Directory.Exists(this.imagePath))
			{
				return false;
			}
			foreach (string folder in Directory.GetDirectories(this.imagePath))
			{
				if (GlobalFunctions.GetImageAndVideoFiles(folder, false).Length > 0)
				{
					return true;
				}
			}
			return false;
		}

		private void ShowEraseError(Exception ex)
		{
			MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
				"The memory card could not be erased completely.\n\n{0}", ex.Message),
				MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion
	}
}
