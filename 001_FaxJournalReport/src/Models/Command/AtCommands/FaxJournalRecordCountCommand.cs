/*
 * Asks the device how many fax journal records it holds and parses the text after OK as an
 * integer.
 */
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalRecordCountCommand : AtCommandCommon
    {
        public FaxJournalRecordCountCommand(ICommunication communication) : base(communication, "AT+BRFAXJOURNALNUMOFRECORD")
        {
        }


        public int Query()
        {
            // A non-numeric or empty remainder makes int.Parse throw FormatException.
            return int.Parse(SendCommand().ResponseString);
        }
    }
}
