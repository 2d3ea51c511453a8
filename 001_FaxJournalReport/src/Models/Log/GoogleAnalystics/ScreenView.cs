/*
 * Three screens: device selection, single-device selection and the fax journal report.
 */
namespace FaxJournalReport.Models.Log.GoogleAnalystics
{
    public enum ScreenView
    {
        SelectDevicePage,
        SelectOneDevicePage,
        FaxJournalReportPage,
    }
}
