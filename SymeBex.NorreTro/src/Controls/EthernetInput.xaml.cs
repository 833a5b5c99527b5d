/*
 * A user control for entering Ethernet connection details; its layout lives in XAML. ShowAddress
 * is a dependency property, true by default, so markup can bind, style or set it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for EthernetInput.xaml
    /// </summary>
    public partial class EthernetInput : UserControl
    {
        public static readonly DependencyProperty ShowAddressProperty =
            DependencyProperty.Register("ShowAddress", typeof(bool), typeof(EthernetInput), new PropertyMetadata(true));


        public EthernetInput() => InitializeComponent();

        public bool ShowAddress
        {
            get => (bool)GetValue(ShowAddressProperty);
            set => SetValue(ShowAddressProperty, value);
        }
    }
}
