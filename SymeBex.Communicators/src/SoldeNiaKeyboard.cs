/*
 * Turns key presses in a WPF window into text commands. The constructor hooks the window's
 * PreviewKeyDown, and each press looks up the key's name in a shortcuts document loaded from
 * "Shortcuts.xml", caching any non-empty command. The command is wrapped in Prepend and Append and
 * passed to Send. Send writes nothing itself; it only raises DataSent with the class name and the
 * text, so a subscriber must forward it elsewhere. Presses are ignored while a TextBox has focus.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using SymeBex;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Settings;

namespace SymeBex.Communicators
{
    public sealed class SoldeNiaKeyboard : ISend
    {
        private SubCXDoc shortcuts;
        /// <summary>
        /// Caches key-to-command lookups. Only non-empty results are stored, so a key with no
        /// shortcut is looked up in the document again on every press.
        /// </summary>
        private Dictionary<Key, string> keyCommands = new Dictionary<Key, string>();
        private string append = "";
        private string prepend = "";
        private bool isSending = false;
        
        public SoldeNiaKeyboard(Window window)
        {
            shortcuts = new SubCXDoc("Shortcuts.xml", false);
            window.PreviewKeyDown += Window_PreviewKeyDown;
        }

        public event System.EventHandler<SendingEventArgs> IsSendingChanged;

        public event System.EventHandler<DataSentEventArgs> DataSent;

        public event System.EventHandler<ProgressChangedEventArgs> SendingProgressChanged;

        public bool IsSending
        {
            get { return isSending; }
            private set
            {
                if (isSending != value)
                {
                    isSending = value;
                    if (IsSendingChanged != null) IsSendingChanged(this, 
                                new SendingEventArgs(SendingEventArgs.SendingTypes.Async, isSending));
                }
            }
        }

        public string Append
        {
            get { return append; }
            set { append = value; }
        }

        public string Prepend
        {
            get { return prepend; }
            set { prepend = value; }
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Lets ordinary typing reach a focused TextBox instead of being turned into a command.
            if (System.Windows.Input.FocusManager.GetFocusedElement(sender as DependencyObject) as TextBox != null) return;
            
            string data = "";

            if (!keyCommands.ContainsKey(e.Key))
            {
                data = shortcuts.Load<string>(e.Key.ToString(), true);
                // An empty result means the key has no shortcut; returning before e.Handled leaves
                // the key to normal WPF handling.
                if (data != "") keyCommands.Add(e.Key, data);
                else { return; }
            }
            
            e.Handled = true;

            // For example, with Prepend "#", a stored command "GO" and Append "\n", the text sent
            // is "#GO\n".
            Send(Prepend + keyCommands[e.Key] + Append);
        }

        public bool Send(string data)
        {
            // The source name passed is the runtime type name, "SoldeNiaKeyboard". The method
            // reports success unconditionally, whether or not anyone handles DataSent.
            if (DataSent != null) DataSent(this, new DataSentEventArgs(this.GetType().Name, data));
            return true;
        }

    }
}
