namespace SymeBex.Messaging.Interfaces
{
    using SymeBex.Messaging.Models;
    using System;

    /// <summary>
    /// SymeBex.Messaging.Interface.INotifier
    /// </summary>
    public interface INotifier
    {
        /// <summary>
        /// Occurs when notifying an INotifiable
        /// </summary>
        event EventHandler<NotifyEventArgs> Notify;
    }
}
