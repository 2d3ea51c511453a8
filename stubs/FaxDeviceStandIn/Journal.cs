// Device stand-in: the journal file that plays the device's memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FaxDeviceStandIn
{
    /// <summary>
    /// KEY=value lines; the fields of CAPTIONS, ROW and FOOTER are separated by '|', and '#' starts
    /// a comment line. A key left out is a value the device has not set.
    /// </summary>
    public class Journal
    {
        private static readonly object FileLock = new object();

        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public List<string[]> Rows { get; } = new List<string[]>();

        public static Journal Load(string path)
        {
            var journal = new Journal();
            lock (FileLock)
            {
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    var separator = line.IndexOf('=');
                    if (line.StartsWith("#") || separator < 0)
                    {
                        continue;
                    }
                    var key = line.Substring(0, separator).Trim().ToUpperInvariant();
                    var value = line.Substring(separator + 1);
                    if (key == "ROW")
                    {
                        journal.Rows.Add(value.Split('|'));
                    }
                    else
                    {
                        journal._Values[key] = value;
                    }
                }
            }
            return journal;
        }

        /// <summary>
        /// Removes every row from the file, as the device's delete does.
        /// </summary>
        public static void DeleteRows(string path)
        {
            lock (FileLock)
            {
                var kept = File.ReadAllLines(path, Encoding.UTF8)
                    .Where(line => !line.TrimStart().StartsWith("ROW=", StringComparison.OrdinalIgnoreCase));
                File.WriteAllLines(path, kept, new UTF8Encoding(false));
            }
        }

        public string this[string key] => _Values.TryGetValue(key, out var value) ? value : null;

        public string[] Fields(string key) => this[key]?.Split('|') ?? new string[0];

        /// <summary>
        /// CHARCODE 1, 2 or 3: UTF-8, Shift_JIS or ISO-8859-1; UTF-8 when unset.
        /// </summary>
        public string CharCode => this["CHARCODE"] ?? "1";

        public Encoding Encoding
        {
            get
            {
                switch (CharCode)
                {
                    case "2":
                        return Encoding.GetEncoding("Shift_JIS");
                    case "3":
                        return Encoding.GetEncoding("ISO-8859-1");
                    default:
                        return new UTF8Encoding(false);
                }
            }
        }
    }
}
