/*
 * Turns a caught exception into a user-facing message in two steps. A constructor picks an
 * ErrorMessageType from the exception's type and details, and GetErrorMessage maps that type to a
 * resource string, or to the exception's own Message for OSDefaultMessage. C# chooses the
 * constructor by the argument's compile-time type, so a CommunicationException held in an
 * Exception variable takes the generic constructor.
 */
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Communication;
using System;
using System.Net.Sockets;
using FaxJournalReport.Properties;
namespace FaxJournalReport.Models.Error
{
    public class ErrorMessageManager
    {
        public ErrorMessageType Type { get; }
        public Exception Exception { get; }

        public ErrorMessageManager(CommunicationException e)
        {
            this.Exception = e;
            // Every communication failure, NG_401 included, is reported as a timeout on its
            // interface: LAN gives TimeOut_LAN and USB gives TimeOut_USB.
            this.Type = e.Interface == CommunicationException.CommunicationType.LAN ? ErrorMessageType.TimeOut_LAN : ErrorMessageType.TimeOut_USB;
        }

        public ErrorMessageManager(ATCommandException e)
        {
            this.Exception = e;

            switch (e.ErrorType)
            {
                case ATCommandResultType.UsingMachineErrorCodeType:
                    this.Type = ErrorMessageType.UsingMachineErrorCodeType; break;
                case ATCommandResultType.UnknwonMachineErrorCodeType:
                    this.Type = ErrorMessageType.UnknwonMachineErrorCodeType; break;
                case ATCommandResultType.SecureFunctionLockErrorCodeType:
                    this.Type = ErrorMessageType.SecureFunctionLockErrorCodeType; break;
                case ATCommandResultType.SettingLockErrorCodeType:
                    this.Type = ErrorMessageType.SettingLockErrorCodeType; break;
                // Any result type without its own case, OK among them, falls back to
                // UnknownErrorCodeType.
                default:
                    this.Type = ErrorMessageType.UnknownErrorCodeType; break;
            }

        }

        public ErrorMessageManager(SocketException e)
        {
            this.Exception = e;
            // Socket failures, such as a refused connection while NetworkCommunication is being
            // built, show the LAN timeout text.
            this.Type = ErrorMessageType.TimeOut_LAN;
        }

        public ErrorMessageManager(Exception e, bool useOSErrorMessage=false)
        {
            this.Exception = e;
            // Only with this flag does the raw exception text reach the user; without it, the
            // generic abnormality text is shown.
            if (useOSErrorMessage)
            {
                this.Type = ErrorMessageType.OSDefaultMessage;
            }
            else
            {
                this.Type = ErrorMessageType.UnknownErrorCodeType;

            }
        }

        public string GetErrorMessage()
        {
            switch(this.Type)
            {
                case ErrorMessageType.UsingMachineErrorCodeType:
                    return Resources.Error_UsingDevice;
                // Unknown machine errors, unknown error codes and any type without its own case
                // all share the Error_Abnormality text.
                case ErrorMessageType.UnknwonMachineErrorCodeType:
                    return Resources.Error_Abnormality;
                case ErrorMessageType.SecureFunctionLockErrorCodeType:
                    return Resources.Error_SecureFunctionLockON;
                case ErrorMessageType.SettingLockErrorCodeType:
                    return Resources.Error_SettingLockON;
                case ErrorMessageType.TimeOut_LAN:
                    return Resources.Error_TimeOut_LAN;
                case ErrorMessageType.TimeOut_USB:
                    return Resources.Error_TimeOut_USB;
                case ErrorMessageType.NotSupportDevice:
                    return Resources.Error_NotSupportDevice;
                case ErrorMessageType.UnknownErrorCodeType:
                    return Resources.Error_Abnormality;
                case ErrorMessageType.OSDefaultMessage:
                    return this.Exception.Message;
                default:
                    return Resources.Error_Abnormality;
            }
        }

    }
}
