/*
 * Fetches one fax journal record by index and splits its reply text, decoded with the journal
 * encoding, into tab-separated fields.
 */
using System;
using System.Text;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalDataCommand:AtCommandCommon
    {
        public FaxJournalDataCommand(ICommunication communication, int index, Encoding charactorCode) : base(communication,AtCommandCreate(index),charactorCode)
        {
        }

        public string[] Query()
        {
            // An empty reply gives one empty field, not an empty array.
            return SendCommand().ResponseString.Split('\t');
        }

        private static string AtCommandCreate(int index)
        {
            // Index 7 becomes AT+BRFAXJOURNALDATA0007, while values of four or more digits are
            // neither padded nor cut.
            var indexString = index.ToString().PadLeft(4, '0');
            return "AT+BRFAXJOURNALDATA" + indexString;
        }
    }
}
