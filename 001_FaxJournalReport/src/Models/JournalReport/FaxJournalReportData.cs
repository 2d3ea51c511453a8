/*
 * Holds one report as read from the device: the encoding used, the title, the header, the record
 * table, the footer fields and the last record's fields. HeaderInfo is null when the header
 * queries failed.
 */
using System.Data;
using System.Text;

namespace FaxJournalReport.Models.JournalReport
{
    public class FaxJournalReportData
    {
        public Encoding Encode { get; }
        public string Title { get; }
        public FaxJournalDataHeader HeaderInfo { get; }
        public DataTable FaxRecordDataTable { get; }
        public string[] Footer { get; }
        public string[] LastReportData { get; }

        public FaxJournalReportData(Encoding encode, string title, FaxJournalDataHeader headerInfo, DataTable faxRecordDataTable, string[] footer, string[] lastReportData)
        {
            Encode = encode;
            Title = title;
            HeaderInfo = headerInfo;
            FaxRecordDataTable = faxRecordDataTable;
            Footer = footer;
            LastReportData = lastReportData;
        }
    }
}
