/*
 * Serial contract that adds a connect call taking a COM port and baud rate, and a settable
 * BaudRate.
 */
using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Interfaces
{
    public interface ISerialCommunicator : IConnectable, ICommunicator
    {
        bool Connect(string comPort, int baudRate);
        int BaudRate { get; set; }
    }
}
