/*
 * Picks the connection for a device. A Network device gets a TCP connection to its IP address with
 * a five-second timeout; any other type opens USB by VID and PID. Both constructors connect at
 * once, so Create can throw.
 */
using FaxJournalReport.Models.Communication.Network;
using FaxJournalReport.Models.Communication.USB;
using FaxJournalReport.Models.Device;
using System;

namespace FaxJournalReport.Models.Communication
{
    public class CommunicationCreator
    {
        public static ICommunication Create(BrotherDevice brotherDevice)
        {
            var timeout = TimeSpan.FromSeconds(5);
            return brotherDevice.Type == BrotherDevice.CommunicationType.Network
                ? (ICommunication)new NetworkCommunication(brotherDevice.IPAddress, timeout)
                : new UsbCommunication(brotherDevice.VID, brotherDevice.PID);
        }
    }
}
