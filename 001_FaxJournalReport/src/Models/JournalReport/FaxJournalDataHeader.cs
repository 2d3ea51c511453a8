/*
 * Holds the five header fields of a journal report; HeaderArray keeps them in the fixed order
 * time, name, fax, tel, serial. Name, fax, tel and serial are null when the device gave no OK
 * reply for them.
 */
namespace FaxJournalReport.Models.JournalReport
{
    public class FaxJournalDataHeader
    {
        public string Time { get; }
        public string Name { get; }
        public string FaxNumber { get; }
        public string TelNumber { get; }
        public string SerialNumber { get; }
        public string[] HeaderArray { get; }

        public FaxJournalDataHeader(string time, string name, string faxNumber, string telNumber, string serialNumber)
        {
            Time = time;
            Name = name;
            FaxNumber = faxNumber;
            TelNumber = telNumber;
            SerialNumber = serialNumber;
            HeaderArray = new[]{time,name,faxNumber,telNumber,serialNumber};
        }
    }
}
