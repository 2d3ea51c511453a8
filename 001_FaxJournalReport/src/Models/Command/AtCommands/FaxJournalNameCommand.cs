/*
 * Queries the name for the journal header, passing OK and NoName as its result-type list. The
 * report creator keeps the text only from an OK reply; any other type leaves the name null.
 */
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using System.Collections.Generic;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalNameCommand : AtCommandCommon
    {
        public FaxJournalNameCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALNAME", charactorCode) { }

        public AtCommandResponse Query()
        {
            var result = this.SendCommand(new List<ATCommandResultType>() { ATCommandResultType.OK, ATCommandResultType.NoName });
            return result;
        }
    }
}
