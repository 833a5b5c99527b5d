/*
 * Holds three boolean dependency properties, IsActive, IsConfigurable and CanClose, with no change
 * callbacks. The code here only stores these values and does nothing else with them.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls;
/// <summary>
/// Interaction logic for FilteredCommunicatorControl.xaml
/// </summary>
public partial class FilteredCommunicatorControl : UserControl
{
    /// <summary>
    /// IsActive defaults to false, while IsConfigurable and CanClose both default to true.
    /// </summary>
    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
        nameof(IsActive),
        typeof(bool),
        typeof(FilteredCommunicatorControl),
        new PropertyMetadata(false));

    public static readonly DependencyProperty IsConfigurableProperty = DependencyProperty.Register(
        nameof(IsConfigurable),
        typeof(bool),
        typeof(FilteredCommunicatorControl),
        new PropertyMetadata(true));

    public static readonly DependencyProperty CanCloseProperty = DependencyProperty.Register(
        nameof(CanClose),
        typeof(bool),
        typeof(FilteredCommunicatorControl),
        new PropertyMetadata(true));

    public bool CanClose
    {
        get => (bool)this.GetValue(CanCloseProperty);
        set => this.SetValue(CanCloseProperty, value);
    }

    public FilteredCommunicatorControl() => this.InitializeComponent();

    public bool IsActive
    {
        get => (bool)this.GetValue(IsActiveProperty);
        set => this.SetValue(IsActiveProperty, value);
    }

    public bool IsConfigurable
    {
        get => (bool)this.GetValue(IsConfigurableProperty);
        set => this.SetValue(IsConfigurableProperty, value);
    }
}
