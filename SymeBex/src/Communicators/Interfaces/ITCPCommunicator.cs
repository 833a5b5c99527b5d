/*
 * Ethernet communicator that can also connect when given an address string and port.
 */
namespace SymeBex.Communicators.Interfaces
{
    public interface ITCPCommunicator : IEthernetCommuncator, IConnectable
    {
        bool Connect(string address, int port);
    }
}
