/*
 * Tests three things: the AT command response parser, the query commands, and the error messages
 * built from their failures. FixedReply ignores the command it is given and returns the same ASCII
 * bytes every time, so each query sees one chosen reply. Parse gives raw reply text to the parser
 * without any communication object. MessageFor runs a title query that must fail and passes the
 * resulting exception to ErrorMessageManager, which turns it into the text the user sees.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Error;
using Xunit;

namespace FaxJournalReport.Tests
{
    public class AtCommandTests
    {
        /// <summary>
        /// Answers every command with one fixed reply.
        /// </summary>
        private class FixedReply : ICommunication
        {
            private readonly string _Reply;

            public FixedReply(string reply)
            {
                _Reply = reply;
            }

            public byte[] SendCommand(string commandString) => Encoding.ASCII.GetBytes(_Reply);

            public void Dispose()
            {
            }
        }

        private static AtCommandResponse Parse(string reply) => new AtCommandResponseParser().Parse(Encoding.ASCII.GetBytes(reply));

        [Fact]
        public void OneLineBreakIsStrippedAtEachEnd()
        {
            // Only one line break is taken from each end. The reply then reads OK, a line break,
            // Title and a line break. Once OK is recognized as the result, it is dropped, and the
            // rest is kept as "\r\nTitle\r\n".
            var response = Parse("\r\nOK\r\nTitle\r\n\r\n");
            Assert.Equal(ATCommandResultType.OK, response.Type);
            Assert.Equal("\r\nTitle\r\n", response.ResponseString);
        }

        [Fact]
        public void NumberedErrorsAreMatchedBeforePlainError()
        {
            // Each numbered reply also starts with ERROR, so it would come out as ETC_ErrorType if
            // the plain match were tried first. Only a reply of ERROR alone falls through to
            // ETC_ErrorType.
            Assert.Equal(ATCommandResultType.UsingMachineErrorCodeType, Parse("\r\nERROR1\r\n").Type);
            Assert.Equal(ATCommandResultType.UnknwonMachineErrorCodeType, Parse("\r\nERROR2\r\n").Type);
            Assert.Equal(ATCommandResultType.SecureFunctionLockErrorCodeType, Parse("\r\nERROR3\r\n").Type);
            Assert.Equal(ATCommandResultType.SettingLockErrorCodeType, Parse("\r\nERROR4\r\n").Type);
            Assert.Equal(ATCommandResultType.ETC_ErrorType, Parse("\r\nERROR\r\n").Type);
        }

        [Fact]
        public void UnknownReplyHasNoText()
        {
            // A reply that matches no known result gets UnknownErrorCodeType, and its text is not
            // kept as the response string.
            var response = Parse("\r\n+XYZ\r\n");
            Assert.Equal(ATCommandResultType.UnknownErrorCodeType, response.Type);
            Assert.Equal("", response.ResponseString);
        }

        private static string MessageFor(string reply)
        {
            // Every error reply passed here must make Query throw ATCommandException. Without
            // that, Assert.Throws fails before any message is built.
            var e = Assert.Throws<ATCommandException>(() => new FaxJournalTitleCommand(new FixedReply(reply), Encoding.ASCII).Query());
            return new ErrorMessageManager(e).GetErrorMessage();
        }

        [Fact]
        public void EachFailureGetsItsOwnMessage()
        {
            Assert.Equal("装置が使用中です。すべての処理が完了した後に再度お試しください。", MessageFor("\r\nERROR1\r\n"));
            Assert.Equal("スタートアップロックがONのため処理ができません。\n装置の設定を確認してください。", MessageFor("\r\nERROR3\r\n"));
            Assert.Equal("設定ロックがONのため処理ができません。\n装置の設定を確認してください。", MessageFor("\r\nERROR4\r\n"));
            // NODATA has no message of its own. It gets the same generic message as an ordinary
            // exception does when the flag is not set.
            Assert.Equal("装置の情報取得に失敗しました。\n処理を終了します。", MessageFor("\r\nNODATA\r\n"));

            // A socket timeout and a USB CommunicationException open with the same first line.
            // Only the USB text is checked by prefix, since its remaining lines are specific to
            // USB.
            Assert.Equal("装置への接続に失敗しました。\n・Wi-Fi直接接続の場合は、装置とPCが通信可能な状態であるかを確認してください。",
                new ErrorMessageManager(new SocketException((int)SocketError.TimedOut)).GetErrorMessage());
            Assert.StartsWith("装置への接続に失敗しました。\n・USB接続の場合",
                new ErrorMessageManager(new CommunicationException(CommunicationException.ErrorType.ETC, CommunicationException.CommunicationType.USB)).GetErrorMessage());
            // With true as the second argument, the exception's own message is shown as it is.
            // Without it, the generic message is used instead.
            Assert.Equal("disk full", new ErrorMessageManager(new InvalidOperationException("disk full"), true).GetErrorMessage());
            Assert.Equal("装置の情報取得に失敗しました。\n処理を終了します。", new ErrorMessageManager(new InvalidOperationException("disk full")).GetErrorMessage());
        }

        [Fact]
        public void NotSetHeaderRepliesAreAccepted()
        {
            // The same NONAME reply is a valid result for the name query but an error for the time
            // query. Whether it is accepted therefore depends on the command, not on the parser
            // alone.
            var response = new FaxJournalNameCommand(new FixedReply("\r\nNONAME\r\n"), Encoding.ASCII).Query();
            Assert.Equal(ATCommandResultType.NoName, response.Type);
            Assert.Throws<ATCommandException>(() => new FaxJournalTimeCommand(new FixedReply("\r\nNONAME\r\n"), Encoding.ASCII).Query());
        }

        [Fact]
        public void SupportFunctionsAreReadFromTheRawList()
        {
            // Of the comma-separated entries, only ACTHIS maps to a function, and PCFAX is
            // skipped. Because ACTHISX gives an empty list, entries are matched whole and not by
            // substring. This command is built without an Encoding.
            Assert.Equal(new List<FaxJournalSupportFunctionCommand.SupportFunction> { FaxJournalSupportFunctionCommand.SupportFunction.ReportGetAndDelete },
                new FaxJournalSupportFunctionCommand(new FixedReply("\r\nPCFAX,ACTHIS\r\n")).Query());
            Assert.Empty(new FaxJournalSupportFunctionCommand(new FixedReply("\r\nACTHISX\r\n")).Query());
        }
    }
}
