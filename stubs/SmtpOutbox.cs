// Stand-in for the bureau's mail server. Mono's SmtpClient reads only the network part of
// system.net/mailSettings (host, port, from), not deliveryMethod, so a pickup folder can't be named
// there. This listens on the configured loopback port, speaks enough SMTP for SmtpClient.Send,
// and writes each message it takes as an .eml file into a folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SelleNex.JobProcessors.Stubs
{
    public class SmtpOutbox
    {
        private readonly TcpListener _listener;
        private readonly string _folder;

        private SmtpOutbox(string folder, int port)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
        }

        /// <summary>
        /// Starts taking mail on the loopback port into the folder, on a background thread.
        /// </summary>
        public static SmtpOutbox Start(string folder, int port)
        {
            var outbox = new SmtpOutbox(folder, port);
            new Thread(outbox.Listen) { IsBackground = true }.Start();
            return outbox;
        }

        private void Listen()
        {
            while (true)
            {
                using (var client = _listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    try
                    {
                        Converse(reader, writer);
                    }
                    catch (IOException)
                    {
                        // The client went away; take the next one.
                    }
                }
            }
        }

        private void Converse(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("220 localhost SMTP outbox");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                    var message = new StringBuilder();
                    while ((line = reader.ReadLine()) != null && line != ".")
                    {
                        message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    }
                    File.WriteAllText(Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".eml"), message.ToString());
                    writer.WriteLine("250 OK");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 Bye");
                    return;
                }
                else
                {
                    writer.WriteLine("250 OK");
                }
            }
        }
    }
}
