/*
 * Asks the device which character code its fax journal uses and maps the numeric reply to an
 * Encoding that can then be passed to the title and data commands.
 */
using System.Text;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalCharactorCodeCommand : AtCommandCommon
    {
        public FaxJournalCharactorCodeCommand(ICommunication communication) : base(communication, "AT+BRFAXJOURNALCHARCODE")
        {
        }

        public Encoding Query()
        {
            // This query is decoded with the ASCII default; a stripped reply of OK2 parses to
            // response 2 and selects Shift_JIS.
            switch (SendCommand().ResponseString)
            {
                case "1":
                    return Encoding.UTF8;
                case "2":
                    return Encoding.GetEncoding("Shift_JIS");
                case "3":
                    return Encoding.GetEncoding("ISO-8859-1");
                // Any other text, including an empty remainder, throws with the raw reply
                // attached.
                default:
                    throw new ATCommandException(ATCommandResultType.UnknownErrorCodeType, RawResponse);
            }
        }

    }
}
