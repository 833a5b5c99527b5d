/*
 * Turns key presses in a window into text commands. A key-down preview looks up the pressed key's
 * name in a shortcut document and caches any non-empty command for that key. It then wraps the
 * command in Prepend and Append and passes it to Send, which only raises DataSent.
 */
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.Communicators
{
    public sealed class SoldeNiaKeyboard : ISend
    {
        private string append = "";
        private string prepend = "";
        /// <summary>
        /// Holds only keys whose lookup gave a non-empty command. Keys with no command are not
        /// stored, so they are looked up again on every press.
        /// </summary>
        private Dictionary<Key, string> keyCommands = new Dictionary<Key, string>();
        SubCXDoc shortcuts;

        public SoldeNiaKeyboard(Window window)
        {
            this.shortcuts = new SubCXDoc("Shortcuts.xml", false);
            window.PreviewKeyDown += Window_PreviewKeyDown;
        }

        private bool isSending = false;
        public event EventHandler<SendingEventArgs> IsSendingChanged;
        public event EventHandler<DataSentEventArgs> DataSent;
        public event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;

        public bool IsSending
        {
            get { return isSending; }
            private set
            {
                if (this.isSending != value)
                {
                    isSending = value;
                    if (IsSendingChanged != null)
                        this.IsSendingChanged(this, new SendingEventArgs(SendingEventArgs.SendingTypes.Async, this.isSending));
                }
            }
        }

        public string Append
        {
            get
            {
                return append;
            }
            set
            {
                this.append = value;
            }
        }

        public string Prepend
        {
            get
            {
                return prepend;
            }
            set
            {
                this.prepend = value;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are ignored while a TextBox has focus, so typing text does not fire
            // commands.
            if (FocusManager.GetFocusedElement(sender as Window) is TextBox)
                return;
            string startData = "";
            if (!keyCommands.ContainsKey(e.Key))
            {
                startData = shortcuts.Load<string>(e.Key.ToString(), true);
                if (startData != "")
                    keyCommands.Add(e.Key, startData);
                else
                    return;
            }
            // Marking the event handled keeps a key that has a command from reaching other
            // controls. For example, with Prepend "<", command "UP" and Append ">", the text
            // "<UP>" is sent.
            e.Handled = true;
            Send(Prepend + keyCommands[e.Key] + Append);
        }

        /// <summary>
        /// Sends nothing itself: it reports the data with this class's name as the address and
        /// always returns true.
        /// </summary>
        public bool Send(string data)
        {
            if (this.DataSent != null)
                DataSent(this, new DataSentEventArgs(this.GetType().Name, data));
            return true;
        }
    }
}
