/*
 * A text box that sends its text through the bound communicator when Return is pressed. The text
 * is converted with ToLiteral, reported through Send, then passed to SendAsync. The communicator's
 * Prepend is emptied for the duration and restored afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SymeBex.Communicators.Interfaces;
using SymeBex.Helpers;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for CommSender.xaml
    /// </summary>
    public partial class CommSender : TextBox
    {
        public static readonly DependencyProperty CommunicatorProperty;

        #region Public Fields

        public event EventHandler<string> Send;

        /// <summary>
        /// Serializes the send sequence, so each key press swaps and restores Prepend before
        /// another can start.
        /// </summary>
        private readonly object sync = new object();

        #endregion Public Fields

        #region Public Constructors

        static CommSender()
        {
            CommunicatorProperty = DependencyProperty.Register(nameof(Communicator), typeof(ICommunicator), typeof(CommSender));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommSender), new FrameworkPropertyMetadata(typeof(CommSender)));
        }

        public CommSender()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Properties


        public ICommunicator Communicator
        {
            get => (ICommunicator)GetValue(CommunicatorProperty);
            set => SetValue(CommunicatorProperty, value);
        }

        #endregion Public Properties

        #region Private Methods

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A held-down Return (IsRepeat) sends nothing, and the key is ignored when no
            // communicator is set.
            if (e.Key != Key.Return || e.IsRepeat || Communicator == null)
                return;

            lock (sync)
            {
                Sender.IsEnabled = false;
                string prepend = Communicator.Prepend;
                string text = Text.ToLiteral();
                // Prepend is empty while Send handlers run and while SendAsync is called, then set
                // back. Text itself is left unchanged.
                Communicator.Prepend = string.Empty;
                Send?.Invoke(this, text);
                Communicator?.SendAsync(text);
                Communicator.Prepend = prepend;
                Sender.IsEnabled = true;
                Sender.Focus();
            }
        }

        #endregion Private Methods
    }
}
