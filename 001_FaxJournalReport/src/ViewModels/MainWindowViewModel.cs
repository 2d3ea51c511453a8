/*
 * On initialize, sends the OS and .NET runtime versions to analytics if the user enabled it; both
 * managers share one tracker.
 */
using FaxJournalReport.Models.Log.GoogleAnalystics;
using Livet;

namespace FaxJournalReport.ViewModels
{
    public class MainWindowViewModel : ViewModel
    {
        public void Initialize()
        {
            new GoogleAnalyticsManager().TrackBasicInformation();
            new GoogleAnalyticsManager().TrackDotNetVersion();
        }
    }
}
