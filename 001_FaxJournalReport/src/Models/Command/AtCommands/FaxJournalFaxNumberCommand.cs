/*
 * Queries the fax number for the journal header, decoded with the device's character encoding. The
 * whole response is returned; the report creator keeps its text only when its Type is OK and
 * otherwise leaves the fax number null.
 */
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using System.Collections.Generic;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalFaxNumberCommand : AtCommandCommon
    {
        public FaxJournalFaxNumberCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALFAX", charactorCode) { }

        public AtCommandResponse Query()
        {
            var result = this.SendCommand(new List<ATCommandResultType>() { ATCommandResultType.OK, ATCommandResultType.NoFax });
            return result;
        }
    }
}
