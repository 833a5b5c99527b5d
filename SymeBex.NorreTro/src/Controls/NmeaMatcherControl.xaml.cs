using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace SymeBex.NorreTro.Controls
{
    public partial class NmeaMatcherControl : UserControl
    {
        public NmeaMatcherControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tests the Key enum name, not the typed character, so keys such as OemComma contain no
        /// excluded character and pass. Space, which types text without raising PreviewTextInput,
        /// is blocked here.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            Regex regex = new("[^0-9^A-Z^a-z^\\-]");

            if (e.Key != Key.Space && !regex.IsMatch(e.Key.ToString()))
                return;

            e.Handled = true;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Inside a class, ^ after the first position is a literal caret, so letters, digits,
            // '-' and '^' are allowed; any other character cancels the whole input.
            var regex = new Regex("[^0-9^A-Z^a-z^\\-]");
            var matches = regex.Matches(e.Text);

            if (matches.Count > 0)
            {
                e.Handled = true;
                return;
            }
        }
    }
}
