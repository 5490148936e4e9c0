using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// Base of the program's small dialogs: a separator line and a bottom row with OK and Cancel.
    /// A derived dialog's designer code positions these protected controls and adds its own.
    /// </summary>
    public class OkCancelDialog : System.Windows.Forms.Form
    {
        #region Controls

        /// <summary>Closes the dialog with DialogResult.OK.</summary>
        protected System.Windows.Forms.Button OkButton;

        /// <summary>Closes the dialog with DialogResult.Cancel.</summary>
        protected System.Windows.Forms.Button CancelDialogButton;

        /// <summary>The etched line above the button row.</summary>
        protected System.Windows.Forms.Label label1;

        /// <summary>The bottom row that holds the buttons.</summary>
        protected System.Windows.Forms.Panel buttonPanel;

        /// <summary>The gap between the OK and Cancel buttons.</summary>
        protected System.Windows.Forms.Panel buttonSpacerPanel;

        #endregion

        /// <summary>
        /// Builds the separator and the button row.
        /// </summary>
        public OkCancelDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets go of the message boxes shown over the dialog once it closes.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Mono keeps each message box shown over this dialog as an owned form. When the dialog
            // is not disposed, the message box's finalizer lays this dialog out again at program
            // exit, after its fonts are finalized, and the program ends with an error.
            foreach (Form owned in this.OwnedForms)
            {
                owned.Owner = null;
            }
            base.OnFormClosed(e);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonSpacerPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "OK";
            // 
            // buttonSpacerPanel
            // 
            this.buttonSpacerPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonSpacerPanel.Name = "buttonSpacerPanel";
            this.buttonSpacerPanel.Size = new System.Drawing.Size(8, 23);
            this.buttonSpacerPanel.TabIndex = 1;
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelDialogButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CancelDialogButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelDialogButton.Name = "CancelDialogButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(75, 23);
            this.CancelDialogButton.TabIndex = 2;
            this.CancelDialogButton.Text = "Cancel";
            // 
            // buttonPanel
            // 
            // The buttons dock right in reverse order of adding: Cancel is rightmost, then the
            // spacer, then OK.
            this.buttonPanel.Controls.Add(this.OkButton);
            this.buttonPanel.Controls.Add(this.buttonSpacerPanel);
            this.buttonPanel.Controls.Add(this.CancelDialogButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.DockPadding.Bottom = 8;
            this.buttonPanel.DockPadding.Top = 8;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(258, 39);
            this.buttonPanel.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(258, 2);
            this.label1.TabIndex = 7;
            // 
            // OkCancelDialog
            // 
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelDialogButton;
            this.ClientSize = new System.Drawing.Size(274, 176);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonPanel);
            this.DockPadding.Left = 8;
            this.DockPadding.Right = 8;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OkCancelDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
