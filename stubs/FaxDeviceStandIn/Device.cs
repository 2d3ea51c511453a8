// Device stand-in: a fax device that answers the program's AT commands on TCP port 54922 and on its
// USB channel, and its SNMP queries on UDP port 161, from a journal file. Loopback addresses only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrMIB;
using BrMIB.SNMP;
using BRUsb;

namespace FaxDeviceStandIn
{
    public class Device : IDisposable
    {
        public const int AtCommandPort = 54922;

        private readonly string _JournalPath;
        private readonly string _Greeting;
        private readonly TcpListener _AtListener;
        private readonly TcpListener _UsbListener;
        private readonly UdpClient _Snmp;
        private readonly List<TcpClient> _Clients = new List<TcpClient>();

        /// <summary>
        /// Serves on the given loopback address; the USB channel is a TCP port on the same address.
        /// </summary>
        public Device(string journalPath, IPAddress address, string greeting = "+OK", int usbPort = WinUsb.DefaultPort)
        {
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("the device stand-in serves on loopback addresses only", nameof(address));
            }
            _JournalPath = journalPath;
            _Greeting = greeting;
            _AtListener = new TcpListener(address, AtCommandPort);
            _UsbListener = new TcpListener(address, usbPort);
            _Snmp = new UdpClient(new IPEndPoint(address, MibCommunication.SnmpPort));
            _AtListener.Start();
            _UsbListener.Start();
            StartThread(() => Accept(_AtListener, _Greeting));
            StartThread(() => Accept(_UsbListener, null));
            StartThread(ServeSnmp);
        }

        public static void Main(string[] args)
        {
            var options = args.Where(a => !a.StartsWith("--")).ToList();
            if (options.Count < 1)
            {
                Console.Error.WriteLine("usage: FaxDeviceStandIn JOURNAL [ADDRESS] [--greeting=TEXT] [--usb-port=PORT]");
                Environment.Exit(2);
            }
            string Option(string name) => args.FirstOrDefault(a => a.StartsWith("--" + name + "="))?.Substring(name.Length + 3);
            var address = IPAddress.Parse(options.Count > 1 ? options[1] : "127.0.0.1");
            var usbPort = Option("usb-port");
            using (new Device(options[0], address, Option("greeting") ?? "+OK", usbPort == null ? WinUsb.ConfiguredPort : int.Parse(usbPort)))
            {
                Console.WriteLine($"Fax device stand-in on {address}: AT port {AtCommandPort}, SNMP port {MibCommunication.SnmpPort}; Ctrl+C stops it.");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }

        /// <summary>
        /// The reply to one AT command, without the CR LF around it; the journal is the one read when
        /// the connection opened.
        /// </summary>
        public string Answer(Journal journal, string command)
        {
            const string prefix = "AT+BR";
            if (!command.StartsWith(prefix))
            {
                return "ERROR";
            }
            var name = command.Substring(prefix.Length);
            if (name.StartsWith("FAXJOURNALDATA") && int.TryParse(name.Substring("FAXJOURNALDATA".Length), out var index))
            {
                if (index > journal.Rows.Count)
                {
                    return "NODATA";
                }
                var fields = index == 0 ? journal.Fields("CAPTIONS") : journal.Rows[index - 1];
                return "OK\t" + string.Join("\t", fields) + "\t";
            }
            switch (name)
            {
                case "FAXJOURNALCHARCODE":
                    return "OK" + journal.CharCode;
                case "FAXJOURNALTITLE":
                    return "OK" + journal["TITLE"];
                case "FAXJOURNALTIME":
                    return "OK" + journal["TIME"];
                case "FAXJOURNALNAME":
                    return Optional(journal["NAME"], "NONAME");
                case "FAXJOURNALFAX":
                    return Optional(journal["FAX"], "NOFAX");
                case "FAXJOURNALTEL":
                    return Optional(journal["TEL"], "NOTEL");
                case "FAXJOURNALSERIAL":
                    return Optional(journal["SERIAL"], "NOSER");
                case "FAXJOURNALNUMOFRECORD":
                    return "OK" + journal.Rows.Count;
                case "FAXJOURNALFOOTER":
                    return "OK" + string.Join("\t", journal.Fields("FOOTER"));
                case "ACTHISTORYALLDELETE":
                    Journal.DeleteRows(_JournalPath);
                    journal.Rows.Clear();
                    return "OK";
                case "SUPPORTFUNCTION":
                    return journal["FUNCTIONS"] ?? "";
                case "2015APLISUPPORT":
                    return "OK";
                default:
                    return "ERROR";
            }
        }

        private static string Optional(string value, string notSet) => value == null ? notSet : "OK" + value;

        private void Accept(TcpListener listener, string greeting)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_Clients)
                {
                    _Clients.Add(client);
                }
                StartThread(() => Converse(client, greeting));
            }
        }

        private void Converse(TcpClient client, string greeting)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                {
                    var journal = Journal.Load(_JournalPath);
                    if (greeting != null)
                    {
                        var data = Encoding.ASCII.GetBytes(greeting + "\r\n");
                        stream.Write(data, 0, data.Length);
                    }
                    string command;
                    while ((command = reader.ReadLine()) != null)
                    {
                        Send(stream, journal.Encoding, Answer(journal, command.Trim()));
                    }
                }
            }
            catch (IOException)
            {
                // The program closed the connection.
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_Clients)
                {
                    _Clients.Remove(client);
                }
            }
        }

        private static void Send(Stream stream, Encoding encoding, string reply)
        {
            var data = encoding.GetBytes("\r\n" + reply + "\r\n");
            stream.Write(data, 0, data.Length);
        }

        private void ServeSnmp()
        {
            while (true)
            {
                var remote = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = _Snmp.Receive(ref remote);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                try
                {
                    var request = SnmpCodec.Decode(data);
                    if (request.PduType != SnmpMessage.GetRequest)
                    {
                        continue;
                    }
                    var reply = SnmpCodec.Encode(SnmpAnswer(Journal.Load(_JournalPath), request));
                    _Snmp.Send(reply, reply.Length, remote);
                }
                catch (InvalidDataException)
                {
                    // Not an SNMP v1 message: a device ignores it.
                }
            }
        }

        private static SnmpMessage SnmpAnswer(Journal journal, SnmpMessage request)
        {
            var values = new Dictionary<string, object>
            {
                [new ModelNameMIB().Oid] = journal["MODEL"] ?? "",
                [new SerialNumberMIB().Oid] = journal["SERIAL"] ?? "",
                [new FaxSupportMIB().Oid] = journal["FAXSUPPORT"] == "1" ? 1 : 0,
            };
            var response = new SnmpMessage { PduType = SnmpMessage.GetResponse, Community = request.Community, RequestId = request.RequestId };
            for (var i = 0; i < request.Bindings.Count; i++)
            {
                var oid = request.Bindings[i].Key;
                if (!values.TryGetValue(oid, out var value))
                {
                    // SNMP v1 answers an unknown OID with noSuchName and the request's bindings.
                    response.ErrorStatus = SnmpMessage.NoSuchName;
                    response.ErrorIndex = i + 1;
                    response.Bindings = request.Bindings;
                    return response;
                }
                response.Bindings.Add(new KeyValuePair<string, object>(oid, value));
            }
            return response;
        }

        private static void StartThread(ThreadStart start)
        {
            new Thread(start) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _AtListener.Stop();
            _UsbListener.Stop();
            _Snmp.Close();
            lock (_Clients)
            {
                _Clients.ForEach(c => c.Close());
            }
        }
    }
}
