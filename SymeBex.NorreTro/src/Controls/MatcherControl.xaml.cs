/*
 * Declares four bindable bool switches, ShowFormat, ShowLastMatch, ShowMatchingOptions and
 * ShowMatchTypes, for the control's markup to bind against. ShowLastMatch defaults to false and
 * the other three to true, so an unbound control has every switch on except ShowLastMatch. The
 * properties only store values in the dependency property system, and InitializeComponent loads
 * the markup that reads them.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls;

public partial class MatcherControl : UserControl
{
    #region Dependency Properties
    public static readonly DependencyProperty ShowFormatProperty = DependencyProperty.Register("ShowFormat", typeof(bool), typeof(MatcherControl), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowLastMatchProperty = DependencyProperty.Register("ShowLastMatch", typeof(bool), typeof(MatcherControl), new PropertyMetadata(false));
    public static readonly DependencyProperty ShowMatchingOptionsProperty = DependencyProperty.Register("ShowMatchingOptions", typeof(bool), typeof(MatcherControl), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowMatchTypesProperty = DependencyProperty.Register("ShowMatchTypes", typeof(bool), typeof(MatcherControl), new PropertyMetadata(true));

    #endregion Dependency Properties

    public MatcherControl()
    {
        InitializeComponent();
    }

    #region Properties

    public bool ShowFormat
    {
        get => (bool)GetValue(ShowFormatProperty);
        set => SetValue(ShowFormatProperty, value);
    }

    public bool ShowLastMatch
    {
        get => (bool)GetValue(ShowLastMatchProperty);
        set => SetValue(ShowLastMatchProperty, value);
    }

    public bool ShowMatchingOptions
    {
        get => (bool)GetValue(ShowMatchingOptionsProperty);
        set => SetValue(ShowMatchingOptionsProperty, value);
    }

    public bool ShowMatchTypes
    {
        get => (bool)GetValue(ShowMatchTypesProperty);
        set => SetValue(ShowMatchTypesProperty, value);
    }

    #endregion Properties
}
