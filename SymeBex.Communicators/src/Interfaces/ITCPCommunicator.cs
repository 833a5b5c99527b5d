/*
 * TCP communicator contract: a connectable network communicator that can open directly to a given
 * address and port.
 */
namespace SymeBex.Communicators.Interfaces
{
    using SymeBex.Messaging.Interfaces;

    public interface ITCPCommunicator : IEthernetCommuncator, ICommunicator, ICommunicateSync, ICommunicateAsync, ISendAsync, IReceive, IAddressable, INotifier, INotifiable, IConnectable
    {
        bool Connect(string address, int port);
    }
}
