/*
 * Carries a failed connection's error kind, the interface it failed on, and any bytes the device
 * sent; a null responseData becomes an empty array, so ResponseData is never null.
 */
using System;

namespace FaxJournalReport.Models.Communication
{
    public class CommunicationException : Exception
    {
        public enum CommunicationType { USB,LAN}
        public enum ErrorType { NG_401, ETC}
        public byte[] ResponseData { get; }
        public ErrorType Type { get; }
        public CommunicationType Interface { get; }

        public CommunicationException(ErrorType type, CommunicationType Interface, byte[] responseData=null)
        {
            this.ResponseData = responseData ?? new byte[0];
            this.Type = type;
            this.Interface = Interface;
        }

    }
}
