namespace SymeBex.Messaging.Interfaces
{
    using SymeBex.Messaging.Models;
    using System;

    /// <summary>
    /// A default notifier to use when no INotifiers are loaded
    /// </summary>
    public class DefaultNotifier : INotifier
    {
        public event EventHandler<NotifyEventArgs> Notify;

        public void OnNotify(string message, MessageTypes messageType)
        {
            // Only raises when at least one handler is attached, so with no subscribers the call
            // does nothing.
            if (Notify != null)
            {
                Notify(this, new NotifyEventArgs(message, messageType));
            }
        }
    }
}
