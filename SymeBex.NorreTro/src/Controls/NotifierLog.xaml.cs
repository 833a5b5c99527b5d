/*
 * Shows a scrolling text log fed by an INotifier. Assigning Notifier moves the Notify subscription
 * from the old notifier to the new one, and each message goes through UpdateLog. UpdateLog runs on
 * the UI thread and can convert the text to hex. It appends the text to a StringBuilder, trims the
 * oldest characters beyond MaximumLength and copies the whole buffer into TextLog.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Helpers;

namespace SymeBex.NorreTro.Controls
{
    public partial class NotifierLog : UserControl
    {
        /// <summary>
        /// Counted in characters of the buffer, including the line breaks that AppendLine adds.
        /// </summary>
        public static readonly DependencyProperty MaximumLengthProperty = DependencyProperty.Register
        (
            "MaximumLength",
            typeof(int),
            typeof(NotifierLog),
            new PropertyMetadata(5000)
        );

        public static readonly DependencyProperty NotifierProperty = DependencyProperty.Register
        (
            "Notifier",
            typeof(INotifier),
            typeof(NotifierLog),
            new PropertyMetadata(OnNotifierChanged)
        );

        public static readonly DependencyProperty ShowOptionsProperty = DependencyProperty.Register
        (
            "ShowOptions",
            typeof(bool),
            typeof(NotifierLog),
            new PropertyMetadata(true)
        ); 
        
        public static readonly DependencyProperty ToHexProperty = DependencyProperty.Register
        (
            "ToHex",
            typeof(bool),
            typeof(NotifierLog),
            new PropertyMetadata(false)
        );

        /// <summary>
        /// Holds the full log text; TextLog.Text is replaced with a copy of it after every append
        /// or clear.
        /// </summary>
        private readonly StringBuilder stringBuilder;

        public int MaximumLength
        {
            get { return (int)GetValue(MaximumLengthProperty); }
            set { SetValue(MaximumLengthProperty, value); }
        }

        public INotifier Notifier
        {
            get { return (INotifier)GetValue(NotifierProperty); }
            set { SetValue(NotifierProperty, value); }
        }

        public bool ToHex
        {
            get { return (bool)GetValue(ToHexProperty); }
            set { SetValue(ToHexProperty, value); }
        }

        public NotifierLog()
        {
            InitializeComponent();

            ScrollLog.ScrollToBottom();
            stringBuilder = new StringBuilder();
        }

        public void UpdateLog(string message)
        {
            // Invoke blocks the caller until the UI thread has run the update; with no current
            // Application, nothing is logged.
            Application.Current?.Dispatcher?.Invoke(() =>
            {
                try
                {
                    // In hex mode the text is converted as it is, trailing line breaks included;
                    // otherwise those breaks are stripped so that AppendLine adds exactly one.
                    message = ToHex
                        ? new Converters.StringConverters().StringToHex(message)
                        : message.TrimEnd(new [] { '\n', '\r' });

                    stringBuilder.AppendLine(message);

                    // trim to MaximumLength
                    var lengthError = stringBuilder.Length - MaximumLength;
                    // Example: with MaximumLength 5000 and a buffer of 5030 characters, the first
                    // 30 are removed, which can cut the oldest line partway through.
                    if (lengthError > 0)
                    {
                        stringBuilder.Remove(0, lengthError);
                    }

                    TextLog.Text = stringBuilder.ToString();

                    // Auto-scroll is skipped while the pointer is over the log or the log has
                    // focus, so someone reading older lines stays where they are.
                    if (!IsMouseOver && !IsFocused)
                    {
                        ScrollLog.ScrollToBottom();
                    }
                }
                catch { }
            });
        }

        private static void OnNotifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not NotifierLog log)
                return;

            // Unsubscribing the old notifier stops a replaced notifier from still writing into
            // this log.
            if (e.OldValue != null)
                (e.OldValue as INotifier).Notify -= log.NotifierLog_Notify;

            if (e.NewValue != null)
                (e.NewValue as INotifier).Notify += log.NotifierLog_Notify;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            stringBuilder.Clear();
            TextLog.Text = string.Empty;
            ScrollLog.ScrollToBottom();
        }

        private void NotifierLog_Notify(object sender, NotifyEventArgs e)
        {
            UpdateLog(e.Message);
        }
    }
}
