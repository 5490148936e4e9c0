using System;
using System.Windows.Forms;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// Edits the name and description of a camera location: the new-location dialog with its fields
    /// filled in.
    /// </summary>
    public class editLocationDlg : newLocationDlg
    {
        /// <summary>
        /// Builds the dialog; set LocName and LocDesc before showing it.
        /// </summary>
        public editLocationDlg()
        {
            this.Name = "editLocationDlg";
            this.Text = "Edit Camera Location";
        }

        #region Properties

        /// <summary>
        /// The location name. The value read has no leading or trailing spaces.
        /// </summary>
        public string LocName
        {
            get
            {
                return this.GetName();
            }
            set
            {
                this.nameTextBox.Text = value;
            }
        }

        /// <summary>
        /// The location description.
        /// </summary>
        public string LocDesc
        {
            get
            {
                return this.GetDesc();
            }
            set
            {
                this.descTextBox.Text = value;
            }
        }

        #endregion

        /// <summary>
        /// The name is the location's folder, so it can be neither empty nor hold characters a
        /// folder name cannot.
        /// </summary>
        protected override bool IsNameAccepted()
        {
            if (this.LocName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a location name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return base.IsNameAccepted();
        }
    }
}
