/*
 * Bundles the send, receive, address and notification contracts into one communicator type with a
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
