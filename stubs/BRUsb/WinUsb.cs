// Stand-in for the device maker's USB library: the USB channel of the device stand-in, reached on
// a loopback TCP port instead of a USB device.
using System;
using System.Net;
using System.Net.Sockets;

namespace BRUsb
{
    public class WinUsb : IDisposable
    {
        /// <summary>
        /// The loopback port of the device stand-in's USB channel; DefaultPort when unset.
        /// </summary>
        public const string PortVariable = "FAXJOURNAL_USB_PORT";

        public const int DefaultPort = 54923;

        private const int ReadTimeoutMilliseconds = 5000;

        private TcpClient _Client;
        private readonly byte[] _ReadBuffer = new byte[64 * 1024];

        /// <summary>
        /// Returns 0 when the device's channel answers, and a non-zero code otherwise.
        /// </summary>
        public int Open(string vid, string pid)
        {
            try
            {
                _Client = new TcpClient();
                _Client.Connect(IPAddress.Loopback, ConfiguredPort);
                _Client.ReceiveTimeout = ReadTimeoutMilliseconds;
                return 0;
            }
            catch (SocketException e)
            {
                Close();
                return (int)e.SocketErrorCode;
            }
        }

        public static int ConfiguredPort
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable(PortVariable);
                return string.IsNullOrEmpty(setting) ? DefaultPort : int.Parse(setting);
            }
        }

        public bool Write(byte[] data)
        {
            try
            {
                _Client.GetStream().Write(data, 0, data.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one transfer into the read buffer and returns its size, 0 when nothing came.
        /// </summary>
        public int Read(bool isAsync)
        {
            try
            {
                return _Client.GetStream().Read(_ReadBuffer, 0, _ReadBuffer.Length);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public byte[] GetReadBuf() => _ReadBuffer;

        public void Close()
        {
            _Client?.Close();
            _Client = null;
        }

        public void Dispose() => Close();
    }
}
