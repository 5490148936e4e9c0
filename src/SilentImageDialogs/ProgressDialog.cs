using System;
using System.Drawing;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// The one progress window of the program: a small modeless window over ParentWindow with a
    /// task line, a step line, a progress bar and a Cancel button. Work running on the UI thread
    /// calls Start, Step for each step and Stop; Step lets the window paint and take the Cancel
    /// click, which calls CancelCallback.
    /// </summary>
    public class ProgressDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Called when the user cancels the work in progress.
        /// </summary>
        public delegate void ProgressCancelled();

        #region Controls

        private System.Windows.Forms.Label taskLabel;
        private System.Windows.Forms.Label stepLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button cancelButton;

        #endregion

        private static ProgressDialog instance;
        private ProgressCancelled cancelCallback;

        private ProgressDialog()
        {
            InitializeComponent();
        }

        #region Public members

        /// <summary>
        /// The program's progress window (made on first use).
        /// </summary>
        public static ProgressDialog Instance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new ProgressDialog();
            }
            return instance;
        }

        /// <summary>
        /// The window the progress window is shown over.
        /// </summary>
        public Form ParentWindow { get; set; }

        /// <summary>
        /// Called when the user clicks Cancel; without it Cancel is disabled.
        /// </summary>
        public ProgressCancelled CancelCallback
        {
            get
            {
                return this.cancelCallback;
            }
            set
            {
                this.cancelCallback = value;
                this.cancelButton.Enabled = value != null;
            }
        }

        /// <summary>
        /// Removes the cancel callback, which disables Cancel.
        /// </summary>
        public void ClearCancelCallback()
        {
            this.CancelCallback = null;
        }

        /// <summary>
        /// Shows text as the task line above the steps (until Stop).
        /// </summary>
        public void ShowTaskLabel(string text)
        {
            this.taskLabel.Text = text;
            this.taskLabel.Refresh();
        }

        /// <summary>
        /// Shows the window titled title with a bar of the given number of steps.
        /// </summary>
        public void Start(string title, int steps)
        {
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = Math.Max(steps, 1);
            this.progressBar.Value = 0;
            this.ShowProgress(title);
        }

        /// <summary>
        /// Shows the window titled title; indeterminate gives a moving bar for work whose length
        /// is not known, otherwise the bar stays empty.
        /// </summary>
        public void Start(string title, bool indeterminate)
        {
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 1;
            this.progressBar.Value = 0;
            this.progressBar.Style = indeterminate ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            this.ShowProgress(title);
        }

        /// <summary>
        /// Shows text as the current step and moves the bar one step on.
        /// </summary>
        public void Step(string text)
        {
            this.stepLabel.Text = text;
            if (this.progressBar.Style != ProgressBarStyle.Marquee && this.progressBar.Value < this.progressBar.Maximum)
            {
                this.progressBar.Value++;
            }
            this.Refresh();
            // The work runs on the UI thread: this lets the window paint and the Cancel click in.
            Application.DoEvents();
        }

        /// <summary>
        /// Hides the window and clears its texts and bar.
        /// </summary>
        public void Stop()
        {
            this.Hide();
            this.taskLabel.Text = string.Empty;
            this.stepLabel.Text = string.Empty;
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Value = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Enabled = this.cancelCallback != null;
        }

        #endregion

        #region Private methods and event handlers

        private void ShowProgress(string title)
        {
            this.Text = title;
            this.stepLabel.Text = string.Empty;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Enabled = this.cancelCallback != null;

            if (!this.Visible)
            {
                Form parent = this.ParentWindow;
                if (parent != null && !parent.IsDisposed && parent.Visible)
                {
                    // Centred over the parent window.
                    this.Location = new Point(
                        parent.Left + (parent.Width - this.Width) / 2,
                        parent.Top + (parent.Height - this.Height) / 2);
                    this.Show(parent);
                }
                else
                {
                    this.Show();
                }
            }
            this.Refresh();
            Application.DoEvents();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            ProgressCancelled callback = this.cancelCallback;
            this.cancelButton.Enabled = false;
            this.cancelButton.Text = "Cancelling";
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Closing the window by its title bar cancels like the Cancel button; the window itself
        /// stays, so the one instance remains usable.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                if (this.cancelButton.Enabled)
                {
                    this.cancelButton.PerformClick();
                }
            }
            base.OnFormClosing(e);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.taskLabel = new System.Windows.Forms.Label();
            this.stepLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // taskLabel
            // 
            this.taskLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.taskLabel.Location = new System.Drawing.Point(12, 10);
            this.taskLabel.Name = "taskLabel";
            this.taskLabel.Size = new System.Drawing.Size(336, 18);
            this.taskLabel.TabIndex = 0;
            // 
            // stepLabel
            // 
            this.stepLabel.AutoEllipsis = true;
            this.stepLabel.Location = new System.Drawing.Point(12, 32);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new System.Drawing.Size(336, 18);
            this.stepLabel.TabIndex = 1;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 56);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(336, 20);
            this.progressBar.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Enabled = false;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(273, 88);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ProgressDialog
            // 
            this.ClientSize = new System.Drawing.Size(360, 121);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.stepLabel);
            this.Controls.Add(this.taskLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Please Wait";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
