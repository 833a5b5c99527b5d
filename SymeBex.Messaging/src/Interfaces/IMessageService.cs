/*
 * Declares an internal contract of four message events, each carrying a MessageEventArgs with text
 * and a MessageTypes value.
 */
using SymeBex.Messaging.Models;
using System;

namespace SymeBex.Messaging.Interfaces
{
    /// <summary>
    /// MessageService -- not in use
    /// </summary>
    internal interface IMessageService
    {
        event EventHandler<MessageEventArgs> MessageReceived;

        event EventHandler<MessageEventArgs> InformationReceived;

        event EventHandler<MessageEventArgs> WarningReceived;

        event EventHandler<MessageEventArgs> CriticalReceived;
    }
}
