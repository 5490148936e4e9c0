/*
 * Searches the recorded pictures and videos of one site by a single keyword value, optionally
 * narrowed to one location and a range of days, and opens the hits in an ImageViewer. The
 * constructor fills the keyword list once. RefreshLocations then finds the site's database id by
 * its path and lists the site's locations; that id, kept in siteId, gates every search.
 * searchButton_Click passes the site's parent folder, the ids and the dates to
 * CalbemexMapViewDataSet. ShowResults keeps the returned paths in foundFiles in list order, so
 * selected list positions map back to paths. OnLoad and OnFormClosed add the window to, and remove
 * it from, SiteController's search windows.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using CalbemexData;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Search Site / Search Location: finds the pictures of a site, or of one of its locations,
    /// that carry a keyword value, optionally taken between two dates, and opens them in the
    /// viewer.
    /// </summary>
    public class ImageSearchWindow : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.Label siteLabel;
        private System.Windows.Forms.Label siteNameLabel;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.ComboBox locationComboBox;
        private System.Windows.Forms.Label keywordValueLabel;
        private System.Windows.Forms.ComboBox keywordValueComboBox;
        private System.Windows.Forms.CheckBox dateRangeCheckBox;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label toLabel;
        private System.Windows.Forms.DateTimePicker endDatePicker;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.ListBox resultListBox;
        private System.Windows.Forms.Label resultCountLabel;
        private System.Windows.Forms.Button viewButton;
        private System.Windows.Forms.Button closeButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Always the first entry of the location box, at index 0. It is a plain string, not a
        /// ListItem, so choosing it yields an empty location id in searchButton_Click.
        /// </summary>
        private const string AllLocations = "(All locations)";

        private string sitePath;
        private string locationPath;
        /// <summary>
        /// Stays empty until RefreshLocations finds a Site row whose path matches sitePath; while
        /// empty, every search returns nothing.
        /// </summary>
        private string siteId = string.Empty;
        /// <summary>
        /// Paths of the last search in the same order as the result list, so list index i is
        /// foundFiles[i].
        /// </summary>
        private string[] foundFiles = new string[0];
        #endregion

        #region Constructors

        /// <summary>
        /// A search over the site at sitePath, starting on the location at locationPath (empty:
        /// all the site's locations).
        /// </summary>
        public ImageSearchWindow(string sitePath, string locationPath)
        {
            this.InitializeComponent();
            // Null paths become empty strings, so the Length checks and path helpers below never
            // receive null.
            this.sitePath = sitePath ?? string.Empty;
            this.locationPath = locationPath ?? string.Empty;

            string siteName = ViewerPaths.LastSegment(this.sitePath);
            this.siteNameLabel.Text = siteName;
            // With a location, the title names both parts, for example "Search Pics/Vids - Farm -
            // Camera Location 1"; without one, it names the site only.
            this.Text = this.locationPath.Length > 0
                ? string.Format(CultureInfo.CurrentCulture, "Search Pics/Vids - {0} - {1}", siteName, ViewerPaths.LastSegment(this.locationPath))
                : string.Format(CultureInfo.CurrentCulture, "Search Pics/Vids - {0}", siteName);

            // The range defaults to the past month, but it only applies once the Taken from box is
            // checked.
            this.startDatePicker.Value = DateTime.Today.AddMonths(-1);
            this.endDatePicker.Value = DateTime.Today;

            this.FillKeywordValues();
            this.RefreshLocations();
            // An empty result sets the count to "0 pics/vids found" and disables View until a
            // search finds something.
            this.ShowResults(new string[0]);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The path of the site this window searches.
        /// </summary>
        internal string SitePath
        {
            get { return this.sitePath; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the window searches path: its site or location lies in it.
        /// </summary>
        internal bool Searches(string path)
        {
            // The location path is tested when set, otherwise the site path, so a location window
            // is judged by its own folder rather than its site's.
            string searched = this.locationPath.Length > 0 ? this.locationPath : this.sitePath;
            return ViewerPaths.IsSameOrUnder(searched, path);
        }

        /// <summary>
        /// Reloads the site's locations from the database, keeping the chosen one.
        /// </summary>
        internal void RefreshLocations()
        {
            // The name to reselect is the chosen location's text when an entry past (All
            // locations) is chosen. On the first call the box is still empty, so the last segment
            // of locationPath is used. Otherwise it is empty, which matches no row and leaves
            // index 0.
            string chosenName = this.locationComboBox.SelectedIndex > 0
                ? this.locationComboBox.SelectedItem.ToString()
                : (this.locationComboBox.Items.Count == 0 ? ViewerPaths.LastSegment(this.locationPath) : string.Empty);

            // Each call loads a new data set, so the list reflects the data as it stands now.
            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadAllSitesAndLocations();

            this.siteId = string.Empty;
            // The site is found by comparing stored paths with sitePath. With no match, siteId
            // stays empty and only (All locations) is listed.
            foreach (CalbemexMapViewDataSet.SiteRow siteRow in data.Site.Rows)
            {
                if (ViewerPaths.IsSame(siteRow.site_path, this.sitePath))
                {
                    this.siteId = siteRow.site_id;
                    break;
                }
            }

            this.locationComboBox.BeginUpdate();
            this.locationComboBox.Items.Clear();
            this.locationComboBox.Items.Add(AllLocations);
            // Selecting index 0 before rows are added makes (All locations) the fallback when
            // chosenName matches no location.
            this.locationComboBox.SelectedIndex = 0;
            if (this.siteId.Length > 0)
            {
                // Single quotes are doubled so that an id containing one cannot break the
                // DataTable filter expression; rows come back sorted by location_name.
                CalbemexMapViewDataSet.LocationRow[] locationRows = data.Location.Select(
                    string.Format(CultureInfo.InvariantCulture, "site_id = '{0}'", this.siteId.Replace("'", "''")),
                    "location_name") as CalbemexMapViewDataSet.LocationRow[];
                foreach (CalbemexMapViewDataSet.LocationRow locationRow in locationRows)
                {
                    ListItem item = new ListItem(locationRow.location_id, locationRow.location_name);
                    this.locationComboBox.Items.Add(item);
                    // The name match ignores case; if two locations share a name apart from case,
                    // the later one in sort order is selected.
                    if (0 == string.Compare(locationRow.location_name, chosenName, true, CultureInfo.CurrentCulture))
                    {
                        this.locationComboBox.SelectedIndex = this.locationComboBox.Items.Count - 1;
                    }
                }
            }
            this.locationComboBox.EndUpdate();
        }

        /// <summary>
        /// Lists the shown possible values of the three EXIF keywords as "keyword: value".
        /// </summary>
        private void FillKeywordValues()
        {
            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadKeywordDefinitions();

            this.keywordValueComboBox.BeginUpdate();
            this.keywordValueComboBox.Items.Clear();
            // An empty filter selects every keyword, sorted by name.
            CalbemexMapViewDataSet.KeywordRow[] keywordRows = data.Keyword.Select("", "name") as CalbemexMapViewDataSet.KeywordRow[];
            foreach (CalbemexMapViewDataSet.KeywordRow keywordRow in keywordRows)
            {
                KeywordTypeEnum keywordType = Keyword.KeywordTypeStringToEnum(keywordRow.keyword_type);
                // Only the three EXIF keyword types are offered; keywords of any other type are
                // skipped.
                if (keywordType != KeywordTypeEnum.EXIF_CAMERA_TEMP &&
                    keywordType != KeywordTypeEnum.EXIF_IMAGE_DATETIME &&
                    keywordType != KeywordTypeEnum.EXIF_LOCATION)
                {
                    continue;
                }

                CalbemexMapViewDataSet.Keyword_Possible_ValueRow[] valueRows = data.Keyword_Possible_Value.Select(
                    string.Format(CultureInfo.InvariantCulture, "keyword_id = '{0}'", keywordRow.keyword_id.Replace("'", "''")),
                    "sort_order") as CalbemexMapViewDataSet.Keyword_Possible_ValueRow[];
                foreach (CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow in valueRows)
                {
                    if (!valueRow.hidden)
                    {
                        // The item keeps the value's id for the search and shows text such as
                        // "name: value".
                        this.keywordValueComboBox.Items.Add(new ListItem(
                            valueRow.keyword_possible_value_id,
                            string.Format(CultureInfo.CurrentCulture, "{0}: {1}", keywordRow.name, valueRow.possible_value)));
                    }
                }
            }
            // With no values to offer nothing is selected, so Search asks the user to pick one.
            if (this.keywordValueComboBox.Items.Count > 0)
            {
                this.keywordValueComboBox.SelectedIndex = 0;
            }
            this.keywordValueComboBox.EndUpdate();
        }

        private void ShowResults(string[] files)
        {
            // List items are added in the array's order, which keeps list positions equal to
            // foundFiles indexes.
            this.foundFiles = files;
            this.resultListBox.BeginUpdate();
            this.resultListBox.Items.Clear();
            foreach (string file in files)
            {
                this.resultListBox.Items.Add(file);
            }
            this.resultListBox.EndUpdate();
            this.resultCountLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} pics/vids found", files.Length);
            this.viewButton.Enabled = files.Length > 0;
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            ListItem keywordValue = this.keywordValueComboBox.SelectedItem as ListItem;
            if (keywordValue == null)
            {
                MessageBox.Show("Please select a keyword value", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Only the dates are compared, not the times, so a range that starts and ends on the
            // same day passes.
            if (this.dateRangeCheckBox.Checked && this.endDatePicker.Value.Date < this.startDatePicker.Value.Date)
            {
                MessageBox.Show("The end date must not be before the start date.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A site with no database row has no recorded pictures; an empty id would search
            // every site instead.
            if (this.siteId.Length == 0)
            {
                this.ShowResults(new string[0]);
                return;
            }

            // When (All locations) is chosen, the as-cast gives null and an empty location id is
            // passed.
            ListItem location = this.locationComboBox.SelectedItem as ListItem;
            string locationId = location == null ? string.Empty : location.Id;
            string imagesFolder = ViewerPaths.ParentFolder(this.sitePath);

            // The finally block restores the cursor even when the query throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ArrayList found;
                if (this.dateRangeCheckBox.Checked)
                {
                    // The end date counts whole: up to the last moment of that day.
                    DateTime start = this.startDatePicker.Value.Date;
                    // The end is pushed to the last second of its day. For example, an end date of
                    // 5 March becomes 5 March 23:59:59.
                    DateTime end = this.endDatePicker.Value.Date.AddDays(1).AddSeconds(-1);
                    found = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValue(imagesFolder, this.siteId, locationId, keywordValue.Id, start, end);
                }
                else
                {
                    found = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValue(imagesFolder, this.siteId, locationId, keywordValue.Id);
                }
                // ArrayList.ToArray(typeof(string)) throws InvalidCastException if any element is
                // not a string.
                this.ShowResults((string[])found.ToArray(typeof(string)));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the viewer on the chosen pictures, or on all found when none is chosen.
        /// </summary>
        private void viewButton_Click(object sender, EventArgs e)
        {
            string[] files = this.foundFiles;
            if (this.resultListBox.SelectedIndices.Count > 0)
            {
                // SelectedIndices are list positions, which equal foundFiles indexes because
                // ShowResults adds items in array order.
                files = new string[this.resultListBox.SelectedIndices.Count];
                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = this.foundFiles[this.resultListBox.SelectedIndices[i]];
                }
            }
            if (files.Length > 0)
            {
                // The title uses the keyword box's shown text, for example "Found Pics/Vids -
                // name: value". Show opens the viewer modelessly, so several viewers can stay open
                // beside this window.
                ImageViewer viewer = new ImageViewer(files, string.Format(CultureInfo.CurrentCulture, "Found Pics/Vids - {0}", this.keywordValueComboBox.Text));
                viewer.Show();
            }
        }

        private void resultListBox_DoubleClick(object sender, EventArgs e)
        {
            // A double-click reuses the View logic on the current selection, which includes the
            // item just clicked.
            this.viewButton_Click(sender, e);
        }

        private void dateRangeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Both pickers follow the check box, because the search applies the range only while
            // it is checked.
            this.startDatePicker.Enabled = this.dateRangeCheckBox.Checked;
            this.endDatePicker.Enabled = this.dateRangeCheckBox.Checked;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Counts the window among the open search windows once it is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SiteController.AddSearchWindow(this);
            base.OnLoad(e);
        }

        /// <summary>
        /// Leaves the open search windows.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            SiteController.RemoveSearchWindow(this);
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ListItem

        /// <summary>
        /// A combo box entry: a database id shown by its text.
        /// </summary>
        private sealed class ListItem
        {
            /// <summary>
            /// The database id sent with a search; ToString supplies the text the combo boxes
            /// display.
            /// </summary>
            internal readonly string Id;
            private readonly string text;

            internal ListItem(string id, string text)
            {
                this.Id = id;
                this.text = text;
            }

            public override string ToString()
            {
                return this.text;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The result list allows extended multi-selection, which viewButton_Click reads through
        /// SelectedIndices. The date pickers start disabled to match the unchecked Taken from box.
        /// </summary>
        private void InitializeComponent()
        {
            this.siteLabel = new System.Windows.Forms.Label();
            this.siteNameLabel = new System.Windows.Forms.Label();
            this.locationLabel = new System.Windows.Forms.Label();
            this.locationComboBox = new System.Windows.Forms.ComboBox();
            this.keywordValueLabel = new System.Windows.Forms.Label();
            this.keywordValueComboBox = new System.Windows.Forms.ComboBox();
            this.dateRangeCheckBox = new System.Windows.Forms.CheckBox();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.toLabel = new System.Windows.Forms.Label();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.searchButton = new System.Windows.Forms.Button();
            this.resultListBox = new System.Windows.Forms.ListBox();
            this.resultCountLabel = new System.Windows.Forms.Label();
            this.viewButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // siteLabel
            //
            this.siteLabel.Location = new System.Drawing.Point(8, 12);
            this.siteLabel.Name = "siteLabel";
            this.siteLabel.Size = new System.Drawing.Size(88, 16);
            this.siteLabel.TabIndex = 0;
            this.siteLabel.Text = "Site:";
            //
            // siteNameLabel
            //
            this.siteNameLabel.Location = new System.Drawing.Point(104, 12);
            this.siteNameLabel.Name = "siteNameLabel";
            this.siteNameLabel.Size = new System.Drawing.Size(360, 16);
            this.siteNameLabel.TabIndex = 1;
            //
            // locationLabel
            //
            this.locationLabel.Location = new System.Drawing.Point(8, 40);
            this.locationLabel.Name = "locationLabel";
            this.locationLabel.Size = new System.Drawing.Size(88, 16);
            this.locationLabel.TabIndex = 2;
            this.locationLabel.Text = "&Location:";
            //
            // locationComboBox
            //
            this.locationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.locationComboBox.Location = new System.Drawing.Point(104, 36);
            this.locationComboBox.Name = "locationComboBox";
            this.locationComboBox.Size = new System.Drawing.Size(240, 21);
            this.locationComboBox.TabIndex = 3;
            //
            // keywordValueLabel
            //
            this.keywordValueLabel.Location = new System.Drawing.Point(8, 68);
            this.keywordValueLabel.Name = "keywordValueLabel";
            this.keywordValueLabel.Size = new System.Drawing.Size(88, 16);
            this.keywordValueLabel.TabIndex = 4;
            this.keywordValueLabel.Text = "&Keyword value:";
            //
            // keywordValueComboBox
            //
            this.keywordValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keywordValueComboBox.Location = new System.Drawing.Point(104, 64);
            this.keywordValueComboBox.Name = "keywordValueComboBox";
            this.keywordValueComboBox.Size = new System.Drawing.Size(240, 21);
            this.keywordValueComboBox.TabIndex = 5;
            //
            // dateRangeCheckBox
            //
            this.dateRangeCheckBox.Location = new System.Drawing.Point(8, 94);
            this.dateRangeCheckBox.Name = "dateRangeCheckBox";
            this.dateRangeCheckBox.Size = new System.Drawing.Size(92, 20);
            this.dateRangeCheckBox.TabIndex = 6;
            this.dateRangeCheckBox.Text = "&Taken from";
            this.dateRangeCheckBox.CheckedChanged += new System.EventHandler(this.dateRangeCheckBox_CheckedChanged);
            //
            // startDatePicker
            //
            this.startDatePicker.Enabled = false;
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(104, 94);
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Size = new System.Drawing.Size(112, 20);
            this.startDatePicker.TabIndex = 7;
            //
            // toLabel
            //
            this.toLabel.Location = new System.Drawing.Point(222, 97);
            this.toLabel.Name = "toLabel";
            this.toLabel.Size = new System.Drawing.Size(16, 16);
            this.toLabel.TabIndex = 8;
            this.toLabel.Text = "to";
            //
            // endDatePicker
            //
            this.endDatePicker.Enabled = false;
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.endDatePicker.Location = new System.Drawing.Point(244, 94);
            this.endDatePicker.Name = "endDatePicker";
            this.endDatePicker.Size = new System.Drawing.Size(112, 20);
            this.endDatePicker.TabIndex = 9;
            //
            // searchButton
            //
            this.searchButton.Location = new System.Drawing.Point(368, 62);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(96, 24);
            this.searchButton.TabIndex = 10;
            this.searchButton.Text = "&Search";
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            //
            // resultListBox
            //
            this.resultListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.resultListBox.HorizontalScrollbar = true;
            this.resultListBox.IntegralHeight = false;
            this.resultListBox.Location = new System.Drawing.Point(8, 148);
            this.resultListBox.Name = "resultListBox";
            this.resultListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.resultListBox.Size = new System.Drawing.Size(456, 200);
            this.resultListBox.TabIndex = 12;
            this.resultListBox.DoubleClick += new System.EventHandler(this.resultListBox_DoubleClick);
            //
            // resultCountLabel
            //
            this.resultCountLabel.Location = new System.Drawing.Point(8, 128);
            this.resultCountLabel.Name = "resultCountLabel";
            this.resultCountLabel.Size = new System.Drawing.Size(240, 16);
            this.resultCountLabel.TabIndex = 11;
            //
            // viewButton
            //
            this.viewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.viewButton.Location = new System.Drawing.Point(264, 356);
            this.viewButton.Name = "viewButton";
            this.viewButton.Size = new System.Drawing.Size(96, 24);
            this.viewButton.TabIndex = 13;
            this.viewButton.Text = "&View Pics/Vids";
            this.viewButton.Click += new System.EventHandler(this.viewButton_Click);
            //
            // closeButton
            //
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.Location = new System.Drawing.Point(368, 356);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(96, 24);
            this.closeButton.TabIndex = 14;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            //
            // ImageSearchWindow
            //
            this.AcceptButton = this.searchButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(472, 388);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.viewButton);
            this.Controls.Add(this.resultCountLabel);
            this.Controls.Add(this.resultListBox);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.endDatePicker);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.startDatePicker);
            this.Controls.Add(this.dateRangeCheckBox);
            this.Controls.Add(this.keywordValueComboBox);
            this.Controls.Add(this.keywordValueLabel);
            this.Controls.Add(this.locationComboBox);
            this.Controls.Add(this.locationLabel);
            this.Controls.Add(this.siteNameLabel);
            this.Controls.Add(this.siteLabel);
            this.MinimumSize = new System.Drawing.Size(480, 300);
            this.Name = "ImageSearchWindow";
            this.Text = "Search Pics/Vids";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
