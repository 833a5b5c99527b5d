/*
 * One event that hands incoming data to subscribers as DataReceivedEventArgs.
 */
using System;
using SymeBex.Communicators.EventArgsLib;

using System.IO.Ports;

namespace SymeBex.Communicators.Interfaces
{
    public interface IReceive
    {
        event EventHandler<DataReceivedEventArgs> DataReceived;
    }
}
