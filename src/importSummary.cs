/*
 * Shows the wizard's summary text and collects two choices: delete the source folders, and erase
 * the card. Choosing to erase the card forces the delete choice on and locks it. On moving
 * forward, the two choices are appended to the end of Parameters.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SilentImageUtilities;

namespace SilentImage
{
	/// <summary>
	/// Summary description for importSummary.
	/// </summary>
	public class importSummary : WizardControl.step
	{
		private System.Windows.Forms.CheckBox deleteCheckBox;
		private System.Windows.Forms.RichTextBox summaryText;
		private System.Windows.Forms.CheckBox formatCheckBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public override string StepName
		{
			get
			{
				return "Summary";
			}
		}
		public override string StepDescription
		{
			get
			{
				return "Confirm the summary information below";
			}
		}
		public importSummary(bool cfImport)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The erase option only appears for card imports.
			this.formatCheckBox.Visible = cfImport;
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
		/// <summary>
		/// Appends the delete flag and then the format flag, in that order, and always lets the
		/// wizard advance.
		/// </summary>
		public override bool ValidateStep() 
		{
			System.Boolean bDeleteChecked = false;
			System.Boolean bFormatCard = false;

			if (this.deleteCheckBox.Checked)
				bDeleteChecked = true;

			if(this.formatCheckBox.Checked)
				bFormatCard = true;
			
			this.ParentWizard.Parameters.Add(bDeleteChecked);
			this.ParentWizard.Parameters.Add(bFormatCard);
			return true;
		}
		/// <summary>
		/// Builds the summary fresh each time, so it reflects changes made in earlier steps.
		/// </summary>
		public override bool OnSetActive() 
		{
			//This is where you would create your summary from 
			//the parameters passed in via the wizard.
			this.summaryText.Text = this.ParentWizard.CreateSummary();
			return true;
		}

		public override bool OnSetInActive(bool sender) 
		{
			//Make sure that the current step is valid, do not open a step if there's no data 
			System.Boolean disable = false;
			
			// Going back skips ValidateStep, so the flags are only appended when moving forward.
			if (sender==true)
				disable = ValidateStep();
			else
				//the user went backwards so we don't care what the data is
				disable = true;
			
			return disable;
		}

		private void InitializeComponent()
		{
			this.summaryText = new System.Windows.Forms.RichTextBox();
			this.formatCheckBox = new System.Windows.Forms.CheckBox();
			this.deleteCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// summaryText
			// 
			this.summaryText.BackColor = System.Drawing.SystemColors.Control;
			this.summaryText.Location = new System.Drawing.Point(8, 8);
			this.summaryText.Name = "summaryText";
			this.summaryText.ReadOnly = true;
			this.summaryText.Size = new System.Drawing.Size(464, 288);
			this.summaryText.TabIndex = 4;
			this.summaryText.Text = "";
			// 
			// formatCheckBox
			// 
			this.formatCheckBox.Location = new System.Drawing.Point(8, 304);
			this.formatCheckBox.Name = "formatCheckBox";
			this.formatCheckBox.Size = new System.Drawing.Size(256, 16);
			this.formatCheckBox.TabIndex = 3;
			this.formatCheckBox.Text = "Erase card after saving pics/vids";
			this.formatCheckBox.CheckStateChanged += new System.EventHandler(this.OnFormatCheckStateChanged);
			// 
			// deleteCheckBox
			// 
			this.deleteCheckBox.Location = new System.Drawing.Point(8, 328);
			this.deleteCheckBox.Name = "deleteCheckBox";
			this.deleteCheckBox.Size = new System.Drawing.Size(216, 16);
			this.deleteCheckBox.TabIndex = 2;
			this.deleteCheckBox.Text = "Delete Source Folder(s)";
			this.deleteCheckBox.Visible = false;
			// 
			// importSummary
			// 
			this.Controls.Add(this.summaryText);
			this.Controls.Add(this.deleteCheckBox);
			this.Controls.Add(this.formatCheckBox);
			this.Name = "importSummary";
			this.Size = new System.Drawing.Size(480, 352);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Erasing the card implies deleting the sources. Unchecking the erase option also clears
		/// the delete option and unlocks it.
		/// </summary>
		private void OnFormatCheckStateChanged(object sender, System.EventArgs e)
		{
			if (this.formatCheckBox.Checked)
			{
				this.deleteCheckBox.Checked = true;
				this.deleteCheckBox.Enabled = false;
			}
			else
			{
				this.deleteCheckBox.Checked = false;
				this.deleteCheckBox.Enabled = true;
			}
		}


	}

}
