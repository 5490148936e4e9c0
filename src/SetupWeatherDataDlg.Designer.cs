namespace SilentImage
{
    partial class SetupWeatherDataDlg
    {
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox airportCodeTextBox;
        private System.Windows.Forms.Button lookupButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker startDateControl;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label3 = new System.Windows.Forms.Label();
            airportCodeTextBox = new System.Windows.Forms.TextBox();
            lookupButton = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            startDateControl = new System.Windows.Forms.DateTimePicker();
            buttonPanel.SuspendLayout();
            SuspendLayout();

            OkButton.Location = new System.Drawing.Point(100, 8);
            OkButton.Name = "OkButton";
            label1.Location = new System.Drawing.Point(8, 135);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(258, 2);
            label1.TabIndex = 7;
            CancelDialogButton.Location = new System.Drawing.Point(183, 8);
            CancelDialogButton.Name = "CancelDialogButton";
            CancelDialogButton.TabIndex = 2;
            buttonPanel.DockPadding.Bottom = 8;
            buttonPanel.DockPadding.Top = 8;
            buttonPanel.Location = new System.Drawing.Point(8, 137);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size(258, 39);
            buttonPanel.TabIndex = 8;
            buttonSpacerPanel.Location = new System.Drawing.Point(175, 8);
            buttonSpacerPanel.Name = "buttonSpacerPanel";
            buttonSpacerPanel.TabIndex = 1;

            label3.Location = new System.Drawing.Point(8, 8);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(256, 48);
            label3.TabIndex = 0;
            label3.Text = "Weather data is available by airport code. Enter the airport code for an airport near your site to begin using weather data.";
            airportCodeTextBox.Location = new System.Drawing.Point(88, 64);
            airportCodeTextBox.Name = "airportCodeTextBox";
            airportCodeTextBox.Size = new System.Drawing.Size(88, 20);
            airportCodeTextBox.TabIndex = 2;
            airportCodeTextBox.Text = "";
            lookupButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lookupButton.Location = new System.Drawing.Point(192, 64);
            lookupButton.Name = "lookupButton";
            lookupButton.TabIndex = 3;
            lookupButton.Text = "Find...";
            lookupButton.Click += new System.EventHandler(lookupButton_Click);
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 96);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(56, 16);
            label2.TabIndex = 4;
            label2.Text = "Start date:";
            label4.Location = new System.Drawing.Point(24, 176);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(24, 8);
            label4.TabIndex = 6;
            label5.Location = new System.Drawing.Point(8, 64);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(72, 16);
            label5.TabIndex = 1;
            label5.Text = "Airport code:";
            startDateControl.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            startDateControl.Location = new System.Drawing.Point(88, 96);
            startDateControl.MaxDate = System.DateTime.Today;
            startDateControl.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            startDateControl.Name = "startDateControl";
            startDateControl.Size = new System.Drawing.Size(176, 20);
            startDateControl.TabIndex = 5;

            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(274, 176);
            Controls.Add(startDateControl);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(airportCodeTextBox);
            Controls.Add(lookupButton);
            Controls.Add(label2);
            DockPadding.Left = 8;
            DockPadding.Right = 8;
            Name = "SetupWeatherDataDlg";
            Text = "Setup Weather Data";
            Load += new System.EventHandler(SetupWeatherDataDlg_Load);
            Controls.SetChildIndex(buttonPanel, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(lookupButton, 0);
            Controls.SetChildIndex(airportCodeTextBox, 0);
            Controls.SetChildIndex(label3, 0);
            Controls.SetChildIndex(label4, 0);
            Controls.SetChildIndex(label5, 0);
            Controls.SetChildIndex(startDateControl, 0);
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
