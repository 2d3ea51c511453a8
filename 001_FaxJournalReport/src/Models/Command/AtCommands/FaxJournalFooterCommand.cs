/*
 * Fetches the journal footer and splits the reply text on tabs, so "a<tab>b" gives two entries; an
 * empty reply still gives one empty string.
 */
using FaxJournalReport.Models.Communication;
using System;
using System.Text;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalFooterCommand : AtCommandCommon
    {

        public FaxJournalFooterCommand(ICommunication communication, Encoding charactorCode)
            : base(communication, "AT+BRFAXJOURNALFOOTER", charactorCode) { }

        public string[] Query()
        {
            var result = this.SendCommand();
            var splitResult = result.ResponseString.Split(new[] { '\t' });
            return splitResult;
        }
    }
}
