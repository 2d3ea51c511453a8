/*
 * Sends the support test AT command and returns the reply text unchanged, leaving its meaning to
 * the caller.
 */
using FaxJournalReport.Models.Communication;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalSupportTestCommand : AtCommandCommon
    {
        public FaxJournalSupportTestCommand(ICommunication communication)
           : base(communication, "AT+BR2015APLISUPPORT") { }
        public string Query()
        {
            var result = this.SendCommand();
            return result.ResponseString;
        }
    }
}
