using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrMIB.SNMP;
using FaxDeviceStandIn;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FaxJournalReport.Tests
{
    /// <summary>
    /// Device stand-ins on 127.0.0.1 to 127.0.0.4, and a loopback proxy that every analytics hit of
    /// the test process goes to, so that no traffic leaves this machine.
    /// </summary>
    public class LoopbackFixture : IDisposable
    {
        public const string Supported = "127.0.0.1", AlsoSupported = "127.0.0.2", NoFax = "127.0.0.3", NoActhis = "127.0.0.4";
        public const string Silent = "127.0.0.9";

        private readonly List<Device> _Devices = new List<Device>();

        public LoopbackFixture()
        {
            Hits = new HitRecorder();
            WebRequest.DefaultWebProxy = new WebProxy(Hits.Url);
            Environment.SetEnvironmentVariable(MibCommunication.BroadcastAddressesVariable, string.Join(",", Supported, AlsoSupported, NoFax, NoActhis));
            Start(Supported, WriteJournal("Brother StandIn A"));
            Start(AlsoSupported, WriteJournal("Brother StandIn B"));
            Start(NoFax, WriteJournal("Brother StandIn C", faxSupport: "0"));
            Start(NoActhis, WriteJournal("Brother StandIn D", functions: "OTHER"));
        }

        public HitRecorder Hits { get; }

        public string JournalOf(string address) => Path.Combine(Path.GetTempPath(), "standin-" + address + ".txt");

        public void Start(string address, string journal, string greeting = "+OK")
        {
            File.WriteAllText(JournalOf(address), journal);
            _Devices.Add(new Device(JournalOf(address), IPAddress.Parse(address), greeting));
        }

        /// <summary>
        /// Builds KEY=value lines joined with \n and ending in one; for example, WriteJournal("X",
        /// faxSupport: "0") gives FAXSUPPORT=0 and leaves FUNCTIONS=ACTHIS,PCFAX at its default.
        /// </summary>
        public static string WriteJournal(string model, string faxSupport = "1", string functions = "ACTHIS,PCFAX", string tel = null)
        {
            var lines = new List<string>
            {
                "MODEL=" + model, "SERIAL=Serial No.:SI123", "FAXSUPPORT=" + faxSupport, "FUNCTIONS=" + functions,
                "CHARCODE=2", "TITLE=受信ジャーナル", "TIME=Date:2026/12/13", "NAME=Name:Office", "FAX=Fax:0000-11",
                "CAPTIONS=No.|Date/Time|Remote|User|Pages", "ROW=01|12/01 09:00|0000-22|Sales  |2", "ROW=02|12/02 10:30|0000-33|経理|1",
                "FOOTER=Total:3|Pages:3",
            };
            // A TEL line is added only when tel is given, and it comes after the FOOTER line.
            if (tel != null)
            {
                lines.Add("TEL=" + tel);
            }
            return string.Join("\n", lines) + "\n";
        }

        public void Dispose()
        {
            _Devices.ForEach(d => d.Dispose());
            Hits.Dispose();
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Loopback")] share a single LoopbackFixture, created before
    /// their first test and disposed after their last.
    /// </summary>
    [CollectionDefinition("Loopback")]
    public class LoopbackCollection : ICollectionFixture<LoopbackFixture>
    {
    }

    /// <summary>
    /// An HTTP proxy on loopback that records the request line of each request and answers 200.
    /// </summary>
    public class HitRecorder : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port; Url reads back the one it chose.
        /// </summary>
        private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Holds every request line received and is never cleared; it is also the lock shared by
        /// Serve and WaitFor.
        /// </summary>
        private readonly List<string> _Requests = new List<string>();

        public HitRecorder()
        {
            // Started in the constructor so Url has a real port as soon as the object exists.
            _Listener.Start();
            // A background thread does not keep the test process alive once the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url => "http://127.0.0.1:" + ((IPEndPoint)_Listener.LocalEndpoint).Port + "/";

        /// <summary>
        /// The first request line that contains every part, waiting up to the timeout; null if none came.
        /// </summary>
        public string WaitFor(TimeSpan timeout, params string[] parts)
        {
            var deadline = DateTime.UtcNow + timeout;
            // The do-while checks at least once, so a zero timeout still sees what was already
            // recorded; with 10 seconds it polls about every 50 ms.
            do
            {
                lock (_Requests)
                {
                    // With no parts, All is true and the first recorded line is returned; because
                    // the list is never cleared, lines from earlier tests can match too.
                    var found = _Requests.FirstOrDefault(r => parts.All(r.Contains));
                    if (found != null)
                    {
                        return found;
                    }
                }
                Thread.Sleep(50);
            } while (DateTime.UtcNow < deadline);
            return null;
        }

        private void Serve()
        {
            while (true)
            {
                try
                {
                    // Handles one request per connection: read the request line, skip the headers,
                    // record the line, answer, then close.
                    using (var client = _Listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var requestLine = reader.ReadLine();
                        // Stops at the blank line after the headers or at end of stream; any body
                        // is left unread.
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        // The line is recorded before the answer is written, so once a client's
                        // request has returned, WaitFor can find it.
                        lock (_Requests)
                        {
                            _Requests.Add(requestLine);
                        }
                        // An empty body with Connection: close tells the client nothing more
                        // follows, matching the close at the end of the using block.
                        var response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(response, 0, response.Length);
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception)
                {
                    // An I/O error on one client is ignored and the loop takes the next
                    // connection; any other exception, such as the one AcceptTcpClient throws
                    // after Dispose stops the listener, ends the thread.
                    return;
                }
            }
        }

        public void Dispose() => _Listener.Stop();
    }
}

namespace FaxJournalReport.Tests
{
    /// <summary>
    /// The registry entries of a USB fax model (whose channel is the stand-in on 127.0.0.1) and of a
    /// model without fax, as the driver writes them; removed on dispose.
    /// </summary>
    public class UsbRegistryEntries : IDisposable
    {
        /// <summary>
        /// On a 64-bit system the keys go under Wow6432Node, where the registry redirects
        /// HKLM\SOFTWARE for 32-bit programs.
        /// </summary>
        private readonly string _Software = @"SOFTWARE" + (Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "") + @"\Brother";

        public UsbRegistryEntries()
        {
            using (var model = Registry.LocalMachine.CreateSubKey(_Software + @"\InstalledInformation\ModelList\Brother\StandIn USB"))
            {
                // The two models differ only in PcFaxRx, which is 1 here and 0 below.
                model.SetValue("PcFaxRx", 1, RegistryValueKind.DWord);
            }
            using (var scannerOnly = Registry.LocalMachine.CreateSubKey(_Software + @"\InstalledInformation\ModelList\Brother\StandIn Scanner"))
            {
                scannerOnly.SetValue("PcFaxRx", 0, RegistryValueKind.DWord);
            }
            // The BrMfInfo entry gives the USB model its interface, device name and USB device
            // path.
            using (var info = Registry.LocalMachine.CreateSubKey(_Software + @"\Brother MFL-Pro\BrMfInfo\StandIn USB"))
            {
                info.SetValue("Interface", "USB");
                info.SetValue("DeviceName", "StandIn USB");
                info.SetValue("USBPID", @"USB\VID_04F9&PID_0245&MI_01&REV_0116\9&1&0&00");
            }
        }

        /// <summary>
        /// Deletes the whole subtree named by _Software, not only the keys written above; false
        /// suppresses the error if it is already gone.
        /// </summary>
        public void Dispose() => Registry.LocalMachine.DeleteSubKeyTree(_Software, false);
    }
}
