/*
 * Talks to a device over TCP on port 54922. The constructor connects, sets the send and receive
 * timeouts and reads the device's greeting before any command is sent. SendCommand writes the
 * command bytes, then keeps reading until a read comes back shorter than the buffer, and returns
 * all the bytes joined together. Dispose closes the stream and socket once.
 */
using FaxJournalReport.Models.Utilities;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace FaxJournalReport.Models.Communication.Network
{
    public class NetworkCommunication : ICommunication
    {
        const int DevicePortNumber = 54922;
        private TimeSpan Timeout { get; }
        private TcpClient Client { get; }
        private NetworkStream Stream { get; }


        /// <summary>
        /// The TcpClient constructor connects at once; if that fails it throws before the greeting
        /// check, and this constructor does not catch it.
        /// </summary>
        public NetworkCommunication(IPAddress ipAddress, TimeSpan timeout)
        {
            this.Timeout = timeout;
            this.Client = new TcpClient(ipAddress.ToString(), DevicePortNumber);
            this.Client.SendTimeout = (int)this.Timeout.TotalMilliseconds;
            this.Client.ReceiveTimeout = (int)this.Timeout.TotalMilliseconds;
            this.Stream = this.Client.GetStream();

            // The device sends a greeting as soon as the socket opens, and it must be consumed
            // before the first command or it would be read as that command's reply. A refused
            // greeting closes the connection, since no caller gets the object to dispose.
            try
            {
                this.CheckConnection();
            }
            catch
            {
                this.Dispose();
                throw;
            }
        }


        public byte[] SendCommand(string commandString)
        {
            this.SendData(commandString);
            return this.ReceiveData();
        }

        private void SendData(string commandString)
        {
            var sendData = commandString.ToByteArray();
            this.Stream.Write(sendData, 0, sendData.Length);
        }

        private byte[] ReceiveData()
        {
            var readData = new byte[0];
            int readsize;
            byte[] readBuffer;

            do
            {
                readBuffer = new byte[3000];
                // The timeout is set again before every read; a read that times out throws
                // IOException instead of returning partial data.
                this.Stream.ReadTimeout = (int)Timeout.TotalMilliseconds;
                // Reading goes on only while a read fills all 3000 bytes: reads of 3000 and then
                // 120 bytes return 3120 bytes. A read of 0, when the peer closes, also ends the
                // loop.
                readsize = this.Stream.Read(readBuffer, 0, readBuffer.Length);
                readData = readData.Concat(readBuffer.Take(readsize)).ToArray();
            } while (readsize >= readBuffer.Length);

            return readData;
        }

        private void CheckConnection()
        {
            // Notice　Received NG-401 して回線待機している場合は、Closeが発生してしまう。
            var responses = this.ReceiveData();
            // Only the first three characters count, upper-cased, so a greeting starting with +ok
            // passes; anything else throws NG_401 with the raw bytes attached.
            var resultString = StringEx.ToStringPrefix(responses, 3).ToUpper();
            if (resultString != "+OK")
            {
                throw new CommunicationException(CommunicationException.ErrorType.NG_401, CommunicationException.CommunicationType.LAN, responses);
            }
        }


        #region IDisposable Support
        /// <summary>
        /// Makes repeated Dispose calls harmless; only the first one closes the stream and the
        /// socket.
        /// </summary>
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Stream?.Dispose();
                Client?.Close();
                Client?.Client?.Dispose();

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
