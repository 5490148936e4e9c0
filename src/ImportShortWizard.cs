/*
 * Hosts the short load-images wizard. The constructor builds its steps: an optional source-picking
 * step when a card is used, then image selection, summary and the copy-progress step. Without a
 * card, it seeds the shared Parameters list with a source count of one and the given folder.
 * CreateSummary and SourceDir read that same Parameters list, which later steps extend with an
 * image count, the images and two flags. The Closing handler works with importProgress to pause,
 * abort or resume a running copy, and the erase button wipes a detected card and ends the dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Globalization;
using SilentImageUtilities;
using WizardControl;

namespace SilentImage
{
	/// <summary>
	/// Summary description for ImportShortWizard.
	/// </summary>
	public class ImportShortWizard : Wizard
    {
        #region Private Members
        private System.ComponentModel.IContainer components;
        private importProgress progressStep;
        private string destination;

        /// <summary>
        /// Set true by importProgress just before its worker thread starts; together with
        /// ImportDone it decides whether closing must ask before stopping the copy.
        /// </summary>
        private bool importStarted;
        public bool ImportStarted
        {
            get { return this.importStarted; }
	        set { this.importStarted = value; }
        }

        /// <summary>
        /// Set by the importProgress worker once copying and any card erase have finished.
        /// </summary>
        private bool importDone;
        public bool ImportDone
        {
            get { return this.importDone; }
	        set { this.importDone = value; }
        }

        string sourceDir;
        public string SourceDir
        {
            get
            {
                // Joins Parameters[1] through Parameters[n], where n is the count held as text in
                // Parameters[0], each preceded by a newline; the starting null formats as empty,
                // so sources D:\A and E:\B give "\nD:\A\nE:\B".
                string retVal = null;
                ArrayList sourceDirectories = new ArrayList();
                int i;
                for (i = 1; i <= Convert.ToInt32(this.Parameters[0].ToString(), 10); i++)
                {
                    sourceDirectories.Add(this.Parameters[i]);
                }
                foreach (object o in sourceDirectories)
                {
                    retVal = String.Format(CultureInfo.InvariantCulture, "{0}\n{1}", retVal, o.ToString());
                }
                return retVal;
            }
            set { sourceDir = value; }
        }

        string destDir;
        public string DestinationDir
        {
            get { return this.Parameters[Parameters.Count - 3].ToString(); }
            set { destDir = value; }
        }

        /// <summary>
        /// Rebuilt by CreateSummary on each call from the Parameters entries that follow the
        /// sources.
        /// </summary>
        private ArrayList flaggedImages = new ArrayList();
        public ArrayList FlaggedImages
        {
            get { return this.flaggedImages; }
            set { this.flaggedImages = value; }
        }

        #endregion // Private Members

        #region Construction / Destruction

        public ImportShortWizard(string title, string caption, String cfDir, bool cfCard, String dsgImgDir,
            String curSite, String location, String cfgPath)
        {
            InitializeComponent();

            this.Icon = GlobalFunctions.GetAppIcon();
            
            // Add in the source step
            if (cfCard)
            {
                // With a card, a source step comes first and is expected to fill Parameters; the
                // erase button is shown only in this case.
                eraseCardButton.Visible = true;
                importSource loadSource = new importSource(cfDir);
                loadSource.Dock = DockStyle.Fill;
                loadSource.ParentWizard = this;
                this.AddStep(loadSource);
            }
            else
            {
                // Without a card, Parameters starts in the layout importProgress reads: "1" as the
                // source count, then the single source folder.
                this.Parameters.Clear();
                this.Parameters.Insert(0, Convert.ToString(1, 10));
                this.Parameters.Insert(1, cfDir.ToString());
            }
            importImages loadImages = new importImages();
            loadImages.Dock = DockStyle.Fill;
            loadImages.ParentWizard = this;
            importSummary summaryStep = new importSummary(cfCard);
            summaryStep.Dock = DockStyle.Fill;
            summaryStep.ParentWizard = this;
            // The progress step gets the destination here, so the Parameters layout it reads has
            // no destination entry.
            progressStep = new importProgress(location, cfgPath);
            progressStep.Dock = DockStyle.Fill;
            progressStep.ParentWizard = this;

            // Steps are shown in the order they are added, after any source step.
            this.AddStep(loadImages);
            this.AddStep(summaryStep);
            this.AddStep(progressStep);

            this.Text = title;
            this.Text = caption;
            userInputWndTitle = caption;

            this.destination = location;
            int resX = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            int resY = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
            // On a primary working area wider than 800 pixels the form grows 220 pixels wider;
            // otherwise the docked image toolbox preference is turned off for imports.
            if (resX > 800)
            {
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width + 220, this.ClientSize.Height);
            }
            else
            {
                UserPrefs.GetInstance().Set("SHOWIMAGETOOLBOXDOCKEDDURINGIMPORT", false.ToString());
            }
        }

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
		#endregion Construction / Destruction

		#region Wizard Pane Code

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportShortWizard));
            ((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardPicture
            // 

            this.WizardPicture.Location = new System.Drawing.Point(766, 16);
            // 
            // eraseCardButton
            // 
            this.eraseCardButton.Click += new System.EventHandler(this.eraseCardButton_Click);
            // 
            // ImportWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(705, 568);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = GlobalFunctions.GetAppIcon();
            this.MinimumSize = new System.Drawing.Size(713, 602);
            this.Name = "ImportShortWizard";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ImportShortWizard_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Wizard overrides
		// This method is called when the process step is reached

        protected override Boolean ProcessWizard()
        {
            // The copy itself is started by importProgress.OnSetActive, not here.
            return false;
        }

        //This method is called in the summary step to update the string to be displayed to the user
        public override string CreateSummary()
        {
            int i;
            string returnString;

            // Takes the entries after the sources, stopping before the last entry and skipping
            // repeats by text. Example: ["1", "E:\DCIM", "2", "a.jpg", "b.jpg", False, True] gives
            // "2", "a.jpg", "b.jpg", False, so flaggedImages[0] is the image count used in the
            // message.
            FlaggedImages.Clear();
            for (i = Convert.ToInt32(this.Parameters[0].ToString(), 10) + 1; i < this.Parameters.Count - 1; i++)
            {
                if (!FlaggedImages.Contains(this.Parameters[i].ToString()))
                    FlaggedImages.Add(this.Parameters[i]);
            }
            if (flaggedImages.Count != 0)
            {
                // Drops the last character of destination, such as a trailing separator, before
                // GetSite and GetLocation read it.
                string toBe = destination.Remove(destination.Length - 1, 1);
                string site = GlobalFunctions.GetSite(toBe);
                string location = GlobalFunctions.GetLocation(toBe);
                returnString = String.Format(CultureInfo.CurrentCulture,
                    "You have chosen to load {0} images/videos from " +
                    "\n\n{1} \n\nto\n\n{2} - {3}\n\nClick Next to continue or click Back to make changes.",
                    flaggedImages[0].ToString(), SourceDir, site, location);
            }
            else
            {
                returnString = "No Images or Videos Selected";
            }
            return returnString;
        }


        #endregion // Wizard overrides

        #region handlers
        private void ImportShortWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a started, unfinished copy needs confirmation; the worker is suspended while
            // the question is open.
            if (importStarted == true && importDone == false)
            {
                progressStep.PauseImport();
                if (MessageBox.Show(this,
                    MapViewConstants.CANCEL_IMPORT_CONFIRMATION,
                    MapViewConstants.APPNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Yes lets the form close and aborts the worker; No keeps the form open and
                    // resumes the worker where it paused.
                    e.Cancel = false;
                    this.progressStep.Show();
                    progressStep.AbortImport();
                }
                else
                {
                    e.Cancel = true;
                    this.progressStep.Show();
                    progressStep.ResumeImport();
                }
            }
            if (!e.Cancel)
            {
                // Owned forms are closed and disposed only when the close goes ahead.
                foreach (Form form in this.OwnedForms)
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }
        #endregion // Handlers

        private void eraseCardButton_Click(object sender, System.EventArgs e)
        {
            // Hiding first keeps the dialog off screen while the card is detected and erased.
            this.Hide();

            // need to erase card
            CFController cfCard = new CFController();
            if (GlobalFunctions.DetectCFCard(out string driveLetter, out string imageFilePath, true, false))
            {
                cfCard.Path = driveLetter;
                cfCard.ImagePath = imageFilePath;
                this.Cursor = Cursors.WaitCursor;
                cfCard.EraseCFCard();
                this.Cursor = Cursors.Default;
            }

            // Cancel is set whether or not a card was found, which ends the dialog when it is
            // shown modally.
            this.DialogResult = DialogResult.Cancel;
        }
    }
    #endregion // Wizard Pane Code
}
