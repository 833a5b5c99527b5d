using System;
using SymeBex.Messaging.Models;

namespace SymeBex.Messaging.Interfaces
{
    /// <summary>
    /// Default notifier, interesting for DesignTimeNotifier
    /// </summary>
    public class DefaultNotifier : INotifier
    {
        /// <summary>
        /// Occurs when [notify].
        /// </summary>
        public event EventHandler<NotifyEventArgs> Notify;

        /// <summary>
        /// Raises the notify event.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="messageType">Type of the message.</param>
        public void OnNotify(string message, MessageTypes messageType)
        {
            // An event with no subscribers is null, and invoking it would throw
            // NullReferenceException.
            if (Notify != null)
            {
                // This uses the string overload, so Data stays null and receivers get the message
                // text.
                Notify(this, new NotifyEventArgs(message, messageType));
            }
        }
    }
}
