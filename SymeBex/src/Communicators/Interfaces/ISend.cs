/*
 * Send contract with a bool-returning Send and Prepend and Append strings, plus events for sending
 * state, finished sends and progress through ProgressChangedEventArgs.
 */
using System;
using System.ComponentModel;
using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Interfaces
{
    public interface ISend
    {
        event EventHandler<SendingEventArgs> IsSendingChanged;
        event EventHandler<DataSentEventArgs> DataSent;
        bool IsSending { get; }
        string Append { get; set; }
        string Prepend { get; set; }
        bool Send(string data);
        event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;
        
    }
}
