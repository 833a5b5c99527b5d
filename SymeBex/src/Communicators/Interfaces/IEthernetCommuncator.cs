/*
 * Adds to ICommunicator a settable int port that has a change event.
 */
using System;
using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Interfaces
{
    public interface IEthernetCommuncator : ICommunicator
    {
        event EventHandler<IntChangedEventArgs> PortChanged;
        int Port { get; set; }
    }
}
