/*
 * Tests how a journal is exported and shown. CSVFile turns a DataTable, a model name, a header and
 * footer lines into CSV lines with a default file name. FileWriter writes those lines to disk, and
 * FolderPathManager remembers the folder they went to. CopyEX copies one printed page's worth of
 * rows. The version dialog is checked for the program's file version.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FaxJournalReport.Models.CSV;
using FaxJournalReport.Models.JournalReport;
using FaxJournalReport.Models.Utilities;
using FaxJournalReport.ViewModels;
using FaxJournalReport.ViewModels.Command;
using Xunit;

namespace FaxJournalReport.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Builds a two-column table with rows numbered from 1. Each Remote value ends in its row
        /// number, so row 2 holds "2" and "0000-2".
        /// </summary>
        private static DataTable Table(int rows)
        {
            var table = new DataTable();
            table.Columns.Add("No․");
            table.Columns.Add("Remote");
            Enumerable.Range(1, rows).ForEach(i => table.Rows.Add(i.ToString(), "0000-" + i));
            return table;
        }

        [Fact]
        public void CsvIsWrittenWithTheDefaultNameAndTheFolderIsRemembered()
        {
            // The third header entry is null and leaves no line in ContentData, so five entries
            // give four header lines. The default name joins the serial number found after "Serial
            // No.:" with the date, with each '/' turned into '_'.
            var header = new FaxJournalDataHeader("Date:2026/12/13", "Name:Office", null, "Tel:01", "Serial No.:SI123");
            var csv = new CSVFile("Journal", Table(2), "Brother StandIn A", header, new[] { "Total:2", "Pages:3" });

            Assert.Equal("FaxJournalReport_SI123_2026_12_13.csv", csv.DefaultFileName);
            // The title and model share one entry, joined by a line break. Every metadata line
            // starts with '#'. After the header comes a blank line, then the footer lines, a
            // dashed separator, the column names and the data rows.
            Assert.Equal(new[]
            {
                "#Journal\r\n#Brother StandIn A", "#Date:2026/12/13", "#Name:Office", "#Tel:01", "#Serial No.:SI123", "",
                "#Total:2", "#Pages:3", "# --------------------------------------------------------------------------------",
                "No․,Remote", "1,0000-1", "2,0000-2",
            }, csv.ContentData);

            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "csv-" + Guid.NewGuid())).FullName;
            var path = Path.Combine(folder, csv.DefaultFileName);
            new FileWriter().Write(path, csv.ContentData);
            var bytes = File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
            // The file holds one line more than ContentData because the first entry contains a
            // line break. Twelve entries therefore read back as thirteen lines.
            Assert.Equal(csv.ContentData.Count + 1, File.ReadAllLines(path, Encoding.UTF8).Length);

            FolderPathManager.SaveCSVFolderPath(folder);
            Assert.Equal(folder, FolderPathManager.GetCSVFolderPath());
            Directory.Delete(folder, true);
            // Once the saved folder no longer exists, GetCSVFolderPath falls back to the user's
            // Personal folder.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), FolderPathManager.GetCSVFolderPath());
        }

        [Fact]
        public void CsvWithoutHeaderIsNamedByTheCurrentTime()
        {
            var before = DateTime.Now;
            var csv = new CSVFile("Journal", Table(0), "Model", null, null);

            // Without a header, the name is stamped with the current time to the minute. Seconds
            // are cut off, which is why the lower bound is one minute before the file was built.
            var stamp = csv.DefaultFileName.Substring("FaxJournalReport_".Length, "yyyy_MM_dd_HH_mm".Length);
            var time = DateTime.ParseExact(stamp, "yyyy_MM_dd_HH_mm", null);
            Assert.InRange(time, before.AddMinutes(-1), DateTime.Now);
            // With no header and no footer, only the title entry, a blank line, the separator and
            // the column row remain.
            Assert.Equal(new[] { "#Journal\r\n#Model", "", "# --------------------------------------------------------------------------------", "No․,Remote" }, csv.ContentData);
        }

        [Fact]
        public void CsvQuotesFieldsThatHoldACommaAQuoteOrALineBreak()
        {
            var table = Table(0);
            table.Columns.Add("Name, Dept");
            table.Rows.Add("1", "Sales \"East\"", "A\r\nB");

            var csv = new CSVFile("Journal", table, "Model", null, null);
            // Skip(3) leaves out the title, blank and separator lines. Any field that holds a
            // comma, a quote or a line break is put in quotes, and each quote inside it is
            // doubled.
            Assert.Equal(new[] { "No․,Remote,\"Name, Dept\"", "1,\"Sales \"\"East\"\"\",\"A\r\nB\"" }, csv.ContentData.Skip(3));
        }

        [Fact]
        public void PrintPagesCopyTheirRowsOnly()
        {
            // The arguments are a start index and a row count: index 2 with 2 rows gives rows 3
            // and 4, and the column names come along. Asking for 2 rows from index 4 of a 5-row
            // table throws ArgumentException.
            var page = Table(5).CopyEX(2, 2);
            Assert.Equal(new[] { "No․", "Remote" }, page.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "3", "4" }, page.Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Throws<ArgumentException>(() => Table(5).CopyEX(4, 2));

            var typed = new DataTable();
            typed.Columns.Add("Pages", typeof(int));
            typed.Rows.Add(3);
            typed.Rows.Add(4);
            // The copy keeps the column's int type, so the value compares equal to the integer 4
            // and not to a string.
            Assert.Equal(4, typed.CopyEX(1, 1).Rows[0][0]);
        }

        [Fact]
        public void VersionDialogShowsTheProgramFileVersion()
        {
            Assert.Equal("1.0.0.0", new VersionDialogViewModel().AppliVersion);
        }
    }
}
