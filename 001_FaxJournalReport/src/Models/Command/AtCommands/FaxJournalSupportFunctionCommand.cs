/*
 * Asks the device which optional functions it supports and maps the reply to enum members. The
 * reply is split on commas, and each member is kept when the string GetString returns for it
 * matches an entry exactly. No trimming or case folding is done, so " ACTHIS" would not match
 * ACTHIS. Unknown entries are dropped, and an empty reply gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public class FaxJournalSupportFunctionCommand : AtCommandCommon
    {
        public enum SupportFunction
        {
            [StringValue("ACTHIS")] ReportGetAndDelete
        };

        public FaxJournalSupportFunctionCommand(ICommunication communication)
           : base(communication, "AT+BRSUPPORTFUNCTION") { }

        public List<SupportFunction> Query()
        {
            var functionList = this.SendCommandRequireRawString().Split(new[] { ',' });
            var result = this.EnumrateSupportFunction()
                .Where(supportType => functionList.Contains(supportType.GetString()))
                .ToList();
            return result;
        }

        private IEnumerable<SupportFunction> EnumrateSupportFunction()
        {
            foreach (var type in System.Enum.GetValues(typeof(SupportFunction)))
            {
                yield return (SupportFunction)type;
            }
        } 
    }
}
