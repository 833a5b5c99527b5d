using System;

using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Interfaces
{
    /// <summary>
    /// Channel that can be opened and closed and reports changes in its connection state.
    /// </summary>
    public interface IConnectable
    {
        //When connected, use messager to notify what port we are connected to
        event EventHandler<BoolChangedEventArgs> ConnectionChanged;
        bool IsConnected { get; }
        bool Connect();
        void Disconnect();

    }
}
