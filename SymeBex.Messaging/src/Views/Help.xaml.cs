namespace SymeBex.Messaging.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Help"/> class.
        /// </summary>
        public Help()
        {
            InitializeComponent();

            OperatingSystem os = Environment.OSVersion;
            // Only on Windows XP (NT major version 5) the help text gets 15 units of right
            // padding. The other padding sides are kept.
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5) // XP
            {
                textBlockHelp.Padding = new Thickness(textBlockHelp.Padding.Left,
                    textBlockHelp.Padding.Top, 15D, textBlockHelp.Padding.Bottom);
            }
        }
    }
}
