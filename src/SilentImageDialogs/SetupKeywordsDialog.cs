/*
 * Loads the keyword definitions into a data set owned by the dialog and lists the keywords by
 * name. The grid shows the selected keyword's possible values, and each grid row carries its data
 * set row in Tag. Grid edits reach the data set only through CommitGrid, which runs when another
 * keyword is chosen and on Save. If CommitGrid's checks fail, both the switch and the save are
 * refused. Added values go into the data set at once. Nothing is stored until Save hands the whole
 * data set to KeywordDefinitions, so Cancel drops every change when the dialog and its data set
 * are disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using CalbemexData;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Tools > Setup Keywords: the keyword definitions and each one's possible values. A value can
    /// be renamed, hidden or shown, and new values added; Save stores them and raises
    /// KeywordDefinitions.KeywordDefinitionsSaved.
    /// </summary>
    public class SetupKeywordsDialog : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.Label keywordsLabel;
        private System.Windows.Forms.ListBox keywordListBox;
        private System.Windows.Forms.Label valuesLabel;
        private System.Windows.Forms.DataGridView valuesGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hiddenColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sortOrderColumn;
        private System.Windows.Forms.Label newValueLabel;
        private System.Windows.Forms.TextBox newValueTextBox;
        private System.Windows.Forms.Button addValueButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Stays null unless components are added; Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created and loaded in the constructor and disposed in Dispose; every edit stays here
        /// until Save.
        /// </summary>
        private CalbemexMapViewDataSet data;
        /// <summary>
        /// The keyword whose values fill the grid, or null when none is shown; CommitGrid and
        /// addValueButton_Click do nothing while it is null.
        /// </summary>
        private CalbemexMapViewDataSet.KeywordRow shownKeyword;
        #endregion

        #region Constructors

        /// <summary>
        /// Loads the keyword definitions from the database.
        /// </summary>
        public SetupKeywordsDialog()
        {
            this.InitializeComponent();

            this.data = new CalbemexMapViewDataSet();
            this.data.LoadKeywordDefinitions();

            // The empty filter selects every keyword, and the rows come back ordered by the name
            // column.
            CalbemexMapViewDataSet.KeywordRow[] keywordRows = this.data.Keyword.Select("", "name") as CalbemexMapViewDataSet.KeywordRow[];
            foreach (CalbemexMapViewDataSet.KeywordRow keywordRow in keywordRows)
            {
                this.keywordListBox.Items.Add(new KeywordItem(keywordRow));
            }
            if (this.keywordListBox.Items.Count > 0)
            {
                // This raises SelectedIndexChanged, which shows the first keyword's values;
                // shownKeyword is still null, so the commit in that handler passes at once.
                this.keywordListBox.SelectedIndex = 0;
            }
            else
            {
                // With no keywords, this leaves the grid empty and disables the add controls.
                this.ShowValues(null);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the grid with the possible values of keywordRow, in sort order.
        /// </summary>
        private void ShowValues(CalbemexMapViewDataSet.KeywordRow keywordRow)
        {
            this.shownKeyword = keywordRow;
            // Clearing drops any grid edits that have not been committed, so callers run
            // CommitGrid first.
            this.valuesGrid.Rows.Clear();
            this.addValueButton.Enabled = keywordRow != null;
            this.newValueTextBox.Enabled = keywordRow != null;
            if (keywordRow == null)
            {
                this.valuesLabel.Text = "Possible values:";
                return;
            }

            this.valuesLabel.Text = string.Format(CultureInfo.CurrentCulture, "Possible values of {0}:", keywordRow.name);
            foreach (CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow in this.ValuesOf(keywordRow))
            {
                this.AddGridRow(valueRow);
            }
        }

        private void AddGridRow(CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow)
        {
            // The cells follow the column order (value, hidden, sort order); sort order is shown
            // as text in a read-only column.
            int index = this.valuesGrid.Rows.Add(valueRow.possible_value, valueRow.hidden, valueRow.sort_order.ToString(CultureInfo.CurrentCulture));
            // The Tag links the grid row to its data row, so CommitGrid writes back into that same
            // row.
            this.valuesGrid.Rows[index].Tag = valueRow;
        }

        private CalbemexMapViewDataSet.Keyword_Possible_ValueRow[] ValuesOf(CalbemexMapViewDataSet.KeywordRow keywordRow)
        {
            // Single quotes are doubled for the filter, so an id a'b is matched as 'a''b'. The
            // result includes hidden values and rows added in this session, ordered by sort_order.
            return this.data.Keyword_Possible_Value.Select(
                string.Format(CultureInfo.InvariantCulture, "keyword_id = '{0}'", keywordRow.keyword_id.Replace("'", "''")),
                "sort_order") as CalbemexMapViewDataSet.Keyword_Possible_ValueRow[];
        }

        /// <summary>
        /// Writes the grid's names and hidden flags into the data set rows. Returns false (and
        /// says why) when a name is empty or used twice for the shown keyword.
        /// </summary>
        private bool CommitGrid()
        {
            if (this.shownKeyword == null)
            {
                return true;
            }
            // Ends any cell edit in progress, so text still being typed is included in the check.
            this.valuesGrid.EndEdit();

            List<string> names = new List<string>();
            foreach (DataGridViewRow gridRow in this.valuesGrid.Rows)
            {
                // Convert.ToString turns a null cell into an empty string, so a blank cell fails
                // the empty check below.
                string name = Convert.ToString(gridRow.Cells[0].Value, CultureInfo.CurrentCulture).Trim();
                if (name.Length == 0)
                {
                    MessageBox.Show(this, "A possible value cannot be empty.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                foreach (string other in names)
                {
                    // The comparison ignores case, so "Red" and "red" count as the same value.
                    if (0 == string.Compare(other, name, true, CultureInfo.CurrentCulture))
                    {
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "The possible value \"{0}\" is listed twice for {1}.", name, this.shownKeyword.name), MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                names.Add(name);
            }

            // This second pass runs only after every name has passed, so a failed check leaves the
            // data set untouched.
            foreach (DataGridViewRow gridRow in this.valuesGrid.Rows)
            {
                CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow = (CalbemexMapViewDataSet.Keyword_Possible_ValueRow)gridRow.Tag;
                string name = Convert.ToString(gridRow.Cells[0].Value, CultureInfo.CurrentCulture).Trim();
                // The Hidden cell holds a bool, which is written to the row only if it changed.
                bool hidden = Convert.ToBoolean(gridRow.Cells[1].Value, CultureInfo.InvariantCulture);

                // Only real changes are written, so unchanged rows stay unchanged for the save.
                if (valueRow.possible_value != name)
                {
                    valueRow.possible_value = name;
                }
                if (valueRow.hidden != hidden)
                {
                    valueRow.hidden = hidden;
                }
            }
            return true;
        }

        private void keywordListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            KeywordItem item = this.keywordListBox.SelectedItem as KeywordItem;
            CalbemexMapViewDataSet.KeywordRow keywordRow = item == null ? null : item.Row;
            // Choosing the keyword already shown does nothing, which includes the reselection made
            // by the loop below.
            if (keywordRow == this.shownKeyword)
            {
                return;
            }

            // The grid is committed before ShowValues clears it; otherwise the shown keyword's
            // edits would be lost.
            if (!this.CommitGrid())
            {
                // Stay on the keyword whose values need fixing.
                this.keywordListBox.SelectedIndexChanged -= new EventHandler(this.keywordListBox_SelectedIndexChanged);
                // The handler is detached meanwhile, so restoring the selection does not run
                // CommitGrid again and repeat its message.
                for (int i = 0; i < this.keywordListBox.Items.Count; i++)
                {
                    if (((KeywordItem)this.keywordListBox.Items[i]).Row == this.shownKeyword)
                    {
                        this.keywordListBox.SelectedIndex = i;
                    }
                }
                // Reattached so that later choices are checked again.
                this.keywordListBox.SelectedIndexChanged += new EventHandler(this.keywordListBox_SelectedIndexChanged);
                return;
            }
            // Passes null when no item is selected, which empties the grid and disables adding.
            this.ShowValues(keywordRow);
        }

        /// <summary>
        /// Adds the typed value to the shown keyword, after its last value, shown.
        /// </summary>
        private void addValueButton_Click(object sender, EventArgs e)
        {
            if (this.shownKeyword == null)
            {
                return;
            }
            // The duplicate check compares against the grid text, including uncommitted edits, and
            // ignores case.
            string name = this.newValueTextBox.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter the new possible value.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.valuesGrid.EndEdit();
            foreach (DataGridViewRow gridRow in this.valuesGrid.Rows)
            {
                if (0 == string.Compare(Convert.ToString(gridRow.Cells[0].Value, CultureInfo.CurrentCulture).Trim(), name, true, CultureInfo.CurrentCulture))
                {
                    MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "{0} already has the possible value \"{1}\".", this.shownKeyword.name, name), MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // One past the highest existing sort order, or 0 when there are none; for example,
            // orders 0, 1 and 5 give 6.
            int sortOrder = 0;
            foreach (CalbemexMapViewDataSet.Keyword_Possible_ValueRow existing in this.ValuesOf(this.shownKeyword))
            {
                sortOrder = Math.Max(sortOrder, existing.sort_order + 1);
            }

            CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow = this.data.Keyword_Possible_Value.NewKeyword_Possible_ValueRow();
            // A new GUID string gives the value its id; the row joins the data set at once and is
            // saved only with Save.
            valueRow.keyword_possible_value_id = Guid.NewGuid().ToString();
            valueRow.keyword_id = this.shownKeyword.keyword_id;
            valueRow.possible_value = name;
            valueRow.sort_order = sortOrder;
            valueRow.hidden = false;
            this.data.Keyword_Possible_Value.AddKeyword_Possible_ValueRow(valueRow);

            // The new row goes at the end of the grid, which matches its sort order being the
            // highest.
            this.AddGridRow(valueRow);
            this.newValueTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Stores the changes and closes with OK.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open and nothing is saved.
            if (!this.CommitGrid())
            {
                return;
            }
            // The whole data set is passed, so renamed, hidden and added values are stored
            // together.
            KeywordDefinitions.Instance().Save(this.data);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                // The data set belongs to this dialog, so it is released with it, along with any
                // unsaved changes.
                this.data.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region KeywordItem

        /// <summary>
        /// A keyword list entry: "name (type)".
        /// </summary>
        private sealed class KeywordItem
        {
            /// <summary>
            /// Kept so the selection can be found again by comparing rows in
            /// keywordListBox_SelectedIndexChanged.
            /// </summary>
            internal readonly CalbemexMapViewDataSet.KeywordRow Row;

            internal KeywordItem(CalbemexMapViewDataSet.KeywordRow row)
            {
                this.Row = row;
            }

            public override string ToString()
            {
                // The ListBox shows each item's ToString text.
                return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", this.Row.name, this.Row.keyword_type);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// cancelButton is the form's CancelButton with DialogResult Cancel, so Esc closes without
        /// saving. saveButton has no DialogResult, so its handler decides whether the dialog
        /// closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.keywordsLabel = new System.Windows.Forms.Label();
            this.keywordListBox = new System.Windows.Forms.ListBox();
            this.valuesLabel = new System.Windows.Forms.Label();
            this.valuesGrid = new System.Windows.Forms.DataGridView();
            this.valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hiddenColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.sortOrderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.newValueLabel = new System.Windows.Forms.Label();
            this.newValueTextBox = new System.Windows.Forms.TextBox();
            this.addValueButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.valuesGrid)).BeginInit();
            this.SuspendLayout();
            //
            // keywordsLabel
            //
            this.keywordsLabel.Location = new System.Drawing.Point(8, 8);
            this.keywordsLabel.Name = "keywordsLabel";
            this.keywordsLabel.Size = new System.Drawing.Size(200, 16);
            this.keywordsLabel.TabIndex = 0;
            this.keywordsLabel.Text = "&Keywords:";
            //
            // keywordListBox
            //
            this.keywordListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.keywordListBox.IntegralHeight = false;
            this.keywordListBox.Location = new System.Drawing.Point(8, 28);
            this.keywordListBox.Name = "keywordListBox";
            this.keywordListBox.Size = new System.Drawing.Size(200, 296);
            this.keywordListBox.TabIndex = 1;
            this.keywordListBox.SelectedIndexChanged += new System.EventHandler(this.keywordListBox_SelectedIndexChanged);
            //
            // valuesLabel
            //
            this.valuesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.valuesLabel.Location = new System.Drawing.Point(216, 8);
            this.valuesLabel.Name = "valuesLabel";
            this.valuesLabel.Size = new System.Drawing.Size(360, 16);
            this.valuesLabel.TabIndex = 2;
            this.valuesLabel.Text = "Possible values:";
            //
            // valueColumn
            //
            this.valueColumn.HeaderText = "Possible Value";
            this.valueColumn.Name = "valueColumn";
            this.valueColumn.Width = 200;
            //
            // hiddenColumn
            //
            this.hiddenColumn.HeaderText = "Hidden";
            this.hiddenColumn.Name = "hiddenColumn";
            this.hiddenColumn.Width = 60;
            //
            // sortOrderColumn
            //
            this.sortOrderColumn.HeaderText = "Sort Order";
            this.sortOrderColumn.Name = "sortOrderColumn";
            this.sortOrderColumn.ReadOnly = true;
            this.sortOrderColumn.Width = 70;
            //
            // valuesGrid
            //
            this.valuesGrid.AllowUserToAddRows = false;
            this.valuesGrid.AllowUserToDeleteRows = false;
            this.valuesGrid.AllowUserToResizeRows = false;
            this.valuesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.valuesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.valueColumn,
            this.hiddenColumn,
            this.sortOrderColumn});
            this.valuesGrid.Location = new System.Drawing.Point(216, 28);
            this.valuesGrid.MultiSelect = false;
            this.valuesGrid.Name = "valuesGrid";
            this.valuesGrid.RowHeadersVisible = false;
            this.valuesGrid.Size = new System.Drawing.Size(360, 264);
            this.valuesGrid.TabIndex = 3;
            //
            // newValueLabel
            //
            this.newValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.newValueLabel.Location = new System.Drawing.Point(216, 304);
            this.newValueLabel.Name = "newValueLabel";
            this.newValueLabel.Size = new System.Drawing.Size(64, 16);
            this.newValueLabel.TabIndex = 4;
            this.newValueLabel.Text = "&New value:";
            //
            // newValueTextBox
            //
            this.newValueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.newValueTextBox.Location = new System.Drawing.Point(284, 300);
            this.newValueTextBox.Name = "newValueTextBox";
            this.newValueTextBox.Size = new System.Drawing.Size(204, 20);
            this.newValueTextBox.TabIndex = 5;
            //
            // addValueButton
            //
            this.addValueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.addValueButton.Location = new System.Drawing.Point(496, 298);
            this.addValueButton.Name = "addValueButton";
            this.addValueButton.Size = new System.Drawing.Size(80, 24);
            this.addValueButton.TabIndex = 6;
            this.addValueButton.Text = "&Add";
            this.addValueButton.Click += new System.EventHandler(this.addValueButton_Click);
            //
            // saveButton
            //
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(408, 336);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(80, 24);
            this.saveButton.TabIndex = 7;
            this.saveButton.Text = "&Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            //
            // cancelButton
            //
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(496, 336);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            //
            // SetupKeywordsDialog
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 368);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.addValueButton);
            this.Controls.Add(this.newValueTextBox);
            this.Controls.Add(this.newValueLabel);
            this.Controls.Add(this.valuesGrid);
            this.Controls.Add(this.valuesLabel);
            this.Controls.Add(this.keywordListBox);
            this.Controls.Add(this.keywordsLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(520, 300);
            this.Name = "SetupKeywordsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setup Keywords";
            ((System.ComponentModel.ISupportInitialize)(this.valuesGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
