/*
 * Contract for anything that raises DataReceived when incoming data arrives.
 */
namespace SymeBex.Communicators.Interfaces
{
    using SymeBex.Communicators.EventArgsLib;
    using System;

    public interface IReceive
    {
        event EventHandler<DataReceivedEventArgs> DataReceived;
    }
}
