/*
 * Queries the serial number for the journal header, passing OK and NoSerial as its result-type
 * list. The report creator keeps the text only from an OK reply; any other type leaves the serial
 * null.
 */
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using System.Collections.Generic;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalSerialCommand : AtCommandCommon
    {
        public FaxJournalSerialCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALSERIAL", charactorCode) { }

        public AtCommandResponse Query()
        {
            var result = this.SendCommand(new List<ATCommandResultType>() { ATCommandResultType.OK, ATCommandResultType.NoSerial });
            return result;
        }
    }
}
