/*
 * Report page states: ready, waiting, or connecting to a device.
 */
namespace FaxJournalReport.ViewModels
{
    public enum ReportPageState
    {
        Ready,
        Waiting,
        Connecting
    }
}
