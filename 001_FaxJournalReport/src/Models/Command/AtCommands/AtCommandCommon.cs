/*
 * Base for commands that send one fixed AT command string over an ICommunication and turn the
 * reply into an AtCommandResponse. A subclass passes its command text and an optional encoding to
 * the constructor, then calls SendCommand or SendCommandRequireRawString from its own query
 * method. Both store the raw bytes in RawResponse, so the subclass can attach them to an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands
{
    public abstract class AtCommandCommon
    {
        public AtCommandCommon(ICommunication communication, string atCommand, Encoding encode)
        {
            Communication = communication;
            AtCommand = atCommand;
            // A null encoding falls back to ASCII, and it is used only to decode the text after
            // the result word.
            Encode = encode ?? Encoding.ASCII;
        }


        public AtCommandCommon(ICommunication communication, string atCommand)
            : this(communication, atCommand, null)
        {
        }

        protected AtCommandResponse SendCommand()
        {
            // Only an OK reply is accepted here, so NODATA or any error word throws.
            return SendCommand(new List<ATCommandResultType>() { ATCommandResultType.OK });
        }


        protected AtCommandResponse SendCommand(List<ATCommandResultType> requireResponseTypes)
        {
            // RawResponse is set before parsing, so it still holds the device reply when the check
            // below throws.
            RawResponse = Communication.SendCommand(AtCommand + "\r\n");
            var responseParser = new AtCommandResponseParser();
            var command = responseParser.Parse(RawResponse, Encode);

            if (!requireResponseTypes.Contains(command.Type))
            {
                throw new ATCommandException(command.Type, RawResponse);
            }

            return command;
        }


        protected string SendCommandRequireRawString()
        {
            RawResponse = Communication.SendCommand(AtCommand + "\r\n");
            // Replace drops every CRLF pair, including any inside the reply, and no result word is
            // checked or removed.
            return RawResponse.ToStringEx().Replace("\r\n", "");
        }




        protected byte[] RawResponse { get; private set; }
        private ICommunication Communication { get; }
        private string AtCommand { get; }

        private Encoding Encode { get; }
    }
}
