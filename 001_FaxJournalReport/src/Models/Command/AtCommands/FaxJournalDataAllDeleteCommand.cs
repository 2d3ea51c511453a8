/*
 * Sends the history all-delete AT command over the given connection and ignores the device's
 * reply.
 */
using FaxJournalReport.Models.Communication;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalDataAllDeleteCommand : AtCommandCommon
    {
        public FaxJournalDataAllDeleteCommand(ICommunication communication)
           : base(communication, "AT+BRACTHISTORYALLDELETE") { }
        public void Query()
        {
            this.SendCommand();
        }
    }
}
