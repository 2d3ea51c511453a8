/*
 * Holds a parsed reply: the matched result type and the text left after the result word.
 */
using System;

namespace FaxJournalReport.Models.Command.AtCommands.Parser
{
    public class AtCommandResponse
    {
        public AtCommandResponse(ATCommandResultType type, string response)
        {
            Type = type;
            ResponseString = response;
        }

        /// <summary>
        /// Used when no result word matched, so the text is empty rather than null.
        /// </summary>
        public AtCommandResponse(ATCommandResultType type)
            : this(type, "")
        {
        }

        public ATCommandResultType Type { get;  }
        public String ResponseString { get; }
    }
}
