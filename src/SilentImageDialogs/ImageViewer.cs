/*
 * Shows the pictures and videos of a folder, of the memory card's sub-folders, or of a given list,
 * one at a time, with a file list on the left and previous/next buttons below. Both constructors
 * end in ShowFiles, which rebuilds the list from the files array and selects a row. The list's
 * SelectedIndexChanged handler then calls ShowFile, which disposes the old picture and loads the
 * new one. The files array and the list rows share indices, so they are always replaced together.
 * SiteController counts the window among open viewers from load until close, and Shows and
 * RefreshFiles let callers test a path against it and re-read its folder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// The picture viewer window: the pictures and videos of one location folder, of the memory
    /// card's folders, or of a given list of files, one at a time. Pictures are read into memory,
    /// so no file stays open while the window shows it.
    /// </summary>
    public class ImageViewer : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.ListBox fileListBox;
        private System.Windows.Forms.Panel navigationPanel;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.Panel picturePanel;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label videoLabel;
        private System.Windows.Forms.Splitter splitter;
        private System.ComponentModel.IContainer components = null;

        private string sitePath = string.Empty;
        /// <summary>
        /// Null for a viewer on a list of files, which turns off RefreshFiles and the folder test
        /// in Shows.
        /// </summary>
        private string folder;
        private bool isCard;
        /// <summary>
        /// Row i of fileListBox shows the last segment of files[i]; ShowFiles replaces both at once
        /// so the indices never drift apart.
        /// </summary>
        private string[] files = new string[0];
        #endregion

        #region Constructors

        /// <summary>
        /// A viewer on a location folder, or on the memory card (folder "NULL", sitePath the
        /// card's pictures folder: the pictures of its sub-folders are shown).
        /// </summary>
        public ImageViewer(string sitePath, string folder, bool isCard)
        {
            this.InitializeComponent();
            this.sitePath = sitePath;
            this.folder = folder;
            this.isCard = isCard;

            // Title choice, for example: a card gets the fixed title; site "North" opened on
            // itself gives "North Pics/Vids"; site "North" with folder "Trail2" gives "North -
            // Trail2 Pics/Vids".
            if (isCard)
            {
                this.Text = "Memory Card Pics/Vids";
            }
            else if (ViewerPaths.IsSame(sitePath, folder))
            {
                this.Text = string.Format(CultureInfo.CurrentCulture, "{0} Pics/Vids", ViewerPaths.LastSegment(folder));
            }
            else
            {
                this.Text = string.Format(CultureInfo.CurrentCulture, "{0} - {1} Pics/Vids", ViewerPaths.LastSegment(sitePath), ViewerPaths.LastSegment(folder));
            }
            // Must follow the field assignments, because FindFolderFiles reads isCard, sitePath
            // and folder.
            this.ShowFiles(this.FindFolderFiles());
        }

        /// <summary>
        /// A viewer on a list of picture and video files (search results).
        /// </summary>
        public ImageViewer(string[] files, string title)
        {
            this.InitializeComponent();
            this.Text = title;
            this.ShowFiles(files);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The site path this viewer was opened with (the card's pictures folder for the card).
        /// </summary>
        internal string SitePath
        {
            get { return this.sitePath; }
        }

        /// <summary>
        /// The folder this viewer shows; null for a viewer on a list of files.
        /// </summary>
        internal string Folder
        {
            get { return this.folder; }
        }

        /// <summary>
        /// True for the memory card viewer.
        /// </summary>
        internal bool IsCard
        {
            get { return this.isCard; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the viewer shows anything in path: its folder lies in it, or one of its
        /// files does.
        /// </summary>
        internal bool Shows(string path)
        {
            // The card viewer reads its files from under sitePath, not from folder, so the card is
            // tested by sitePath below instead. A path equal to the folder or above it matches.
            if (this.folder != null && !this.isCard && ViewerPaths.IsSameOrUnder(this.folder, path))
            {
                return true;
            }
            if (this.isCard && ViewerPaths.IsSameOrUnder(this.sitePath, path))
            {
                return true;
            }
            // Covers list viewers, and a path naming one shown file or a folder holding it.
            foreach (string file in this.files)
            {
                if (ViewerPaths.IsSameOrUnder(file, path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the folder again (a folder viewer only), keeping the shown file when it is still
        /// there.
        /// </summary>
        internal void RefreshFiles()
        {
            // A list viewer has no folder to re-read, so its list stays as it is.
            if (this.folder != null)
            {
                this.ShowFiles(this.FindFolderFiles());
            }
        }

        /// <summary>
        /// The pictures and videos of the folder, or of the card's sub-folders, folder by folder.
        /// </summary>
        private string[] FindFolderFiles()
        {
            // Card files come folder by folder, with sub-folders sorted by ordinal
            // case-insensitive name. A missing card folder yields an empty array, which ShowFiles
            // shows as "No Images or Videos Found!".
            ArrayList found = new ArrayList();
            if (this.isCard)
            {
                if (Directory.Exists(this.sitePath))
                {
                    string[] cardFolders = Directory.GetDirectories(this.sitePath);
                    Array.Sort(cardFolders, StringComparer.OrdinalIgnoreCase);
                    foreach (string cardFolder in cardFolders)
                    {
                        found.AddRange(GlobalFunctions.GetImageAndVideoFiles(cardFolder, false));
                    }
                }
            }
            else
            {
                found.AddRange(GlobalFunctions.GetImageAndVideoFiles(this.folder, false));
            }
            // Passing typeof(string) makes ToArray build a string[] rather than object[], so the
            // cast holds.
            return (string[])found.ToArray(typeof(string));
        }

        /// <summary>
        /// Fills the list with files and shows the first one (or the one shown before, if it is
        /// among them).
        /// </summary>
        private void ShowFiles(string[] newFiles)
        {
            // Read before files is replaced, while SelectedIndex still indexes the old array.
            string shownFile = this.fileListBox.SelectedIndex >= 0 ? this.files[this.fileListBox.SelectedIndex] : null;

            this.files = newFiles ?? new string[0];
            this.fileListBox.BeginUpdate();
            this.fileListBox.Items.Clear();
            foreach (string file in this.files)
            {
                this.fileListBox.Items.Add(ViewerPaths.LastSegment(file));
            }
            this.fileListBox.EndUpdate();
            this.countLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} pics/vids", this.files.Length);

            // Falls back to the first row when nothing was shown or the shown file is gone.
            // Example: "c.jpg" was row 2, the new list is a, c, d, so row 1 is selected.
            int index = 0;
            if (shownFile != null)
            {
                for (int i = 0; i < this.files.Length; i++)
                {
                    if (ViewerPaths.IsSame(this.files[i], shownFile))
                    {
                        index = i;
                        break;
                    }
                }
            }

            if (this.files.Length > 0)
            {
                // Selecting the row shows the file (SelectedIndexChanged).
                this.fileListBox.SelectedIndex = index;
            }
            else
            {
                // An empty list has no row to select, so the empty message is shown directly.
                this.ShowFile(-1);
            }
        }

        /// <summary>
        /// Shows the file at index: a picture in the picture box, a video by its name only.
        /// </summary>
        private void ShowFile(int index)
        {
            // Runs first so the previous bitmap is disposed on every path, the empty one included.
            this.ReleaseImage();

            if (index < 0 || index >= this.files.Length)
            {
                this.fileNameLabel.Text = string.Empty;
                this.videoLabel.Text = "No Images or Videos Found!";
                this.videoLabel.Visible = true;
                this.previousButton.Enabled = false;
                this.nextButton.Enabled = false;
                return;
            }

            string file = this.files[index];
            string fileName = ViewerPaths.LastSegment(file);
            // Example: index 0 of 12 files shows "1 of 12: " followed by the file name.
            this.fileNameLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} of {1}: {2}", index + 1, this.files.Length, fileName);
            // At either end the button that would leave the list is disabled; with one file both
            // are.
            this.previousButton.Enabled = index > 0;
            this.nextButton.Enabled = index < this.files.Length - 1;

            // Only .jpg and .jpeg files are loaded; videos and pictures that fail to load show
            // just their name.
            Image image = IsPicture(file) ? LoadImage(file) : null;
            if (image != null)
            {
                this.pictureBox.Image = image;
                this.videoLabel.Visible = false;
            }
            else
            {
                this.videoLabel.Text = fileName;
                this.videoLabel.Visible = true;
            }
        }

        private static bool IsPicture(string file)
        {
            // Lower-cased with the invariant culture so ".JPG" matches as well.
            string extension = Path.GetExtension(ViewerPaths.LastSegment(file)).ToLower(CultureInfo.InvariantCulture);
            return extension == ".jpg" || extension == ".jpeg";
        }

        /// <summary>
        /// Reads a picture into memory and returns a copy that holds no file or stream; null when
        /// it cannot be read.
        /// </summary>
        private static Image LoadImage(string file)
        {
            try
            {
                // Reading all bytes at once lets go of the file before decoding starts.
                byte[] bytes = File.ReadAllBytes(ViewerPaths.ToPlatform(file));
                using (MemoryStream stream = new MemoryStream(bytes))
                using (Image streamImage = Image.FromStream(stream))
                {
                    // Image.FromStream needs its stream for the image's lifetime, so the pixels
                    // are copied into a new Bitmap that outlives both usings.
                    return new Bitmap(streamImage);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                // Raised by Image.FromStream when the bytes are not a valid image.
                return null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ raises OutOfMemoryException for some unreadable image data, not only for
                // low memory.
                return null;
            }
        }

        private void ReleaseImage()
        {
            if (this.pictureBox.Image != null)
            {
                // The box is emptied before disposal so it never paints a disposed image; Dispose
                // and OnFormClosed both call this, and the second call finds nothing to release.
                Image old = this.pictureBox.Image;
                this.pictureBox.Image = null;
                old.Dispose();
            }
        }

        private void fileListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ShowFile(this.fileListBox.SelectedIndex);
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            if (this.fileListBox.SelectedIndex > 0)
            {
                this.fileListBox.SelectedIndex = this.fileListBox.SelectedIndex - 1;
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // Guard for a click that comes at the last row.
            if (this.fileListBox.SelectedIndex < this.files.Length - 1)
            {
                this.fileListBox.SelectedIndex = this.fileListBox.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Counts the window among the open viewers once it is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SiteController.AddViewerWindow(this);
            base.OnLoad(e);
        }

        /// <summary>
        /// Lets go of the shown picture and leaves the open viewers.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.ReleaseImage();
            SiteController.RemoveViewerWindow(this);
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseImage();
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Docking runs in reverse order of adding: navigationPanel docks at the bottom first, then
        /// fileListBox on the left, the splitter, and picturePanel fills what is left. Inside
        /// picturePanel, videoLabel is added before pictureBox, so it sits on top and covers the
        /// picture while visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileListBox = new System.Windows.Forms.ListBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.navigationPanel = new System.Windows.Forms.Panel();
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.countLabel = new System.Windows.Forms.Label();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.picturePanel = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.videoLabel = new System.Windows.Forms.Label();
            this.navigationPanel.SuspendLayout();
            this.picturePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            //
            // fileListBox
            //
            this.fileListBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.fileListBox.IntegralHeight = false;
            this.fileListBox.Location = new System.Drawing.Point(0, 0);
            this.fileListBox.Name = "fileListBox";
            this.fileListBox.Size = new System.Drawing.Size(200, 421);
            this.fileListBox.TabIndex = 0;
            this.fileListBox.SelectedIndexChanged += new System.EventHandler(this.fileListBox_SelectedIndexChanged);
            //
            // splitter
            //
            this.splitter.Location = new System.Drawing.Point(200, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 421);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            //
            // navigationPanel
            //
            this.navigationPanel.Controls.Add(this.fileNameLabel);
            this.navigationPanel.Controls.Add(this.countLabel);
            this.navigationPanel.Controls.Add(this.nextButton);
            this.navigationPanel.Controls.Add(this.previousButton);
            this.navigationPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.navigationPanel.Location = new System.Drawing.Point(0, 421);
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.Size = new System.Drawing.Size(684, 40);
            this.navigationPanel.TabIndex = 3;
            //
            // previousButton
            //
            this.previousButton.Location = new System.Drawing.Point(8, 8);
            this.previousButton.Name = "previousButton";
            this.previousButton.Size = new System.Drawing.Size(80, 24);
            this.previousButton.TabIndex = 0;
            this.previousButton.Text = "< &Previous";
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            //
            // nextButton
            //
            this.nextButton.Location = new System.Drawing.Point(96, 8);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(80, 24);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "&Next >";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            //
            // countLabel
            //
            this.countLabel.Location = new System.Drawing.Point(184, 12);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(100, 16);
            this.countLabel.TabIndex = 2;
            this.countLabel.Text = "0 pics/vids";
            //
            // fileNameLabel
            //
            this.fileNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameLabel.AutoEllipsis = true;
            this.fileNameLabel.Location = new System.Drawing.Point(292, 12);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(384, 16);
            this.fileNameLabel.TabIndex = 3;
            //
            // picturePanel
            //
            this.picturePanel.BackColor = System.Drawing.Color.Black;
            this.picturePanel.Controls.Add(this.videoLabel);
            this.picturePanel.Controls.Add(this.pictureBox);
            this.picturePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picturePanel.Location = new System.Drawing.Point(203, 0);
            this.picturePanel.Name = "picturePanel";
            this.picturePanel.Size = new System.Drawing.Size(481, 421);
            this.picturePanel.TabIndex = 2;
            //
            // pictureBox
            //
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(481, 421);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            //
            // videoLabel
            //
            this.videoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoLabel.ForeColor = System.Drawing.Color.White;
            this.videoLabel.Location = new System.Drawing.Point(0, 0);
            this.videoLabel.Name = "videoLabel";
            this.videoLabel.Size = new System.Drawing.Size(481, 421);
            this.videoLabel.TabIndex = 1;
            this.videoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.videoLabel.Visible = false;
            //
            // ImageViewer
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.picturePanel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.fileListBox);
            this.Controls.Add(this.navigationPanel);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ImageViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "Pics/Vids";
            this.navigationPanel.ResumeLayout(false);
            this.picturePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
