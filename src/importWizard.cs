using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using SilentImageUtilities;
namespace SilentImage
{
	/// <summary>
	/// Summary description for importWizard.
	/// </summary>
	public class importWizard : WizardControl.Wizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private importProgress progressStep;

		private bool importStarted = false;
		private bool importDone = false;
		private string sourceDir;
		public string destDir;

		public bool ImportStarted
		{
			get {return this.importStarted;}
			set {this.importStarted=value;}
		}
		public bool ImportDone
		{
			get {return this.importDone;}
			set {this.importDone=value;}
		}

		public importWizard()
		{
		
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}
		
		private System.Collections.ArrayList flaggedImages = new ArrayList();
		//
		public importWizard(string title, string caption, 
			string cfDir, System.Boolean cfCard,
			string dsgImgDir, string curSite, string curLoc, 
			string cfgPath)
		{
			InitializeComponent();
 			if(cfCard == true)
			{
				this.eraseCardButton.Visible = true;
				//Create the data step as a new step we created 
				importSource showStep1 = new importSource(cfDir);
				showStep1.Dock = DockStyle.Fill;
				showStep1.ParentWizard = this;
				//add the step to the wizard
				this.AddStep(showStep1);
			}
			else
			{
				//if we don't call the step with user input, set the step 1 parameters to the same directory
				//as will be picked in the destination step
				this.Parameters.Clear();
				// Without a card step the block is written directly: a count of "1" followed by
				// cfDir as the only source folder.
				this.Parameters.Insert(0, Convert.ToString(1, 10));
				this.Parameters.Insert(1, cfDir.ToString());
			}
			
			// Step order matters because each step reads Parameters entries that earlier steps
			// wrote: source, images, destination, summary, progress.
			importImages showStep2 = new importImages();
			showStep2.Dock = DockStyle.Fill;
			showStep2.ParentWizard = this;
			//Now add the destination step
			importDestination showStep3 = new importDestination(dsgImgDir, curSite, curLoc);
			showStep3.Dock = DockStyle.Fill;
			showStep3.ParentWizard = this;
			//Finally the summary
			importSummary showStep4 = new importSummary(cfCard);
			showStep4.Dock = DockStyle.Fill;
			showStep4.ParentWizard = this;
			//Now add the progress.
			this.progressStep = new importProgress(cfgPath);
			this.progressStep.Dock = DockStyle.Fill;
			this.progressStep.ParentWizard = this;
			//add the step to the wizard
			this.AddStep(showStep2);

			this.AddStep(showStep3);
			this.AddStep(showStep4);
			this.AddStep(progressStep);

			this.Text = title;//wizard main title
			this.Text = caption;//just sets the window caption
			this.userInputWndTitle = caption;
			
			// if the screen resolution is greater than 8 x 6, make the wizard a bit nicer

			int wStation = Screen.PrimaryScreen.WorkingArea.Width;
			int hStation = Screen.PrimaryScreen.WorkingArea.Height;

			// Wider working areas get a 220 pixel wider wizard; narrower ones turn off the docked
			// toolbox preference instead.
			if(wStation > 800)
			{
				this.ClientSize = new System.Drawing.Size(this.ClientSize.Width + 220, this.ClientSize.Height);
			}
			else
			{
				// set registry value so image toolbox / sites/locations is off
				UserPrefs myPrefReg = UserPrefs.GetInstance();
				myPrefReg.Set("SHOWIMAGETOOLBOXDOCKEDDURINGIMPORT", false.ToString());
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(importWizard));
			((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).BeginInit();
			this.SuspendLayout();

			this.WizardPicture.Location  = new System.Drawing.Point(1513, 16);

			this.eraseCardButton.Click += new System.EventHandler(this.eraseCardButton_Click);

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(705, 568);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = SilentImageUtilities.GlobalFunctions.GetAppIcon();
            this.MinimumSize = new System.Drawing.Size(713, 602);
            this.Name = "importWizard";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.importWizard_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).EndInit();
            this.ResumeLayout(false);			
		}
		#endregion

		public string SourceDir
		{
			get
			{
				string temp = null;
				//The first parameter holds the number of source folders,
				//the folder paths follow it.
				ArrayList paths = new ArrayList();
				// Parameters[0] is the folder count, so paths sit at 1..count.
				for (int i = 1; i <= Convert.ToInt32(this.Parameters[0].ToString(), 10); i++)
				{
					paths.Add(this.Parameters[i]);
				}

				foreach(object o in paths)
				{
					// Every path is prefixed with a newline, e.g. A and B give "\nA\nB". With a
					// count of 0 the result is null.
					temp = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\n{1}", temp, o.ToString());
				}
				return temp;
			}
			set
			{
				sourceDir = value;
			}
		}

