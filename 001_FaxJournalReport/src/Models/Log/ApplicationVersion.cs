/*
 * Reads the file version of the running application assembly, as an object or as text.
 */
using System.Diagnostics;
using System.Reflection;

namespace FaxJournalReport.Models.Log
{
    public class ApplicationVersion
    {
        public static FileVersionInfo Get() => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        public static string GetByString() => Get()?.FileVersion;
    }
}
