/*
 * Drives the kiosk screen. Start makes a ReadScale bound to the weight label and starts a
 * one-second timer. Each tick checks how long ago the scale last updated, and once a positive
 * reading has been unchanged for over four seconds it marks the reading discovered, uploads it
 * through btnSendHV_Click and clears the label. Stop closes the scale connection and halts the
 * timer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Net.Sockets;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Microsoft.Health;
using Microsoft.Health.ItemTypes;
using Microsoft.Health.Web;
using PFSync;

namespace EscaliWeightScale
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Null until Start runs and again after Stop; Timer_Tick dereferences it, so the timer
        /// must be stopped and dropped whenever this is null.
        /// </summary>
        ReadScale scale = null;

        public Form1()
        {
            InitializeComponent();
            // Maximized and borderless together make the window fill the screen.
            this.WindowState = FormWindowState.Maximized;
            this.FormBorderStyle = FormBorderStyle.None;
        }

        private void btnStartReading_Click(object sender, EventArgs e)
        {
            Start();
        }
        
        private void Start() 
        {
            // An existing scale object is kept, so pressing Start twice does not open a second
            // connection.
            if (scale == null)
                scale = new ReadScale(lblWeight);
            // A timer left from an earlier Start is stopped, so only one timer ticks.
            if (Clock != null)
                Clock.Stop();
            Clock = new Timer();
            // The four-second test below runs only on ticks, so a reading is acted on between four
            // and five seconds after its last change.
            Clock.Interval = 1000;
            Clock.Start();
            Clock.Tick += new EventHandler(Timer_Tick);
        }

        private void Stop() 
        {
            if (scale != null)
                scale.CloseScaleConnection();
            // Cleared so the next Start builds a fresh connection.
            scale = null;
            if (Clock != null)
                Clock.Stop();
            // Dropped too: Stop can run inside a tick's DoEvents, and that tick then skips the
            // scale, as it is no longer sent by Clock.
            Clock = null;
            // Clearing the text also clears the "Discovered Weight." guard checked on each tick.
            lblStatusMessage.Text = "";
        }

        private void btnStopReading_Click(object sender, EventArgs e)
        {
            Stop();
        }

        public void Timer_Tick(object sender, EventArgs eArgs)
        {
            lblWeight.Refresh();
            Application.DoEvents();
            if (sender == Clock)
            {
                // DateTime.MinValue marks that no change is waiting to be sent.
                if (scale.lastTimeUpdated != DateTime.MinValue)
                {
                    // Keeps the discovered message from being replaced by the listening
                    // message.
                    if (!lblStatusMessage.Text.Equals("Discovered Weight."))
                    {
                        lblStatusMessage.ForeColor = System.Drawing.Color.Gold;
                        lblStatusMessage.Text = "Listening for Weight Changes";
                        lblStatusMessage.Refresh();
                    }                        
                    if ((DateTime.Now - scale.lastTimeUpdated).TotalSeconds > 4)
                    {                            
                        // Blank or zero readings are never uploaded.
                        if (!lblWeight.Text.Trim().Equals(string.Empty) && double.Parse(lblWeight.Text) > 0)
                        {
                            lblStatusMessage.ForeColor = System.Drawing.Color.Green;
                            lblStatusMessage.Text = "Discovered Weight.";
                            lblStatusMessage.Refresh();
                            // Reset before sending, so later ticks do not upload the same
                            // reading again.
                            scale.lastTimeUpdated = DateTime.MinValue;
                            btnSendHV_Click(sender, eArgs);
                            // Cleared only after the upload, because the upload reads its
                            // weight from this label.
                            lblWeight.Text = "";
                        }
                    }
                }
            }
        }

        private void btnSendHV_Click(object sender, EventArgs e)
        {
            try
            {
                User user = new User(4);
                Guid guidApplicationId = new Guid(System.Configuration.ConfigurationSettings.AppSettings.Get("ApplicationId"));
                String healthServiceUrl = System.Configuration.ConfigurationSettings.AppSettings.Get("HealthServiceUrl");
                OfflineWebApplicationConnection appConnection = new OfflineWebApplicationConnection(guidApplicationId, healthServiceUrl, new Guid(user.PersonIdHV));
                appConnection.Authenticate();
                // The label holds pounds, which are stored as the display value. Kilograms are
                // that value times 0.45359237, rounded to two places: 180 lb gives 81.6466…,
                // stored as 81.65.
                Weight weight = new Weight(new Microsoft.Health.ItemTypes.HealthServiceDateTime(DateTime.Now), new WeightValue(Math.Round(double.Parse(lblWeight.Text) * 0.45359237, 2), new DisplayValue(double.Parse(lblWeight.Text), "pounds", "lb")));
                Microsoft.Health.HealthRecordAccessor acc = new Microsoft.Health.HealthRecordAccessor(appConnection, new Guid(user.RecordIdHV));
                weight.CommonData.Note = "Sent from Escali Scale";
                acc.NewItem(weight);
                lblStatusMessage.ForeColor = System.Drawing.Color.LightGreen;
                lblStatusMessage.Text = "Successfully sent " + lblWeight.Text + " to HealthVault at " + DateTime.Now.ToString("h:mm tt");
            }
            catch (Exception)
            {
                // Shown, not rethrown: an exception leaving a click or tick handler ends the kiosk.
                lblStatusMessage.ForeColor = System.Drawing.Color.Red;
                lblStatusMessage.Text = "Error trying to send to HealthVault";
            }
        }
    }
}
