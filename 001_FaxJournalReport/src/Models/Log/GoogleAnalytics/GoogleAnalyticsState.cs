/*
 * Three-way state: not yet chosen, on, or off.
 */
namespace FaxJournalReport.Models.Log.GoogleAnalytics
{
    public enum GoogleAnalyticsState
    {
        NotSelect,
        On,
        Off,
    }
}
