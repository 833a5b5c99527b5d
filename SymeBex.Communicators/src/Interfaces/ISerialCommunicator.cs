/*
 * Serial-port communicator contract that is connectable, opens by port name and baud rate, and
 * exposes the baud rate as a settable property.
 */
namespace SymeBex.Communicators.Interfaces
{
    using SymeBex.Communicators;
    using SymeBex.Messaging.Interfaces;

    public interface ISerialCommunicator : IConnectable, ICommunicator, ICommunicateSync, ICommunicateAsync, ISendAsync, IReceive, IAddressable, INotifier, INotifiable
    {
        bool Connect(string comPort, int baudRate);

        int BaudRate { get; set; }
    }
}
