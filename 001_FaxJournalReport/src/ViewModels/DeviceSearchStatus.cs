/*
 * Device search progress: ready, searching, then success or one of two failures.
 */
namespace FaxJournalReport.ViewModels
{
    public enum DeviceSearchStatus
    {
        Ready,
        Searching,

        Search_Success,
        Search_Error_NotSupportDevice,
        Search_Error_NotFoundDevice
    }

}
