/*
 * Turns a string into an address: an IP literal parses directly, and anything else falls back to a
 * DNS lookup, taking its first address or null when the list is empty.
 */
using System;
using System.Linq;
using System.Net;

namespace FaxJournalReport.Models.Communication.Network
{
    public static class IPAddressEx
    {
        public static IPAddress ToIPAddress(this string destination)
        {
            try
            {
                return IPAddress.Parse(destination);
            }
            catch(Exception)
            {
                return Dns.GetHostEntry(destination)?.AddressList.FirstOrDefault();
            }
        }
    }
}
