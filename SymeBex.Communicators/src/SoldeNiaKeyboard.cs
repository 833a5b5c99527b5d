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
        private SubCXDoc s;
        private Dictionary<Key, string> kc = new Dictionary<Key, string>();
        private string append = "";
        private string prepend = "";
        private bool isSending = false;
        
        public SoldeNiaKeyboard(Window window)
        {
            s = new SubCXDoc("Shortcuts.xml", false);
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
            if (System.Windows.Input.FocusManager.GetFocusedElement(sender as DependencyObject) as TextBox != null) return;
            
            string data = "";

            if (!kc.ContainsKey(e.Key))
            {
                data = s.Load<string>(e.Key.ToString(), true);
                if (data != "") kc.Add(e.Key, data);
                else { return; }
            }
            
            e.Handled = true;

            Send(Prepend + kc[e.Key] + Append);
        }

        public bool Send(string data)
        {
            if (DataSent != null) DataSent(this, new DataSentEventArgs(this.GetType().Name, data));
            return true;
        }

    }
}
