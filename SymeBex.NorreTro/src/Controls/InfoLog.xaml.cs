/*
 * Shows a rolling log of messaging notifications. On construction it registers with the shared
 * MessageIOC registry for StatusInfo messages. Changing Messages moves that registration to the
 * new message types and empties the log. Notifications may arrive on any thread and are handed to
 * the UI thread before being added.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for InfoLog.xaml
    /// </summary>
    public partial class InfoLog : UserControl, INotifiable
    {
        public static readonly DependencyProperty MessagesProperty = DependencyProperty.Register("MessagesProperty", typeof(MessageTypes), typeof(InfoLog));
        /// <summary>
        /// Holds at most 50 entries, and the oldest is dropped first.
        /// </summary>
        private readonly ObservableCollection<string> statusUpdates = new ObservableCollection<string>();

        private readonly MessageTypes typesToLog = MessageTypes.StatusInfo;

        public InfoLog()
        {
            InitializeComponent();
            MessageIOC.Instance.Add(typesToLog, this);

        }
        public MessageTypes Messages
        {
            get => (MessageTypes)GetValue(MessagesProperty);
            set
            {
                if (Messages == value)
                    return;

                // Unregisters the old types before the new value is stored, because Messages still
                // returns the old value at this point. The log is cleared so entries from the old
                // types don't mix with the new ones.
                MessageIOC.Instance.Remove(Messages, this);
                statusUpdates.Clear();
                SetValue(MessagesProperty, value);
                MessageIOC.Instance.Add(value, this);
            }
        }

        public ObservableCollection<string> StatusUpdates => statusUpdates;

        public void ReceiveNotification(object sender, NotifyEventArgs e)
        {
            var trimmedEvent = e.Message;
            trimmedEvent = trimmedEvent.Trim();
            // The ObservableCollection is bound to the UI, so it is only changed on the dispatcher
            // thread.
            if (Dispatcher.CheckAccess())
            {
                statusUpdates.Add(trimmedEvent);
                if (statusUpdates.Count > 50)
                {
                    statusUpdates.RemoveAt(0);
                }

                return;
            }

            // Re-enters this method on the UI thread and blocks the caller until it finishes. The
            // second pass then takes the branch above.
            Dispatcher.Invoke(() => ReceiveNotification(sender, e));
        }


    }
}
