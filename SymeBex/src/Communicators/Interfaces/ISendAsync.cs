using System;
using System.Collections.Generic;
using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Interfaces
{
    /// <summary>
    /// Sends without blocking, including the (command, wait) lists that SoldeNiaDevice produces.
    /// </summary>
    public interface ISendAsync : ISend
    {
        void SendAsync(string data);
        void SendAsync(string data, int waitTime);
        void SendAsync(Tuple<string, int> data);
        void SendAsync(ICollection<Tuple<string, int>> data);
    }
}
