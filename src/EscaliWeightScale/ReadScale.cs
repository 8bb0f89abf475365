/*
 * Reads weight readings from a serial scale. Opening the port attaches a data-received handler
 * that collects incoming bytes, cuts them into fixed 11-byte frames, and keeps only frames whose
 * last byte is a carriage return (13). The most recent frame's first four bytes become Weight as
 * ASCII text, with '?' and NUL replaced by '9'. That text is divided by ten when bit 0 of byte 9
 * is set. If a Label was supplied, the text is written to it on the label's own thread and
 * lastTimeUpdated is stamped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace EscaliWeightScale
{
    class ReadScale
    {
        Label updateLabel;
        /// <summary>
        /// These default settings apply to the label and parameterless constructors. The string
        /// constructor replaces this port before OpenScaleConnection runs, so the handler is
        /// attached to the replacement.
        /// </summary>
        SerialPort port = new SerialPort("COM6",19200,Parity.None,8,StopBits.One);
        public string Weight { get; set; }
        public DateTime lastTimeUpdated = DateTime.MinValue;

        List<byte> buffer = new List<byte>();
        List<List<byte>> linesRead = new List<List<byte>>();
        List<byte> line = new List<byte>();

        public ReadScale(Label lbl)
        {
            updateLabel = lbl;
            OpenScaleConnection();
        }

        public ReadScale()
        {
            OpenScaleConnection();
        }

        public ReadScale(string com)
        {
            port = new SerialPort(com, 9600, Parity.None, 8, StopBits.One);
            OpenScaleConnection();
        }

        private void OpenScaleConnection()
        {
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
            port.Open();
        }

        public void CloseScaleConnection()
        {
            port.Close();
        }
        /// <summary>
        /// SerialPort raises this event on a secondary thread. That is why the label is only
        /// touched through UpdateLabel. Because line is a field, an event that completes no new
        /// frame re-processes the previous one.
        /// </summary>
        void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] buf = new byte[port.BytesToRead];
            port.Read(buf, 0, buf.Length);
            buffer.AddRange(buf);

                // Frames are cut at fixed 11-byte offsets and never realigned. For example, 25
                // buffered bytes yield two frames, and 3 bytes wait for the next event. A frame
                // not ending in 13 is dropped.
                while (buffer.Count > 11)
                {
                    line = buffer.GetRange(0, 11);
                    buffer = buffer.GetRange(11, buffer.Count - 11);
                    // process line
                    if (line[line.Count - 1] == 13)
                    {
                        linesRead.Add(line);
                    }
                }

                if (buffer.Count == 11)
                {
                    line = buffer.GetRange(0, 11);
                    buffer = new List<byte>();
                    // process line
                    if (line[line.Count - 1] == 13)
                    {
                        linesRead.Add(line);
                    }
                }
            
            // Only a line that ends in a carriage return is a reading.
            if (line.Count == 11 && line[line.Count - 1] == 13)
            {
                // For example, "0123" with bit 0 of byte 9 set parses to 123, becomes 12.3, and is
                // shown as "12.3".
                Weight = Encoding.ASCII.GetString(line.GetRange(0, 4).ToArray());
                Console.WriteLine(Weight);
                if(Weight.Contains('?') || Weight.Contains('\0'))
                {
                    Weight = Weight.Replace('?', '9');
                    Weight = Weight.Replace('\0', '9');
                    Console.WriteLine("AFTER REPLACE:" + Weight);
                }

                if ((line[9] & 0x01) == 1)//pounds conversion
                {
                    try
                    {
                        float tempWeight = float.Parse(Weight);
                        tempWeight = tempWeight / 10f;
                        Weight = tempWeight.ToString("##0.0");
                    }
                    catch (FormatException e2)
                    {
                        Console.WriteLine("FORMAT Exception" + e2.Message + "\n\n" + e2.StackTrace);
                        // Returning here skips the label update and leaves Weight holding the
                        // unparsed text.
                        return;
                    }
                }

                if (updateLabel != null)
                    UpdateLabel(updateLabel, Weight);
            }
        }

        /// <summary>
        /// When called off the UI thread, this re-invokes itself on the label's thread, so both the
        /// Text write and the timestamp happen there.
        /// </summary>
        private void UpdateLabel(Label lbl, string text)
        {
            if (lbl.InvokeRequired)
                lbl.Invoke((Action<Label, string>)UpdateLabel, lbl, text);
            else
            {
                lbl.Text = text;
                lastTimeUpdated = DateTime.Now;
            }
        }
    }
}
