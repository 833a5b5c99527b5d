namespace SymeBex.Messaging.Interfaces
{
    using SymeBex.Messaging.Models;

    /// <summary>
    /// SymeBex.Messaging.Interface.INotifiable
    /// </summary>
    public interface INotifiable
    {
        /// <summary>
        /// Displays a string message to the INotifiable
        /// </summary>
        /// <param name="message"></param>
        void Notified(string message);

        /// <summary>
        /// Displays an object message to the INotifiable
        /// </summary>
        /// <param name="data"></param>
        void Notified(object data);

        /// <summary>
        /// Displays a NotifyEventArgs message to the INotifiable
        /// </summary>
        /// <param name="e"></param>
        void Notified(NotifyEventArgs e);
    }
}
