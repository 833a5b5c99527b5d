/*
 * A modal text-input dialog on the SoldeNiaWindow chrome: the prompt and the typed text live in
 * the Dialog and Output dependency properties. OK and Enter accept only non-blank input. A blank
 * OK raises a notification and keeps the dialog open, while Cancel closes it with false.
 */
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using System.Windows;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for SoldeNiaInputDialog.xaml
    /// </summary>
    public partial class SoldeNiaInputDialog : SoldeNiaWindow, INotifier
    {
        public static readonly DependencyProperty DialogProperty = DependencyProperty.Register("Dialog", typeof(string), typeof(SoldeNiaInputDialog));
        public string Dialog { get => (string)GetValue(DialogProperty); set => SetValue(DialogProperty, value); }

        public static readonly DependencyProperty OutputProperty = DependencyProperty.Register("Output", typeof(string), typeof(SoldeNiaInputDialog));
        public string Output { get => (string)GetValue(OutputProperty); set => SetValue(OutputProperty, value); }

        public SoldeNiaInputDialog()
        {
            InitializeComponent();

            _ = MessageRouter.Instance.Add(this);
        }

        /// <summary>
        /// Blank or whitespace-only Output leaves DialogResult unset, so the window stays open and
        /// the user sees the message.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Output))
            {
                DialogResult = true;
            }
            else
            {
                OnNotify("Input cannot be blank. Enter an input, or press Cancel.", MessageTypes.Important);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Enter is marked handled so the TextBox does not act on it, then closes the dialog at
        /// once: true for text, false for blank. For example, "  " closes with false, with no
        /// message.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;

                DialogResult = !string.IsNullOrWhiteSpace(Output);
            }
        }
    }
}
