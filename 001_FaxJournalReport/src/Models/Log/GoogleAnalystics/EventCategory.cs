/*
 * Three event categories: basic information, operation and error.
 */
namespace FaxJournalReport.Models.Log.GoogleAnalystics
{
    public enum EventCategory
    {
        BasicInformation,
        Operation,
        Error,
    }
}
