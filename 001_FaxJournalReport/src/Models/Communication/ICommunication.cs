/*
 * Transport that sends one command string and returns the device's raw reply bytes.
 */
using System;

namespace FaxJournalReport.Models.Communication
{
    public interface ICommunication : IDisposable
    {
        byte[] SendCommand(string commandString);
    }
}
