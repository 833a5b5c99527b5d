/*
 * Holds a bindable Communicator and raises CloseClicked when its close button is pressed, leaving
 * the owner to act on the close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SymeBex.Communicators.Interfaces;
using SymeBex.Models;

namespace SymeBex.NorreTro.Controls;

public partial class MiniCommunicator : UserControl
{
    /// <summary>
    /// Registered without metadata, so Communicator defaults to null until it is bound or set.
    /// </summary>
    public static readonly DependencyProperty CommunicatorProperty = DependencyProperty.Register("Communicator", 
        typeof(ICommunicator), 
        typeof(MiniCommunicator));
    
    #region Constructors

    public MiniCommunicator()
    {
        InitializeComponent();
    }

    #endregion Constructors

    public ICommunicator Communicator
    {
        get => (ICommunicator) this.GetValue(CommunicatorProperty);
        set => this.SetValue(CommunicatorProperty, value);
    }
    
#region Events

    public event EventHandler CloseClicked;
    #endregion Events

    #region Methods
    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // With no subscriber, the click does nothing.
        CloseClicked?.Invoke(this, EventArgs.Empty);
    }

    #endregion Methods
}
