/*
 * Turns raw reply bytes into an AtCommandResponse. It strips one leading and one trailing CRLF,
 * then walks the ATCommandResultType values in order. The first value whose text begins the reply
 * wins, and the rest of the reply, decoded, becomes the response string. If none matches, the
 * result is UnknownErrorCodeType with empty text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands.Parser
{
    public class AtCommandResponseParser
    {
        private const string ReturnCode = "\r\n";

        public AtCommandResponse Parse(byte[] rawResponse, Encoding encode = null)
        {
            var removedReturnCodeResponse = RemoveReturnCode(rawResponse);
            var encodeTemp = encode ?? Encoding.ASCII;
            // Select is lazy, so FirstOrDefault stops at the first match; for a stripped reply
            // OK5, the OK value matches and the response string is 5.
            var result = EnumrateATCommandResultType()
                .Select(responseType =>
                {
                    var response = GetResponse(responseType.GetString(), removedReturnCodeResponse, encodeTemp);
                    return response == null ? null : new AtCommandResponse(responseType, response);
                })
                .Where(r => r != null)
                .FirstOrDefault();

            return result ?? new AtCommandResponse(ATCommandResultType.UnknownErrorCodeType);
        }


        private string GetResponse(string word, byte[] removedReturnCodeResponse, Encoding encode)
        {
            if (!IsSpecifiedResponse(word, removedReturnCodeResponse))
                return null;

            // Bytes are skipped by the word's character count, so each result word must use only
            // single-byte characters.
            return removedReturnCodeResponse.Skip(word.Length).ToArray().ToStringEx(encode);
        }

        private bool IsSpecifiedResponse(string word, byte[] removedReturnCodeResponse)
        {
            var responseHead = removedReturnCodeResponse.ToStringPrefix(word.Length);
            return word == responseHead;
        }


        private byte[] RemoveReturnCode(byte[] response)
        {
            var removedPrefix = RemovePrefixReturnCode(response);
            return RemoveSuffixReturnCode(removedPrefix);

        }


        private byte[] RemovePrefixReturnCode(byte[] response)
        {
            // Only one CRLF is removed at each end, so in a reply starting with two, matching sees
            // the second CR first.
            if (response.ToStringPrefix(ReturnCode.Length) != ReturnCode)
                return response;
            return response.Skip(ReturnCode.Length).ToArray();
        }


        private byte[] RemoveSuffixReturnCode(byte[] response)
        {
            if (response.ToStringSuffix(ReturnCode.Length) != ReturnCode)
                return response;
            return response.SkipLast(ReturnCode.Length).ToArray();
        }


        private IEnumerable<ATCommandResultType> EnumrateATCommandResultType()
        {
            // Enum.GetValues returns the values sorted by numeric value, which here equals
            // declaration order because no member sets a value.
            foreach (var type in Enum.GetValues(typeof(ATCommandResultType)))
                yield return (ATCommandResultType)type;
        }
    }
}
