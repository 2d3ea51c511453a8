/*
 * User operations: device selection, by IP address or otherwise, printing, CSV and deletion.
 */
namespace FaxJournalReport.Models.Log.GoogleAnalystics
{
    public enum OperationAction
    {
        SelectDevice,
        SelectDevice_byIPAddress,
        Print,
        CSV,
        DeleteFaxJournalReport,
    }
}
