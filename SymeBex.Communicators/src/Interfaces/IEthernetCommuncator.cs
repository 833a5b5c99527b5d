/*
 * Adds a settable integer port and a PortChanged event to the general communicator contract, for
 * network-based communicators.
 */
using SymeBex.Communicators.EventArgsLib;
using System;
using SymeBex.Messaging.Interfaces;

namespace SymeBex.Communicators.Interfaces
{
	public interface IEthernetCommuncator : ICommunicator, ICommunicateSync, ICommunicateAsync, ISendAsync, IReceive, IAddressable, INotifier, INotifiable
	{
		event EventHandler<IntChangedEventArgs>	PortChanged;

		int Port { get; set; }
	}
}
