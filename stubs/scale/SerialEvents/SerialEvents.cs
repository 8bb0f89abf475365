/*
 * Part of the scale stand-in. Mono's SerialPort never raises DataReceived, which the Windows runtime
 * raises when data arrive; this raises it in the runtime's place, through SerialPort's own internal
 * OnDataReceived. Run as a program, it starts the kiosk through its own entry point and, every 100 ms,
 * raises the event for the scale that the kiosk's form holds.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using EscaliWeightScale;

namespace SerialEvents
{
    public static class SerialEvents
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>Raises DataReceived on the port of a ReadScale when bytes are waiting.</summary>
        public static void Raise(object readScale)
        {
            SerialPort port = (SerialPort)readScale.GetType().GetField("port", Hidden).GetValue(readScale);
            if (port.IsOpen && port.BytesToRead > 0)
            {
                object args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), Hidden, null, new object[] { SerialData.Chars }, null);
                typeof(SerialPort).GetMethod("OnDataReceived", Hidden, null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(port, new object[] { args });
            }
        }

        [STAThread]
        static void Main()
        {
            Timer pump = new Timer();
            pump.Interval = 100;
            pump.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    object scale = typeof(Form1).GetField("scale", Hidden).GetValue(form);
                    if (scale != null)
                        Raise(scale);
                }
            };
            pump.Start();
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
        }
    }
}
