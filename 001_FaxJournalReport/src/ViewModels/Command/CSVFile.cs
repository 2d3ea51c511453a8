/*
 * Builds the text for saving a fax journal as CSV: a default file name and the list of lines to
 * write. The name uses the serial number and time from the header, each stripped up to its first
 * colon and cleaned of characters not allowed in file names. When no header is given, the current
 * time is used instead. Lines run title and model name, header entries, a blank line, footer
 * entries and a dashed separator, all prefixed with '#', then one column line and one line per
 * row. Both values are computed once in the constructor and exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using FaxJournalReport.Models.JournalReport;

namespace FaxJournalReport.ViewModels.Command
{
    public class CSVFile
    {
        #region property
        public string DefaultFileName { get; }
        public List<string> ContentData { get; }
        #endregion

        const string SaveFileType = ".csv";

        #region constructor

        public CSVFile(string FaxJournalTilte, DataTable ReportData, string ModelName, FaxJournalDataHeader FaxJournalHeader, string[] FaxJournalFooter)
        {
            DefaultFileName = FileNameCreate(FaxJournalHeader);
            ContentData = Writingcontents(FaxJournalTilte, ReportData, ModelName, FaxJournalHeader, FaxJournalFooter);
        }
        #endregion

        #region method
        /// <summary>
        /// デフォルトのファイル名を作成します。
        /// ヘッダーがある場合は、デバイスのシリアルナンバー_日付、時間 で作成します。
        /// ヘッダーがない場合は、現在の日付、時間 で作成します。
        /// </summary>
        /// <param name="FaxJournalHeader">ジャーナルのヘッダー</param>
        /// <returns>ファイル名</returns>
        private string FileNameCreate(FaxJournalDataHeader FaxJournalHeader)
        {
            string localFileName = @"FaxJournalReport_";
            if (FaxJournalHeader != null)
            {
                var replaceTime = FaxJournalHeader.Time;
                // With a Time like "Time:2020/01/01 10:30", the text before the first colon is
                // removed wherever it occurs. Replace then drops the leading colon and turns '/'
                // and ':' into '_', and spaces become '_', giving "2020_01_01_10_30". The value
                // must hold a colon, since without one Substring gets -1 and throws.
                replaceTime = Replace(replaceTime.Replace(replaceTime.Substring(0, replaceTime.IndexOf(@":")), "")).Replace(" ", "_");

                var replaceSerialNumber = FaxJournalHeader.SerialNumber;
                // The serial number is stripped the same way but keeps any spaces.
                replaceSerialNumber = Replace(replaceSerialNumber.Replace(replaceSerialNumber.Substring(0, replaceSerialNumber.IndexOf(@":")), ""));

                localFileName = localFileName + replaceSerialNumber + @"_" + replaceTime + SaveFileType;
            }
            else
            {
                // Uses local time to the minute, so two saves in the same minute get the same
                // default name.
                localFileName = localFileName + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + SaveFileType;
            }

            return localFileName;
        }

        /// <summary>
        /// 使用できない文字を、アンダースコアで置換する
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string Replace(string item)
        {
            // Everything up to and including the first colon is dropped; with no colon, IndexOf
            // gives -1 and nothing is removed.
            var startProcess = item.Remove(0, item.IndexOf(@":") + 1);
            var toRemove = new string(Path.GetInvalidFileNameChars());
            // Escape keeps characters such as backslash from acting as regex syntax inside the
            // character class.
            var regexKey = string.Format("[{0}]", Regex.Escape(toRemove));
            return Regex.Replace(startProcess, regexKey, "_");
        }

        /// <summary>
        ///　タイトルと機種名
        ///　ヘッダー
        ///　フッター
        ///　ジャーナルの内容
        /// 以上をCSVファイルに書き込むリストを作る
        /// </summary>
        /// <returns></returns>
        private List<string> Writingcontents(string FaxJournalTilte, DataTable ReportData, string ModelName, FaxJournalDataHeader FaxJournalHeader, string[] FaxJournalFooter)
        {
            List<string> ContentData = new List<string>();
            string strSeparate = @"# --------------------------------------------------------------------------------";

            // The title entry holds a CRLF, so one list item writes as two '#' lines.
            string strTitle = @"#" + FaxJournalTilte + "\r\n#" + ModelName;
            ContentData.Add(strTitle);

            // FaxJournalHeader がnullの場合は作成しない
            if (FaxJournalHeader != null)
            {
                for (int i = 0; i < FaxJournalHeader.HeaderArray.Length; i++)
                {
                    // Null header entries are skipped; footer entries below are not checked, and a
                    // null one writes a bare '#'.
                    if (FaxJournalHeader.HeaderArray[i] != null)
                    {
                        ContentData.Add(@"#" + FaxJournalHeader.HeaderArray[i]);
                    }
                }
            }
            // This blank line is written even when header and footer are both absent.
            ContentData.Add(@"");

            //デバイスから取得したフッター部
            if (FaxJournalFooter != null)
            {
                for (int i = 0; i < FaxJournalFooter.Length; i++)
                {
                    ContentData.Add(@"#" + FaxJournalFooter[i]);
                }
            }
            ContentData.Add(strSeparate);

            string ReportDataCaption = @"";
            // Column captions and cell values are joined with commas, using their ToString text,
            // each quoted where it holds a comma, a double quote or a line break.
            for (int i = 0; i < ReportData.Columns.Count; i++)
            {
                if (i == 0)
                    ReportDataCaption = CsvField(ReportData.Columns[i].ToString());
                else
                    ReportDataCaption = ReportDataCaption + @"," + CsvField(ReportData.Columns[i].ToString());
            }
            ContentData.Add(ReportDataCaption);

            for (int i = 0; i < ReportData.Rows.Count; i++)
            {
                string ReportDataItems = @"";
                // Null cells are held as DBNull, whose text is empty, so they write as empty
                // fields.
                for (int j = 0; j < ReportData.Rows[i].ItemArray.Count(); j++)
                {
                    if (j == 0)
                        ReportDataItems = CsvField(ReportData.Rows[i].ItemArray[j].ToString());
                    else
                        ReportDataItems = ReportDataItems + @"," + CsvField(ReportData.Rows[i].ItemArray[j].ToString());
                }
                ContentData.Add(ReportDataItems);
            }

            return ContentData;

        }

        /// <summary>
        /// Encloses a field that holds a comma, a double quote or a line break in double quotes,
        /// doubling the quotes inside it.
        /// </summary>
        private string CsvField(string item)
        {
            // For example, a,b becomes "a,b", and a value holding one quote has it doubled inside
            // the enclosing quotes.
            return item.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? item : "\"" + item.Replace("\"", "\"\"") + "\"";
        }
        #endregion
    }
}
