/*
 * Two logging modes, Debug and Release.
 */
namespace FaxJournalReport.Models.Log
{
    public enum LogMode
    {
        Debug,
        Release,
    }

}
