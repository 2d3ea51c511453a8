/*
 * Sends commands over USB through WinUsb, opened by VID and PID in the constructor. A nonzero
 * result from Open releases WinUsb and throws; a false result from Write throws too, both as an
 * ETC error on USB.
 */
using BRUsb;
using FaxJournalReport.Models.Utilities;
using System.Linq;

namespace FaxJournalReport.Models.Communication.USB
{
    public class UsbCommunication : ICommunication
    {
        WinUsb winUSB { get; }

        public UsbCommunication(string vid,string pid)
        {
            this.winUSB = new WinUsb();
            if (this.winUSB.Open(vid, pid) != 0)
            {
                this.winUSB.Dispose();
                throw new CommunicationException(CommunicationException.ErrorType.ETC, CommunicationException.CommunicationType.USB, null);
            }
        }

        public void Dispose()
        {
            this.winUSB.Close();
            this.winUSB.Dispose();
        }

        public byte[] SendCommand(string commandString)
        {
            if (this.winUSB.Write(commandString.ToByteArray())==false)
            {
                throw new CommunicationException(CommunicationException.ErrorType.ETC, CommunicationException.CommunicationType.USB, null);
            }
            int readSize = this.winUSB.Read(false);
            // Only the first readSize bytes of the read buffer belong to this reply.
            return this.winUSB.GetReadBuf().Take(readSize).ToArray();
        }
    }
}
