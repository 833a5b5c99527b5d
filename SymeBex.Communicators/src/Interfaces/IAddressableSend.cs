/*
 * Extends sending with address-targeted sends, adding and removing addresses, and a DataSentTo
 * event reporting them.
 */
using SymeBex.Communicators.EventArgsLib;
using System;

namespace SymeBex.Communicators.Interfaces
{
	public interface IAddressableSend : ISend
	{
		event EventHandler<DataSentToEventArgs> DataSentTo;

		void AddAddress		(string[] addressArgs);
		void RemoveAddress	(string[] addressArgs);

		void SendTo			(string data, string[] addressArgs);
	}
}
