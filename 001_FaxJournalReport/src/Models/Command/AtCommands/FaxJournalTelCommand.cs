/*
 * Queries the telephone number for the journal header, passing OK and NoTEL as its result-type
 * list. The report creator keeps the text only from an OK reply; any other type leaves the number
 * null.
 */
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using System.Collections.Generic;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalTelCommand : AtCommandCommon
    {
        public FaxJournalTelCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALTEL", charactorCode) { }

        public AtCommandResponse Query()
        {
            var result = this.SendCommand(new List<ATCommandResultType>() { ATCommandResultType.OK, ATCommandResultType.NoTEL });
            return result;
        }
    }
}
