/*
 * Raised when a device reply is not an accepted result, and carries both the parsed result type
 * and the raw reply bytes.
 */
using System;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands.Parser
{
    public class ATCommandException : Exception
    {
        public ATCommandException(ATCommandResultType errorType, byte[] response)
        {
            ErrorType = errorType;
            // A null reply is stored as an empty array, so ResponseData is never null.
            ResponseData = response??new byte[0];
        }

        public ATCommandResultType ErrorType { get; }
        public byte[] ResponseData { get; }
        public string ResponseDataString => ResponseData.ToStringEx();
    }
}
