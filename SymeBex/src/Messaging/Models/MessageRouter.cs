using System;
using System.Collections.Generic;
using SymeBex.Messaging.Interfaces;

namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// Registers Notifiers and forwards all Messages to the IOC
    /// </summary>
    public class MessageRouter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageRouter"/> class.
        /// </summary>
        private MessageRouter()
        {
        }

        /// <summary>
        /// Lazy creates the single router once, with thread-safe initialisation.
        /// </summary>
        private static readonly Lazy<MessageRouter> instance = new Lazy<MessageRouter>(() => new MessageRouter());
        private IList<INotifier> notifiers = new List<INotifier>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MessageRouter Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Adds new notifier.
        /// </summary>
        /// <param name="notifier">The notifier.</param>
        public void Add(INotifier notifier)
        {
			// Each added notifier is written to the console using its ToString.
			Console.WriteLine("Adding notifier {0}", notifier);
            notifiers.Add(notifier);
            // There is no duplicate check, so adding a notifier twice forwards each of its
            // messages twice.
            notifier.Notify += new EventHandler<NotifyEventArgs>(Notifier_Notify);
        }

        /// <summary>
        /// Removes the specified notifier.
        /// </summary>
        /// <param name="notifier">The notifier.</param>
        public void Remove(INotifier notifier)
        {
            // Removing a notifier that was never added has no effect, since neither the
            // unsubscribe nor List.Remove fails.
            notifier.Notify -= Notifier_Notify;
            notifiers.Remove(notifier);
        }

        private void Notifier_Notify(object sender, NotifyEventArgs e)
        {
            // The sender is dropped, and only the args reach the container.
            MessageIOC.Instance.Notify(e);
        }
    }
}
