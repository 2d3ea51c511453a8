/*
 * Reads a whole journal report from a device through a fixed sequence of AT commands on one
 * connection. Create queries the character encoding first, because every text command after it
 * decodes with that encoding. It then reads the title, the header fields, the record table, the
 * footer and the record count, and last the record at that count. CreateAsync runs the same
 * sequence inside Task.Factory.StartNew, so any exception comes out through the returned task.
 */
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace FaxJournalReport.Models.JournalReport
{
    public class FaxJournalReportCreator
    {
        public static Task<FaxJournalReportData> CreateAsync(ICommunication communication)
        {
            return Task.Factory.StartNew(() => Create(communication));
        }

        public static FaxJournalReportData Create(ICommunication communication)
        {
            // 文字コード
            var encode = new FaxJournalCharactorCodeCommand(communication).Query();
            // ジャーナルレポートのタイトル
            var title = new FaxJournalTitleCommand(communication, encode).Query();
            // ヘッダーデータ
            var headerInfo = LoadFaxJournalReportHeaderInfomation(communication, encode);
            // 明細データ
            var dataTable = SetFaxDataTable(communication, encode);
            // フッター, 件数
            var footer = new FaxJournalFooterCommand(communication, encode).Query();

            // The count is queried again after the table has been read, and the record at that
            // index becomes LastReportData.
            var recordCount = new FaxJournalRecordCountCommand(communication).Query();

            var latestData = new FaxJournalDataCommand(communication, recordCount, encode).Query();

            return new FaxJournalReportData(encode, title, headerInfo, dataTable, footer, latestData);
        }

        private static FaxJournalDataHeader LoadFaxJournalReportHeaderInfomation(ICommunication communication, Encoding encode)
        {
            try
            {
                // Time
                var timeCommand = new FaxJournalTimeCommand(communication, encode);
                var time = timeCommand.Query();
                // Name
                var nameCommand = new FaxJournalNameCommand(communication, encode);
                var nameResponse = nameCommand.Query();
                // Only an OK reply supplies text; any other type, such as NoName, leaves the field
                // null.
                var name = nameResponse.Type == ATCommandResultType.OK ? nameResponse.ResponseString : null;
                // FaxNumber
                var faxNumberCommand = new FaxJournalFaxNumberCommand(communication, encode);
                var faxNumberResponse = faxNumberCommand.Query();
                var faxNumber = faxNumberResponse.Type == ATCommandResultType.OK ? faxNumberResponse.ResponseString : null;
                // TelNumber
                var telNumberCommand = new FaxJournalTelCommand(communication, encode);
                var telNumberResponse = telNumberCommand.Query();
                var telNumber = telNumberResponse.Type == ATCommandResultType.OK ? telNumberResponse.ResponseString : null;
                // SerialNumber
                var serialNumberCommand = new FaxJournalSerialCommand(communication, encode);
                var serialNumberResponse = serialNumberCommand.Query();
                var serialNumber = serialNumberResponse.Type == ATCommandResultType.OK ? serialNumberResponse.ResponseString : null;

                return new FaxJournalDataHeader(time, name, faxNumber, telNumber, serialNumber);
            }
            catch (ATCommandException)
            {
                // Any AT command failure in the header turns the whole header into null instead of
                // a partial one, and the rest of the report still goes on.
                return null;
            }
        }

        private static DataTable SetFaxDataTable(ICommunication communication, Encoding encode)
        {
            var dt = new DataTable();
            var recordcount = new FaxJournalRecordCountCommand(communication).Query();
            // Record 0 holds the column captions and the data records run from 1 to recordcount,
            // so a count of 0 gives a table with columns but no rows.
            var captions = new FaxJournalDataCommand(communication, 0, encode).Query();

            // The first and last fields of every reply are dropped from captions and rows alike,
            // which keeps values under the right columns: a reply of [a, Date, Name, b] gives
            // columns Date and Name. Periods and slashes in captions become look-alike characters,
            // so column names contain neither.
            captions
                .Skip(1)
                .SkipLast(1)
                .Select(c => c.Replace('.', '․'))
                .Select(c => c.Replace('/', '⁄'))
                .ForEach(c => dt.Columns.Add(c));

            // Each row costs one command round trip, and values lose trailing whitespace, though
            // captions don't. Rows.Add throws when a row has more fields than there are columns; a
            // shorter row leaves the remaining cells as DBNull.
            Enumerable.Range(1, recordcount)
                .Select(i => new FaxJournalDataCommand(communication, i, encode))
                .Select(command => command.Query().Skip(1).SkipLast(1).ToArray())
                .Select(fields => fields.Select(s => s.TrimEnd()).ToArray())
                .ForEach(fields => dt.Rows.Add(fields));

            return dt;
        }

        private static DataTable SetFaxDataTable(ICommunication communication, Encoding encode, int maxReTryCount)
        {
            var retryCount = 0;

            while (retryCount < maxReTryCount)
            {
                try
                {
                    return SetFaxDataTable(communication, encode);
                }
                catch (ATCommandException ex) when (ex.ErrorType == ATCommandResultType.Break)
                {
                    retryCount++;
                }
            }

            return null;
        }
    }
}
