using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using PFSync;
using Xunit;

namespace EscaliWeightScale.Tests
{
    // Under Xvfb, with the scale stand-in's COM6 and scale in the working directory and the health
    // service stand-in at HealthServiceUrl.
    public class KioskTests
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Overwrites the frame rather than appending to it, then waits 300 ms so the bytes reach
        /// the port before Raise is called; Raise does nothing while BytesToRead is 0.
        /// </summary>
        static void Feed(object scale, string frame)
        {
            File.WriteAllText("scale", frame);
            Thread.Sleep(300);
            SerialEvents.SerialEvents.Raise(scale);
        }

        static XElement LastItemOfKioskUser()
        {
            string records = new WebClient().DownloadString(ConfigurationManager.AppSettings["HealthServiceUrl"] + new User(4).RecordIdHV);
            return XElement.Parse(records).Elements("thing").Last();
        }

        [Fact]
        public void ReadScaleShowsEachFrameAsItsWeight()
        {
            Label label = new Label();
            ReadScale scale = new ReadScale(label);
            try
            {
                // A frame ending in a carriage return shows as "180.5" here. The next frame, which
                // ends in a space, is expected to leave the label as it was.
                Feed(scale, "1805000001\r");
                Assert.Equal(new[] { "180.5", "180.5" }, new[] { label.Text, scale.Weight });
                Assert.NotEqual(DateTime.MinValue, scale.lastTimeUpdated);
                Feed(scale, "2000000001 ");
                Assert.Equal("180.5", label.Text);
                Feed(scale, "1?\05000001\r");
                Assert.Equal(new[] { "199.5", "199.5" }, new[] { label.Text, scale.Weight });
            }
            finally
            {
                // Runs even when an assertion fails, so the port is not left open.
                scale.CloseScaleConnection();
            }
            // A scale built from a port name has no label. It is expected to keep the digits as
            // sent ("0725") and to leave lastTimeUpdated at DateTime.MinValue.
            ReadScale named = new ReadScale("COM6");
            try
            {
                Feed(named, "0725000000\r");
                Assert.Equal("0725", named.Weight);
                Assert.Equal(DateTime.MinValue, named.lastTimeUpdated);
            }
            finally
            {
                named.CloseScaleConnection();
            }
        }

        [Fact]
        public void SendToHealthVaultPutsTheLabelsWeightInTheKioskUsersRecord()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                // ControlCollection's string indexer looks only at direct children of the form, so
                // these controls must stay at the top level.
                Control status = form.Controls["lblStatusMessage"];
                form.Controls["lblWeight"].Text = "180";
                ((Button)form.Controls["btnSendHV"]).PerformClick();
                Assert.StartsWith("Successfully sent 180 to HealthVault at ", status.Text);
                XElement item = LastItemOfKioskUser();
                // 180 lb at 0.45359237 kg per pound is 81.6466 kg, expected as 81.65. The display
                // value keeps the label's number.
                Assert.Equal(new[] { "weight", "81.65", "180", "pounds", "lb", "Sent from Escali Scale" },
                    new[] { item.Element("type").Value, item.Element("kg").Value, item.Element("display").Value,
                        item.Element("display").Attribute("units").Value, item.Element("display").Attribute("units-code").Value, item.Element("note").Value });

                // An empty label must fail the send and show the error in red.
                form.Controls["lblWeight"].Text = "";
                ((Button)form.Controls["btnSendHV"]).PerformClick();
                Assert.Equal("Error trying to send to HealthVault", status.Text);
                Assert.Equal(Color.Red, status.ForeColor);
            }
        }

        [Fact]
        public void StartUploadsASettledWeightAndStopClosesThePort()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Control status = form.Controls["lblStatusMessage"];
                ((Button)form.Controls["btnStartReading"]).PerformClick();
                object scale = typeof(Form1).GetField("scale", Hidden).GetValue(form);
                File.WriteAllText("scale", "1805000001\r");
                // Pumps by hand for up to 15 seconds. DoEvents lets the form's timer tick on this
                // thread, and Raise keeps feeding DataReceived, until a tick reports success.
                for (DateTime end = DateTime.Now.AddSeconds(15); !status.Text.StartsWith("Successfully") && DateTime.Now < end; Thread.Sleep(50))
                {
                    SerialEvents.SerialEvents.Raise(scale);
                    Application.DoEvents();
                }
                Assert.StartsWith("Successfully sent 180.5 to HealthVault at ", status.Text);
                Assert.Equal("", form.Controls["lblWeight"].Text);
                // 180.5 lb is 81.8734 kg, expected as 81.87.
                Assert.Equal("81.87", LastItemOfKioskUser().Element("kg").Value);

                // A settled weight whose upload fails is shown as an error and cleared.
                object clock = typeof(Form1).GetField("Clock", Hidden).GetValue(form);
                User user = new User(4);
                string record = user.RecordIdHV;
                // An empty record id for user 4 makes the upload fail. The finally block puts the
                // id back so later reads of this record still work.
                user.RecordIdHV = "";
                user.save();
                try
                {
                    form.Controls["lblWeight"].Text = "180.5";
                    ((ReadScale)scale).lastTimeUpdated = DateTime.Now.AddSeconds(-5);
                    form.Timer_Tick(clock, EventArgs.Empty);
                    Assert.Equal(new[] { "Error trying to send to HealthVault", "" }, new[] { status.Text, form.Controls["lblWeight"].Text });
                }
                finally
                {
                    user.RecordIdHV = record;
                    user.save();
                }

                // A tick already running when Stop is pressed (Stop runs inside its DoEvents) goes on after it.
                ((Button)form.Controls["btnStopReading"]).PerformClick();
                form.Timer_Tick(clock, EventArgs.Empty);
                // The tick after Stop leaves the status empty, and the scale's port, read through
                // reflection, must be closed.
                Assert.Equal("", status.Text);
                Assert.False(((SerialPort)scale.GetType().GetField("port", Hidden).GetValue(scale)).IsOpen);
            }
        }
    }
}
