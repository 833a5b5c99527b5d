/*
 * Shows notifications as colored paragraphs in a rich text log. By default the control registers
 * with MessageIOC for System and Exception messages. Setting Notifier switches it to that
 * notifier's Notify event instead, and clearing Notifier registers it with MessageIOC again. Each
 * message becomes a paragraph with an optional sender tag, colored by its message type. The oldest
 * blocks of RTextBox's document are dropped once it holds more than MaximumBlocks.
 */
#nullable enable

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SymeBex.Communicators.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Models;

namespace SymeBex.NorreTro.Controls;

public partial class Logger : UserControl, INotifiable
{
    #region Fields

    public static readonly DependencyProperty NotifierProperty = DependencyProperty.Register(
        "Notifier",
        typeof(INotifier),
        typeof(Logger),
        new PropertyMetadata(NotifierChanged));

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Upper limit on the blocks kept in RTextBox's document. RTextBox_TextChanged enforces it on
    /// each text change, so a new value takes effect at the next change.
    /// </summary>
    public int MaximumBlocks { get; set; } = 250;

    public Logger()
    {
        this.InitializeComponent();

        this.ScrollLog.ScrollToBottom();
        this.RTextBox.TextChanged += RTextBox_TextChanged;

        // Registration happens in the constructor, so a logger with no Notifier receives System
        // and Exception messages without further setup.
        this.AddToMessageIOC();
    }

    #endregion Constructors

    #region Properties

    public INotifier Notifier
    {
        get => (INotifier)GetValue(NotifierProperty);

        set
        {
            SetValue(NotifierProperty, value);
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Both the MessageIOC registration and a Notifier's Notify subscription land here.
    /// </summary>
    public void ReceiveNotification(object sender, NotifyEventArgs e)
    {
        this.UpdateLog(sender, e);
    }

    /// <summary>
    /// The old notifier's Notify is unsubscribed. Null re-registers with MessageIOC. A notifier
    /// removes the logger from MessageIOC for all types and subscribes to its Notify.
    /// </summary>
    private static void NotifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        Logger s = d as Logger;
        if (e.OldValue != null)
        {
            (e.OldValue as INotifier).Notify -= s.ReceiveNotification;
        }

        if (e.NewValue == null)
        {
            s.AddToMessageIOC();
        }
        else
        {
            // Removing the logger from MessageIOC for every type means messages then arrive only
            // through the notifier.
            MessageIOC.Instance.Remove(MessageTypes.ALL, s);
            (e.NewValue as INotifier).Notify += s.ReceiveNotification;
        }
    }

    private void AddToMessageIOC()
    {
        MessageIOC.Instance.Add(MessageTypes.System | MessageTypes.Exception, this);
    }

    private void Clear_Click(object sender, RoutedEventArgs e)
    {
        this.RTextBox.Document.Blocks.Clear();
        this.ScrollLog.ScrollToBottom();
    }

    private void Copy_Click(object sender, RoutedEventArgs e)
    {
        this.RTextBox.SelectAll();
        this.RTextBox.Copy();
    }

    private void Follow_Click(object sender, RoutedEventArgs e)
    {
        this.ScrollLog.ScrollToBottom();
    }

    private void Lock_Click(object sender, RoutedEventArgs e)
    {
        // Scrolls to the offset the view already has, leaving it where it is.
        this.ScrollLog.ScrollToVerticalOffset(this.ScrollLog.VerticalOffset);
    }

    /// <summary>
    /// Picks the first value, in Enum.GetValues order (ascending by numeric value), whose bits are
    /// all set in messageType. When several flags are set, the earliest in that order decides the
    /// color. Types not listed in the switch get white.
    /// </summary>
    private Brush MessageTypeColor(MessageTypes messageType)
    {
        MessageTypes value = MessageTypes.Null;
        foreach (MessageTypes type in Enum.GetValues(typeof(MessageTypes)))
        {
            if (messageType.HasFlag(type))
            {
                value = type;
                break;
            }
        }

        switch (value)
        {
            case MessageTypes.Success:
                return Brushes.Yellow;
            case MessageTypes.Key:
                return Brushes.Yellow;
            case MessageTypes.Exception:
                return Brushes.Red;
            case MessageTypes.DataTx:
            case MessageTypes.DataTr:
                return Brushes.Cyan;
            case MessageTypes.DataRx:
                return Brushes.LimeGreen;
            default:
                return Brushes.White;
        }
    }

    private void RTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Removes blocks from the front, so the oldest entries go first. For example, at 251
        // blocks with the default limit of 250, one block is dropped.
        while (this.RTextBox.Document.Blocks.Count > this.MaximumBlocks)
        {
            this.RTextBox.Document.Blocks.Remove(this.RTextBox.Document.Blocks.FirstBlock);
        }
    }

    private void UpdateLog(object sender, NotifyEventArgs e)
    {
        // Trailing newlines are trimmed because each message already gets its own paragraph.
        string message = e.Message.TrimEnd('\n', '\r');
        // A null sender adds no tag. A sender that is not a communicator gets an empty tag run. A
        // communicator gets its serial or Ethernet address as the tag, and an address of any other
        // kind leaves no tag.
        Run tag = null;

        // sender address
        if (sender != null)
        {
            ICommunicator s = sender as ICommunicator;
            if (s != null)
            {
                SerialAddress sa = s.Address as SerialAddress;
                if (sa != null)
                {
                    // Address tags use the Loopback color whatever the message's own type.
                    tag = new Run($"{sa.ComPort} @ {sa.BaudRate}")
                    {
                        Foreground = MessageTypeColor(MessageTypes.Loopback),
                    };
                }

                EthernetAddress ea = s.Address as EthernetAddress;
                if (ea != null)
                {
                    tag = new Run($"{ea.Address} {ea.Port}")
                    {
                        Foreground = MessageTypeColor(MessageTypes.Loopback),
                    };
                }
            }
            else
            {
                tag = new Run(string.Empty);
            }
        }

        var para = new Paragraph();
        if (tag != null)
        {
            para.Inlines.Add(tag);
        }

        para.Inlines.Add(new Run($"{message}"));
        // The paragraph's Foreground colors the message run. The tag run keeps the Foreground set
        // on it above.
        para.Foreground = MessageTypeColor(e.MessageType);

        this.Flow.Blocks.Add(para);
    }
    #endregion Methods
}
