/*
 * Holds the recognised command-line switches and lists them by reflecting over the class's public
 * fields.
 */
using System.Linq;
using System.Reflection;

namespace FaxJournalReport.Models.CommandLine
{
    public class CommandLineOptions
    {
        public const string DebugMode = "-D";
        public const string LangChangeMode = "-L";

        public static string[] EnumrateOptions()
        {
            // Every public field must be a string or the cast fails; the argument passed to
            // GetValue is ignored for these constant fields.
            return typeof(CommandLineOptions)
                .GetFields()
                .Select(f => (string)f.GetValue(f))
                .ToArray();
        }
    }
}
