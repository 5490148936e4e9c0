/*
 * Looks up airport codes: the user types part of a city or airport name, presses Find to fill a
 * two-column list from WeatherDataAccess, and picks a row, whose code the caller reads from
 * SelectedAirportCode. findButton_Click clears the list, stops on non-NT platforms, queries with
 * the trimmed text and preselects the first result. OK closes the dialog only when a row is
 * chosen, because InitializeComponent sets the OK button's DialogResult to None and leaves the
 * decision to OkButton_Click. AcceptButton moves between Find and OK as the search box gains and
 * loses focus.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImage
{
    /// <summary>
    /// Finds an airport code by city or airport name in the weather database's airport list.
    /// </summary>
    public class FindAirportCodeDlg : SilentImageDialogs.OkCancelDialog
    {
        #region Controls

        private System.Windows.Forms.Label searchLabel;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Button findButton;
        private System.Windows.Forms.ListView resultsListView;
        private System.Windows.Forms.ColumnHeader codeColumnHeader;
        private System.Windows.Forms.ColumnHeader cityColumnHeader;

        #endregion

        /// <summary>
        /// Builds the dialog with an empty search.
        /// </summary>
        public FindAirportCodeDlg()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The code of the airport chosen in the list, or an empty string when none is.
        /// </summary>
        public string SelectedAirportCode
        {
            get
            {
                // The list has MultiSelect off, so at most one item is selected and the code
                // follows whichever row the user last picked.
                if (this.resultsListView.SelectedItems.Count > 0)
                {
                    return this.resultsListView.SelectedItems[0].Text;
                }
                return string.Empty;
            }
        }

        #endregion

        #region Event handlers

        private void findButton_Click(object sender, EventArgs e)
        {
            // Clearing comes first so an early return below leaves an empty list, and OK then
            // refuses to close on a stale result.
            this.resultsListView.Items.Clear();

            // The airport list is in the weather database, opened through the Jet OLE DB
            // provider, which only Windows has. Elsewhere (Mono) an OleDbConnection cannot even be
            // made, and the half-made one throws again from its finalizer, which would end the
            // program; so no WeatherDataAccess is made there.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                MessageBox.Show(this,
                    "The airport codes could not be looked up.\n\nThe weather database needs the Microsoft Jet OLE DB provider, which is only available on Windows.",
                    MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DataSet codes;
#pragma warning disable CA1031 // Do not catch general exception types
            // A missing provider or database is reported and the dialog stays usable.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The access object is disposed as soon as FindCodes returns; only the returned
                // DataSet is read after that.
                using (WeatherDataAccess access = new WeatherDataAccess())
                {
                    // Trimming means " Paris " and "Paris" search alike.
                    codes = access.FindCodes(this.searchTextBox.Text.Trim());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                    string.Format(CultureInfo.CurrentCulture, "The airport codes could not be looked up.\n\n{0}", ex.Message),
                    MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            finally
            {
                // Runs whether the query returned or threw, so the wait cursor is reset even on
                // the return from the catch block.
                Cursor.Current = Cursors.Default;
            }
#pragma warning restore CA1031 // Do not catch general exception types

            // Only the first table is read; a DataSet without tables counts as no match.
            if (codes.Tables.Count > 0)
            {
                foreach (DataRow row in codes.Tables[0].Rows)
                {
                    ListViewItem item = new ListViewItem(Convert.ToString(row["Code"], CultureInfo.InvariantCulture));
                    item.SubItems.Add(Convert.ToString(row["CityAirport"], CultureInfo.CurrentCulture));
                    this.resultsListView.Items.Add(item);
                }
            }
            if (this.resultsListView.Items.Count > 0)
            {
                // Preselecting the first row lets OK accept a search result without a click, and
                // HideSelection off keeps that row visible while focus stays in the search box.
                this.resultsListView.Items[0].Selected = true;
            }
            else
            {
                MessageBox.Show(this, "No airport matches the search.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void searchTextBox_Enter(object sender, EventArgs e)
        {
            // Enter in the search box searches; elsewhere it is OK.
            this.AcceptButton = this.findButton;
        }

        private void searchTextBox_Leave(object sender, EventArgs e)
        {
            // Once focus leaves the box, Enter in the list accepts the chosen row.
            this.AcceptButton = this.OkButton;
        }

        private void resultsListView_DoubleClick(object sender, EventArgs e)
        {
            // Going through PerformClick runs the same empty-selection check as a click on OK.
            this.OkButton.PerformClick();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open; only the assignment
            // below closes it.
            if (this.SelectedAirportCode.Length == 0)
            {
                MessageBox.Show(this, "Please find and choose an airport.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.searchLabel = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.findButton = new System.Windows.Forms.Button();
            this.resultsListView = new System.Windows.Forms.ListView();
            this.codeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.cityColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // searchLabel
            // 
            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new System.Drawing.Point(8, 12);
            this.searchLabel.Name = "searchLabel";
            this.searchLabel.TabIndex = 0;
            this.searchLabel.Text = "City or airport:";
            // 
            // searchTextBox
            // 
            this.searchTextBox.Location = new System.Drawing.Point(96, 9);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(176, 20);
            this.searchTextBox.TabIndex = 1;
            this.searchTextBox.Enter += new System.EventHandler(this.searchTextBox_Enter);
            this.searchTextBox.Leave += new System.EventHandler(this.searchTextBox_Leave);
            // 
            // findButton
            // 
            this.findButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.findButton.Location = new System.Drawing.Point(280, 7);
            this.findButton.Name = "findButton";
            this.findButton.Size = new System.Drawing.Size(72, 23);
            this.findButton.TabIndex = 2;
            this.findButton.Text = "Find";
            this.findButton.Click += new System.EventHandler(this.findButton_Click);
            // 
            // codeColumnHeader
            // 
            this.codeColumnHeader.Text = "Code";
            this.codeColumnHeader.Width = 60;
            // 
            // cityColumnHeader
            // 
            this.cityColumnHeader.Text = "City / Airport";
            this.cityColumnHeader.Width = 260;
            // 
            // resultsListView
            // 
            this.resultsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.codeColumnHeader,
            this.cityColumnHeader});
            this.resultsListView.FullRowSelect = true;
            this.resultsListView.HideSelection = false;
            this.resultsListView.Location = new System.Drawing.Point(8, 40);
            this.resultsListView.MultiSelect = false;
            this.resultsListView.Name = "resultsListView";
            this.resultsListView.Size = new System.Drawing.Size(344, 160);
            this.resultsListView.TabIndex = 3;
            this.resultsListView.View = System.Windows.Forms.View.Details;
            this.resultsListView.DoubleClick += new System.EventHandler(this.resultsListView_DoubleClick);
            // 
            // FindAirportCodeDlg
            // 
            this.ClientSize = new System.Drawing.Size(360, 257);
            this.Controls.Add(this.resultsListView);
            this.Controls.Add(this.findButton);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.searchLabel);
            this.Name = "FindAirportCodeDlg";
            this.Text = "Find Airport Code";
            this.Controls.SetChildIndex(this.buttonPanel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.searchLabel, 0);
            this.Controls.SetChildIndex(this.searchTextBox, 0);
            this.Controls.SetChildIndex(this.findButton, 0);
            this.Controls.SetChildIndex(this.resultsListView, 0);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
