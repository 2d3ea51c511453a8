/*
 * Error kinds for user messages: USB and LAN timeouts, an unsupported device, the device error
 * kinds also named in ATCommandResultType, and an OS message.
 */
namespace FaxJournalReport.Models.Error
{
    public enum ErrorMessageType
    {
        TimeOut_USB,
        TimeOut_LAN,
        NotSupportDevice,
        UsingMachineErrorCodeType,
        UnknwonMachineErrorCodeType,
        SecureFunctionLockErrorCodeType,
        SettingLockErrorCodeType,
        UnknownErrorCodeType,
        OSDefaultMessage,
    }
}
