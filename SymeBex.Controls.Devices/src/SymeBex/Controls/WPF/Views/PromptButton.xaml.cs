/*
 * A user control with two string properties. Text reads and writes the TextBlock element declared
 * in its markup. PromptText is kept in a private field and raises PropertyChanged when it changes,
 * so bindings to it see updates.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.Controls.WPF.Views
{
    public partial class PromptButton : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public const string PromptTextPropertyName = "PromptText";

        /// <summary>
        /// Returned by PromptText until something assigns a different value.
        /// </summary>
        private string prompt = "Test prompt";

        public PromptButton()
        {
            InitializeComponent();
        }

        public string Text
        {
            get
            {
                return TextBlock.Text;
            }

            set
            {
                TextBlock.Text = value;
            }
        }

        public string PromptText
        {
            get
            {
                return prompt;
            }

            set
            {
                // Assigning the same string again raises no PropertyChanged event.
                if(prompt != value)
                {
                    prompt = value;
                    OnPropertyChanged(PromptTextPropertyName);
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local keeps the delegate from turning null between the
            // check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
