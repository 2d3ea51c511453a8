/*
 * Describes one discovered machine and how to reach it. The network constructor sets an IP address
 * and the USB constructor sets VID and PID, and Type records which constructor was used.
 * ConnectionID and AirPrintImageUrl both derive their values from Type.
 */
using System.Net;

namespace FaxJournalReport.Models.Device
{
    public class BrotherDevice
    {
        public enum CommunicationType { Network, USB}
        public CommunicationType Type { get; }
        public string ModelName { get; }
        /// <summary>
        /// Network gives the address text and USB gives the fixed text USB; the empty default is
        /// reached only by an enum value outside the two members.
        /// </summary>
        public string ConnectionID
        {
            get
            {
                switch(this.Type)
                {
                    case CommunicationType.Network:
                        return this.IPAddress.ToString();
                    case CommunicationType.USB:
                        return "USB";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// A network device gets an HTTP URL on its address for a 128-pixel printer icon; a USB
        /// device has no address, so this returns null.
        /// </summary>
        public string AirPrintImageUrl
        {
            get
            {
                switch(this.Type)
                {
                    case CommunicationType.Network:
                        return $"http://{this.IPAddress.ToString()}/ipp/printer-icons-128.png";
                    case CommunicationType.USB:
                        return null;
                    default:
                        return "";
                }
            }
        }


        public IPAddress IPAddress { get; }

        /// <summary>
        /// VID and PID stay empty for network devices, just as IPAddress stays null for USB
        /// devices.
        /// </summary>
        public string VID { get; } = "";

        public string PID { get; } = "";

        public BrotherDevice(string modelName, IPAddress ipaddress)
        {
            this.ModelName = modelName;
            this.IPAddress = ipaddress;
            this.Type = CommunicationType.Network;
        }
        public BrotherDevice(string modelName, string vid, string pid)
        {
            this.ModelName = modelName;
            this.VID = vid;
            this.PID = pid;
            this.Type = CommunicationType.USB;
        }
        
    }
}
