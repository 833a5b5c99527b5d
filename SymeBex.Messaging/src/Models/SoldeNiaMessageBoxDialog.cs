namespace SymeBex.Messaging.Models
{
    using SymeBex.Messaging.Interfaces;
    using System;
    using System.Windows;

    /// <summary>
    /// SymeBex.Messaging.Models.SoldeNiaMessageBoxDialog
    /// </summary>
    public class SoldeNiaMessageBoxDialog : IDialogService
    {
        /// <summary>
        /// Writes only an empty line to the console.
        /// </summary>
        public SoldeNiaMessageBoxDialog()
        {
            Console.WriteLine();
        }

        /// <summary>
        /// The default title is "SoldeNia" and the default buttons are OK only. MessageBox.Show
        /// blocks until the user closes it.
        /// </summary>
        public MessageBoxResult Show(string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, title, buttons);
        }

        /// <summary>
        /// A notification is shown as a message box with its message.
        /// </summary>
        public void Notified(string message)
        {
            Show(message);
        }

        public void Notified(object data)
        {
            Show(data.ToString());
        }

        /// <summary>
        /// MessageIOC calls this after the message or data form of the same notice, which
        /// shows it, so nothing is shown again here.
        /// </summary>
        public void Notified(NotifyEventArgs e)
        {
        }
    }
}
