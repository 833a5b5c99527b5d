/*
 * A user control, loaded from its XAML, that adds one bindable bool, ShowPreview, for its host to
 * set or bind.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for SerialSettings.xaml
    /// </summary>
    public partial class SerialSettings : UserControl
    {
        public SerialSettings()
        {
            InitializeComponent();
        }

        public bool ShowPreview { get => (bool)GetValue(ShowPreviewProperty); set => SetValue(ShowPreviewProperty, value); }

        /// <summary>
        /// The metadata default is true, so the preview flag stays on unless a host sets or binds
        /// it to false.
        /// </summary>
        public static readonly DependencyProperty ShowPreviewProperty = DependencyProperty.Register("ShowPreview", typeof(bool), typeof(SerialSettings), new PropertyMetadata(true));
    }
}
