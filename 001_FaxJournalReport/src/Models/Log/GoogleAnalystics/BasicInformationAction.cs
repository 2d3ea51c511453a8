/*
 * Two basic-information actions: the OS version and the .NET version.
 */
namespace FaxJournalReport.Models.Log.GoogleAnalystics
{
    public enum BasicInformationAction
    {
        OS_Version,
        DotNet_Version,
    }
}
