/*
 * Receiving side of notification: accepts a string, any object, or full NotifyEventArgs.
 */
using SymeBex.Messaging.Models;

namespace SymeBex.Messaging.Interfaces
{
    public interface INotifiable
    {
        void Notified(string message);
        void Notified(object data);
        void Notified(NotifyEventArgs e);
    }
}
