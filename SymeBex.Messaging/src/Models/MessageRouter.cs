namespace SymeBex.Messaging.Models
{
    using SymeBex.Messaging.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Message Router. Keeps track of INotifiers and sends MessageIOC NotifyEventArgs when one occurs
    /// </summary>
    public class MessageRouter
    {
        /// <summary>
        /// Single shared router built lazily on first use of Instance.
        /// </summary>
        private static readonly Lazy<MessageRouter> instance = new Lazy<MessageRouter>(() => new MessageRouter());
        private IList<INotifier> notifiers = new List<INotifier>();

        private MessageRouter()
        { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static MessageRouter Instance => instance.Value;

        /// <summary>
        /// Adds the specified notifier.
        /// </summary>
        /// <param name="notifier">The notifier.</param>
        public void Add(INotifier notifier)
        {
            // The console line shows the notifier's ToString result.
            Console.WriteLine("Adding notifier {0}", notifier);
            notifiers.Add(notifier);
            // The router forwards every Notify event from this notifier to MessageIOC, which does
            // the per-type routing.
            notifier.Notify += new EventHandler<NotifyEventArgs>(Notifier_Notify);
        }

        /// <summary>
        /// Removes the specified notifier.
        /// </summary>
        /// <param name="notifier">The notifier.</param>
        public void Remove(INotifier notifier)
        {
            // Removing a new delegate of the same method on the same instance detaches the handler
            // added in Add.
            notifier.Notify -= new EventHandler<NotifyEventArgs>(Notifier_Notify);
            notifiers.Remove(notifier);
        }

        /// <summary>
        /// Notifies the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyEventArgs"/> instance containing the event data.</param>
        private void Notifier_Notify(object sender, NotifyEventArgs e)
        {
            MessageIOC.Instance.Notify(e);
        }
    }
}
