/*
 * Reads the fax journal title, decoded with the encoding passed in, and returns the text after the
 * OK result word.
 */
using System.Text;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalTitleCommand:AtCommandCommon
    {
        public FaxJournalTitleCommand(ICommunication communication, Encoding charactorCode) : base(communication, "AT+BRFAXJOURNALTITLE", charactorCode)
        {
        }

        public string Query(System.Threading.CancellationToken? token = null)
        {
            // Any reply other than OK throws ATCommandException from SendCommand.
            return SendCommand().ResponseString;
        }
    }
}
