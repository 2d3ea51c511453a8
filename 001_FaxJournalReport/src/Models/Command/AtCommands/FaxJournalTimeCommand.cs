/*
 * Queries the report time for the journal header and returns the reply text; unlike the name and
 * number queries, it passes no result-type list.
 */
using FaxJournalReport.Models.Communication;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalTimeCommand : AtCommandCommon
    {
        public FaxJournalTimeCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALTIME", charactorCode) { }

        public string Query()
        {
            var result = this.SendCommand();
            return result.ResponseString;
        }
    }
}
