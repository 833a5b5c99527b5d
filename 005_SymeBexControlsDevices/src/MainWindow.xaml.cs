using System.Windows;

namespace SymeBex.Controls.Devices
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: its DataContext is the locator's MainWindowVM, which
    /// restores the window state, keeps the window on screen and starts the keyboard shortcuts.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
