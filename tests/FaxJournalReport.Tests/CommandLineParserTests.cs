/*
 * Checks that the command line is split into a map from each option to the argument that follows
 * it, or to null when nothing follows.
 */
using FaxJournalReport.Models.CommandLine;
using Xunit;

namespace FaxJournalReport.Tests
{
    public class CommandLineParserTests
    {
        [Fact]
        public void OptionsAreFoundWithTheArgumentThatFollows()
        {
            // The first element is the program path and is not treated as an option. -L takes
            // ja-JP, and -D comes last, so it maps to null, which gives two entries.
            var parsed = CommandLineParser.Parse(new[] { "app.exe", "-L", "ja-JP", "-D" });

            Assert.Equal(2, parsed.Count);
            Assert.Equal("ja-JP", parsed["-L"]);
            Assert.Null(parsed["-D"]);
        }

        [Fact]
        public void NoOptionGivesAnEmptyResult()
        {
            Assert.Empty(CommandLineParser.Parse(new[] { "app.exe" }));
            // A null argument array gives an empty result rather than an exception.
            Assert.Empty(CommandLineParser.Parse(null));
        }
    }
}
