/*
 * Stand-in for the health record service that the HealthVault SDK talked to: listens at the URL it
 * is given, stores and prints each item posted to <url>/<record id>, and answers a GET of
 * <url>/<record id> with that record's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace HealthService
{
    static class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, XElement> records = new Dictionary<string, XElement>();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Health service stand-in listening at " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string record = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
                if (!records.ContainsKey(record))
                    records[record] = new XElement("things", new XAttribute("record-id", record));
                try
                {
                    if (context.Request.HttpMethod == "POST")
                    {
                        XElement item = XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                        records[record].Add(item);
                        Console.WriteLine("Record " + record + ": " + item.ToString(SaveOptions.DisableFormatting));
                    }
                    byte[] body = Encoding.UTF8.GetBytes(records[record].ToString());
                    context.Response.ContentType = "text/xml";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception err)
                {
                    Console.WriteLine("Refused: " + err.Message);
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }
    }
}
