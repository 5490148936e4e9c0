/*
 * Copies the images chosen earlier in a wizard into a destination folder on a worker thread, and
 * shows progress and errors on this step. OnSetActive reads source folders, images, an optional
 * destination and two flags from the parent wizard's Parameters, disables the buttons and calls
 * SaveImages. SaveImages marks the wizard's import as started and starts ImportFiles. ImportFiles
 * copies each file, carries over tags and notes from the wizard's SharedObject map, records
 * untagged copies in the database in batches, may erase the card, then marks the import done.
 * Control updates from the worker go through Invoke, and PauseImport, AbortImport and ResumeImport
 * let the owning wizard control the thread while it closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlServerCe;
using System.Threading;
using System.Data.OleDb;
using System.Globalization;
using System.Collections.Generic;
using SilentImageUtilities;
using SilentImage;
using VirtualListView;
using Microsoft.Win32;
using CalbemexData;
using WizardControl;

namespace SilentImage
{
	/// <summary>
	/// Summary description for importProgress.
	/// </summary>
	public class importProgress : WizardControl.step
	{
		#region Enumerations

		/// <summary>
		/// Delegate types used to marshal UI updates from the worker thread through Control.Invoke.
		/// </summary>
		public delegate void UpdateImageTextCallback(String text);
		public delegate void IncrementImageProgressBarCallBack();
		
		public delegate void UpdateDeleteTextCallback(String text);
		public delegate void IncrementDeleteProgressBarCallBack();

		public delegate void ShowCompleteLabelCallback();

		public delegate void ShowDeleteStepCallback();

		public delegate void ShowErrorsCallback();

		public delegate void AddErrorMessageCallback(string msg);

		#endregion

		#region form objects

		private System.Windows.Forms.ProgressBar totalProgressBar;
		private Label imageProgress;
		private Label totalProgress;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Worker running ImportFiles; null until SaveImages starts it.
		/// </summary>
		private Thread progressThread;
		private String configPath = null;
		/// <summary>
		/// After OnSetActive, numSource holds the source count plus one, the first index past the
		/// sources.
		/// </summary>
		private Int32 numSource;
		private Int32 numImages;
		private String destDir;
        private Boolean deleteFlag;
        private Boolean formatFlag;
        private System.Windows.Forms.Label ImportCompleteLabel;
		private System.Windows.Forms.TextBox ErrorTextBox;
		private System.Windows.Forms.Label ErrorLabel;
		/// <summary>
		/// True when the destination is read from Parameters, false when it was passed to the
		/// constructor.
		/// </summary>
		private bool useParentParaDestination;

		#endregion

		#region step overrides

		public override string StepName
		{
			get
			{
				return "Copying Pics/Vids";
			}
		}

		public override string StepDescription
		{
			get
			{
				return String.Format(CultureInfo.CurrentCulture, 
					"Copying the images you selected into {0}", GlobalFunctions.GetAppName());
			}
		}

		#endregion

        /// <summary>
        /// Filled by OnSetActive from Parameters and read by ImportFiles on the worker thread.
        /// </summary>
        private ArrayList sourceDirectories = new ArrayList();
        private ArrayList flaggedImages = new ArrayList();

		#region constructors

		/// <summary>
		/// For callers whose Parameters list holds the destination right after the images.
		/// </summary>
		public importProgress(String cfgPath)
		{
			InitializeComponent();
            configPath = cfgPath;
            useParentParaDestination = true;
            // The error area stays hidden until ShowErrors runs after a run that logged errors.
            ErrorTextBox.Hide();
            ErrorLabel.Hide();
        }

        /// <summary>
        /// For callers that know the destination folder up front; Parameters then holds no
        /// destination entry.
        /// </summary>
        public importProgress(String loc, String cfgPath)
        {
            InitializeComponent();

            configPath = cfgPath;
            destDir = loc;
            useParentParaDestination = false;
			ErrorTextBox.Hide();
			ErrorLabel.Hide();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Wizard Pane Code
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.totalProgressBar = new System.Windows.Forms.ProgressBar();
			this.imageProgress = new System.Windows.Forms.Label();
			this.totalProgress = new System.Windows.Forms.Label();
			this.ImportCompleteLabel = new System.Windows.Forms.Label();
			this.ErrorTextBox = new System.Windows.Forms.TextBox();
			this.ErrorLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// totalProgressBar
			// 
			this.totalProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.totalProgressBar.Location = new System.Drawing.Point(16, 80);
			this.totalProgressBar.Name = "totalProgressBar";
			this.totalProgressBar.Size = new System.Drawing.Size(424, 23);
			this.totalProgressBar.Step = 1;
			this.totalProgressBar.TabIndex = 0;
			// 
			// imageProgress
			// 
			this.imageProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imageProgress.Location = new System.Drawing.Point(120, 56);
			this.imageProgress.Name = "imageProgress";
			this.imageProgress.Size = new System.Drawing.Size(320, 16);
			this.imageProgress.TabIndex = 2;
			this.imageProgress.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// totalProgress
			// 
			this.totalProgress.AutoSize = true;
			this.totalProgress.Location = new System.Drawing.Point(16, 56);
			this.totalProgress.Name = "totalProgress";
			this.totalProgress.Size = new System.Drawing.Size(88, 16);
			this.totalProgress.TabIndex = 3;
			this.totalProgress.Text = "Load New Images/Videos Progress:";
			// 
			// ImportCompleteLabel
			// 
			this.ImportCompleteLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ImportCompleteLabel.AutoSize = true;
			this.ImportCompleteLabel.Location = new System.Drawing.Point(16, 344);
			this.ImportCompleteLabel.Name = "ImportCompleteLabel";
			this.ImportCompleteLabel.Size = new System.Drawing.Size(193, 16);
			this.ImportCompleteLabel.TabIndex = 7;
            this.ImportCompleteLabel.Text = "Load New Images/Videos Complete. Click Finish to Exit.";
			this.ImportCompleteLabel.Visible = false;
			// 
			// ErrorTextBox
			// 
			this.ErrorTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ErrorTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.ErrorTextBox.Location = new System.Drawing.Point(16, 152);
			this.ErrorTextBox.MaxLength = 70000;
			this.ErrorTextBox.Multiline = true;
			this.ErrorTextBox.Name = "ErrorTextBox";
			this.ErrorTextBox.ReadOnly = true;
			this.ErrorTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.ErrorTextBox.Size = new System.Drawing.Size(424, 168);
			this.ErrorTextBox.TabIndex = 8;
			this.ErrorTextBox.Text = "";
			this.ErrorTextBox.WordWrap = false;
			// 
			// ErrorLabel
			// 
			this.ErrorLabel.AutoSize = true;
			this.ErrorLabel.Location = new System.Drawing.Point(16, 128);
			this.ErrorLabel.Name = "ErrorLabel";
			this.ErrorLabel.Size = new System.Drawing.Size(73, 16);
			this.ErrorLabel.TabIndex = 9;
			this.ErrorLabel.Text = "Import Errors:";
			// 
			// importProgress
			// 
			this.Controls.Add(this.ErrorLabel);
			this.Controls.Add(this.ErrorTextBox);
			this.Controls.Add(this.ImportCompleteLabel);
			this.Controls.Add(this.totalProgress);
			this.Controls.Add(this.imageProgress);
			this.Controls.Add(this.totalProgressBar);
			this.Name = "importProgress";
			this.Size = new System.Drawing.Size(455, 374);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool ValidateStep()
		{
			return true;
		}

        public override bool OnSetActive()
		{
			totalProgress.Show();

            // get sources, images, and destination from parameter array
			int i = 1;		// counter

            // get sources first
            numSource = Convert.ToInt32(this.ParentWizard.Parameters[0].ToString(), 10);
            // Worked example with a given destination: ["1", "E:\DCIM", "2", "a.jpg", "b.jpg",
            // false, true] gives numSource 2, one source at index 1, numImages 2 at index 2,
            // images at 3 and 4, deleteFlag at 5 and formatFlag at 6.
            numSource = numSource + 1;
            for (i = 1; i < numSource; i++)
            {
                sourceDirectories.Add(this.ParentWizard.Parameters[i]);
            }

            // get images
            numImages = Convert.ToInt32(this.ParentWizard.Parameters[i].ToString(), 10);
            i = i + 1;	// advance to first image
            for (int j = 0; j < numImages; j++)
            {
                flaggedImages.Add(this.ParentWizard.Parameters[i]);
                i = i + 1;	// advance to next image
            }

            // get destination if using paramter
            if (useParentParaDestination)
            {
                destDir = this.ParentWizard.Parameters[i].ToString();
                i = i + 1;  //advance one
            }

            // get flags
            deleteFlag = (bool)this.ParentWizard.Parameters[i];
            i = i + 1;
            formatFlag = (bool)this.ParentWizard.Parameters[i];

            // disable buttons
            this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Back, false);
            this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Next, false);
            this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Cancel, false);

            // start save to database [and delete]
            SaveImages();
            return true;
        }

		public override Boolean OnSetInActive(Boolean sender)
		{
			Boolean retVal = false;

			if (sender)
				retVal = ValidateStep();
			else
				retVal = true;

            // Leaving the step aborts a running worker; the ThreadAbortException still runs the
            // finally block in ImportFiles, which disposes the database connection.
            if (progressThread != null)
            {
                progressThread.Abort();
            }

			return retVal;
		}
		#endregion

		#region implementation

		void SaveImages()
		{
            // With no flagged images, no thread is started and ImportStarted stays false; the
            // buttons come back so the wizard can be left.
            if (this.flaggedImages.Count == 0)
            {
                this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Back, true);
                this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Next, true);
                this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Cancel, true);
                return;
            }

			// Each loop pass in ImportFiles steps the bar exactly once, whether the image is
			// skipped or copied, so the bar ends full.
			totalProgressBar.Maximum = flaggedImages.Count;

			try
			{
                // ImportStarted is what the wizard's closing handler checks before offering to
                // stop the copy, so it is set before the thread starts.
                if (!(this.ParentWizard is importWizard))
                    (this.ParentWizard as ImportShortWizard).ImportStarted = true;
                else
                    (this.ParentWizard as importWizard).ImportStarted = true;

                this.progressThread = new Thread(new ThreadStart(this.ImportFiles));
				// The apartment state has to be set before Start is called.
				this.progressThread.SetApartmentState(ApartmentState.STA);
				this.progressThread.Priority = ThreadPriority.Normal;

                // start save to database [and delete]
                this.progressThread.Start();
			}
            catch (Exception)
            {
                // When setting up or starting the thread fails, this message is shown and no
                // worker runs.
                MessageBox.Show("Load New Images/Videos Failed.", MapViewConstants.APPNAME);
                return;
            }
		}

        private void UpdateImageText(String text)
        {
            this.imageProgress.Text = text;
        }

        private void IncrementImageProgressBar()
        {
            totalProgressBar.PerformStep();
        }

        private void UpdateDeleteText(String text)
        {

        }

        private void IncrementDeleteProgressBar()
        {

        }

        private void ShowCompleteLabel()
        {
            // Swaps the per-image name for the completion text.
            ImportCompleteLabel.Show();
            imageProgress.Hide();
        }

		private void ShowErrors()
		{
			ErrorTextBox.Show();
			ErrorLabel.Show();
		}

        /// <summary>
        /// This thread runs the image import
        /// </summary>
        private void ImportFiles()
        {
            // This runs on the worker thread. Control updates go through Invoke; the wizard's
            // buttons may be set from any thread.
            this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Next, false);

            string s;
            string fullPath;
            string image;
            // An image whose name GenerateFilenameForImport cannot make is skipped.
            string message = "NOTHING";
			// Keyed by source path; an earlier step can pass tags and notes for each image through
			// the wizard's SharedObject.
			Dictionary<string, Metadata> metadataMap = new Dictionary<string, Metadata>();
			if (this.ParentWizard.SharedObject != null)
			{
				metadataMap = this.ParentWizard.SharedObject as Dictionary<string, Metadata>;
			}

			// get any existing image data
			CalbemexMapViewDataSet mvDataset = new CalbemexMapViewDataSet();

			// figure out what site-location we're importing
			// start by getting the file path
			string dir1path, dir2path;
			// Appending a file name turns destDir into the folder of a file path, the form this
			// helper splits into site and location; the third out value lands in s, which the loop
			// then reuses for each source path.
			Metadata.GetSiteAndLocationFromImagePath(this.destDir + "\\test.txt", out dir1path, out dir2path, out s);
			// One location id serves every image in this run.
			string locId = CalbemexMapViewDataSet.GetLocationIdForSiteNameAndLocationName(dir1path, dir2path, s);

			// we only need to establish a new connection once, and reuse it for all image operation
			SqlCeConnection conn = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString);
			try
			{
				// Counts database records added since the last save; because it is reset at 500,
				// it stays well inside a short.
				short imageCount = 0;
				// importing images
				foreach (object o in this.flaggedImages)
				{
					// update the progress UI
					s = o.ToString();

                    image = GlobalFunctions.FormatName(s);
                    imageProgress.Invoke(new UpdateImageTextCallback(this.UpdateImageText),
                        new object[] { image });

                    try
                    {
                        // On success, message holds the new file name; the two status texts
                        // checked next also come back this way.
                        message = Metadata.GenerateFilenameForImport(s);
                    }
                    catch (Exception ex)
                    {
						Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
							new object[] { String.Format(CultureInfo.CurrentCulture, "Error importing image {0}\r\n\tCause:\t{1}", s, ex.Message) });
						totalProgressBar.Invoke(new IncrementImageProgressBarCallBack(this.IncrementImageProgressBar));
						continue;
                    }

					// Either of these two results is logged as an error, and the image is skipped.
					if (message == "Image was not taken with a CALBEMEX Camera, JPG comment not found." || message == "Image could not be loaded due to version incompatibility.")
					{
						Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
							new object[] { String.Format(CultureInfo.CurrentCulture, "Error importing image: {0}\r\n\tCause:\t{1}", s, message) });
						totalProgressBar.Invoke(new IncrementImageProgressBarCallBack(this.IncrementImageProgressBar));
						continue;
					}

					// Read the directory and name for the new file
					fullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", destDir, message);
					// The name is made unique before copying; File.Copy with two arguments throws
					// IOException if the target exists, which is logged like other IO errors.
					fullPath = GlobalFunctions.CreateValidUniqueImageName(fullPath);

					// Just copy it to the destination folder
					bool problem = false;
					try
					{
						File.Copy(s, fullPath);
					}
					catch (IOException ex)
					{
						problem = true;
						Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
							new object[] { String.Format(CultureInfo.CurrentCulture, "Error importing image {0}\r\n\tCause:\t{1}", s, ex.Message) });
					}
					catch (ArgumentException ex)
					{
						problem = true;
						Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
							new object[] { String.Format(CultureInfo.CurrentCulture, "Error importing image from {0} to {1}\r\n\tCause:\t{2}", s, fullPath, ex.Message) });
					}
					if (problem)
					{
						totalProgressBar.Invoke(new IncrementImageProgressBarCallBack(this.IncrementImageProgressBar));
						continue;
					}

					// Only images with no saved user fields and an empty comment are pushed to the
					// database in this loop; an image whose map entry has either skips that push,
					// even if writing them fails.
					bool addMetadata = false;

					// Do we have metadata for keywords and narrative?
					if (metadataMap.ContainsKey(s))
					{
						Metadata previousMetadata = metadataMap[s];
						if (previousMetadata.UserDefinedData.Count > 0 || previousMetadata.UserComment.Length > 0)
						{
							// Write the metadata into the new photo
							Metadata newMetadata = null;
							bool problem2 = false;
							try
							{
								newMetadata = new Metadata(fullPath);
							}
							catch (Exception ex)
							{
								problem2 = true;
								Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
									new object[] { String.Format(CultureInfo.CurrentCulture, "Error reading existing metadata before applying tagging and notes to image {0}\r\n\tCause:\t{1}", fullPath, ex.Message) });
							}

							if (!problem2)
							{
								try
								{
									newMetadata.UserComment = previousMetadata.UserComment;
									// Existing user fields on the copy are replaced, not merged;
									// UserField is declared without new, so each field is copied
									// into a new struct value.
									newMetadata.UserDefinedData.Clear();
									foreach (UserField f in previousMetadata.UserDefinedData)
									{
										UserField u;
										u.name = f.name;
										u.val = f.val;
										newMetadata.UserDefinedData.Add(u);
									}
									newMetadata.WriteMetadata();
								}
								catch (System.Data.ReadOnlyException)
								{
									// A read-only copy has its ReadOnly attribute cleared and the
									// write is tried once more; a second failure is logged.
									File.SetAttributes(fullPath, File.GetAttributes(fullPath) & ~(System.IO.FileAttributes.ReadOnly));
									try
									{
										newMetadata.WriteMetadata();
									}
									catch (System.Data.ReadOnlyException)
									{
										string msg = string.Empty;
										msg = "Keywords and narrative cannot be applied to this image because it is marked as read only:";
										Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
											new object[] { String.Format(CultureInfo.CurrentCulture, "{0} {1}", msg, fullPath) });
									}
								}
								catch (Exception ex)
								{
									Invoke(new AddErrorMessageCallback(this.AddErrorMessage),
										new object[] { String.Format(CultureInfo.CurrentCulture, "Error applying tagging and notes to image {0}\r\n\tCause:\t{1}", fullPath, ex.Message) });
								}
							}
						}
						else
						{
							addMetadata = true;
						}
					}
					else
					{
						addMetadata = true;
					}

					if (addMetadata)
					{
						// Push the latest info to the MapView database.
						Metadata.EnsureLatestImageDataIsInDatabase(locId, fullPath, mvDataset, conn, false, false);
						imageCount++;

						// Save every 500 images to database, so we have a lower memory footprint
						// and can scale to many images
						if (imageCount >= 500)
						{
							// Example: 1,200 records are saved at 500 and 1,000, and the last 200
							// are saved after the loop; each save also clears the tables.
							this.saveToDb(mvDataset);
							imageCount = 0;
						}
					}

					totalProgressBar.Invoke(new IncrementImageProgressBarCallBack(this.IncrementImageProgressBar));
				}

				// Save any data in memory to database
				this.saveToDb(mvDataset);
			}
			finally
			{
				// We can close this connection, all save operations are complete.
				if (conn != null)
					conn.Dispose();
			}

			// ErrorTextBox is read on its own thread; any text in it means at least one
			// AddErrorMessage ran.
			bool hasErrors = (bool)Invoke(new Func<bool>(() => ErrorTextBox.Text.Length > 0));
			if (hasErrors)
			{
				Invoke(new ShowErrorsCallback(this.ShowErrors));
			}

			// Erasing is offered only when requested; after errors the user must confirm first,
			// with No as the default button.
			if (formatFlag)
			{
				bool formatCard = true;
				if (hasErrors)
				{
					formatCard = false;
					if (DialogResult.Yes == MessageBox.Show("Errors encountered while loading new images. Do you still want to erase the memory card?",
						MapViewConstants.APPNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
					{
						formatCard = true;
					}
				}
				if (formatCard)
				{
					String source = (string)this.sourceDirectories[0];
					// The first source's first three characters, such as "E:\" from "E:\DCIM",
					// name the drive, and the dialog shows the first two.
					source = source.Substring(0, 3);
                    DialogResult result = MessageBox.Show(
                        string.Format(CultureInfo.CurrentCulture,
                        "WARNING: Erasing your memory card will remove ALL data from the card.\n" +
                        "\nDrive: {0}\nVolume Label: {1}" + "\n\nDo you want to continue?", source.Substring(0, 2), GlobalFunctions.GetVolumeLabel(source)),
                        MapViewConstants.APPNAME,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2);

                    // are you sure about erasing the card?
                    if (result == DialogResult.Yes)
					{
						int driveType = GlobalFunctions.GetDriveType(source);
						// Any drive type other than 2 gets the not-removable message, and the card
						// is left alone.
						if (2 == driveType)
						{
							// erase the CF Card here if we want
							imageProgress.Invoke(new UpdateImageTextCallback(this.UpdateImageText),
								new object[] { "Erasing card..." });

							// FormatDrive gets the whole first source string, not the trimmed
							// drive root.
							string driveLetterString = sourceDirectories[0].ToString();
							Invoke(new MethodInvoker(delegate { this.Cursor = Cursors.WaitCursor; }));
							GlobalFunctions.FormatDrive(driveLetterString);
							Invoke(new MethodInvoker(delegate { this.Cursor = Cursors.Default; }));
						}
						else
						{
							MessageBox.Show("Drive is not removable media. Card cannot be erased.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
					}
				}
			}

			// The completion label appears before ImportDone is set and Next returns.
			Invoke(new ShowCompleteLabelCallback(this.ShowCompleteLabel));

            // done saving
            if (this.ParentWizard is importWizard)
            {
				importWizard impSum = this.ParentWizard as importWizard;
				if (impSum != null)
                    impSum.ImportDone = true;
            }
            else
            {
                ImportShortWizard impShrtSum = this.ParentWizard as ImportShortWizard;
                if (impShrtSum != null)
                    impShrtSum.ImportDone = true;
            }

            // re-enable buttons
            this.ParentWizard.EnableWizardButtons(Wizard.WizardButton.Next, true);

			// tell the wizard we're done
			this.ParentWizard.FinishText = "Finish";
            // The shared Parameters list is emptied at the end of the run, after every read of it.
            this.ParentWizard.Parameters.Clear();
        }

		private void saveToDb(CalbemexMapViewDataSet ds)
		{
			// Writes pending image and keyword rows, then clears the keyword tables and Image so
			// memory stays bounded between batches.
			ds.SaveImage();
			ds.SaveAppliedKeywords();

			ds.Image_Keyword_Chosen_Value.Clear();
			ds.Image_Keyword.Clear();
			ds.Image.Clear();
		}

		private void AddErrorMessage(string msg)
		{
			// Each message ends with a blank line; the error check after the loop counts on text
			// reaching this box only through here.
			ErrorTextBox.Text += String.Format(CultureInfo.CurrentCulture, "{0}\r\n\r\n", msg);
		}

        public void PauseImport()
        {
            // Only a running thread is suspended; a thread that is already stopped, aborted,
            // suspended or not yet started is left alone.
            if (this.progressThread.ThreadState == System.Threading.ThreadState.Aborted ||
                this.progressThread.ThreadState == System.Threading.ThreadState.Stopped ||
                this.progressThread.ThreadState == System.Threading.ThreadState.Suspended ||
                this.progressThread.ThreadState == System.Threading.ThreadState.Unstarted)
                return;

            this.progressThread.Suspend();
        }

        public void AbortImport()
        {
            if (this.progressThread.ThreadState == System.Threading.ThreadState.Aborted)
                return;

            // A suspended thread is resumed first, because Thread.Abort on a suspended thread
            // throws ThreadStateException.
            if ((this.progressThread.ThreadState &
                System.Threading.ThreadState.Suspended) == System.Threading.ThreadState.Suspended)
            {
                this.progressThread.Resume();
            }
            this.progressThread.Abort();
        }

        public void ResumeImport()
        {
            // Resume is called only when the Suspended bit is set, since Resume on a thread that
            // is not suspended throws ThreadStateException.
            if ((this.progressThread.ThreadState &
                System.Threading.ThreadState.Suspended) != System.Threading.ThreadState.Suspended)
                return;

            this.progressThread.Resume();
        }
		#endregion
	}
}
