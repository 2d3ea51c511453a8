/*
 * Decides whether analytics run in debug or release mode from a registry value under
 * HKEY_LOCAL_MACHINE\SOFTWARE, adding the Wow6432Node segment on 64-bit Windows. Only a stored
 * value of 1 gives Debug; anything else, or a failure to read it, gives Release.
 */
using System;

namespace FaxJournalReport.Models.Log
{
    public class LogModeGetter
    {
        private const string RegistryKeySoftware = @"HKEY_LOCAL_MACHINE\SOFTWARE";
        private const string RegistryKeyBrTrackLog = @"\Brother\BrTrackLog";
        private const string RegistryValue = @"DevTrackLog";

        public static LogMode Get()
        {
            try
            {
                // A present key without the value yields the default 0. A missing key makes
                // GetValue return null so the int cast throws, and a non-integer value also
                // throws; both end in Release.
                return (int)Microsoft.Win32.Registry.GetValue(GetRegistryKey(), RegistryValue, 0) == 1
                    ? LogMode.Debug : LogMode.Release;
            }
            catch(Exception)
            {
                return LogMode.Release;
            }
        }

        private static string GetWow6432Path()
        {
            if (!Environment.Is64BitOperatingSystem)
            {
                return "";
            }
            return "\\Wow6432Node";
        }

        private static string GetRegistryKey()
        {
            return RegistryKeySoftware + GetWow6432Path() + RegistryKeyBrTrackLog;
        }
    }
}
