/*
 * A user control that keeps an argument string in a plain field, next to the caption shown in its
 * TextBlock. Args starts as a copy of that caption and afterwards changes only when it is
 * assigned.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.Controls.Devices.Views
{
    public partial class ProcessCmdButton : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public const string ArgsPropertyName = "Args";

        private string args = "";

        public ProcessCmdButton()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates TextBlock. Later changes to Text
            // do not update args.
            args = TextBlock.Text;            
        }

        public string Args
        {
            get
            {
                return args;
            }

            set
            {
                // There is no equality check, so each assignment raises PropertyChanged, even when
                // the same string is assigned.
                args = value;
                OnPropertyChanged(ArgsPropertyName);
            }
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

        private void OnPropertyChanged(string propertyName)
        {            
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
