// Stand-in for the WizardControl assembly (a third-party wizard dialog framework), which is not
// served anywhere. The import wizards derive from this form: it shows one step at a time under a
// header with the step's name and description, walks the steps with Back / Next / Finish, keeps
// the Parameters list the steps share, and closes with OK on Finish or Cancel on Cancel.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WizardControl
{
    /// <summary>
    /// A wizard dialog: a header, the current step and the Back / Next / Cancel buttons.
    /// </summary>
    public class Wizard : Form
    {
        #region Enumerations

        /// <summary>
        /// The buttons EnableWizardButtons switches on and off.
        /// </summary>
        public enum WizardButton
        {
            /// <summary>The Back button.</summary>
            Back,

            /// <summary>The Next button (Finish on the last step).</summary>
            Next,

            /// <summary>The Cancel button.</summary>
            Cancel
        }

        #endregion

        #region Fields

        /// <summary>
        /// Picture at the right of the header; subclasses place it.
        /// </summary>
        protected PictureBox WizardPicture;

        /// <summary>
        /// Button at the bottom left, hidden unless a subclass shows it and handles its Click.
        /// </summary>
        protected Button eraseCardButton;

        /// <summary>
        /// Window caption shown while the steps are shown; null keeps the form's Text.
        /// </summary>
        protected string userInputWndTitle;

        private Panel headerPanel;
        private Label titleLabel;
        private Label descriptionLabel;
        private Label headerSeparator;
        private Panel stepPanel;
        private Panel buttonPanel;
        private Label buttonSeparator;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;

        private readonly ArrayList parameters = new ArrayList();
        private readonly ArrayList steps = new ArrayList();
        private int currentIndex = -1;
        private string finishText = "Finish";
        private bool backEnabled = true;
        private bool nextEnabled = true;
        private bool cancelEnabled = true;

        #endregion

        #region Construction

        /// <summary>
        /// Creates an empty wizard; subclasses add their steps with AddStep.
        /// </summary>
        public Wizard()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.headerPanel = new Panel();
            this.titleLabel = new Label();
            this.descriptionLabel = new Label();
            this.WizardPicture = new PictureBox();
            this.headerSeparator = new Label();
            this.stepPanel = new Panel();
            this.buttonPanel = new Panel();
            this.buttonSeparator = new Label();
            this.eraseCardButton = new Button();
            this.backButton = new Button();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).BeginInit();
            this.headerPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleLabel.Font = new Font(Control.DefaultFont, FontStyle.Bold);
            this.titleLabel.Location = new Point(16, 12);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(600, 18);
            this.titleLabel.TabIndex = 0;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.descriptionLabel.Location = new Point(32, 32);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(584, 28);
            this.descriptionLabel.TabIndex = 1;
            // 
            // WizardPicture
            // 
            this.WizardPicture.Location = new Point(640, 8);
            this.WizardPicture.Name = "WizardPicture";
            this.WizardPicture.Size = new Size(48, 48);
            this.WizardPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.WizardPicture.TabIndex = 2;
            this.WizardPicture.TabStop = false;
            // 
            // headerSeparator
            // 
            this.headerSeparator.BorderStyle = BorderStyle.Fixed3D;
            this.headerSeparator.Dock = DockStyle.Bottom;
            this.headerSeparator.Name = "headerSeparator";
            this.headerSeparator.Size = new Size(705, 2);
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = SystemColors.Window;
            this.headerPanel.Controls.Add(this.titleLabel);
            this.headerPanel.Controls.Add(this.descriptionLabel);
            this.headerPanel.Controls.Add(this.WizardPicture);
            this.headerPanel.Controls.Add(this.headerSeparator);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(705, 66);
            this.headerPanel.TabIndex = 1;
            // 
            // stepPanel
            // 
            this.stepPanel.Dock = DockStyle.Fill;
            this.stepPanel.Name = "stepPanel";
            this.stepPanel.Padding = new Padding(8);
            this.stepPanel.TabIndex = 0;
            // 
            // buttonSeparator
            // 
            this.buttonSeparator.BorderStyle = BorderStyle.Fixed3D;
            this.buttonSeparator.Dock = DockStyle.Top;
            this.buttonSeparator.Name = "buttonSeparator";
            this.buttonSeparator.Size = new Size(705, 2);
            // 
            // eraseCardButton
            // 
            this.eraseCardButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.eraseCardButton.Location = new Point(12, 13);
            this.eraseCardButton.Name = "eraseCardButton";
            this.eraseCardButton.Size = new Size(100, 23);
            this.eraseCardButton.TabIndex = 3;
            this.eraseCardButton.Text = "Erase Card";
            this.eraseCardButton.Visible = false;
            // 
            // backButton
            // 
            this.backButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.backButton.Location = new Point(451, 13);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(75, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "< Back";
            this.backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.nextButton.Location = new Point(526, 13);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(75, 23);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "Next >";
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.Location = new Point(618, 13);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.buttonSeparator);
            this.buttonPanel.Controls.Add(this.eraseCardButton);
            this.buttonPanel.Controls.Add(this.backButton);
            this.buttonPanel.Controls.Add(this.nextButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(705, 48);
            this.buttonPanel.TabIndex = 2;
            // 
            // Wizard
            // 
            this.ClientSize = new Size(705, 480);
            this.Controls.Add(this.stepPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.headerPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Wizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.WizardPicture)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Values the steps hand on to later steps (the import steps agree on their order).
        /// </summary>
        public ArrayList Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Any object a step hands on to later steps.
        /// </summary>
        public object SharedObject { get; set; }

        /// <summary>
        /// Text of the Next button on the last step ("Finish" unless set). May be set from
        /// any thread.
        /// </summary>
        public string FinishText
        {
            get { return this.finishText; }
            set
            {
                this.finishText = value;
                this.RefreshButtons();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Appends a step; the steps are shown in the order they are added.
        /// </summary>
        public void AddStep(step newStep)
        {
            newStep.Visible = false;
            this.steps.Add(newStep);
            this.stepPanel.Controls.Add(newStep);
            this.RefreshButtons();
        }

        /// <summary>
        /// Enables or disables one of the wizard's buttons; it stays so until changed again.
        /// (Back is also off on the first step.) May be called from any thread.
        /// </summary>
        public void EnableWizardButtons(WizardButton button, bool enable)
        {
            switch (button)
            {
                case WizardButton.Back:
                    this.backEnabled = enable;
                    break;
                case WizardButton.Next:
                    this.nextEnabled = enable;
                    break;
                case WizardButton.Cancel:
                    this.cancelEnabled = enable;
                    break;
            }

            this.RefreshButtons();
        }

        /// <summary>
        /// Text a summary step shows of what the wizard is about to do.
        /// </summary>
        public virtual string CreateSummary()
        {
            return string.Empty;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called when Finish is pressed on the last step, just before the dialog closes with
        /// OK. Returns true when the wizard did its processing here, false when there is none to
        /// do in this run (a step, such as a progress step, already did the work); the dialog
        /// closes with OK either way.
        /// </summary>
        protected virtual bool ProcessWizard()
        {
            return true;
        }

        /// <summary>
        /// Shows the first step when the dialog opens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.steps.Count > 0 && this.currentIndex < 0)
            {
                this.ShowStep(0);
            }
        }

        #endregion

        #region Navigation

        private void ShowStep(int index)
        {
            if (this.currentIndex >= 0)
            {
                ((step)this.steps[this.currentIndex]).Visible = false;
            }

            this.currentIndex = index;
            step current = (step)this.steps[index];
            this.titleLabel.Text = current.StepName;
            this.descriptionLabel.Text = current.StepDescription;
            if (this.userInputWndTitle != null)
            {
                this.Text = this.userInputWndTitle;
            }

            current.Visible = true;
            this.UpdateButtons();
            current.OnSetActive();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            if (this.currentIndex < 0)
            {
                return;
            }

            if (!((step)this.steps[this.currentIndex]).OnSetInActive(true))
            {
                return;
            }

            if (this.currentIndex < this.steps.Count - 1)
            {
                this.ShowStep(this.currentIndex + 1);
            }
            else
            {
                this.ProcessWizard();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            if (this.currentIndex <= 0)
            {
                return;
            }

            if (!((step)this.steps[this.currentIndex]).OnSetInActive(false))
            {
                return;
            }

            this.ShowStep(this.currentIndex - 1);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The subclasses' Closing handlers may still keep the dialog open.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Brings the buttons up to date on the form's own thread.
        /// </summary>
        private void RefreshButtons()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.UpdateButtons));
            }
            else
            {
                this.UpdateButtons();
            }
        }

        private void UpdateButtons()
        {
            bool last = this.currentIndex == this.steps.Count - 1;
            this.backButton.Enabled = this.backEnabled && this.currentIndex > 0;
            this.nextButton.Enabled = this.nextEnabled && this.currentIndex >= 0;
            this.cancelButton.Enabled = this.cancelEnabled;
            this.nextButton.Text = last ? this.finishText : "Next >";
        }

        #endregion
    }
}