		public string DestinationDir
		{
			get
			{
				// Valid only after the summary step has appended its delete and format flags;
				// before that, Count - 3 points at a different entry.
				return this.Parameters[this.Parameters.Count - 3].ToString();
			}
			set
			{
				destDir = value;
			}
		}
		
		public ArrayList FlaggedImages
		{
			get
			{
				return this.flaggedImages;
			}
			set
			{
				this.flaggedImages = value;
			}
		}
		protected override bool ProcessWizard() 
		{
			//we don't want to process in the normal wizard run
			//since we have a custom progress bar
			//so return false here
			return false;
		}
		public override string CreateSummary() 
		{
			//this function should create your wizard summary
			//on what has happened so far
			Cursor.Current = Cursors.WaitCursor;
			
			string temp;
			int i;
			this.FlaggedImages.Clear();
            // Collects every entry between the source paths and the last entry, skipping string
            // duplicates; the summary reports the first of these as the number of images/videos.
            for (i = Convert.ToInt32(this.Parameters[0].ToString(), 10) + 1; i < this.Parameters.Count - 1; i++)
			{
				if(!this.FlaggedImages.Contains(this.Parameters[i].ToString()))
					this.FlaggedImages.Add(this.Parameters[i]);
			}
            // The last entry is the destination folder at this point, because the summary's flags
            // have not yet been appended.
            this.destDir = this.Parameters[this.Parameters.Count - 1].ToString();
			// get destination paths to make message more verbose
			string sDestSite = SilentImageUtilities.GlobalFunctions.GetSite(this.destDir);
			string sDestLocation = SilentImageUtilities.GlobalFunctions.GetLocation(this.destDir);

			// Reading DestinationDir and SourceDir here can throw if Parameters is shorter than
			// they expect.
			if (this.DestinationDir != null && this.SourceDir != null && this.flaggedImages.Count != 0)
			{
				temp = string.Format(System.Globalization.CultureInfo.CurrentCulture, "You have chosen to load {0} images/videos from \n\n{1} \n\nto\n\n{2} - {3}\n\nClick Next to continue or click Back to make changes.", this.flaggedImages[0].ToString(), this.SourceDir, sDestSite, sDestLocation);
            }
			else
			{
				temp = "No Images or Videos Selected";
			}

			Cursor.Current = Cursors.Default;
			return temp;

		}

		private void importWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only ask for confirmation while an import is running
			if (this.importStarted && !this.importDone)
			{
				// The copy is paused while the question is shown, then either aborted or resumed
				// depending on the answer.
				this.progressStep.PauseImport();
				if(MessageBox.Show(this, MapViewConstants.CANCEL_IMPORT_CONFIRMATION, MapViewConstants.APPNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					e.Cancel = false;
					this.progressStep.Show();//get the current step where the cancel import function is handled
					this.progressStep.AbortImport();
				}
				else
				{
					e.Cancel = true;
					this.progressStep.Show();//get the current step where the cancel import function is handled
					this.progressStep.ResumeImport();
				}
			}

			// Owned windows are closed only when the wizard is really closing, not when the user
			// chose to keep importing.
			if (e.Cancel == false)
			{
				foreach (System.Windows.Forms.Form f in this.OwnedForms)
				{
					f.Close();
					f.Dispose();
				}
			}


		}


		private void eraseCardButton_Click(object sender, System.EventArgs e)
		{
			// Hidden first so that the wizard is not visible while the card is erased.
			this.Hide();
			CFController cfMainController = new CFController();
			string fullPathToDir; 
			string folder;

			// determines if its a cf card
			if(GlobalFunctions.DetectCFCard(out fullPathToDir, out folder, true, false))
			{
				// if so... erase
				cfMainController.Path = fullPathToDir;
				cfMainController.ImagePath = folder;
				this.Cursor = Cursors.WaitCursor;			
				cfMainController.EraseCFCard();
				this.Cursor = Cursors.Default;

			}
			// The wizard always ends as cancelled after an erase, whether or not a card was
			// detected.
			this.DialogResult = DialogResult.Cancel;
			return;
		}
	}
}
