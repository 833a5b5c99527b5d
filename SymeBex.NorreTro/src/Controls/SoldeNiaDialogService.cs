/*
 * Shows SoldeNiaDialog windows on the dispatcher's thread and keeps a list of the texts now open,
 * so a message already on screen is not opened again. ShowWindow and ShowInputWindow add the text
 * before showing, and the handler on the static MessageClosed removes it when that window closes.
 * Notifications sent as a string or an object become modeless OK boxes through Show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SymeBex.Helpers;
using SymeBex.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

namespace SymeBex.NorreTro.Controls
{
    public class SoldeNiaDialogService : IDialogService, INotifiable
    {
        private readonly IDispatcher dispatcher;
        /// <summary>
        /// Keyed by message text, with the fixed key UserInput for the input dialog; a text already
        /// listed makes the call return Cancel without showing anything.
        /// </summary>
        private readonly List<string> messagesShown = new List<string>();

        public SoldeNiaDialogService(IDispatcher dispatcher)
        {
            SoldeNiaDialog.MessageClosed += (s, e) =>
            {
                // List.Remove drops only the first equal entry and does nothing when the closed
                // dialog's text was never added.
                messagesShown.Remove(e);
            };

            this.dispatcher = dispatcher;
        }

        public void Notified(string message)
        {
            Show(message);
        }

        public void Notified(object data)
        {
            // Shows the object's ToString text; a null data throws here.
            Show(data.ToString());
        }

        /// <summary>
        /// MessageIOC calls this after the message or data form of the same notice, which
        /// shows it, so nothing is shown again here.
        /// </summary>
        public void Notified(NotifyEventArgs e)
        {
        }

        /// <summary>
        /// A message box: a choice (any buttons but OK) waits for the user's answer, as callers
        /// such as a confirm read it.
        /// </summary>
        public MessageBoxResult Show(string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return ShowWindow(message, title, (int)buttons, buttons != MessageBoxButton.OK);
        }

        public MessageBoxResult Show(string message, string title, SoldeNiaMessageBoxButtons buttons)
        {
            // Always modeless, whatever the buttons.
            return ShowWindow(message, title, (int)buttons, false);
        }

        public MessageBoxResult ShowDialog(string message, string title, SoldeNiaMessageBoxButtons buttons)
        {
            return ShowWindow(message, title, (int)buttons, true);
        }

        public MessageBoxResult ShowDialog(string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return ShowWindow(message, title, (int)buttons, true);
        }

        /// <summary>
        /// ShowInputWindow runs inside Invoke, on the dispatcher thread; the text typed there is
        /// handed back afterwards.
        /// </summary>
        public MessageBoxResult ShowTextInputDialog(out string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK)
        {
            string inputText = string.Empty;
            // ShowInputWindow does its work when it is called inside the lambda, writing inputText
            // through the captured local, and returns a Func that the lambda calls at once for the
            // result.
            MessageBoxResult result = dispatcher.Invoke<MessageBoxResult>(() => ShowInputWindow(title, (int)buttons, out inputText)());
            message = inputText;
            return result;
        }

        private Func<MessageBoxResult> ShowInputWindow(string title, int buttons, out string inputText)
        {
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsInitialized)
            {
                if (!messagesShown.Contains("UserInput"))
                {
                    messagesShown.Add("UserInput");
                    var result = SoldeNiaDialog.ShowInputDialog(title, buttons, out inputText);
                    return () => result;
                }
            }

            // Reached when the main window is not ready or an input dialog is already open.
            inputText = string.Empty;
            return () => MessageBoxResult.Cancel;
        }

        /// <summary>
        /// The dialog flag picks modal or modeless display. The text stays in the list until its
        /// window raises MessageClosed, so a modeless box blocks repeats of its text for as long as
        /// it is open.
        /// </summary>
        private MessageBoxResult ShowWindow(string message, string title, int buttons, bool dialog)
        {
            return dispatcher.Invoke(() =>
            {
                if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsInitialized)
                {
                    if (!messagesShown.Contains(message))
                    {
                        messagesShown.Add(message);
                        if (dialog)
                        {
                            return SoldeNiaDialog.ShowDialog(message, title, buttons);
                        }
                        else
                        {
                            return SoldeNiaDialog.Show(message, title, buttons);
                        }
                    }
                }

                return MessageBoxResult.Cancel;
            });
        }
    }
}
