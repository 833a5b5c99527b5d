/*
 * Combines the sync, async, receive, address and notification contracts, and adds a read-only
 * status string.
 */
using SymeBex.Messaging.Interfaces;

namespace SymeBex.Communicators.Interfaces
{
    public interface ICommunicator : ICommunicateSync, ICommunicateAsync, ISendAsync, IReceive, IAddressable, INotifier, INotifiable
    {
        string Status { get; }
    }
}
