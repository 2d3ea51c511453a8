/*
 * Maps each recognised switch present in the arguments to the argument that follows its first
 * occurrence.
 */
using System.Collections.Generic;
using System.Linq;

namespace FaxJournalReport.Models.CommandLine
{
    public class CommandLineParser
    {
        public static Dictionary<string, string> Parse(string[] args)
        {
            // For -L ja -D the map is -L to ja and -D to null, for -D -L ja it gives -D the value
            // -L, and null args give an empty map.
            return CommandLineOptions.EnumrateOptions()
                .Where(p =>args?.Contains(p)==true)
                .ToDictionary(
                    p => p,
                    p =>args
                        .SkipWhile(a => a != p)
                        .Skip(1)
                        .FirstOrDefault());
        }
    }
}
