/*
 * Exposes two bindable ICommand properties, HotKeyDownCmd and HotKeyUpCmd, both null by default.
 * The code-behind only declares and stores them, and InitializeComponent loads the control's
 * markup.
 */
#nullable enable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls;

public partial class KeyboardCapture : UserControl
{
    #region Dependency Properties

    /// <summary>
    /// Both commands default to null, so a binding or an assignment must supply them.
    /// </summary>
    public static readonly DependencyProperty HotKeyDownCmdProperty = DependencyProperty.Register("HotKeyDownCmd", typeof(ICommand), typeof(KeyboardCapture), new PropertyMetadata(null));

    public static readonly DependencyProperty HotKeyUpCmdProperty = DependencyProperty.Register("HotKeyUpCmd", typeof(ICommand), typeof(KeyboardCapture), new PropertyMetadata(null));

    #endregion Dependency Properties

    #region Constructors

    public KeyboardCapture()
    {
        InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    public ICommand HotKeyDownCmd
    {
        get => (ICommand)GetValue(HotKeyDownCmdProperty);
        set => SetValue(HotKeyDownCmdProperty, value);
    }

    public ICommand HotKeyUpCmd
    {
        get => (ICommand)GetValue(HotKeyUpCmdProperty);
        set => SetValue(HotKeyUpCmdProperty, value);
    }

    #endregion Properties
}
