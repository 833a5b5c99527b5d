/*
 * Contract for a link that connects and disconnects, exposes its state and raises
 * ConnectionChanged; Connect returns success.
 */
namespace SymeBex.Communicators.Interfaces
{
	using SymeBex.Communicators.EventArgsLib;
	using System;

	public interface IConnectable
	{
		event EventHandler<BoolChangedEventArgs> ConnectionChanged;

		bool IsConnected { get; }

		bool	 Connect 		();
		void	Disconnect	();
	}
}
