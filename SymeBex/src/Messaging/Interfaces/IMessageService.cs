/*
 * Internal contract: a general message event plus information, warning and critical events, each
 * carrying MessageEventArgs.
 */
using System;
using SymeBex.Messaging.Models;

namespace SymeBex.Messaging.Interfaces
{
    interface IMessageService
    {
        event EventHandler<MessageEventArgs> MessageReceived;
        event EventHandler<MessageEventArgs> InformationReceived;
        event EventHandler<MessageEventArgs> WarningReceived;
        event EventHandler<MessageEventArgs> CriticalReceived;
    }
}
