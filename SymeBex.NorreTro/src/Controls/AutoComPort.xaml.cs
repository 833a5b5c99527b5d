/*
 * Hosts a serial-port user control and exposes three dependency properties that its markup can
 * bind to: baud-rate visibility (hidden by default), a text-sender toggle (off) and a title toggle
 * (on). A focus handler clears a text box the first time it gains focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for AutoComPort.xaml
    /// </summary>
    public partial class AutoComPort : UserControl
    {
        /// <summary>
        /// Unlike the other two switches, this one is typed as Visibility rather than bool, so
        /// bindings can use it directly without a converter.
        /// </summary>
        public static readonly DependencyProperty ShowBaudRatesProperty = DependencyProperty.Register("ShowBaudRates", typeof(Visibility), typeof(AutoComPort), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty ShowTextSenderProperty = DependencyProperty.Register("ShowTextSender", typeof(bool), typeof(AutoComPort), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(bool), typeof(AutoComPort), new PropertyMetadata(true));

        public AutoComPort()
        {
            InitializeComponent();
        }

        public Visibility ShowBaudRates
        {
            get => (Visibility)GetValue(ShowBaudRatesProperty);
            set => SetValue(ShowBaudRatesProperty, value);
        }

        public bool ShowTextSender
        {
            get => (bool)GetValue(ShowTextSenderProperty);
            set => SetValue(ShowTextSenderProperty, value);
        }

        public bool ShowTitle
        {
            get => (bool)GetValue(ShowTitleProperty);
            set => SetValue(ShowTitleProperty, value);
        }

        /// <summary>
        /// Clears the box and then unsubscribes itself, so only the first focus wipes the text and
        /// later focus keeps what the user typed. The cast means it may only be attached to TextBox
        /// senders.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;
            tb.Text = string.Empty;
            tb.GotFocus -= TextBox_GotFocus;
        }
    }
}
