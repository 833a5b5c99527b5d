/*
 * A log view that receives notifications, formats each message as a coloured paragraph and keeps
 * the newest entry in view. It registers itself with MessageIOC for COMPLOG, and also for any type
 * assigned to Messages. Each notification is marshalled through the injected dispatcher before
 * UpdateLog runs. UpdateLog filters by WatchAddress, optionally converts the text to hex, adds a
 * serial-port prefix, colours the text by message type and appends it. A text-changed handler then
 * trims the oldest blocks down to MaximumBlocks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SymeBex.Communicators.Interfaces;
using SymeBex.Helpers;
using SymeBex.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Models;
using SymeBex.Settings.Interfaces;
using System.Collections.Generic;

namespace SymeBex.NorreTro.Controls
{
    public partial class CommunicationLog : UserControl, INotifiable
    {
        public CommunicationLog()
        {
            InitializeComponent();
            MessageIOC.Instance.Add(MessageTypes.COMPLOG, this);
            // Resolved once here; every notification runs through this dispatcher.
            dispatcher = SoldeNia.Core.Desktop.IOC.SimpleIoc.Default.GetInstance<IDispatcher>();
            ScrollLog.ScrollToBottom();
            Loaded += CommunicationLog_Loaded;
            RTextBox.TextChanged += RTextBox_TextChanged;
        }

        #region Public Fields

        public static readonly DependencyProperty AppendToLogProperty = DependencyProperty.Register(nameof(AppendToLog), typeof(bool), typeof(CommunicationLog), new PropertyMetadata(true));

        public static readonly DependencyProperty CommunicatorLogProperty = DependencyProperty.Register(nameof(CommunicatorLog), typeof(string), typeof(CommunicationLog), new PropertyMetadata($"Communication Log{Environment.NewLine}"));

        /// <summary>
        /// The default keeps 200 paragraphs; older ones are dropped as new ones arrive.
        /// </summary>
        public static readonly DependencyProperty MaximumBlocksProperty = DependencyProperty.Register(nameof(MaximumBlocks), typeof(int), typeof(CommunicationLog), new PropertyMetadata(200));

        public static readonly DependencyProperty MessagesProperty = DependencyProperty.Register(nameof(MessagesProperty), typeof(MessageTypes), typeof(CommunicationLog));

        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(nameof(Settings), typeof(ISettingsService), typeof(CommunicationLog));

        public static readonly DependencyProperty ShowOptionsProperty = DependencyProperty.Register(nameof(ShowOptions), typeof(bool), typeof(CommunicationLog), new PropertyMetadata(true));

        public static readonly DependencyProperty ToHexProperty = DependencyProperty.Register(nameof(ToHex), typeof(bool), typeof(CommunicationLog), new PropertyMetadata(false));

        /// <summary>
        /// When empty, messages from every sender are shown; otherwise only communicators whose
        /// Address text matches are shown.
        /// </summary>
        public static readonly DependencyProperty WatchAddressProperty = DependencyProperty.Register(nameof(WatchAddress), typeof(string), typeof(CommunicationLog), new PropertyMetadata(string.Empty));

        #endregion Public Fields

        #region Private Fields

        private IDispatcher dispatcher;

        #endregion Private Fields

        #region Public Properties

        public bool AppendToLog
        {
            get => (bool)GetValue(AppendToLogProperty);
            set => SetValue(AppendToLogProperty, value);
        }

        public string CommunicatorLog
        {
            get => (string)GetValue(CommunicatorLogProperty);
            set
            {
                SetValue(CommunicatorLogProperty, value);
            }
        }

        public int MaximumBlocks
        {
            get => (int)GetValue(MaximumBlocksProperty);
            set => SetValue(MaximumBlocksProperty, value);
        }

        public MessageTypes Messages
        {
            get => (MessageTypes)GetValue(MessagesProperty);
            set
            {
                SetValue(MessagesProperty, value);
                // Runs only when the property is set in code through this wrapper. The control is
                // then registered for the new type and the stored CommunicatorLog text is cleared.
                MessageIOC.Instance.Add(value, this);
                CommunicatorLog = "";
            }
        }

        public ISettingsService Settings
        {
            get => (ISettingsService)GetValue(SettingsProperty);
            set => SetValue(SettingsProperty, value);
        }

        /// <summary>
        /// A plain property, not a dependency property, so it cannot be bound. When true, serial
        /// senders get a port and baud-rate prefix.
        /// </summary>
        public bool ShowCommunicator
        {
            get;
            set;
        }

        public bool ShowOptions
        {
            get => (bool)GetValue(ShowOptionsProperty);
            set => SetValue(ShowOptionsProperty, value);
        }

        public bool ToHex
        {
            get => (bool)GetValue(ToHexProperty);
            set => SetValue(ToHexProperty, value);
        }

        public string WatchAddress
        {
            get => (string)GetValue(WatchAddressProperty);
            set => SetValue(WatchAddressProperty, value);
        }

        #endregion Public Properties

        #region Public Methods

        public void ReceiveNotification(object sender, NotifyEventArgs e)
        {
            // UpdateLog touches UI elements, so it runs through the dispatcher rather than on the
            // caller's thread.
            dispatcher.Invoke(() => UpdateLog(sender, e));
        }

        #endregion Public Methods

        #region Private Methods

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            RTextBox.Document.Blocks.Clear();
            ScrollLog.ScrollToBottom();
        }

        private void CommunicationLog_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills Settings from the container only when nothing was set or bound and a service
            // is registered.
            if (Settings == null && SoldeNia.Core.Desktop.IOC.SimpleIoc.Default.IsRegistered<ISettingsService>())
            {
                Settings = SoldeNia.Core.Desktop.IOC.SimpleIoc.Default.GetInstance<ISettingsService>();
            }
        }

        /// <summary>
        /// Picks the first enum member, in ascending value order, whose flags are all contained in
        /// messageType, and maps it to a brush. With no match it falls back to TXT, which is drawn
        /// white. Example: a value that combines WARN and ERR gets the colour of whichever of the
        /// two has the lower value.
        /// </summary>
        private Brush MessageTypeColor(MessageTypes messageType)
        {
            MessageTypes messageOut = MessageTypes.TXT;
            foreach (Enum thisMessage in Enum.GetValues(typeof(MessageTypes)))
            {
                if (messageType.HasFlag(thisMessage))
                {
                    messageOut = (MessageTypes)thisMessage;
                    break;
                }
            }
            switch (messageOut)
            {
                case MessageTypes.WARN:
                    return Brushes.Yellow;

                case MessageTypes.ERR:
                    return Brushes.Red;

                case MessageTypes.FBACK:
                case MessageTypes.INFO:
                    return Brushes.Cyan;

                case MessageTypes.DEBUG:
                    return Brushes.LimeGreen;

                default:
                    return Brushes.White;
            }
        }

        private void RTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every edit and removes the oldest paragraph first until at most
            // MaximumBlocks remain.
            while (RTextBox.Document.Blocks.Count > MaximumBlocks)
            {
                RTextBox.Document.Blocks.Remove(RTextBox.Document.Blocks.FirstBlock);
            }
        }

        private void UpdateLog(object sender, NotifyEventArgs e)
        {
            // When AppendToLog is off, the message is dropped and not kept for later.
            if (!AppendToLog)
                return;
            // Only the plain-text path strips trailing CR and LF characters.
            string message = (ToHex ? e.Message.ToHex() : e.Message.TrimEnd('\n', '\r'));
            // Senders that are not communicators pass this filter whatever WatchAddress holds.
            if (!string.IsNullOrEmpty(WatchAddress))
                if (sender is ICommunicator thisCom)
                    if (WatchAddress != thisCom.Address.ToString())
                        return;

            Run infoText = null;
            if (ShowCommunicator)
            {
                if (sender != null)
                {
                    if (sender is ICommunicator comm)
                    {
                        // Only serial addresses get a prefix, drawn in the FBACK colour; other
                        // address types get none.
                        if (comm.Address is SerialAddress sa)
                        {
                            infoText = new($"{sa.ComPort} @ {sa.BaudRate}")
                            {
                                Foreground = MessageTypeColor(MessageTypes.FBACK)
                            };
                        }
                    }
                }
            }

            var paragraph = new Paragraph();
            if (infoText != null)
            {
                paragraph.Inlines.Add(infoText);
            }

            paragraph.Inlines.Add(new Run(message));
            paragraph.Foreground = MessageTypeColor(e.MessageType);
            if (AppendToLog)
            {
                Flow.Blocks.Add(paragraph);
            }

            // Leaves the scroll position alone while the pointer is over the log or it has focus,
            // so reading older entries is not interrupted.
            if (IsMouseOver || IsFocused)
                return;

            ScrollLog.ScrollToBottom();
        }

        #endregion Private Methods
    }
}
