/*
 * Result words that a device reply can start with, each tied to a StringValue text. The parser
 * tries them in declaration order and takes the first prefix match, so ERROR1 to ERROR4 must stay
 * ahead of ERROR. Otherwise a reply ERROR3 would match ERROR, leaving 3 as its text.
 */
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Models.Command.AtCommands.Parser
{
    public enum ATCommandResultType
    {
        [StringValue("OK")]
        OK,
        [StringValue("NODATA")]
        NoData,
        [StringValue("BREAK")]
        Break,
        [StringValue("NONAME")]
        NoName,
        [StringValue("NOFAX")]
        NoFax,
        [StringValue("NOTEL")]
        NoTEL,
        [StringValue("NOSER")]
        NoSerial,
        [StringValue("ERROR1")]
        UsingMachineErrorCodeType,
        [StringValue("ERROR2")]
        UnknwonMachineErrorCodeType,
        [StringValue("ERROR3")]
        SecureFunctionLockErrorCodeType,
        [StringValue("ERROR4")]
        SettingLockErrorCodeType,
        [StringValue("ERROR")]
        ETC_ErrorType,
        [StringValue("???????")]
        UnknownErrorCodeType,
    }
}
