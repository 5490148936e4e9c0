/*
 * Collects an airport code and a start date for weather data and exposes both as string properties
 * for the caller to read after the dialog closes. The code can be typed in or picked through a
 * lookup dialog.
 */
using System;

namespace SilentImage
{
    public partial class SetupWeatherDataDlg : SilentImageDialogs.OkCancelDialog
    {
        public SetupWeatherDataDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the airport finder modally and copies its selection into the text box only when it
        /// closes with OK, so Cancel keeps the current text.
        /// </summary>
        private void lookupButton_Click(object sender, EventArgs e)
        {
            using (FindAirportCodeDlg dlg = new FindAirportCodeDlg())
            {
                if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
                {
                    this.airportCodeTextBox.Text = dlg.SelectedAirportCode;
                }
            }
        }

        /// <summary>
        /// Reads and writes the text box directly with no validation, so an empty code passes
        /// through.
        /// </summary>
        public string AirportCode
        {
            get
            {
                return this.airportCodeTextBox.Text;
            }
            set
            {
                this.airportCodeTextBox.Text = value;
            }
        }

        public string StartDate
        {
            get
            {
                // Mono's picker has no text once the closed dialog's window is gone, so the
                // short-format text is made from the picked value.
                return this.startDateControl.Value.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
            }
            set
            {
                // Setting the text lets the picker parse it; the getter rebuilds the text from the
                // picked value.
                this.startDateControl.Text = value;
            }
        }

        /// <summary>
        /// Resets the latest pickable date to the day the form loads, so no future start date can
        /// be chosen.
        /// </summary>
        private void SetupWeatherDataDlg_Load(object sender, EventArgs e)
        {
            this.startDateControl.MaxDate = DateTime.Today;
        }
    }
}
