using System.Windows;
using SymeBex.Controls.Devices.Views;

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
            // The Chimaera has its own view of the LED and strobe job.
            ledBox.Content = (string)FindResource("DeviceName") == "Chimaera" ? (object)new CameraLEDChimaera() : new CameraLED();
        }
    }
}
