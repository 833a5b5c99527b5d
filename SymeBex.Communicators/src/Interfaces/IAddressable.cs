/*
 * Contract pairing a settable string address with an AddressChanged event for observers.
 */
using SymeBex.Communicators.EventArgsLib;
using System;

namespace SymeBex.Communicators.Interfaces
{
	public interface IAddressable
	{
		event EventHandler<StringChangedEventArgs> AddressChanged;

		string Address { get; set; }
	}
}
