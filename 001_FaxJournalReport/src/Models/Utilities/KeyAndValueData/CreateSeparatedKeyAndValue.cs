/*
 * Splits text lines at their first colon into key, value and the separator used. The list overload
 * drops null entries and returns an empty list when given null, so its result holds no nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FaxJournalReport.Models.Utilities.KeyAndValueData
{
    public class CreateSeparatedKeyAndValue
    {
        public static List<SeparatedKeyAndValueData>  Create(IEnumerable<string> originalDataList)
        {
            return originalDataList?.Where(x => x != null)
                                    .Select(x => Create(x))
                                    .ToList() ?? new List<SeparatedKeyAndValueData>();
        }

        public static SeparatedKeyAndValueData Create(string originalData)
        {

            if (originalData == null)
            {
                return null;
            }

            if (originalData.IndexOf(':') != -1)
            {

                // Only the first colon splits: "Tel:03:12" gives key "Tel" and value "03:12", and
                // ":x" gives an empty key.
                string key = originalData.Substring(0, originalData.IndexOf(':'));
                string value = originalData.Substring(originalData.IndexOf(':') + 1);

                return new SeparatedKeyAndValueData(key, value, ":");
            }
            else
            {
                // Without a colon the whole text becomes the value, with an empty key and
                // separator, so callers can tell the two cases apart by the separator.
                return new SeparatedKeyAndValueData("", originalData, "");
            }
        }
    }

    public class SeparatedKeyAndValueData
    {
        public string Key { get; }
        public string Value { get; }
        public string Separater { get; }

        public SeparatedKeyAndValueData(string key, string value, string separater)
        {
            Key = key;
            Value = value;
            Separater = separater;
        }
    }
}
